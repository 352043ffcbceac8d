/*
 * Builds an outgoing message with an ID byte, then the group and body-ground ints, in that order;
 * run is empty.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_CarCreate : TSActionBase
	{
		public CSend_CarCreate(byte iID, int iGroupID, int iBodyGroundID)	
		{
			AddByte(iID);
			AddInt(iGroupID);
			AddInt(iBodyGroundID);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
