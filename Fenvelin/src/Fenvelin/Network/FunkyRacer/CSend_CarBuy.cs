/*
 * Builds an outgoing message with a car index byte, then the item ID int, then the body-ground ID
 * int; run is empty.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_CarBuy : TSActionBase
	{
		public CSend_CarBuy(byte iCarIndex, int iItemID, int iBodyGroundID)	
		{
			AddByte( iCarIndex );
			AddInt( iItemID );
			AddInt( iBodyGroundID );
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
