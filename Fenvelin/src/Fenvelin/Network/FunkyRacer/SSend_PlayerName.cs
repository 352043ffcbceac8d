/*
 * Reads one string from the message and sets it as the player name.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PlayerName : TSActionBase
	{
		public SSend_PlayerName()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PlayerName] Run");
			string iValue = this.GetString(0);
			TPlayerData.Self.SetPlayerName(iValue);
		}
	}
}
