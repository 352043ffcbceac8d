/*
 * Runs the tutorial overlay. A message panel with an animated car shows pages of text; then a dark
 * mask leaves one rectangle open, an arrow points into it, and the player must press there before
 * the next step begins. The step, page and picture counters index into TNoviceTuitionaData, which
 * supplies the text, emotion, mask corners and arrow placement. Every panel button goes through
 * OnBtnClick, Update checks taps on the mask for later steps, and NovicePressBtn gives the same
 * advance when it is called from outside. Skipping or finishing reports a status to the server,
 * restores the lobby UI and frees the tutorial.
 */
using System;
using UnityEngine;

/// <summary>
/// Description      : 新手教學
/// </summary>
public class MNoviceTuitional : MonoBehaviour
{
    /*=========================================================
	// Private Param
	========================================================*/

    //面板座標基準
    const float mHalfGameWidth = 320.0f;
    /// <summary>
    /// These are half of a 640 by 960 frame. BlackArea sizes each mask piece from these values, and
    /// the full-screen click area uses 640 by 960.
    /// </summary>
    const float mHalfGameHeight = 480.0f;

    //目前教學狀態
    private eNoviceState mNoviceState;

    //Altals
    public UIAtlas mAtlas;

    //2D攝影機
    private Camera m2DCamera;

    //黑色區域物件
    private GameObject mCoverBlackObj;

    //訊息頁面物件
    private GameObject mMessagePageObj;

    //遮罩背景
    private GameObject mCoverBG;

    //下方左黑色區域
    private GameObject mBottomLeftBlackObj;

    //下方右黑色區域
    private GameObject mBottomRightBlackObj;

    //上方左黑色區域
    private GameObject mTopLeftBlackObj;

    //上方右黑色區域
    private GameObject mTopRightBlackObj;

    //跳過按鈕
    private GameObject mSkipObj;

    //指示箭頭
    private GameObject mArrowObj;

    //訊息面版
    private UILabel mMessageLabel;

    //確認按鈕
    private UIButtonMessage mBtnConfirm;

    //跳過按鈕
    private UIButtonMessage mBtnSkip;

    //取消按鈕
    private UIButtonMessage mBtnCancel;

    //繼續按鈕
    private UIButtonMessage mBtnNextPage;

    //操作按鈕
    private UIButtonMessage mOperate;

    //汽車表情按鈕
    private UIButtonMessage mBtnCar;

    //汽車表情圖片
    private UISpriteAnimation mSpriteCar;

    //黑色區域第一點
    public Vector3 mPointOne;

    //黑色區域第二點
    public Vector3 mPointTwo;

    //設定畫面狀態
    public bool bSetScreen = false;

    //目前教學步驟
    public byte mNowStep;

    //目前教學圖片編號
    public byte mNowPic;

    //目前教學文章頁數
    public byte mNowPage;

    //點擊區域範圍物件
    private GameObject mClickArea;

    //2D射線
    private Ray ray;

    //點擊物件
    private RaycastHit[] mHits;

    //開啟點擊狀態
    bool bStartToClick = false;

    //2D射線點擊
    Vector3 mEditorGetPos;

    //結束指令已送出
    private bool bSendEndAction = false;

    //點擊到正確按鈕
    private bool bClickBtn = false;

    //點擊到點擊區域
    private bool bClickArea = false;

    private bool bBtnDown = false;

    private bool bBtnUp = false;

    //名稱
    string[] CheckStr = {
                            null,"Btn_MyCar","Btn_Race","Btn_Back","Btn_GoRace",
                            "btn_story","Mission0","0","Btn_Next","btn_Race",null,
                            "Btn_Shop",null,null,null,null,
                            "Btn_Back","Btn_Other",null,null,null,null,
                            null,null,null
                        };

    //點擊區域座標
    Vector3[] mClickAreaPoint = {
                                    new Vector3(0,0,0),new Vector3(-68.52537f,-416.1417f,600),new Vector3(246.7492f,-15.91535f,600),new Vector3(-251.7511f,-15.91535f,600),new Vector3(-236,-418,600),
                                    new Vector3(-145.8836f,147.4512f,600),new Vector3(-4.377848f,296.3056f,600),new Vector3(-4.377848f,296.3056f,600),new Vector3(265.6635f,-12.14155f,600),new Vector3(74.15884f,-386.9581f,600),
                                    new Vector3(0,0,0),new Vector3(90.84531f,-418,600),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),
                                    new Vector3(0,0,0),new Vector3(-251.7511f,-15.91535f,600),new Vector3(247.0433f,-418,600),new Vector3(0,0,0),new Vector3(0,0,0),
                                    new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0)
                                };

    //點擊區域範圍大小
    Vector3[] mClickAreaColider = {
                                        new Vector3(0,0,0),new Vector3(140f,120,1),new Vector3(119,100,1),new Vector3(86,95,1),new Vector3(140,120,1),
                                        new Vector3(230,180,1),new Vector3(580,130,1),new Vector3(580,130,1),new Vector3(114,73,1),new Vector3(410,132,1),
                                        new Vector3(0,0,0),new Vector3(140,120,1),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),
                                        new Vector3(0,0,0),new Vector3(86,95,1),new Vector3(140,120,1),new Vector3(0,0,0),new Vector3(0,0,0),
                                        new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0),new Vector3(0,0,0)
                                    };
    /*=========================================================
	 Enum
	========================================================*/
    private enum eNoviceState
    {
        /// <summary>
        /// This is set while the skip confirmation is showing. Taps on NextPage and the car are
        /// ignored until Cancel returns the state to Normal.
        /// </summary>
        Skip,
        Normal
    }

    /*=========================================================
    // Public Methods
    ========================================================*/

    private void Start()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //取得2D攝影機
        m2DCamera = MGameSystem.Self.m2DCamera;

        //黑色遮罩背景
        mCoverBG = base.gameObject.GetChildGameObject("CoverBG");
        //左下角黑色遮罩區域
        mBottomLeftBlackObj = base.gameObject.GetChildGameObject("CoverBG/SpiritBlack1");
        //左上角黑色遮罩區域
        mTopLeftBlackObj = base.gameObject.GetChildGameObject("CoverBG/SpiritBlack2");
        //右上角黑色遮罩區域
        mTopRightBlackObj = base.gameObject.GetChildGameObject("CoverBG/SpiritBlack3");
        //右下角黑色遮罩區域
        mBottomRightBlackObj = base.gameObject.GetChildGameObject("CoverBG/SpiritBlack4");
        //點擊區域範圍物件
        mClickArea = base.gameObject.GetChildGameObject("CoverBG/ClickArea");
        //指示箭頭
        mArrowObj = base.gameObject.GetChildGameObject("CoverBG/Sprite_arrow");
        //跳過按鈕
        mSkipObj = base.gameObject.GetChildGameObject("MessagePage/Btn_Skip");

        //訊息面板
        mMessagePageObj = base.gameObject.GetChildGameObject("MessagePage");

        //訊息欄位
        mMessageLabel = base.gameObject.GetChildGameObject("MessagePage/Label_Content").GetComponent<UILabel>();

        //確認按鈕
        mBtnConfirm = base.gameObject.GetChildGameObject("MessagePage/Btn_Confirm").AddComponent<UIButtonMessage>();
        // Each button gets a UIButtonMessage that sends OnBtnClick to this object on click.
        // OnBtnClick tells the buttons apart only by the clicked object's name, so these child
        // names must stay as they are.
        mBtnConfirm.functionName = "OnBtnClick";
        mBtnConfirm.target = base.gameObject;
        mBtnConfirm.trigger = UIButtonMessage.Trigger.OnClick;

        // This reads mAtlas, so mAtlas must be assigned before Init runs. TNoviceTuitional sets it
        // in its atlas callback just before calling Init.
        mBtnConfirm.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        //取消按鈕
        mBtnCancel = base.gameObject.GetChildGameObject("MessagePage/Btn_Cancel").AddComponent<UIButtonMessage>();
        mBtnCancel.functionName = "OnBtnClick";
        mBtnCancel.target = base.gameObject;
        mBtnCancel.trigger = UIButtonMessage.Trigger.OnClick;

        mBtnCancel.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        //跳過按鈕
        mBtnSkip = base.gameObject.GetChildGameObject("MessagePage/Btn_Skip").AddComponent<UIButtonMessage>();
        mBtnSkip.functionName = "OnBtnClick";
        mBtnSkip.target = base.gameObject;
        mBtnSkip.trigger = UIButtonMessage.Trigger.OnClick;

        mBtnSkip.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        //繼續按鈕
        mBtnNextPage = base.gameObject.GetChildGameObject("MessagePage/Btn_NextPage").AddComponent<UIButtonMessage>();
        mBtnNextPage.functionName = "OnBtnClick";
        mBtnNextPage.target = base.gameObject;
        mBtnNextPage.trigger = UIButtonMessage.Trigger.OnClick;

        //操作按鈕
        mOperate = base.gameObject.GetChildGameObject("Operate").AddComponent<UIButtonMessage>();
        mOperate.functionName = "OnBtnClick";
        mOperate.target = base.gameObject;
        mOperate.trigger = UIButtonMessage.Trigger.OnClick;

        //汽車按鈕
        mBtnCar = base.gameObject.GetChildGameObject("MessagePage/CarPic/Sprite_Car").AddComponent<UIButtonMessage>();
        mBtnCar.functionName = "OnBtnClick";
        mBtnCar.target = base.gameObject;
        mBtnCar.trigger = UIButtonMessage.Trigger.OnClick;

        //汽車符號圖片
        mSpriteCar = base.gameObject.GetChildGameObject("MessagePage/CarPic/Sprite_Car").GetComponent<UISpriteAnimation>();

        // A player whose status is SHOW starts at step 2 with the skip object shown. Anyone else
        // starts at step 1, and the skip object is left as it is.
        if (TPlayerData.Self.mBasciData.mNoviceStatus == (byte)eNoviceStep.SHOW)
        {
            mNowStep = 2;
            mSkipObj.SetActive(true);
        }
        else
        {
            mNowStep = 1;
        }

        mNowPage = 1;
        bStartToClick = false;

        // TNoviceTuitionaData.Self must already be loaded, because the text and emotion are read
        // from it by step number.
        ChangeText(mNowStep, mNowPage);

        ChangeEmotion(mNowStep);

        //預設為正常
        mNoviceState = eNoviceState.Normal;
    }

    /// <summary>
    /// Only the frame's first touch drives this method. With no touch it returns at once, so even a
    /// pending bSetScreen waits until the next touch.
    /// </summary>
    void Update()
    {
        if (Input.touchCount > 0)
        {
            mEditorGetPos = Input.touches[0].position;
        }
        else
        {
            return;
        }
        //目前步驟
        if (bSetScreen == true)
        {
            // The flag is cleared first so that the mPointOne and mPointTwo rectangle set from
            // outside is applied only once.
            bSetScreen = false;
            BlackArea(mPointOne, mPointTwo);
        }
        // Steps up to 12, and steps 17 and 18, are never advanced here. Their other advance paths
        // are OnBtnClick and NovicePressBtn.
        if (mNowStep > 12 && mNowStep != 17 && mNowStep != 18)
        {
            // bStartToClick becomes true only when the message panel has been dismissed into the
            // mask view, and each step change resets it to false.
            if (Input.GetButtonDown("Fire1") && bStartToClick == true)
            {
                ray = m2DCamera.ScreenPointToRay(mEditorGetPos);
                // RaycastAll returns every collider under the touch, so one ray can find both the
                // click area and the expected button, in any order.
                mHits = Physics.RaycastAll(ray, Mathf.Infinity);
                //判斷是否確實點到按鈕
                bClickBtn = false;
                bClickArea = false;
                for (int i = 0; i < mHits.Length; i++)
                {
                    if (mHits[i].transform.gameObject.name == "ClickArea")
                    {
                        bClickArea = true;
                    }
                    //透過字串比對是否為正確按鈕
                    if (CheckStr[mNowStep - 1] == null || mHits[i].transform.gameObject.name == CheckStr[mNowStep - 1])
                    {
                        bClickBtn = true;
                    }
                }
                //正常點擊狀態
                if (bClickBtn && bClickArea)
                {
                    // If pictures remain in this step, the tap moves to the next picture, moving
                    // both the arrow and the open rectangle. For example, with PicCount 3 and
                    // mNowPic 1, two taps reach picture 3 and the third tap ends the step.
                    if (mNowPic < TNoviceTuitionaData.Self.GetPicCount(mNowStep))
                    {
                        mNowPic++;
                        ChangeArrowPos(mNowStep, mNowPic);
                        BlackArea(TNoviceTuitionaData.Self.GetPointOne(mNowStep, mNowPic), TNoviceTuitionaData.Self.GetPointTwo(mNowStep, mNowPic));
                    }
                    else if (mNowPic >= TNoviceTuitionaData.Self.GetPicCount(mNowStep) && mNowStep < TNoviceTuitionaData.Self.GetNoviceStepCount())
                    {
                        //關閉UI
                        if (mNowStep == 10)
                        {
                            TNoviceTuitional.Self.SetActive(false);
                        }
                        // The next step opens on its first page in the message panel with the mask
                        // hidden. mNowPic is not reset here; it is reset to 1 only when the panel
                        // is dismissed back into the mask in OnBtnClick.
                        mNowStep++;
                        mNowPage = 1;
                        ChangeText(mNowStep, mNowPage);
                        ChangeEmotion(mNowStep);
                        mMessagePageObj.SetActive(true);
                        mCoverBG.SetActive(false);
                        bStartToClick = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 設定範圍
    /// </summary>
    private void BlackArea(Vector3 iPointOne, Vector3 iPointTwo)
    {
        // Each mask piece is placed at a corner built from the two points and scaled from the
        // frame half-extents. For iPointOne (-100,-50) and iPointTwo (100,50): bottom-left sits at
        // (-100,-50) with scale (420,530), top-left at (100,-50) with (220,430), top-right at
        // (100,50) with (420,530), and bottom-right at (-100,50) with (220,430).
        ChangeBlackPosition(new Vector3(iPointOne.x, iPointOne.y, -400), new Vector3((mHalfGameWidth - (iPointOne.x)), mHalfGameHeight - (iPointOne.y), 1), mBottomLeftBlackObj);
        ChangeBlackPosition(new Vector3(iPointTwo.x, iPointOne.y, -400), new Vector3((mHalfGameWidth - (iPointTwo.x)), mHalfGameHeight + (iPointOne.y), 1), mTopLeftBlackObj);
        ChangeBlackPosition(new Vector3(iPointTwo.x, iPointTwo.y, -400), new Vector3((mHalfGameWidth + (iPointTwo.x)), mHalfGameHeight + (iPointTwo.y), 1), mTopRightBlackObj);
        ChangeBlackPosition(new Vector3(iPointOne.x, iPointTwo.y, -400), new Vector3((mHalfGameWidth + (iPointOne.x)), mHalfGameHeight - (iPointTwo.y), 1), mBottomRightBlackObj);
        // Step 13 and later, except 17 and 18, stretch the click area over the whole 640 by 960
        // frame, which matches Update's check. Other steps take position and size from the
        // per-step tables at index step minus 1, and an all-zero size there hides the area.
        if (mNowStep >= 13 && mNowStep != 17 && mNowStep != 18)
        {
            ChangeBlackPosition(new Vector3(0, 0, -400), new Vector3(640, 960, 1), mClickArea);
        }
        else
        {
            ChangeBlackPosition(mClickAreaPoint[mNowStep - 1], mClickAreaColider[mNowStep - 1], mClickArea);
        }
    }

    /// <summary>
    /// 移動黑色區域
    /// </summary>
    private void ChangeBlackPosition(Vector3 iPosition, Vector3 iScale, GameObject iObj)
    {
        iObj.SetActive(true);
        iObj.SetLocalPostion(iPosition);

        // A zero width or height hides the piece, and the zero axis is replaced by 1 before
        // scaling. When both are zero, only x is replaced, because the second test is an else.
        if (iScale.x == 0)
        {
            iObj.SetActive(false);
            iScale.x = 1;
        }
        else if (iScale.y == 0)
        {
            iObj.SetActive(false);
            iScale.y = 1;
        }
        iObj.SetLocalScale(iScale);
    }

    /// <summary>
    /// 改變文章
    /// </summary>
    private void ChangeText(byte iStep, byte iPage)
    {
        // Page numbers are 1-based; GetPageContent explains how a step's text is split into pages.
        mMessageLabel.text = TNoviceTuitionaData.Self.GetPageContent(iStep, iPage);
    }

    /// <summary>
    /// 改變表情符號
    /// </summary>
    private void ChangeEmotion(byte iStep)
    {
        // Emotions 0, 1 and 2 select the happy, confuse and talk animations at 3, 2 and 6 frames
        // per second. Any other value leaves the current animation unchanged.
        switch (TNoviceTuitionaData.Self.GetStepEmotion(iStep))
        {
            case 0:
                mSpriteCar.namePrefix = "happy-";
                mSpriteCar.framesPerSecond = 3;
                break;

            case 1:
                mSpriteCar.namePrefix = "confuse-";
                mSpriteCar.framesPerSecond = 2;
                break;

            case 2:
                mSpriteCar.namePrefix = "talk-";
                mSpriteCar.framesPerSecond = 6;
                break;
        }
    }

    /// <summary>
    /// 改變跳過文章
    /// </summary>
    private void ChangeSkipText()
    {
        mMessageLabel.text = TLanguageMgr.GetString(eStrEnum.Novice_ConfirmMessage);
    }

    /// <summary>
    /// 改變跳過表情符號
    /// </summary>
    private void ChangeSkipEmotion()
    {
        mSpriteCar.namePrefix = "confuse-";
        mSpriteCar.framesPerSecond = 2;
    }

    /// <summary>
    /// 改變指示箭頭位置
    /// </summary>
    private void ChangeArrowPos(byte iStep, byte iPicIndex)
    {
        mArrowObj.SetLocalPostion(TNoviceTuitionaData.Self.GetArrowPoint(iStep, iPicIndex));
        // Direction codes 0 to 3 rotate the arrow about z by 180, 0, -90 and 90 degrees. Any other
        // code keeps the previous rotation.
        switch (TNoviceTuitionaData.Self.GetArrowDirector(iStep, iPicIndex))
        {
            case 0:
                mArrowObj.transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;

            case 1:
                mArrowObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case 2:
                mArrowObj.transform.localRotation = Quaternion.Euler(0, 0, -90);
                break;

            case 3:
                mArrowObj.transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
        }
    }

    /// <summary>
    /// Btn
    /// </summary>
    private void OnBtnClick(GameObject iObj)
    {
        //窗外按鈕
        if (iObj.name == "Btn_Skip")
        {
            // The panel turns into a skip confirmation without changing the step or page, so
            // Cancel can restore exactly where the player was.
            ChangeSkipEmotion();
            ChangeSkipText();
            mBtnConfirm.gameObject.SetActive(true);
            mBtnCancel.gameObject.SetActive(true);
            mBtnNextPage.gameObject.SetActive(false);
            mNoviceState = eNoviceState.Skip;
        }
        //窗外確認按鈕
        else if (iObj.name == "Btn_Confirm")
        {
            //Server跳過新手教學
            TClientSendCommand.Self.Send_NoviceStatus(2);

            // After status 2 for a skip (or status 3 for completion below), the lobby UI is
            // brought back in place of the tutorial.
            TFadeBlack.Self.mUI.StartFadeOut();
            TDaily.Self.mUI.SetActive(true);
            TNews.Self.SetActive(true);

            ControlUI();

            TGarage.Self.mGarage.MainMenuScreen();

            TCarAssembler.Self.mCarCenter.SetMyCarShow();

            TMainMenu.Self.mUI.SetState(eMainMenuState.Lobby);
            // Free runs on MGameSystem because it destroys this object, and a coroutine owned by a
            // destroyed behaviour stops before it reaches its fade-in.
            MGameSystem.Self.StartCoroutine(TNoviceTuitional.Free());
        }
        //窗外取消按鈕
        else if (iObj.name == "Btn_Cancel")
        {
            // This undoes the skip prompt and shows the current page again, since the skip text
            // had replaced it.
            mBtnConfirm.gameObject.SetActive(false);
            mBtnCancel.gameObject.SetActive(false);
            mBtnNextPage.gameObject.SetActive(true);
            ChangeText(mNowStep, mNowPage);
            ChangeEmotion(mNowStep);
            mNoviceState = eNoviceState.Normal;
        }
        //繼續按鈕
        else if (iObj.name == "Btn_NextPage" || iObj.name == "Sprite_Car")
        {
            // Taps here are ignored while the skip prompt is up.
            if (mNoviceState == eNoviceState.Normal)
            {
                // The step's text is paged through first; the step acts only after its last page.
                if (mNowPage < TNoviceTuitionaData.Self.GetPageCount(mNowStep))
                {
                    mNowPage++;
                    ChangeText(mNowStep, mNowPage);
                }
                else if (mNowStep == 1 || mNowStep == 11)
                {
                    // Steps 1 and 11 hand control away instead of opening a mask. Step 11 leaves
                    // only the Operate button showing, and step 1 hides the whole tutorial. Both
                    // move straight to the next step's first page and first picture, and set its
                    // mask and arrow in advance.
                    if (mNowStep == 11)
                    {
                        mOperate.gameObject.SetActive(true);
                        mMessagePageObj.SetActive(false);
                    }
                    else
                    {
                        TNoviceTuitional.Self.SetActive(false);
                    }
                    mNowStep++;
                    mNowPage = 1;
                    mNowPic = 1;
                    mBtnSkip.gameObject.SetActive(true);
                    ChangeText(mNowStep, mNowPage);
                    ChangeEmotion(mNowStep);
                    BlackArea(TNoviceTuitionaData.Self.GetPointOne(mNowStep, mNowPic), TNoviceTuitionaData.Self.GetPointTwo(mNowStep, mNowPic));
                    ChangeArrowPos(mNowStep, mNowPic);
                }
                else if (mNowStep == TNoviceTuitionaData.Self.GetNoviceStepCount())
                {
                    // bSendEndAction stops a repeated tap on the last page from sending the
                    // completion status and starting Free a second time.
                    if (bSendEndAction == false)
                    {
                        bSendEndAction = true;
                        //Server完成新手教學
                        TClientSendCommand.Self.Send_NoviceStatus(3);

                        TFadeBlack.Self.mUI.StartFadeOut();
                        TDaily.Self.mUI.SetActive(true);
                        TNews.Self.SetActive(true);

                        ControlUI();
                        TMainMenu.Self.mUI.SetState(eMainMenuState.Lobby);
                        MGameSystem.Self.StartCoroutine(TNoviceTuitional.Free());
                    }
                }
                else
                {
                    // For any other step, the text is hidden and the mask opens on picture 1. From
                    // then on, taps are checked in Update or reported through NovicePressBtn.
                    mMessagePageObj.SetActive(false);
                    mNowPic = 1;
                    ChangeArrowPos(mNowStep, mNowPic);
                    BlackArea(TNoviceTuitionaData.Self.GetPointOne(mNowStep, mNowPic), TNoviceTuitionaData.Self.GetPointTwo(mNowStep, mNowPic));
                    mCoverBG.SetActive(true);

                    bStartToClick = true;
                }
            }
        }
        else if (iObj.name == "Operate")
        {
            // Operate hides itself and the tutorial, then presses the ready button in TInverse's
            // UI. The message panel is left active for when the tutorial is shown again.
            mOperate.gameObject.SetActive(false);
            mMessagePageObj.SetActive(true);
            TNoviceTuitional.Self.SetActive(false);
            TInverse.Self.mInverseUI.ClickReadyBtn();
        }
    }

    /// <summary>
    /// 關閉前面UI防止切換場景造成破圖
    /// </summary>
    private void ControlUI()
    {
        // This hides menus that would otherwise stay over the lobby. The mission-flow parts are
        // only touched when they exist.
        TBag.Self.SetActive(false);
        TCarInfo.Self.SetActive(false);
        TMainMenu.Self.SetActive(false);
        TMenuTitle.Self.SetActive(false);
        if (TMissionFlow.Self.mWorldMap != null)
        {
            TMissionFlow.Self.SetWorldActive(false);
        }
        if (TMissionFlow.Self.mMainMission != null)
        {
            TMissionFlow.Self.SetMainMissionActive(false);
        }
        if (TMissionFlow.Self.mSecMission != null)
        {
            TMissionFlow.Self.SetSecMissionActive(false);
        }
        if (TMissionFlow.Self.mRaceMessage != null)
        {
            TMissionFlow.Self.SetRaceMessageActive(false);
        }
        TRaceShop.Self.SetActive(false);
        TStore.Self.SetActive(false);
    }
    /// <summary>
    /// 改變教學步驟
    /// </summary>
    public void ChangeStep(byte iStep)
    {
        // Only the step, its first-page text and its emotion change here; mNowPage, mNowPic, the
        // mask and bStartToClick keep their values.
        mNowStep = iStep;
        ChangeText(iStep, 1);
        ChangeEmotion(iStep);
    }
    /// <summary>
    /// 點擊按鈕等同新手教學黑色區域點擊效果
    /// </summary>
    public void NovicePressBtn()
    {
        // This does the same picture and step advance as Update's tap path, but with no ray test.
        if (mNowPic < TNoviceTuitionaData.Self.GetPicCount(mNowStep))
        {
            mNowPic++;
            ChangeArrowPos(mNowStep, mNowPic);
            BlackArea(TNoviceTuitionaData.Self.GetPointOne(mNowStep, mNowPic), TNoviceTuitionaData.Self.GetPointTwo(mNowStep, mNowPic));
        }
        else if (mNowPic >= TNoviceTuitionaData.Self.GetPicCount(mNowStep) && mNowStep < TNoviceTuitionaData.Self.GetNoviceStepCount())
        {
            //關閉UI
            if (mNowStep == 10)
            {
                TNoviceTuitional.Self.SetActive(false);
            }
            mNowStep++;
            // Entering step 11 hides the map pause button and the skip object; entering any other
            // step shows both. TMapManage may be absent, so it is null-checked first.
            if (mNowStep == 11)
            {
                if (TMapManage.Self != null)
                {
                    TMapManage.Self.mUI.PauseBtnActive(false);
                }
                mSkipObj.SetActive(false);
            }
            else
            {
                if (TMapManage.Self != null)
                {
                    TMapManage.Self.mUI.PauseBtnActive(true);
                }
                mSkipObj.SetActive(true);
            }
            mNowPage = 1;
            ChangeText(mNowStep, mNowPage);
            ChangeEmotion(mNowStep);
            mMessagePageObj.SetActive(true);
            mCoverBG.SetActive(false);
            bStartToClick = false;
        }
    }
}
