/*
 * Handles a group-equip purchase reply. Byte 0 is the result: 0 only logs an error, and any other
 * value tells the store UI that the purchase completed.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_BuyGroupEquipResult : TSActionBase
	{
		public SSend_BuyGroupEquipResult()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_BuyGroupEquipResult] Run" );
			byte iResult = GetByte(0);
			byte iCarID = GetByte(1);
			int iItemID = GetInt(0);
			// Any nonzero result counts as success, not just 1.
			if(iResult == 0)
			{
				TSDebug.info("[SSend_BuyGroupEquipOK] Error" );
			}
			else
			{
				TSDebug.info("[SSend_BuyGroupEquipResult] OK" );
				global::TStore.Self.mUI.SetBuyItemComplete();
			}
			TSDebug.info("[SSend_BuyGroupEquipResult] Finish" );
		}
	}
}
