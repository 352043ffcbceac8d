/*
 * Builds an outgoing message whose fields are appended in a fixed order: car byte, item int,
 * cost-type byte, cost-value int; run does nothing.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_BuyGroupEquip : TSActionBase
	{
		public CSend_BuyGroupEquip(byte iCarID, int iItemID, byte iCostType, int iCostValue)	
		{
			AddByte(iCarID);
			AddInt(iItemID);
			AddByte (iCostType);
			AddInt (iCostValue);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
