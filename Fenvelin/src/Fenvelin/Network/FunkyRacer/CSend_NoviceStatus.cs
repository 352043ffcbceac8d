/*
 * Builds an outgoing message carrying one status byte; run is an empty override.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_NoviceStatus : TSActionBase	
	{
		public CSend_NoviceStatus(byte iStatus)
		{
			AddByte(iStatus);
		}
		
		public override void run(TSClient session) {	}
		
	}
}
