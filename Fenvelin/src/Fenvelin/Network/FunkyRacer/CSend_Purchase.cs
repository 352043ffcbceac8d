/*
 * Builds an outgoing purchase message: a type byte, then the order ID, product ID, price and
 * purchase time, with all four passed through as strings.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_Purchase : TSActionBase
	{
		public CSend_Purchase (byte iType, string iProductOrderID, string iProductID, string iPrice, string iPurchaseTime)	
		{
			AddByte(iType);
			AddString(iProductOrderID);
			AddString(iProductID);
			AddString(iPrice);
			AddString(iPurchaseTime);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
