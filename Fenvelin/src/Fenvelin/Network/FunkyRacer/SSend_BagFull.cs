/*
 * Handles an incoming bag-full notice by writing a debug log line; no state changes.
 */
using Fenvelin.Network.Client;
using Fenvelin;
using Fenvelin.Log;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_BagFull : TSActionBase
	{
		public SSend_BagFull()	{}
			
		public override void run(TSClient session) 
		{ 
			TSDebug.info("[SSend_BagFull] Run" );
		}
	}
}
