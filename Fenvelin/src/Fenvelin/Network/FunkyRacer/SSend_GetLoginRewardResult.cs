/*
 * Handles the login-reward reply by writing a log line and reading byte 0; no state is changed.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_GetLoginRewardResult : TSActionBase
	{
		public SSend_GetLoginRewardResult()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_GetLoginRewardResult] Run" );
			int iResult = GetByte(0);
		}
	}
}
