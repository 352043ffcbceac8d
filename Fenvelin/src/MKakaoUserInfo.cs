/*
 * Receives Kakao login, link, auth, friend and logout results as string arguments and turns them
 * into player-account updates and server commands. User results arrive as a pipe-separated
 * "id|nickname|url" string. SetUserInfo splits that string into mID, mNickname and mURL, and later
 * handlers such as LoginCheckUserFinish read those fields. Friend lists are rebuilt in order:
 * FriendClear, then one FriendInfo call per friend, then FriendCallServer to publish the count.
 * Social type 2 is the value this class writes and sends, where the Facebook path uses 1.
 */
using Fenvelin.Network;
using UnityEngine;
using System.Text;
using System;
using System.Xml.Serialization;

public class MKakaoUserInfo : MonoBehaviour
{
    public static string mText;
    public static string mTextFriend;

    public string mID;
    public string mNickname;
    public string mURL;

    public string mType;

    void Start()
    {

    }

    void Update()
    {


    }

    /// <summary>
    /// Only records the requested type in mType; no method in this class reads it.
    /// </summary>
    public void KakaoLogin(string iStr)
    {
        mType = iStr;
    }

    public void KakaoLogout(string iStr)
    {

    }

    ///<summary>
    ///呼叫勾取Kakao朋友的function
    ///</summary>
    public void KakaoFriend()
    {

    }

    /// <summary>
    /// Reads mID, mNickname and mURL, so SetUserInfo (through LinkBack) has to have filled them
    /// first. If bSocialLoginInGame is set, the player is asked to confirm; otherwise the Kakao
    /// identity is bound to the current uuid and mobile ID with type 2.
    /// </summary>
    public void LoginCheckUserFinish()
    {
        if (MGameSystem.Self.bSocialLoginInGame)
        {
            TSDebug.info("Server有資料");
            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.SocialLoginInGame, eSuggestionFunction.SocialLoginNo, eSuggestionFunction.SocialLoginYes, TLanguageMgr.GetString(eStrEnum.ERROR_SOCIAL_ALREADY_LOGIN));
        }
        else
        {
            TSDebug.info("Server沒資料");
            TClientSendCommand.Self.Send_SocialBindAccount(TPlayerData.Self.mPlayerAccountData.mUuid, TPlayerData.Self.mPlayerAccountData.mMobileID, mID, mNickname, mURL, 2);
        }
    }

    public void FriendClear(string iMessage)
    {
        TPlayerData.Self.mFriendListData.Clear();
    }

    /// <summary>
    /// Expects "id|name|picURL": for "42|Ann|pic.png" it adds mID "42", mName "Ann", mPicURL
    /// "pic.png". Fewer than three fields throws before anything is added, and extra fields are
    /// ignored.
    /// </summary>
    public void FriendInfo(string iMessage)
    {
        string[] messeges = iMessage.Split('|');
        FriendData aFriendData = new FriendData();
        aFriendData.mID = messeges[0];
        aFriendData.mName = messeges[1];
        aFriendData.mPicURL = messeges[2];

        TPlayerData.Self.mFriendListData.Add(aFriendData);

        TSDebug.info("iID = " + messeges[0] + ",iNickname = " + messeges[1] + ",iIMGUrl = " + messeges[2]);
    }

    public void FriendCallServer(string iMessage)
    {
        TSDebug.info("FriendCallServer");
        // The count is whatever FriendInfo appended since the last FriendClear.
        MGameSystem.Self.mFriendCount = TPlayerData.Self.mFriendListData.Count;
    }

    /// <summary>
    /// Stores the returned user, then compares it with the saved social ID. A match logs straight
    /// in; any other ID sends the player back to the login screen. mSocialID itself is not
    /// overwritten here, unlike LoginBack.
    /// </summary>
    public void AuthBack(string iMessage)
    {
        TLoading.Self.SetActive(false);
        TSDebug.info("Kakao AuthBack");
        SetUserInfo(iMessage);


        TPlayerData.Self.mPlayerAccountData.mSocialType = 2;
        TPlayerData.Self.mPlayerAccountData.mUserPicURL = mURL;

        if (TPlayerData.Self.mPlayerAccountData.mSocialID == mID)
        {
            TClientSendCommand.Self.Send_Login();
        }
        else
        {
            MGameSystem.Self.StartCoroutine(MGameSystem.Self.TitleToLogin());
        }
    }

    public void AuthFail(string iError)
    {
        TFadeBlack.Self.mUI.StartFadeIn();
        TLogin.Self.SetActive(true);
    }

    /// <summary>
    /// First-time path: the returned ID becomes the account's social ID and is sent to the server
    /// together with type 2.
    /// </summary>
    public void LoginBack(string iMessage)
    {
        TSDebug.info("Kakao LoginBack");
        SetUserInfo(iMessage);

        TPlayerData.Self.mPlayerAccountData.mSocialType = 2;
        TPlayerData.Self.mPlayerAccountData.mSocialID = mID;
        TPlayerData.Self.mPlayerAccountData.mUserPicURL = mURL;
        TClientSendCommand.Self.Send_UserID(TPlayerData.Self.mPlayerAccountData.mSocialType, mID);
    }

    public void LoginFail(string iMessage)
    {
        Debug.Log("LoginFail");
        TLoading.Self.SetActive(false);
    }

    /// <summary>
    /// Only asks the server whether this Kakao ID is known; the account is not changed until
    /// LoginCheckUserFinish binds it.
    /// </summary>
    public void LinkBack(string iMessage)
    {
        Debug.Log("Kakao LinkBack");
        SetUserInfo(iMessage);
        TClientSendCommand.Self.Send_LoginCheckUser(mID);
    }

    public void LinkFail(string iMessage)
    {
        TSDebug.info("LinkFail message = " + iMessage);
        TFadeBlack.Self.mUI.StartFadeIn();
        TServerErrorMessage.Self.SetActive(true, 99, TLanguageMgr.GetString(eStrEnum.ERROR_USER_LINK_FAIL));
    }

    /// <summary>
    /// A nickname containing '|' shifts the URL into the wrong field, and fewer than three fields
    /// throws. For "7|Bo|a.png", mID is "7" and mURL is "a.png".
    /// </summary>
    private void SetUserInfo(string iMessage)
    {
        TSDebug.info("Kakao UserInfo");
        string[] message = iMessage.Split('|');
        mID = message[0];
        // The nickname is encoded to UTF-8 bytes and decoded back before it is stored.
        UTF8Encoding encode = new UTF8Encoding();
        byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(message[1]);
        mNickname = encode.GetString(utf8Bytes);
        mURL = message[2];

        TSDebug.info("ID = " + mID + ",Nickname = " + mNickname + ",URL = " + mURL);
    }

    public void LogoutBack(string iMessage)
    {
        Debug.Log("Logout With " + iMessage);
        // Only the exact string "success" leaves for the title screen; anything else just logs and
        // stays put.
        if (iMessage == "success")
        {
            TSDebug.info("LogoutResult Success!");
            MGameSystem.Self.StartCoroutine(MGameSystem.Self.MainMenuToTitle());
        }
        else
        {
            TSDebug.info("LogoutResult Fail!");
        }
    }
}
