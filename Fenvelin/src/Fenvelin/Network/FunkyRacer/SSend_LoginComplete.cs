/*
 * Handles login completion by unlocking the client send command. When the account social type is
 * 1, it also sends the stored TFBLogin ID, nickname and URL as social user info. Type 2 and all
 * other types send nothing.
 */
using Fenvelin;
using Fenvelin.Network.Client;
using UnityEngine;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_LoginComplete : TSActionBase
	{
		public SSend_LoginComplete()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("SSend_LoginComplete" );
            global::TClientSendCommand.Self.UnLock();

			if(TPlayerData.Self.mPlayerAccountData.mSocialType==1)
			{
				global::TClientSendCommand.Self.Send_SocialUserInfo(
					TFBLogin.mFBID,TFBLogin.mNickname,TFBLogin.mURL,TPlayerData.Self.mPlayerAccountData.mSocialType);

			}
            else if (global::TPlayerData.Self.mPlayerAccountData.mSocialType == 2)
            {
            }
		}
	}
}
