/*
 * Reads one int from the message and stores it through SetPlayerOil.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PlayerCashCoin : TSActionBase
	{
		public SSend_PlayerCashCoin()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PlayerOil] Run");
			int iValue = this.GetInt(0);
			TPlayerData.Self.SetPlayerOil(iValue);
		}
	}
}
