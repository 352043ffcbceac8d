/*
 * Builds an outgoing message with a serial string followed by a type byte, in that order.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_PlayGashapon : TSActionBase
	{
		public CSend_PlayGashapon ( string iSerial, byte iType )	
		{
			AddString(iSerial);
			AddByte(iType);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
