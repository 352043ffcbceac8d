/*
 * Builds an outgoing message with a social-type byte followed by one ID string; run is empty.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_UserID : TSActionBase
	{
		public CSend_UserID(byte iSocialType, string iID)	
		{
			AddByte(iSocialType);
			AddString(iID);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
