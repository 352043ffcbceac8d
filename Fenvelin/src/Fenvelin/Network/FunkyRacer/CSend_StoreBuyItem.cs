/*
 * Builds an outgoing message with a car ID byte followed by an item ID int; run does nothing.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_StoreBuyItem : TSActionBase
	{
		public CSend_StoreBuyItem(byte iCarID, int iItemID)	
		{
			AddByte(iCarID);
			AddInt(iItemID);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
