/*
 * Builds an outgoing message holding a single friend social ID string; run does nothing.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_FriendID : TSActionBase
	{
		public CSend_FriendID(string iFriendSocialID)	
		{
			AddString(iFriendSocialID);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
