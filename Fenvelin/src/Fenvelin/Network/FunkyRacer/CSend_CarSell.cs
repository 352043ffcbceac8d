/*
 * Builds an outgoing message holding a car ID byte followed by an item ID int.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_CarSell : TSActionBase
	{
		public CSend_CarSell(byte iCarID, int iItemID)	
		{
			AddByte (iCarID);
			AddInt (iItemID);
		}
		
		public override void run(TSClient session)
		{

		}
	}
}
