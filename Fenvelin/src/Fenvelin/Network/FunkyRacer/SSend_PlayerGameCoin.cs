/*
 * Reads one int from the message and stores it through SetPlayerCoin.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PlayerGameCoin : TSActionBase
	{
		public SSend_PlayerGameCoin()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PlayerCoin] Run");
			int iValue = this.GetInt(0);
			TPlayerData.Self.SetPlayerCoin(iValue);
		}
	}
}
