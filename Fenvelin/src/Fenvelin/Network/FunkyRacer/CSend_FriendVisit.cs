/*
 * Builds an outgoing message holding one social ID string; run is an empty override.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_FriendVisit : TSActionBase
	{
		public CSend_FriendVisit(string iSocialID)	
		{
			AddString(iSocialID);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
