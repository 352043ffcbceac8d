/*
 * Builds an outgoing message with no payload fields; run is an empty override.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_BagBuyGrid : TSActionBase
	{
		public CSend_BagBuyGrid()	
		{
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
