/*
 * Builds an outgoing message carrying a single int item ID; run does nothing.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_BagSellItem : TSActionBase
	{
		public CSend_BagSellItem (int iItemID)	
		{
			AddInt(iItemID);
		}
		
		public override void run(TSClient session)
		{

		}
	}
}
