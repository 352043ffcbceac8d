/*
 * Static Facebook login and sharing state, driven by Prime31 Facebook callbacks. Init initializes
 * the Android plugin on every call, but resets the flags and subscribes the session events only
 * the first time. mLoginType ("auth", "link" or empty, set by FBAuth, FBLink or left by Init)
 * decides what the session-opened handler and the user-info result do. Successful logins go on to
 * fetch the app token and the friend list, with one graph request per friend. Post flags block a
 * second post of the same kind until a completion handler clears them.
 */
using Fenvelin.Network;
using Prime31;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class FBFriends
{
    string FBID;
    string FBName;
    string FBPicURL;
    public FBFriends(string iID, string iName, string iURL)
    {
        FBID = iID;
        FBName = iName;
        FBPicURL = iURL;
    }
}

///<summary>
///靜態類別 整個遊戲通用
///儲存Facebook相關資訊，控制Facebook相關功能之啟用與停用
///</summary>
public class TFBLogin
{
    /// <summary>
    /// Created by Init. FBLogin, FBAuth, FBLink and FBPostMessageExtra are instance methods, so
    /// they are called through this.
    /// </summary>
    public static TFBLogin Self;
    public static bool bIsLogin;
    public static bool bPostMessage;
    public static bool bPostMessageExtra;
    public static bool bPostImage;
    public static bool bPostDialog;
    public static bool bPostScore;
    public static string mFBID;
    public static string mNickname;
    public static string mURL;
    public static string mAppToken;
    public static bool bAuth;        //是否查詢過ID
    public static bool bLink;        //是否為遊戲中登入
    /// <summary>
    /// Counts friends carrying "installed" during one FriendComplete pass and is reset after it.
    /// </summary>
    static int mCount;
    public static string mLoginType;

    /// <summary>
    /// Read permission requested by FBLogin and FBLink.
    /// </summary>
    string[] mPermission = { "basic_info" };

    public static string screenshotFilename = "someScreenshot.png";

    ///<summary>
    ///初始化Facebook模組，連接到Facebook
    ///設定基本資訊
    ///</summary>
    public static IEnumerator Init()
    {

        // Runs before the Self check, so a repeated Init re-initializes the plugin but does not
        // add the event handlers a second time, which would run each login handler twice.
        FBInit();
        if (Self != null)
        {
            yield break;
        }
        yield return true;
        Self = new TFBLogin();
        mCount = 0;
        bPostMessage = false;
        bPostMessageExtra = false;
        bPostImage = false;
        bPostDialog = false;
        bPostScore = false;
        bIsLogin = false;
        bAuth = false;
        bLink = false;
        // Empty selects the new-player branch in GetFBUserInfoResult.
        mLoginType = string.Empty;
        FBAddEvent();
    }

    ///<summary>
    ///貼文接收器，若有成功或失敗時由此函式負責通知遊戲
    ///</summary>
    static void completionHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        bPostMessage = false;
        bPostMessageExtra = false;
        bPostImage = false;
        bPostScore = false;
    }

    static void PostScoreComplete(bool ibool)
    {
    }

    /// <summary>
    /// Stores the user and logs in like a matched auth, but overwrites the saved social ID without
    /// comparing it.
    /// </summary>
    static void MyAuthInfoComplete(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            SetUserInfo(result);
            TPlayerData.Self.mPlayerAccountData.mSocialID = mFBID;
            TPlayerData.Self.mPlayerAccountData.mSocialType = 1;
            TPlayerData.Self.mPlayerAccountData.mUserPicURL = mURL;
            TClientSendCommand.Self.Send_Login();
            FBGetAppToken();
            FBFriends();
        }
    }

    ///<summary>
    ///Friend接收器，若有成功或失敗時由此函式負責通知遊戲
    ///</summary>
    static void FriendComplete(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            TPlayerData.Self.mFriendListData.Clear();
            Prime31.Utils.logObject(result);
            Dictionary<string, object> aDict = result as Dictionary<string, object>;
            List<object> aList = aDict["data"] as List<object>;
            for (int i = 0; i < aList.Count; i++)
            {
                Dictionary<string, object> aFriendInfo = aList[i] as Dictionary<string, object>;
                if (aFriendInfo.ContainsKey("installed"))
                {
                    mCount++;   //統計朋友數
                    Facebook.instance.graphRequest(aFriendInfo["id"].ToString() + "?fields=name,picture,id", FriendPicComplete);
                }
            }
            MGameSystem.Self.mFriendCount = mCount;
            mCount = 0;
        }
    }
    /// <summary>
    /// Appends one friend from the id, name and picture.data.url of a single graph response.
    /// </summary>
    static void FriendPicComplete(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            Dictionary<string, object> aFriendInfo = result as Dictionary<string, object>;
            Dictionary<string, object> aPictureObj = aFriendInfo["picture"] as Dictionary<string, object>;
            Dictionary<string, object> aPictureData = aPictureObj["data"] as Dictionary<string, object>;
            TSDebug.info("mFBID = " + aFriendInfo["id"].ToString() + ",mNickname = " + aFriendInfo["name"].ToString() + ",mURL = " + aPictureData["url"].ToString());
            FriendData aFriendData = new FriendData();
            aFriendData.mID = aFriendInfo["id"].ToString();
            aFriendData.mName = aFriendInfo["name"].ToString();
            aFriendData.mPicURL = aPictureData["url"].ToString();
            TPlayerData.Self.mFriendListData.Add(aFriendData);
        }
    }


    ///<summary>
    ///Facebook相關資訊的初始化函式
    ///</summary>
    static void FBInit()
    {

       TSDebug.info ("FBInit");
       FacebookAndroid.init(true);
    }


    //登入後取得使用者資訊
    public static void GetFBUserInfoResult(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
            // A failed user info request ends the login the same way as a failed login.
            FBLoginFail(null);
        }
        else
        {
            SetUserInfo(result);

            if (mLoginType == "link")
            {
                TSDebug.info("遊戲中登入");
                TClientSendCommand.Self.Send_LoginCheckUser(mFBID);
            }
            else
            {
                TPlayerData.Self.mPlayerAccountData.mSocialType = 1;
                TPlayerData.Self.mPlayerAccountData.mUserPicURL = mURL;
                if (mLoginType == "auth")
                {
                    if (TPlayerData.Self.mPlayerAccountData.mSocialID == mFBID)
                    {
                        TSDebug.info(" 驗證成功 直接登入 ");
                        TClientSendCommand.Self.Send_Login();
                        FBGetAppToken();
                        FBFriends();
                    }
                    else
                    {
                        TSDebug.info("驗證失敗 登入介面");
                        MGameSystem.Self.StartCoroutine(MGameSystem.Self.TitleToLogin());
                    }
                }
                else if (mLoginType == string.Empty)
                {
                    TSDebug.info("新玩家");
                    TPlayerData.Self.mPlayerAccountData.mSocialID = mFBID;
                    TClientSendCommand.Self.Send_UserID(TPlayerData.Self.mPlayerAccountData.mSocialType, TPlayerData.Self.mPlayerAccountData.mSocialID);
                    FBGetAppToken();
                    FBFriends();
                }
            }
        }
    }



    /// <summary>
    /// Same decision as the Kakao version, but with mFBID and social type 1; mFBID, mNickname and
    /// mURL come from SetUserInfo.
    /// </summary>
    public static void LoginCheckUserFinish()
    {
        if (MGameSystem.Self.bSocialLoginInGame)
        {
            TSDebug.info("Server有資料");
            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.SocialLoginInGame, eSuggestionFunction.SocialLoginNo, eSuggestionFunction.SocialLoginYes, TLanguageMgr.GetString(eStrEnum.ERROR_SOCIAL_ALREADY_LOGIN));
        }
        else
        {
            TSDebug.info("Server沒資料");
            TClientSendCommand.Self.Send_SocialBindAccount(TPlayerData.Self.mPlayerAccountData.mUuid, TPlayerData.Self.mPlayerAccountData.mMobileID, mFBID, mNickname, mURL, 1);
        }
    }

    ///<summary>
    ///取得Facebook的使用者存取漬記
    ///</summary>
    public static void FBAccessToken()
    {
        TSDebug.info("FBAccessToken");
        FacebookAndroid.getAccessToken();
    }

    /// <summary>
    /// Leaves mLoginType as it is: empty after Init gives the new-player path, but an earlier
    /// FBAuth or FBLink keeps its value.
    /// </summary>
    public void FBLogin()
    {
        TSDebug.info("FBLogin");
        FacebookAndroid.loginWithReadPermissions(mPermission);
    }

    ///<summary>
    ///檢查Facebook，若是登入就會向Facebook要求資料(遊戲開啟時連線為登入)
    ///</summary>
    public void FBAuth()
    {
        // "auth" also makes FBLoginSuccess skip the publish-permission request.
        mLoginType = "auth";
        FacebookAndroid.login();
    }

    public void FBLink()
    {
        TSDebug.info("FBLink");
        mLoginType = "link";
        FacebookAndroid.loginWithReadPermissions(mPermission);
    }

    ///<summary>
    ///取得Facebook的App Token
    ///</summary>
    public static void FBGetAppToken()
    {
        TSDebug.info("FBGetAppToken");
        Facebook.instance.getAppAccessToken("YOUR_FACEBOOK_APP_ID",
                                    "YOUR_FACEBOOK_APP_SECRET",
                                    delegate (string token)
                                    {
                                        mAppToken = token;
                                    });
    }

    ///<summary>
    ///取得登入玩家的朋友清單
    ///</summary>
    public static void FBFriends()
    {
        TSDebug.info("FBFriends");
        Facebook.instance.graphRequest("me/friends?fields=installed", FriendComplete);
    }

    ///<summary>
    ///發文，將遊戲訊息貼到使用者選擇的版面
    ///</summary>
    public void FBPostMessageExtra(eAchievementBoxType iType, byte iAchievementID)
    {
        if (!bPostMessageExtra)
        {
            string aString = string.Empty;
            string aPicURL = string.Empty;
            bPostMessageExtra = true;

            switch (iType)
            {
                case eAchievementBoxType.Achievement:
                    aString = TLanguageMgr.GetString(eStrEnum.FB_PostAchi) + " ( " + TAchievementData.Self.GetAchievementContent(iAchievementID) + " )";
                    if (iAchievementID < 10)
                    {
                        aPicURL = TGameSetting.Self.mHostIP + "FunkyRacerBundle/FacebookPic/00" + iAchievementID + ".png";
                    }
                    else if (iAchievementID >= 10 && iAchievementID <100)
                    {
                        aPicURL = TGameSetting.Self.mHostIP + "FunkyRacerBundle/FacebookPic/0" + iAchievementID + ".png";
                    }
                    else if (iAchievementID >= 100)
                    {
                        aPicURL = TGameSetting.Self.mHostIP + "FunkyRacerBundle/FacebookPic/" + iAchievementID + ".png";
                    }
                    break;
                case eAchievementBoxType.Record:
                    aString = TLanguageMgr.GetString(eStrEnum.FB_PostRecord);
                    aPicURL = TGameSetting.Self.mHostIP + "FunkyRacerBundle/FacebookPic/FB-record.png";
                    break;
            }
            Facebook.instance.postMessageWithLinkAndLinkToImage(aString, "https://www.facebook.com/appcenter/funkyracer", "FunkyRacer", aPicURL, "FunkyRacer", completionHandler);
        }
    }

    ///<summary>
    ///設定各事件之接收名稱
    ///</summary>
    static void FBAddEvent()
    {
        //Login or Auth
        FacebookManager.sessionOpenedEvent += ()
                      => FBLoginSuccess();          //登入成功後的事件名稱

        FacebookManager.loginFailedEvent += (iStr)
                      => FBLoginFail(iStr);         //登入失敗的事件名稱

        //Post Dialog
        FacebookManager.dialogCompletedWithUrlEvent += (iStr)
                      => FBPostDialogSuccess(iStr);

        FacebookManager.dialogFailedEvent += (iStr)
                      => FBDialogail(iStr);

        //Extend permission
        FacebookManager.reauthorizationSucceededEvent += ()
                      => FBReauthorizationSuccess();

        FacebookManager.reauthorizationFailedEvent += (iStr) => FBReauthorizationFail(iStr);
    }

    ///<summary>
    ///Facebook登入成功的事件
    ///</summary>
    private static void FBLoginSuccess()
    {
        TSDebug.info("FBLoginSuccess");

        if (!mLoginType.Equals("auth")) FacebookAndroid.reauthorizeWithPublishPermissions(new string[] { "publish_actions" }, FacebookSessionDefaultAudience.Everyone);

        Facebook.instance.graphRequest("me?fields=name,id,picture", TFBLogin.GetFBUserInfoResult);
    }

    ///<summary>
    ///Facebook登入失敗的事件
    ///</summary>
    static void FBLoginFail(P31Error iStr)
    {
        TSDebug.info("FBLoginFail = " + iStr);
        if (mLoginType.Equals("auth"))
        {
            MGameSystem.Self.StartCoroutine(MGameSystem.Self.TitleToLogin());
        }
        else if (mLoginType.Equals("link"))
        {
            MGameSystem.Self.bLinkFail = true;
        }
        else
        {
            MGameSystem.Self.bLoginFail = true;
        }
    }

    ///<summary>
    ///FB Dialog貼文成功的事件
    ///</summary>
    static void FBPostDialogSuccess(string iStr)
    {
        // bPostDialog is cleared only by these two dialog events, not by completionHandler.
        bPostDialog = false;
    }

    ///<summary>
    ///FB Dialog貼文失敗的事件
    ///</summary>
    static void FBDialogail(P31Error iStr)
    {
        bPostDialog = false;
    }

    ///<summary>
    ///FB Extend permission成功的事件
    ///</summary>
    static void FBReauthorizationSuccess()
    {
    }

    ///<summary>
    ///FB Extend permission失敗的事件
    ///</summary>
    static void FBReauthorizationFail(P31Error iStr)
    {
        TSDebug.info("FBReauthorizationFail = " + iStr);
    }

    ///<summary>
    ///將接收到Facebook的使用者資料存起
    ///</summary>
    static void SetUserInfo(object result)
    {
        Dictionary<string, object> aDict = result as Dictionary<string, object>;
        mFBID = aDict["id"].ToString();
        UTF8Encoding aEncode = new UTF8Encoding();
        // The name is encoded to UTF-8 bytes and decoded back before it is stored.
        byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(aDict["name"].ToString());
        mNickname = aEncode.GetString(utf8Bytes);

        Dictionary<string, object> aPictureObj = aDict["picture"] as Dictionary<string, object>;

        Dictionary<string, object> aPictureData = aPictureObj["data"] as Dictionary<string, object>;

        mURL = aPictureData["url"].ToString();


        TSDebug.info("mFBID = " + mFBID + ",mNickname = " + mNickname + ",mURL = " + mURL);

    }

    ///<summary>
    ///Push the picture(ScreenShot or CloseShot) to FaceBook
    ///</summary>
    public static void FBPushImage(string aImagePath)
    {
        TSDebug.info("FBPushImage");


        // Reads the whole file synchronously; the result of the post arrives later in
        // completionHandler, after the "Finish" log.
        byte[] aByte = File.ReadAllBytes(aImagePath);

        Facebook.instance.postImage(aByte, TLanguageMgr.GetString(eStrEnum.FB_IMAGE_PUSH_MESSAGE), completionHandler);
        TSDebug.info("FBPushImage Finish");
    }
}
