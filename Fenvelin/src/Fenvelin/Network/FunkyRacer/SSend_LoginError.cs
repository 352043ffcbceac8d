/*
 * Handles a login error by writing a debug log line; no state changes.
 */
using Fenvelin;
using Fenvelin.Network.Client;
using UnityEngine;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_LoginError : TSActionBase
	{
		public SSend_LoginError()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_LoginError] Run" );
		}
	}
}
