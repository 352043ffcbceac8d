/*
 * Applies a social bind result: on success it stores the social type, UUID, social ID and name,
 * marks the link and flags a name update; on failure it raises game error 99.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_SocialBindAccountResult : TSActionBase
	{
		public SSend_SocialBindAccountResult()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_SocialBindAccountResult] Run");
			TSDebug.info("[SSend_SocialBindAccountResult] result = " + this.GetByte(1));
			// Byte 1 is the result flag and byte 0 is the social type.
			if (this.GetByte(1) == 1)
			{
				// Types other than 1 and 2 skip both branches, but their account data is still
				// stored.
				if (this.GetByte(0) == 1)
				{
					TFBLogin.FBGetAppToken();
					TFBLogin.FBFriends();
				}
				else if (this.GetByte(0) == 2)
				{
					TSDebug.info("[SSend_SocialBindAccountResult] kakao");
					MGameSystem.Self.bSocialLinkFriend = true;
				}
				TPlayerData.Self.mPlayerAccountData.mSocialType = this.GetByte(0);
				TPlayerData.Self.mPlayerAccountData.mUuid = this.GetString(0);
				TPlayerData.Self.mPlayerAccountData.mSocialID = this.GetString(1);
				TPlayerData.Self.mBasciData.mPlayerName = this.GetString(2);
				MGameSystem.Self.bSocialLink = true;
				TMenuTitle.Self.mMenuTitle.bUpdateName = true;
			}
			else
			{
				MGameSystem.Self.SetGameError(99, TLanguageMgr.GetString(eStrEnum.ERROR_USER_LINK_FAIL));
			}
			TSDebug.info("[SSend_SocialBindAccountResult] finish");
		}
	}
}
