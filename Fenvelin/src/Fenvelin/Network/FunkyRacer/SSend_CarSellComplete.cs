/*
 * Handles the car-sale reply. It passes the car ID in byte 0 to CarSell, then flags the bag UI
 * that the sale has finished and that its data has changed.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarSellComplete : TSActionBase
	{
		public SSend_CarSellComplete()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("SSend_CarSellComplete" );
			
			byte iCarID = GetByte( 0 );
			global::TPlayerData.Self.CarSell( iCarID );
			global::TBag.Self.mUI.bSellCarFinish = true;
			global::TBag.Self.mUI.bChangeData = true;
		}
	}
}
