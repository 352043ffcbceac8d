/*
 * Handles the reconnect reply by telling the connection checker held by TClientSendCommand that
 * re-login succeeded.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_LoginReConnectedOK : TSActionBase
	{
		public SSend_LoginReConnectedOK()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_LoginReConnectedOK] Run" );
			
			global::TClientSendCommand.Self.mCheckConnect.ReLoginOK();
		}
	}
}
