/*
 * Stores the received string as the account UUID, then sends a login request.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_NewSID : TSActionBase
	{
		public SSend_NewSID()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_NewSID] Run");
			
			TPlayerData.Self.mPlayerAccountData.mUuid = this.GetString(0);
			TClientSendCommand.Self.Send_Login();
		}
	}
}
