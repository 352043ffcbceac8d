/*
 * Handles the check-user reply. A byte 0 of 0 clears the social-login flag. Any other value stores
 * string 1 as the account UUID and sets the flag. Either way, the loading screen is told to close
 * and the check-result flag is raised.
 */
using Fenvelin;
using Fenvelin.Network.Client;
using UnityEngine;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_LoginCheckUserResult : TSActionBase
	{
		public SSend_LoginCheckUserResult()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("SSend_LoginCheckUserResult");

			byte bSuccess = GetByte(0);
			string mUserID = null;
			if(bSuccess==0){
				global::MGameSystem.Self.bSocialLoginInGame = false;
			}
			else{
				mUserID = GetString(1);
				global::TPlayerData.Self.mPlayerAccountData.mUuid = mUserID;
				global::MGameSystem.Self.bSocialLoginInGame = true;
			}

			global::TLoading.Self.mLoading.bClose = true;
			global::MGameSystem.Self.bLoginCheckUserResult = true;

			TSDebug.info ("SSend_LoginCheckUserResult Finish");
		}
	}
}
