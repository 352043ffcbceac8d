/*
 * Drives the whole game flow from launch to race and back. Start builds the core systems and runs
 * ZeroToTitle, and later transitions (title, login, create, main menu, race, balance, friend, back
 * to title) each free the modules they no longer need, init the next ones and end in a matching
 * "Finish" coroutine that switches cameras, music and mGameState. Update works as a frame-loop
 * dispatcher: it polls the internet check, steps the portal connection state machine, times
 * pending server replies, and acts on one-shot flags that other code sets (errors, social link,
 * friend data, purchase data). Many coroutines wait on fields that Update or outside code sets,
 * such as bCheckInterNetFinish, bPortalInit and bContinue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fenvelin.Network;
public class MGameSystem : MonoBehaviour
{
    /// <summary>
    /// Static handle set in InitMain, which runs synchronously at the top of Start and so before
    /// the first Update. Code that reads it earlier gets null.
    /// </summary>
    public static MGameSystem Self;

    /// <summary>
    /// Gates much of Update. Internet polling runs only in GS_CHECK_INTERNET, Escape/Home is
    /// ignored in GS_RACE, and friend requests wait for a value above GS_LOGIN by the enum's
    /// underlying order.
    /// </summary>
    public eGameState mGameState;
    public eUIMode mUIMode;
    public Camera m2DCamera;
    public Camera m3DCamera;
    public GameObject mMusicObj;
    public MMusic mMusic;


    private GameObject mAnchorObj;
    private GameObject m3DActObj;
    private GameObject mUIRootObj;

    public bool bGamePlayStop = true;
    public bool bShock = true;

    //Create
    public bool bContinue;
    /// <summary>
    /// bContinue is the gate TitleToNext spins on after sending the login. Once it is true, bCreate
    /// picks the car-creation route over the main-menu route.
    /// </summary>
    public bool bCreate;


    public MFPS mFPS;

    public bool bPurchaseItemDataInit;

    public enum eNowState
    {
        Title,
        Login,
    }
    /// <summary>
    /// Set to Title in InitMain and to Login by TitleToLogin. TitleToNext reads it to choose
    /// between TitleToMainMenu and LoginToMainMenu.
    /// </summary>
    public eNowState mNowState;
    private byte mErrorType;
    private string mErrorStr;
    /// <summary>
    /// Set together with mErrorType and mErrorStr by SetGameError and cleared by Update when the
    /// error panel is shown, so an error is displayed at most once per call.
    /// </summary>
    private bool bGameError;
    public bool bSocialLink;

    public bool bSocialLinkFriend;

    private float mGUIHeight = Screen.height / 2;


    /// <summary>
    /// Becomes true when the portal state machine reaches Finish. ZeroToTitle waits on it, and
    /// MainMenuToTitleFinish clears it to allow a new connection.
    /// </summary>
    private bool bPortalInit;
    private const float cReLoginTime = 40.0f;
    private float mPortalTimer;
    /// <summary>
    /// Counts one-second connect attempts. Passing 30 stops the retries and shows the disconnect
    /// message.
    /// </summary>
    private byte mConnenctCount;
    private float mLoginTimer;

    /// <summary>
    /// mFriendCount is the expected number of friends. Once mFriendListData reaches that count,
    /// Update sends one data request per friend.
    /// </summary>
    public int mFriendCount;
    public bool bSendFriendData;
    /// <summary>
    /// These three counters are compared in Update. The friend UI refreshes once replies, picture
    /// downloads and server results all match the friend list size.
    /// </summary>
    public int mFriendBackCount;
    public int mFriendPicDownloadCount;
    public int mFriendServerResultCount;
    public bool bUpdateFriendOK;
    /// <summary>
    /// Each fail flag starts a close timer in Update that runs for mCloseTime seconds (5 by
    /// default) before the loading screen is hidden or the fade-in starts.
    /// </summary>
    public bool bLoginFail;
    public float mTime;
    public bool bLinkFail;
    public float mLinkTime;
    public float mCloseTime = 5.0f;

    public enum PortalConnnect
    {
        Null,
        Connenct,
        WaitConnenct,
        SendAction,
        Finish
    }
    /// <summary>
    /// Starts at Connenct, but Update can only act on it once TClientSendCommand.Self exists, which
    /// happens in ZeroToTitle after TClientSendCommand.Init.
    /// </summary>
    public PortalConnnect mPortalState = PortalConnnect.Connenct;
    private float mCheckInterNetTimer;
    /// <summary>
    /// Set by Update on the first reachable check. MainMenuToTitle never clears it, so on a later
    /// return to title ZeroToTitle's first wait passes at once.
    /// </summary>
    private bool bCheckInterNetFinish;
    public bool bLoginCheckUserResult;

    public bool bSocialLoginInGame;



    /// <summary>
    /// Each init is awaited before the next one starts. ZeroToTitle, the last step, does not end
    /// until the internet check, portal connection and version check have all finished.
    /// </summary>
    IEnumerator Start()
    {
        Application.targetFrameRate = 60;

        // Setting this state before anything else turns on Update's once-a-second reachability
        // polling, which ZeroToTitle waits for.
        mGameState = eGameState.GS_CHECK_INTERNET;
        InitMain();
        TLanguageMgr.Init();
        yield return StartCoroutine(TShelter.Init());
        yield return StartCoroutine(InitMusic());
        yield return StartCoroutine(TGameTipData.Init());
        yield return StartCoroutine(TFadeBlack.Init());
        yield return StartCoroutine(FenvelinPlugin.Init());
        yield return StartCoroutine(ZeroToTitle());
    }
    void Update()
    {
        // The check repeats every second until it succeeds. ZeroToTitle then switches the state to
        // GS_LOGIN, which ends the polling. Each failing tick starts another disconnect message
        // coroutine.
        if(mGameState == eGameState.GS_CHECK_INTERNET)
        {
            mCheckInterNetTimer += Time.deltaTime;
            if (mCheckInterNetTimer >= 1.0f)
            {
                mCheckInterNetTimer = 0.0f;
                if(ChechInterNet())
                {
                    bCheckInterNetFinish = true;
                }
            }
        }
        // Portal connection state machine: Connenct starts a connect, WaitConnenct waits one
        // second, SendAction either sends the dispatch request or loops back to Connenct, and
        // Finish sets bPortalInit. Example: a connection that succeeds on the third try passes
        // through Connenct three times and takes about three seconds.
        if (!bPortalInit)
        {
            if (mPortalState == PortalConnnect.Connenct)
            {
                // Stays in Connenct until ZeroToTitle has created the command client. Before that,
                // the branch does nothing each frame.
                if (TClientSendCommand.Self != null)
                {
                    Debug.Log("PortalClient Connect");
                    TClientSendCommand.Self.InitTSConfig();
                    TClientSendCommand.Self.mPortalClient.Connect();
                    mPortalState = PortalConnnect.WaitConnenct;
                }
            }
            else
            if (mPortalState == PortalConnnect.WaitConnenct)
            {
                mPortalTimer += Time.deltaTime;
                // After one second the machine always moves to SendAction. Whether the attempt
                // worked is only checked there.
                if (mPortalTimer >= 1.0f)
                {
                    mConnenctCount++;
                    mPortalTimer = 0.0f;
                    mPortalState = PortalConnnect.SendAction;
                }
                // This check runs in the same frame as the increment. The 31st attempt therefore
                // sets the state to Null and shows the message instead of trying again, and Null
                // leaves the machine idle until something else sets mPortalState.
                if (mConnenctCount > 30)
                {
                    mConnenctCount = 0;
                    mPortalState = PortalConnnect.Null;
                    Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.ERROR_DISCONNECT), eGameMessageFunction.OnPortalBtnClick));

                }
            }
            else
            if (mPortalState == PortalConnnect.SendAction)
            {
                // A failed check loops back to Connenct, so Connect is called again and a new
                // one-second wait begins.
                if (TClientSendCommand.Self.mPortalClient.IsConnected())
                {
                    TClientSendCommand.Self.Send_GetDispatchServerInfo();
                    mPortalState = PortalConnnect.Finish;
                }
                else
                {
                    mPortalState = PortalConnnect.Connenct;
                }
            }
            else
            if (mPortalState == PortalConnnect.Finish)
            {
                // Null is terminal here. Once bPortalInit is true this whole block is skipped
                // until MainMenuToTitleFinish resets both fields.
                bPortalInit = true;
                mPortalState = PortalConnnect.Null;
            }
            else
            if (mPortalState == PortalConnnect.Null)
            {

            }

        }
        if (Input.GetKeyDown(KeyCode.Escape) ||
            Input.GetKeyDown(KeyCode.Home))
        {
            // The exit dialog is not offered during a race or while the fade-black overlay is
            // active, so a back press in the middle of a transition is ignored.
            if (mGameState != eGameState.GS_RACE)
            {
                if (TFadeBlack.Self.mUI.gameObject.activeSelf == false)
                {
                    Self.StartCoroutine(TExit.Init());
                }
            }
        }
        // While a server reply is pending, the timer grows by frame time. After 40 seconds
        // (cReLoginTime) the relogin prompt is shown and the timer starts again, so a reply that
        // never comes raises the prompt every 40 seconds. The timer is reset when no reply is
        // pending, so each wait is timed on its own.
        if (TClientSendCommand.Self != null && TClientSendCommand.Self.WaitServerResult())
        {
            mLoginTimer += Time.deltaTime;
            if (mLoginTimer >= cReLoginTime)
            {
                mLoginTimer = 0.0f;
                Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.ERROR_DISCONNECT), eGameMessageFunction.OnReLoginBtnClick));
            }
        }
        else
        {
            mLoginTimer = 0.0f;
        }
        // SetGameError only records the error, and it is shown here on the next frame. If two
        // errors arrive in the same frame, only the last one is displayed.
        if (bGameError)
        {
            bGameError = false;
            TServerErrorMessage.Self.SetActive(true, mErrorType, mErrorStr);
            if(mErrorType == 99) //BundleProtocal.PROTOCOL_CHECK_VERSION 檢核出來的版本有更新
            {
                TFadeBlack.Self.mUI.StartFadeIn();
            }
            if(mErrorType == 20) //找不到此帳號資料
            {
                Self.StartCoroutine(TitleToLogin());
            }
        }
        // One-shot flags like this one are cleared before their work runs, so each set triggers
        // exactly one run, even if the work sets the flag again.
        if (bPurchaseItemDataInit)
        {
            bPurchaseItemDataInit = false;
            StartCoroutine(TPurchaseItemData.Init());
            TSDebug.info("TPurchaseItemData.Init()");
        }
        // Runs once per set: it saves the account, switches the friend and login buttons, and
        // fades in.
        if (bSocialLink)
        {
            bSocialLink = false;
            TSDebug.info("MGameSystem Start");
            TPlayerData.Self.SetPlayerAccountXml();
            TMainMenu.Self.mUI.FriendBtnIsEnable(true);
            TMainMenu.Self.mUI.LoginBtnIsEnable(false);
            TFadeBlack.Self.mUI.StartFadeIn();
            TSDebug.info("MGameSystem End");
        }
        // Here mFriendCount != 0 keeps an empty list from counting as complete. bSendFriendData is
        // set before the loop, so each friend is requested once. Example: with mFriendCount 3 and
        // three list entries, three requests go out, and later frames skip the block.
        if (mGameState > eGameState.GS_LOGIN && bSendFriendData == false && mFriendCount != 0 && mFriendCount == TPlayerData.Self.mFriendListData.Count)
        {
            bSendFriendData = true;
            TSDebug.info("SendFriendData");
            for (int i = 0; i < TPlayerData.Self.mFriendListData.Count; i++)
            {
                TClientSendCommand.Self.Send_FriendIDToGetData(TPlayerData.Self.mFriendListData[i].mID);
            }
        }
        // Unlike the block above, this resend does not check mFriendCount or bSendFriendData.
        // Every set requests data for all current friends again.
        if (bSocialLinkFriend == true)
        {
            TSDebug.info("In Game Link SendFriendData");
            bSocialLinkFriend = false;
            for (int i = 0; i < TPlayerData.Self.mFriendListData.Count; i++)
            {
                TClientSendCommand.Self.Send_FriendIDToGetData(TPlayerData.Self.mFriendListData[i].mID);
            }
        }
        // The refresh needs picture downloads equal to replies (and non-zero) and server results
        // equal to the list size. Example: with 3 friends, it waits for 3 replies, 3 pictures and
        // 3 results, and then bUpdateFriendOK stops further refreshes.
        if (bUpdateFriendOK == false && mFriendBackCount != 0 && mFriendBackCount == mFriendPicDownloadCount)
        {
            if (mFriendServerResultCount == TPlayerData.Self.mFriendListData.Count)
            {
                TSDebug.info("UpdateFriendOK");
                bUpdateFriendOK = true;
                TFriend.Self.mUI.UpdateFriend(TPlayerData.Self.mFriendListData);
            }
        }
        if(bLoginFail)
        {
            // mTime is the same field the link-fail branch below uses to count toward mCloseTime.
            mTime += Time.deltaTime;
            if(mTime > mCloseTime)
            {
                bLoginFail = false;
                TLoading.Self.SetActive(false);
                mTime = 0.0f;
            }
        }
        if (bLinkFail)
        {
            mTime += Time.deltaTime;
            if (mTime > mCloseTime)
            {
                bLinkFail = false;
                TFadeBlack.Self.mUI.StartFadeIn();
                mLinkTime = 0.0f;
            }
        }
        // Defers the login-check completion to the frame loop. The flag is cleared first so the
        // call is made once per set.
        if (bLoginCheckUserResult)
        {
            bLoginCheckUserResult = false;
            TFBLogin.LoginCheckUserFinish();
        }
    }
    /// <summary>
    /// Unity passes false to this callback when the application resumes from pause. The ticket
    /// update is therefore sent on resume, but only outside login, creation and race states, and
    /// only when the ticket count is not at its maximum. TClientSendCommand.Self must exist, and
    /// TPlayerData.Self is read after that check.
    /// </summary>
    void OnApplicationPause(bool focusStatus)
    {
        //這個事件在從瀏覽器切回遊戲時會觸發，所以如果你需要在離開遊戲,
        //或是回到遊戲時，做什麼事情的話，或可以加在這。

        //focusStatus : true = 回到遊戲中
        // false = 離開遊戲
            if (focusStatus == false)
        {
            if(TClientSendCommand.Self != null && 
                mGameState != eGameState.GS_LOGIN &&
                mGameState != eGameState.GS_CREATE &&
                mGameState != eGameState.GS_RACE &&
                TPlayerData.Self.IsTicketMax() == false)
            {
                TClientSendCommand.Self.Send_PlayerUpdateTicket();
            }
            
        }
    }





    /// <summary>
    /// Must run before any other method here, because it sets Self, finds both cameras and the root
    /// objects, and resets the one-shot flags Update reads.
    /// </summary>
    private void InitMain()
    {
        // Integer division on both sides. Example: a 1080x1920 screen gives 640 > 540, so Width
        // mode; a 1280x720 screen gives 240 > 640, false, so Height mode.
        if ((Screen.height / 3) > (Screen.width / 2))
        {
            mUIMode = eUIMode.UIMode_Width;
        }
        else
        {
            mUIMode = eUIMode.UIMode_Height;
        }
        Self = gameObject.GetComponent<MGameSystem>();
        // These paths must exist in the loaded scene, or GetComponent is called on null and
        // start-up stops here.
        m2DCamera = GameObject.Find("UIRoot/Camera").GetComponent<Camera>();
        m3DCamera = GameObject.Find("3DRoot/3DCamera").GetComponent<Camera>();
        // The 3D camera stays off until a login, create or main-menu finish turns it on.
        Set3DCameraActive(false);
        mAnchorObj = m2DCamera.GetChildGameObject("Anchor");
        m3DActObj = GameObject.Find("3DRoot");
        mUIRootObj = GameObject.Find("UIRoot");

        mFPS = gameObject.GetComponent<MFPS>();

        bGamePlayStop = true;
        mNowState = eNowState.Title;
        bGameError = false;
        bSocialLink = false;
        bSendFriendData = false;
        mFriendCount = 0;
        bUpdateFriendOK = false;
        mFriendBackCount = 0;
        bSocialLinkFriend = false;
    }

    /// <summary>
    /// Waits one frame, then creates a dedicated "BGM" object that holds the MMusic component every
    /// transition uses through mMusic.
    /// </summary>
    private IEnumerator InitMusic()
    {
        yield return true;
        mMusicObj = new GameObject("BGM");
        mMusic = mMusicObj.AddComponent<MMusic>();
        mMusic.Init();
    }

    /// <summary>
    /// Returns false and queues a disconnect message when the device reports no network. Any other
    /// reachability value counts as online, and the true result lets ZeroToTitle continue.
    /// </summary>
    private bool ChechInterNet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.ERROR_DISCONNECT),
                eGameMessageFunction.OnCheckBundleBtnClick));
            TSDebug.info("Shit!!!!");
            return false;
        }

        return true;
    }
    /// <summary>
    /// Used both at launch and after MainMenuToTitle. The order matters: the command client must be
    /// created before Update can connect the portal, the portal must finish before the version
    /// check can complete, and the data tables load only after the version check.
    /// </summary>
    public IEnumerator ZeroToTitle()
    {
        while((bCheckInterNetFinish == false))
        {
            yield return new WaitForSeconds(1.0f);
        }
        // Leaving GS_CHECK_INTERNET stops Update's reachability polling. Any message left from a
        // failed check is then freed.
        mGameState = eGameState.GS_LOGIN;
        if(TGameMessage.Self != null)
        {
            Self.StartCoroutine(TGameMessage.Free());
        }
        yield return StartCoroutine(TLoading.Init());
        yield return StartCoroutine(TFBLogin.Init());
        yield return StartCoroutine(TFadeBlack.Init());
        yield return StartCoroutine(TLogoShow.Init());
        yield return StartCoroutine(TTouchToStart.Init());
        yield return StartCoroutine(TServerErrorMessage.Init());
        yield return StartCoroutine(TLogoShow.Self.mLogoShowUI.EndLoadingFadeOut());

        yield return StartCoroutine(TPlayerData.Init());
        TPlayerData.Self.ReadPlayerAccountXml();
        Debug.Log("TPlayerData.Self.ReadPlayerAccountXml");
        // Creating TClientSendCommand.Self is what lets Update's portal machine start its first
        // Connect.
        yield return StartCoroutine(TClientSendCommand.Init());
        while (bPortalInit == false)
        {
            yield return new WaitForSeconds(1.0f);
        }

        while (TClientSendCommand.Self.bPortalConnectFinish == false)
        {
            Debug.Log("Wait PortalConnectFinish!!");
            yield return new WaitForSeconds(0.5f);
        }



        // Polled every frame, because TCheckVersion.Self may not exist yet when this loop is first
        // reached.
        while(TCheckVersion.Self == null || TCheckVersion.Self.mCheckVersion.GetCheckVersionState() != eGameDataCheck.Complete)
        {
            yield return true;
        }
        TCheckVersion.Self.SetActive(false);
        TFadeBlack.Self.LoadBundle();
        StartCoroutine(TFadeBlack.Self.mUI.IStartFadeIn());

        
        yield return StartCoroutine(TItemData.Init());
        yield return StartCoroutine(TCarMeshAvatatData.Init());
        yield return StartCoroutine(TMissionData.Init());
        yield return StartCoroutine(TAchievementData.Init());
        yield return StartCoroutine(TNoviceTuitionaData.Init());
        yield return StartCoroutine(TNPCData.Init());
        yield return StartCoroutine(TObsData.Init());
        yield return StartCoroutine(TCoinPath.Init());
        yield return StartCoroutine(TRaceShopData.Init());
        yield return StartCoroutine(TNewsData.Init());
        yield return StartCoroutine(TLevelExpData.Init());
        yield return StartCoroutine(TSeriesData.Init());
        yield return StartCoroutine(TGCMManage.Init());
        // Each SysFree call waits for Resources.UnloadUnusedAssets to finish, so assets from the
        // modules just loaded or freed are released before the next step.
        yield return StartCoroutine(SysFree());

        yield return StartCoroutine(ZeroToTitleFinish());
    }
    /// <summary>
    /// Enabling the start button is the last step, so the player cannot leave the title before
    /// every data table has loaded.
    /// </summary>
    public IEnumerator ZeroToTitleFinish()
    {
        yield return true;
        TPlayerData.Self.SetPlayerSetting();
        TTouchToStart.Self.mUI.SetStartBtnActive(true);
        TGameTipData.Self.LoadBundle();
    }
    /// <summary>
    /// Yields one frame at a time until the command client reports no pending reply.
    /// TClientSendCommand.Self must exist.
    /// </summary>
    public IEnumerator WaitServer()
    {
        while (TClientSendCommand.Self.WaitServerResult())
        {

            yield return true;
        }
    }
    /// <summary>
    /// Runs after touch-to-start. A missing uuid sends the player to the login screen. Otherwise
    /// the player logs in with the saved social type, and for Kakao or unknown types nothing is
    /// sent.
    /// </summary>
    public IEnumerator TitleToNext()
    {
        // After the login step, this waits each frame for bContinue, which this file never sets to
        // true, so the flow continues only when other code sets it.
        yield return true;

        yield return StartCoroutine(TTouchToStart.Free());
        yield return StartCoroutine(TLogoShow.Free());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(TSuggestionWindow.Init());
        yield return StartCoroutine(TLogin.Init());
        yield return StartCoroutine(TGarage.Init());
        yield return StartCoroutine(TCarAssembler.Init());
        yield return StartCoroutine(TCreateFlow.Init());
        // Only an exact empty uuid counts as missing. A null uuid takes the else branch.
        if (TPlayerData.Self.mPlayerAccountData.mUuid == string.Empty)
        {
            TSDebug.info("TitleToLogin");
            Debug.Log("TitleToLogin");
            Self.StartCoroutine(TitleToLogin());
        }
        else
        {
            TSDebug.info(" Social Type = " + TPlayerData.Self.mPlayerAccountData.mSocialType);
            switch (TPlayerData.Self.mPlayerAccountData.mSocialType)
            {
                case (byte)eSocialType.Null:
                    TClientSendCommand.Self.Send_Login();
                    break;

                case (byte)eSocialType.FaceBook:
                    TFBLogin.Self.FBAuth();
                    break;

                case (byte)eSocialType.Kakao:
                    break;
            }
        }
        // If bContinue is never set, for example when the social type matches no case, the
        // coroutine waits here for good.
        while (bContinue == false)
        {
            yield return true;
        }

        TClientSendCommand.Self.Send_RequireIABKey(eIAPKeyType.CHT);
        TPlayerData.Self.SetPlayerAccountXml();
        if (Self.bCreate)
        {
            TSDebug.info("ToCreate");
            Self.StartCoroutine(ToCreate());
        }
        else
        {
            // The tutorial module must be initialized here because MainMenuInitFinish activates
            // TNoviceTuitional when novice status is SHOW.
            if (TPlayerData.Self.mBasciData.mNoviceStatus == (byte)eNoviceStep.SHOW)
            {
                yield return StartCoroutine(TNoviceTuitional.Init());
            }
            switch (mNowState)
            {
                case eNowState.Title:
                    TSDebug.info("Create = false , TitleToMainMenu");
                    Self.StartCoroutine(TitleToMainMenu());
                    break;

                case eNowState.Login:
                    TFadeBlack.Self.mUI.StartFadeOut();
                    TSDebug.info("LoginToMainMenu");
                    Self.StartCoroutine(LoginToMainMenu());
                    break;
            }
        }
    }
    /// <summary>
    /// Setting mNowState first means a later TitleToNext finishes through LoginToMainMenu. Update
    /// also starts this coroutine on error type 20.
    /// </summary>
    public IEnumerator TitleToLogin()
    {
        mNowState = eNowState.Login;
        yield return true;
        mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Login);
        yield return StartCoroutine(TCheckVersion.Free());
        yield return StartCoroutine(TTouchToStart.Free());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(TitleToLoginFinish());
    }
    /// <summary>
    /// Switches to GS_LOGIN and shows the login and create-flow UI with the 3D car view behind it.
    /// </summary>
    public IEnumerator TitleToLoginFinish()
    {
        yield return true;
        mGameState = eGameState.GS_LOGIN;
        Set3DCameraActive(true);
        TLogin.Self.SetActive(true);
        TCreateFlow.Self.SetActive(true);
        TCarAssembler.Self.mCarCenter.SetModeActive(true);

        Set3DCameraActive(true);

        TFadeBlack.Self.mUI.StartFadeIn();
    }
    /// <summary>
    /// Frees the title leftovers, then waits for any pending server reply, and only after that
    /// frees the login and create UI and builds the main menu.
    /// </summary>
    public IEnumerator LoginToMainMenu()
    {
        yield return StartCoroutine(TCheckVersion.Free());
        yield return StartCoroutine(TTouchToStart.Free());
        yield return StartCoroutine(SysFree());
        yield return true;
        yield return StartCoroutine(WaitServer());
        yield return StartCoroutine(TLogin.Free());
        yield return StartCoroutine(TCreateFlow.Free());
        yield return StartCoroutine(MainMenuInit());
    }
    /// <summary>
    /// The tutorial is initialized before the creation screen because ToCreateFinish activates it.
    /// WaitServer makes sure the login reply has arrived first.
    /// </summary>
    public IEnumerator ToCreate()
    {
        yield return true;
        mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Login);
        yield return StartCoroutine(TCheckVersion.Free());
        yield return StartCoroutine(TNoviceTuitional.Init());
        yield return StartCoroutine(TTouchToStart.Free());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(WaitServer());
        yield return StartCoroutine(ToCreateFinish());
    }
    /// <summary>
    /// The fade-in starts before the one-frame yield, so the creation screen is set up while the
    /// overlay fades.
    /// </summary>
    public IEnumerator ToCreateFinish()
    {
        TFadeBlack.Self.mUI.StartFadeIn();
        yield return true;

        mGameState = eGameState.GS_CREATE;
        TNoviceTuitional.Self.SetActive(true);
        TLogin.Self.SetActive(false);
        TLoading.Self.SetActive(false);
        TNoviceTuitional.Self.SetActive(true);
        TCreateFlow.Self.mUI.ToCreatCar();
        TGarage.Self.mGarage.SetScrollActive(true);
        TCarAssembler.Self.mCarCenter.SetModeActive(true);
        TGarage.Self.mGarage.CreateCarScreen();

        Set3DCameraActive(true);
    }
    /// <summary>
    /// MainMenuInitFinish later sees GS_CREATE as the previous state and shows the tutorial instead
    /// of daily and news.
    /// </summary>
    public IEnumerator CreatToMenu()
    {
        yield return true;
        TGarage.Self.mGarage.CreateToLobby();
        yield return StartCoroutine(TCreateFlow.Free());
        yield return StartCoroutine(MainMenuInit());
    }
    public IEnumerator TitleToMainMenu()
    {
        yield return StartCoroutine(TLogin.Free());
        yield return StartCoroutine(TCreateFlow.Free());
        yield return StartCoroutine(WaitServer());
        yield return StartCoroutine(MainMenuInit());
    }
    /// <summary>
    /// Builds every main-menu module in sequence. Each Init finishes before the next one starts, so
    /// a later module can use the Self of an earlier one.
    /// </summary>
    public IEnumerator MainMenuInit()
    {
        yield return true;
        yield return StartCoroutine(TMail.Init());
        yield return StartCoroutine(TAchievementBox.Init());
        yield return StartCoroutine(TSuggestionWindow.Init());
        yield return StartCoroutine(TGarage.Init());
        yield return StartCoroutine(TCarAssembler.Init());
        yield return StartCoroutine(TMainMenu.Init());
        yield return StartCoroutine(TMenuTitle.Init());
        yield return StartCoroutine(TBag.Init());
        yield return StartCoroutine(TMissionFlow.Init());
        yield return StartCoroutine(TMissionFlow.InitWorldMap());
        yield return StartCoroutine(TMissionFlow.InitMainMission());
        yield return StartCoroutine(TMissionFlow.InitSecMission());
        yield return StartCoroutine(TMissionFlow.InitRaceMessage());
        yield return StartCoroutine(TRaceShop.Init());
        yield return StartCoroutine(TStore.Init());
        yield return StartCoroutine(TCarInfo.Init());
        yield return StartCoroutine(TAchievement.Init());
        yield return StartCoroutine(TRank.Init());
        yield return StartCoroutine(TPVPList.Init());
        yield return StartCoroutine(TCredits.Init());
        yield return StartCoroutine(TGashapon.Init());
        yield return StartCoroutine(TDaily.Init());
        yield return StartCoroutine(TMoveControll.Init());
        yield return StartCoroutine(TNews.Init());
        yield return StartCoroutine(TScreenShot.Init());
        yield return StartCoroutine(TFriend.Init());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(MainMenuInitFinish());
    }
    public IEnumerator MainMenuInitFinish()
    {
        yield return true;
        TLoading.Self.mLoading.bClose = true;
        TPlayerData.Self.SetPlayerAccountXml();
        // The previous state is captured before the overwrite because the tutorial decision below
        // depends on whether the player came from car creation.
        var aPreState = mGameState;
        mGameState = eGameState.GS_MAINMENU;
        mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Lobby);
        TGarage.Self.mGarage.MainMenuScreen();
        TCarAssembler.Self.mCarCenter.ChangeAvatar();
        TCarAssembler.Self.mCarCenter.SetModeActive(true);
        TMainMenu.Self.SetActive(true);
        TMainMenu.Self.mUI.MainSelectBtnsSetActive(true);
        TMainMenu.Self.mUI.BannerBtnsSetActive(true);
        TMenuTitle.Self.SetActive(true);

        if (TPlayerData.Self.mBasciData.mNoviceStatus == (byte)eNoviceStep.SHOW ||
            aPreState == eGameState.GS_CREATE ||
            bCreate == true)
        {
            TNoviceTuitional.Self.SetActive(true);
        }
        else
        {
            TDaily.Self.mUI.SetActive(true);
            TNews.Self.SetActive(true);
        }

        // mBattleCarIndex must be a valid index into mCarList, or this lookup throws before the
        // camera, settings and fade-in below run.
        byte aIndex = TPlayerData.Self.mBasciData.mBattleCarIndex;
        TCarAssembler.Self.mCarCenter.SetNowCarIndex();
        var aData = TPlayerData.Self.mCarList[aIndex];
        Set3DCameraActive(true);
        TPlayerData.Self.SetSettingSprite();
        TMainMenu.Self.mUI.bUpdateSign = true;
        TFadeBlack.Self.mUI.StartFadeIn();

    }
    /// <summary>
    /// The state is set to GS_RACE at once, so Escape/Home is ignored and the pause ticket send is
    /// skipped for the whole load and race. TGarage, TCarAssembler, TMenuTitle, TAchievementBox,
    /// TFriend and TNews are not freed here, and RaceToBalanceFinish reuses several of them.
    /// </summary>
    public IEnumerator ManinMenuToRace()
    {
        mGameState = eGameState.GS_RACE;
        Set3DCameraActive(false);
        TGarage.Self.SetActive(false);
        TLoading.Self.SetActive(false);
        yield return StartCoroutine(TExit.Free());
        yield return StartCoroutine(TAchievement.Free());
        yield return StartCoroutine(TInAppPurchases.Free());
        yield return StartCoroutine(TCredits.Free());
        yield return StartCoroutine(TGashapon.Free());
        yield return StartCoroutine(TDaily.Free());
        yield return StartCoroutine(TCarInfo.Free());
        yield return StartCoroutine(TMail.Free());
        yield return StartCoroutine(TMainMenu.Free());
        yield return StartCoroutine(TMoveControll.Free());
        yield return StartCoroutine(TRaceShop.Free());
        yield return StartCoroutine(TPVPList.Free());
        yield return StartCoroutine(TRank.Free());
        yield return StartCoroutine(TStore.Free());
        yield return StartCoroutine(TMissionFlow.Free());
        yield return StartCoroutine(TBag.Free());
        yield return StartCoroutine(TScreenShot.Free());
        yield return StartCoroutine(TRaceBalance.Free());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(TParticleMgr.Init());
        yield return StartCoroutine(TObsEffectManage.Init());
        yield return StartCoroutine(TCarManage.Init());
        yield return StartCoroutine(TActManage.Init());
        yield return StartCoroutine(TSpAni3dData.Init());
        yield return StartCoroutine(TSpAni2dData.Init());
        yield return StartCoroutine(TMapManage.Init());
        yield return StartCoroutine(T3DMapManage.Init());
        yield return StartCoroutine(TCutsceneMgr.Init());
        yield return StartCoroutine(TInverse.Init());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(ManinMenuToRaceFinish());
    }
    /// <summary>
    /// Music comes from the scene type of the current mission, and unlisted scene types fall back
    /// to BGM_Main. SearchDataByIndex must return data for mMissionIndex, or SceneType throws.
    /// </summary>
    public IEnumerator ManinMenuToRaceFinish()
    {
        TCarAssembler.Self.mCarCenter.mEyes.SetAuto(false);
        TCarAssembler.Self.SetActive(false);
        yield return true;
        var aData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
        switch (aData.SceneType)
        {
            case (byte)eMapScene.Forest:
                mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Map_Forest);
                break;

            case (byte)eMapScene.Snow:
                mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Map_Snow);
                break;

            case (byte)eMapScene.Sand:
                mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Map_Sand);
                break;

            default:
                mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Main);
                break;
        }

        TLoading.Self.SetActive(false);
        TFadeBlack.Self.mUI.StartFadeIn();
        Set3DCameraRect(mGameState);
        TActManage.Self.SetActive(true);
        // The VS intro is finished only after this 1.5-second pause. The 2D and 3D animation
        // atlases load after it.
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(TRaceVSUI.Self.mVSUI.Finish());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(TSpAni2dData.Self.LoadAtlasBundle());
        yield return StartCoroutine(TSpAni3dData.Self.LoadAtlasBundle());

        // Keeps the screen awake during the race. RaceToBalanceFinish restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    /// <summary>
    /// The ticket update is sent as the race ends.
    /// </summary>
    public IEnumerator RaceToBalance()
    {
        TClientSendCommand.Self.Send_PlayerUpdateTicket();
        mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Lobby);
        // The race result is read before TInverse is freed below, because the freed module owns
        // the UI that holds it.
        var aState = TInverse.Self.mInverseUI.mRaceState;
        yield return true;
        Debug.Log(aState.ToString());
        mMusic.RemoveALLLoopSE();
        yield return StartCoroutine(TObsEffectManage.Free());
        yield return StartCoroutine(TInverse.Free());
        yield return StartCoroutine(TCarManage.Free());
        yield return StartCoroutine(T3DMapManage.Free());
        yield return StartCoroutine(TActManage.Free());
        yield return StartCoroutine(TMapManage.Free());
        yield return StartCoroutine(TSpAni2dData.Free());
        yield return StartCoroutine(TSpAni3dData.Free());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(TRaceBalance.Init(aState));
        // Only victory and loss change the garage screen. Any other race state goes straight to
        // the finish with the default screen.
        if (aState == eRaceState.RS_Victory)
        {
            TGarage.Self.mGarage.BossMessageScreen();
        }
        else
        if (aState == eRaceState.RS_Lose)
        {
            TGarage.Self.mGarage.LoseScreen();
        }
        yield return StartCoroutine(RaceToBalanceFinish());
    }
    /// <summary>
    /// Restores the main-menu camera viewport and puts the NPC and player cars back. The NPC object
    /// is hidden and the player car shown.
    /// </summary>
    public IEnumerator RaceToBalanceFinish()
    {
        TFadeBlack.Self.mUI.StartFadeIn();
        TPlayerData.Self.mRaceData.bBuyRaceItem = false;
        yield return true;
        Set3DCameraRect(eGameState.GS_MAINMENU);
        TMenuTitle.Self.SetActive(true);
        Self.Set3DCameraActive(true);
        TGarage.Self.SetActive(true);
        TCarAssembler.Self.mCarCenter.mEyes.ReEyes();
        TCarAssembler.Self.mCarAssembler.ReCarMeshPos(TCarAssembler.Self.mCarCenter.GetNPCObj());
        TCarAssembler.Self.mCarCenter.GetNPCObj().SetActive(false);
        TCarAssembler.Self.mCarCenter.SetMyCarInto(true);
        TCarAssembler.Self.mCarAssembler.ReCarMeshPos(TCarAssembler.Self.mCarCenter.GetNowCarObj());
        TCarAssembler.Self.SetActive(true);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    /// <summary>
    /// Re-inits the modules ManinMenuToRace freed, plus TGarage. Modules kept through the race,
    /// such as TMenuTitle, TCarAssembler and TFriend, are not re-created.
    /// </summary>
    public IEnumerator BalanceToMainMenu()
    {
        yield return true;
        TGarage.Self.mGarage.SetLoseEffActive(false);
        Set3DCameraActive(false);
        TFadeBlack.Self.mUI.StartFadeOut();
        yield return StartCoroutine(TRaceBalance.Free());
        yield return StartCoroutine(TMail.Init());
        yield return StartCoroutine(TGarage.Init());
        yield return StartCoroutine(TMainMenu.Init());
        yield return StartCoroutine(TBag.Init());
        yield return StartCoroutine(TMissionFlow.Init());
        yield return StartCoroutine(TMissionFlow.InitWorldMap());
        yield return StartCoroutine(TMissionFlow.InitMainMission());
        yield return StartCoroutine(TMissionFlow.InitSecMission());
        yield return StartCoroutine(TMissionFlow.InitRaceMessage());
        yield return StartCoroutine(TRaceShop.Init());
        yield return StartCoroutine(TStore.Init());
        yield return StartCoroutine(TCarInfo.Init());
        yield return StartCoroutine(TAchievement.Init());
        yield return StartCoroutine(TRank.Init());
        yield return StartCoroutine(TPVPList.Init());
        yield return StartCoroutine(TCredits.Init());
        yield return StartCoroutine(TGashapon.Init());
        yield return StartCoroutine(TDaily.Init());
        yield return StartCoroutine(TMoveControll.Init());
        yield return StartCoroutine(TScreenShot.Init());
        yield return StartCoroutine(SysFree());
        yield return StartCoroutine(BalanceToMainMenuFinish());


    }
    public IEnumerator BalanceToMainMenuFinish()
    {
        mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Lobby);
        TGarage.Self.SetActive(true);
        TFadeBlack.Self.mUI.StartFadeIn();
        yield return true;
        mGameState = eGameState.GS_MAINMENU;
        Set3DCameraRect(mGameState);
        TGarage.Self.mGarage.MainMenuScreen();
        TCarAssembler.Self.mCarAssembler.ReCarMeshPos(TCarAssembler.Self.mCarCenter.GetNowCarObj());
        TCarAssembler.Self.mCarCenter.SetMyCarShow();
        TMainMenu.Self.mUI.SetState(eMainMenuState.Lobby);
        TMenuTitle.Self.mMenuTitle.SetCountDownObj(true);
        TMainMenu.Self.mUI.CheckMail();
        if (TNoviceTuitional.Self != null)
        {
            TNoviceTuitional.Self.SetNoviceObjPos(new Vector3(0, 0, 0));
            TNoviceTuitional.Self.SetActive(true);
        }
        // Retry path: clears the flag so it runs once, forces PVE, refreshes the mission and race
        // message, and opens the race shop with the NPC shown.
        if (TPlayerData.Self.mRetryData.bRetry == true)
        {
            TPlayerData.Self.mRetryData.bRetry = false;
            TPlayerData.Self.mRaceData.mRaceType = eRaceType.PVE;
            TMissionFlow.Self.mSecMission.UpdateMission();
            TMissionFlow.Self.mRaceMessage.UpDateMessage();
            TGarage.Self.mGarage.BossMessageScreen();
            TCarAssembler.Self.mCarCenter.SetNPCShow();
            TMainMenu.Self.mUI.SetState(eMainMenuState.RaceShop);
        }
        // Runs on every return from balance, retry or not, using the stored retry mission ID.
        TRaceShop.Self.mUI.setShopDragItem(TPlayerData.Self.mRetryData.mMissionID);
    }
    public IEnumerator MainMenuToFriend()
    {
        yield return true;
        TFadeBlack.Self.mUI.StartFadeOut();
        yield return StartCoroutine(MainMenuToFriendFinish());
    }
    /// <summary>
    /// Shows the visited friend's avatar on the NPC car object and sets the menu state to Friend.
    /// </summary>
    public IEnumerator MainMenuToFriendFinish()
    {
        TFadeBlack.Self.mUI.StartFadeIn();
        yield return true;
        mGameState = eGameState.GS_MAINMENU;
        TCarAssembler.Self.mCarAssembler.ChangeAllAvatar(TCarAssembler.Self.mCarCenter.GetNPCObj(), TPlayerData.Self.mVisitFriendData);
        TCarAssembler.Self.mCarCenter.SetNPCShow();
        TMainMenu.Self.mUI.SetState(eMainMenuState.Friend);
    }
    public IEnumerator FriendToMainMenu()
    {
        yield return true;
        TFadeBlack.Self.mUI.StartFadeOut();
        yield return StartCoroutine(FriendToMainMenuFinish());
    }
    /// <summary>
    /// Shows the player's own car again, hides the main menu and activates the friend module with
    /// the countdown shown.
    /// </summary>
    public IEnumerator FriendToMainMenuFinish()
    {
        TFadeBlack.Self.mUI.StartFadeIn();
        yield return true;
        mGameState = eGameState.GS_MAINMENU;
        TMenuTitle.Self.SetActive(true);
        TCarAssembler.Self.mCarCenter.SetMyCarShow();
        TCarAssembler.Self.mCarCenter.SetModeActive(false);
        TMainMenu.Self.SetActive(false);
        TFriend.Self.SetActive(true);
        TMenuTitle.Self.mMenuTitle.SetCountDownObj(true);
    }

    /// <summary>
    /// Tears down every menu module, clears the saved car data and account file, and disconnects
    /// the game client. The finish step then restarts ZeroToTitle, which builds them all again.
    /// </summary>
    public IEnumerator MainMenuToTitle()
    {
        yield return true;
        TFadeBlack.Self.mUI.StartFadeOut();
        Set3DCameraActive(false);
        TMenuTitle.Self.SetActive(false);
        yield return StartCoroutine(TExit.Free());
        yield return StartCoroutine(TAchievement.Free());
        yield return StartCoroutine(TAchievementBox.Free());
        yield return StartCoroutine(TInAppPurchases.Free());
        yield return StartCoroutine(TCredits.Free());
        yield return StartCoroutine(TGashapon.Free());
        yield return StartCoroutine(TDaily.Free());
        yield return StartCoroutine(TFriend.Free());
        yield return StartCoroutine(TCarInfo.Free());
        yield return StartCoroutine(TMail.Free());
        yield return StartCoroutine(TMainMenu.Free());
        yield return StartCoroutine(TMenuTitle.Free());
        yield return StartCoroutine(TMoveControll.Free());
        yield return StartCoroutine(TRaceShop.Free());
        yield return StartCoroutine(TPVPList.Free());
        yield return StartCoroutine(TRank.Free());
        yield return StartCoroutine(TStore.Free());
        yield return StartCoroutine(TMissionFlow.Free());
        yield return StartCoroutine(TBag.Free());
        yield return StartCoroutine(TGarage.Free());
        yield return StartCoroutine(TCarAssembler.Free());
        yield return StartCoroutine(TScreenShot.Free());
        yield return StartCoroutine(SysFree());

        TPlayerData.Self.ClearResetCarData();
        // Passed by reference, so the delete call can change bSocialLoginInGame.
        TPlayerData.Self.DeletePlayerAccountXml(ref bSocialLoginInGame);
        
        TClientSendCommand.Self.mClient.Disconnect();
        yield return StartCoroutine(TClientSendCommand.Free());
        yield return StartCoroutine(MainMenuToTitleFinish());
    }
    /// <summary>
    /// Resetting bPortalInit and mPortalState lets Update connect again once ZeroToTitle has
    /// created the new command client. mGameState and bCheckInterNetFinish are left as they are, so
    /// the internet wait passes at once.
    /// </summary>
    public IEnumerator MainMenuToTitleFinish()
    {
        bContinue = false;
        bPortalInit = false;
        mPortalState = PortalConnnect.Connenct;
        yield return true;
        yield return StartCoroutine(ZeroToTitle());

    }
    /// <summary>
    /// Yielding the AsyncOperation makes callers wait until the unload has completed, not just
    /// started.
    /// </summary>
    public IEnumerator SysFree()
    {
        yield return Resources.UnloadUnusedAssets();
    }


    //Base
    public GameObject GetAnchorObj()
    {
        return mAnchorObj;
    }

    public GameObject Get3DActObj()
    {
        return m3DActObj;
    }
    public GameObject GetUIRootObj()
    {
        return mUIRootObj;
    }


    /// <summary>
    /// Both setters switch the whole camera GameObject, so child objects under the camera are
    /// switched with it.
    /// </summary>
    public void Set2DCameraActive(bool iActive)
    {
        m2DCamera.gameObject.SetActive(iActive);
    }
    public void Set3DCameraActive(bool iActive)
    {
        m3DCamera.gameObject.SetActive(iActive);
    }
    /// <summary>
    /// Viewport rects are fractions of the screen: the main-menu view covers the top 60% (y 0.4,
    /// height 0.6) and the race view the top 35.5% (y 0.645, height 0.355). States other than these
    /// two leave the camera as it is.
    /// </summary>
    public void Set3DCameraRect(eGameState iType)
    {
        if (iType == eGameState.GS_MAINMENU)
        {
            m3DCamera.depth = 0;
            m3DCamera.transform.localPosition = new Vector3(0, 0, -1.2f);
            m3DCamera.transform.localRotation = new Quaternion();
            m3DCamera.rect = new Rect(0.0f, 0.4f, 1.0f, 0.6f);
            TShelter.Self.mShelterUI.ReSet3DCameraRect();
        }
        else
        if (iType == eGameState.GS_RACE)
        {
            m3DCamera.depth = 2;
            m3DCamera.transform.localPosition = new Vector3(0.05090332f, 0.001605036f, 0.9328014f);
            // Rotate adds to the camera's current rotation, so the race pose depends on the
            // rotation the camera has when this runs.
            m3DCamera.transform.Rotate(new Vector3(6.473707f, 354.3307f, 0.04018273f));
            m3DCamera.rect = new Rect(0.0f, 0.645f, 1.0f, 0.355f);
            TShelter.Self.mShelterUI.ReSet3DCameraRect();
            TMapManage.Self.mUI.ResetChasePos();
        }
    }
    /// <summary>
    /// Changing the state directly also changes what Update does from the next frame: internet
    /// polling, Escape/Home handling and the friend request gate all read mGameState.
    /// </summary>
    public void ChangeState(eGameState iType)
    {
        mGameState = iType;
    }
    /// <summary>
    /// Only records the error. Update shows the panel on its next run, and a later call in the same
    /// frame replaces these values.
    /// </summary>
    public void SetGameError(byte iType, string iStr)
    {
        bGameError = true;
        mErrorType = iType;
        mErrorStr = iStr;
    }
    /// <summary>
    /// The download runs as a coroutine on this component, so it keeps running across module Free
    /// calls as long as the game system object exists.
    /// </summary>
    public void DownloadPic(FriendData iData)
    {
        Self.StartCoroutine(TPlayerData.Self.DownLoadFriendPic(iData));
    }
}
