/*
 * Builds an outgoing message carrying only the friend's social ID string; run is an empty
 * override.
 */
using Fenvelin.Network.Client;
using Fenvelin;


namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_FriendAskTicket : TSActionBase
	{
		public CSend_FriendAskTicket(string iFriendSocialID)	
		{
			AddString(iFriendSocialID);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
