/*
 * Handles an ask-complete reply by passing the friend social ID from string 0 to the friend UI's
 * ChangeFriendReAsk, logging before and after.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_FriendAskComplete : TSActionBase
	{
		public SSend_FriendAskComplete()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_FriendAskComplete] Run" );
			string iFriendSocialID = GetString(0);
			global::TFriend.Self.mUI.ChangeFriendReAsk( iFriendSocialID );
			TSDebug.info("[SSend_FriendAskComplete] Finish" );
		}
	}
}
