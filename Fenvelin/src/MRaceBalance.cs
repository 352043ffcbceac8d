/*
 * Runs the result screen shown after a race as a state machine stepped once per frame in Update.
 * Init must come first: it reads items, coins and experience from TPlayerData, finds the child
 * widgets, picks the win or lose art and updates the retry record. InitSprite then wires the OK
 * and Retry buttons and keeps them disabled. Update moves mState from waiting on the server,
 * through the car, medal, counter, item and achievement animations, to Finish, where the buttons
 * are enabled. Separate timers hide the level-up, lose and win effects, and a won mission can be
 * posted to Facebook once, with posted mission indexes kept in a save file.
 */
using UnityEngine;

using Fenvelin.Network;

public class MRaceBalance : MonoBehaviour 
{
    /// <summary>
    /// Save file holding a comma-separated list of mission indexes already posted. CheckPush reads
    /// it and FBAutoPushFinsih appends to it.
    /// </summary>
    private const string cFBAutoPushData = "FBAutoPushData.sav";

    private MissionData mMissionData;
	
	/// <summary>
	/// Number of reward slots. It sizes the item and sprite arrays and bounds every slot loop, so
	/// the prefab needs children Item_1 to Item_3.
	/// </summary>
	private const byte cItemCount = 3;
	/// <summary>
	/// Seconds per medal frame in the victory loop: with 5 frames the medal cycles every 0.5 s.
	/// </summary>
	private const float cVictoryTime = 0.1f;
	
	///UIAtlas
	public UIAtlas mAtlas;
	
	///UIButtonMessage
	private UIButtonMessage mOKBtn;
	///UIButtonMessage
	private UIButtonMessage mRetryBtn;
	///UISprite
	private UISprite[] mItemSprites;
	///UISprite
	private UISprite[] mShineSprites;
	///UISprite
	private UISprite mMedal;
	///UISprite
	private UISprite mMission;
	///UISprite
	private UISprite mBG;
	///UILabel
	private UILabel mCoin;
	///UILabel
	private UILabel mEXP;
	
	/// <summary>
	/// The medal sprite name is mPicStr followed by mIndex + 1, so the frames end in 1 to 5.
	/// </summary>
	private const byte cPicCount = 5;
	private const string cVictoryPicName = "a0";
	private const string cLosePicName = "b0";
	/// <summary>
	/// Units the level-up sprite moves down each frame until it reaches y 250.
	/// </summary>
	private const float cActSpeed = 5f;
	
	/// <summary>
	/// Public, because CarInto does nothing in Update and the state has to be moved on from
	/// elsewhere.
	/// </summary>
	public eBalanceState mState;
	/// <summary>
	/// Medal frame index, 0 to cPicCount - 1. Both the lose sequence and the victory loop use it.
	/// </summary>
	private byte mIndex;
	private string mPicStr;
	private float mTimer;
	private bool bVictory;
    /// <summary>
    /// Length of the current lose frame, halved at each change: 1 + 0.5 + 0.25 + 0.125 + 0.0625
    /// gives about 1.94 s before Balance starts.
    /// </summary>
    private float mLoseChangeTime = 1f;
	/// <summary>
	/// Medal rest position taken in Init. Shake offsets are added to it, and it is restored once
	/// the shake stops.
	/// </summary>
	private Vector3 mPrePos;
    /// <summary>
    /// The medal shakes only while the first lose frame is shown.
    /// </summary>
    private bool bShock = true;
	
	/// <summary>
	/// Item id per slot. A value of 0 means the slot is empty.
	/// </summary>
	private int[] mItemAy;
	
	private bool bBalanceInit;
	
	/// <summary>
	/// Coin total from the race result. mCoinAddValue is the step per tick and mCoinAddCount is the
	/// total shown so far.
	/// </summary>
	private int mCoinCount;
	private int mCoinAddValue;
	private int mCoinAddCount;
	
	private int mExpCount;
	private int mExpAddValue;
	private int mExpAddCount;
	
	private float mBalanceTimer;
	
	/// <summary>
	/// Also used as the divisor of the level-up fade, so the fade lasts one second.
	/// </summary>
	private const float cBalanceTime = 1f;
	/// <summary>
	/// Tick length of the counting. A step of count / 20 reaches the total in about 20 ticks, close
	/// to one second.
	/// </summary>
	private const float cDistanceTime = 0.05f;
		
	/// <summary>
	/// Reward slot that ItemShow is animating.
	/// </summary>
	private int mItemShowmIndex;
    private UISprite m3DLvEffSprite;
    private UISprite mLvUPSprite;
	private bool bLvUpShow;
	private float mLvTimer;
	private const float cLvUPShineTime = 3f;
	private bool bLoseShow;
	private float mLoseTimer;
	/// <summary>
	/// Set once the screen starts to leave. It blocks both click handlers and stops Finish from
	/// enabling the buttons again.
	/// </summary>
	private bool bClick;
	
	private bool bWinEff;
	private float mEffTimer;
	
	private GameObject mWinEff;
	
	private const int cRetrySugCount = 3;
	/// <summary>
	/// At or above the retry threshold, the first Retry press opens a message and any later press
	/// leaves the screen.
	/// </summary>
	private bool bOpenBuyItemMessage;

    private eRaceState mRaceState;

    // Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The level-up banner slides down to y 250. From 2 s its alpha is (3 - t) / 1, for example
		// 0.5 at 2.5 s, and at 3 s both sprites are hidden.
		if( bLvUpShow )
		{
			mLvTimer += Time.deltaTime;
			mLvUPSprite.gameObject.SetLocalPostion( new Vector3( 0 , mLvUPSprite.gameObject.transform.localPosition.y - cActSpeed , 0) );
			
			if( mLvUPSprite.gameObject.transform.localPosition.y <= 250f )
			{
				mLvUPSprite.gameObject.SetLocalPostion( new Vector3( 0 , 250f , 0) );
			}
			
			if( mLvTimer >= cLvUPShineTime - 1 )
			{
				mLvUPSprite.alpha = ( cLvUPShineTime - mLvTimer ) / cBalanceTime;
				m3DLvEffSprite.alpha = ( cLvUPShineTime - mLvTimer ) / cBalanceTime;
			}
			
            if (mLvTimer >= cLvUPShineTime)
			{
				mLvTimer = 0f;
				bLvUpShow = false;
				mLvUPSprite.gameObject.SetActive(false);
				m3DLvEffSprite.gameObject.SetActive(false);
			}
		}
		
		if( bLoseShow )
		{
			mLoseTimer += Time.deltaTime;
			
			// The lose effect turned on in Show is turned off 2 s later.
			if( mLoseTimer >= 2f )
			{
				bLoseShow = false;
				mLoseTimer = 0f;
				TGarage.Self.mGarage.SetLoseEffActive( false );
			}
		}
		
		if( bWinEff )
		{
			mEffTimer += Time.deltaTime;
			// The win car effect stays on for 5 s after Show.
			if( mEffTimer >= 5f )
			{
				bWinEff = false;
				mEffTimer = 0f;
				mWinEff.SetActive( false );
			}
		}
        
        switch (mState)
        {
            case eBalanceState.WaitServer:
                if (TPlayerData.Self.mRaceResult.bComplete)
                {
                    Debug.Log("GameReward Run");
                    mState = eBalanceState.SetData;
                }
                break;
            case eBalanceState.SetData:
                // Sets icons only on non-empty slots, then parks in CarInto, which has no handling
                // here.
                mState = eBalanceState.CarInto;
                for (int i = 0; i < cItemCount; i++)
                {
                    if (mItemAy[i] == 0)
                        continue;

                    TItemData.Self.ChangeIconAtals(mItemSprites[i], mItemAy[i]);
                }
                break;
            case eBalanceState.CarInto:
                break;
            case eBalanceState.Rotate:
                // Turns the car 3 degrees per frame. localEulerAngles reads back in 0 to 360, and
                // once y reaches 200 or less the car is snapped to 200.
                TCarAssembler.Self.mCarCenter.GetNowCarObj().SetLocalEulerAngles (new Vector3(0, TCarAssembler.Self.mCarCenter.GetNowCarObj().transform.localEulerAngles.y - 3 , 0 ));

                if (TCarAssembler.Self.mCarCenter.GetNowCarObj().transform.localEulerAngles.y <= 200)
                {
                    TCarAssembler.Self.mCarCenter.GetNowCarObj().SetLocalEulerAngles(new Vector3(0, 200, 0));
                    mState = eBalanceState.Show;
                }
                break;
            case eBalanceState.Show:
                // Show runs for a single frame. Clearing bLvUp makes the level-up effects play
                // only once for this result.
                if (bVictory == true)
                {
                    TCarAssembler.Self.mCarCenter.GetNowCarObj().GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Win);
                    TCarAssembler.Self.mCarCenter.mEyes.ChangeEyes(eEyesType.Happy, true);					
					
					bWinEff = true;
					mWinEff.SetActive( true );
					mEffTimer = 0f;
					
                    if (TPlayerData.Self.mRaceResult.bLvUp == true)
                    {
                        bLvUpShow = true;
                        mLvTimer = 0f;
                        TPlayerData.Self.mRaceResult.bLvUp = false;
						
						MGameSystem.Self.mMusic.AddSE("sound_level01");
						MGameSystem.Self.mMusic.AddSE("sound_win02");
						mLvUPSprite.gameObject.SetActive( true );
						TGarage.Self.mGarage.SetLvUPEffActive( true );
						
						m3DLvEffSprite = TGarage.Self.mGarage.GetLvUPEffSprite();
                    }
                }
                else
                {
                    bLoseShow = true;
                    mLoseTimer = 0f;
                    TGarage.Self.mGarage.SetLoseEffActive(true);
                    TCarAssembler.Self.mCarCenter.mEyes.RandomSadOrAngry(true);
                }

                mState = eBalanceState.FlyIn;
                
				
				Debug.Log("eBalanceState.FlyIn");
				// The medal and mission label are switched on here so that FlyIn can shrink them.
				mMedal.gameObject.SetActive(true);
                mMission.gameObject.SetActive(true);
                break;
            case eBalanceState.FlyIn:
                // Each frame multiplies the scale by 0.95 until x is at most 150; starting from
                // 300 that takes 14 frames (about 146). MakePixelPerfect then sets the native
                // size.
                float aZoomOutScale = 0.95f;
                mMedal.gameObject.SetLocalScale(new Vector3(mMedal.gameObject.transform.localScale.x * aZoomOutScale, mMedal.gameObject.transform.localScale.y * aZoomOutScale, 1));
                mMission.gameObject.SetLocalScale(new Vector3(mMission.gameObject.transform.localScale.x * aZoomOutScale, mMission.gameObject.transform.localScale.y * aZoomOutScale, 1));

                if (mMedal.gameObject.transform.localScale.x <= 150f)
                {
					MGameSystem.Self.mMusic.AddSE("sound_stamp01");
					mMedal.MakePixelPerfect();
                    mMission.MakePixelPerfect();
                    mState = eBalanceState.MedalAct;
                }
                break;
            case eBalanceState.MedalAct:
                // On a loss the medal shakes, then steps through the frames at shorter and shorter
                // intervals. On a win it goes straight to Balance, and the frame loop below
                // animates it.
                if (!bVictory)
                {
                    if (bShock)
                    {
                        float x = Random.Range(0, 10);
                        float y = Random.Range(0, 10);
                        mMedal.gameObject.SetLocalPostion( new Vector3(mPrePos.x + x, mPrePos.y + y, mPrePos.z));
                    }
					
                    mTimer += Time.deltaTime;
                    if (mTimer >= mLoseChangeTime)
                    {
                        bShock = false;
                        mMedal.gameObject.SetLocalPostion(mPrePos);
                        mTimer = 0f;
                        mLoseChangeTime /= 2;
                        mIndex += 1;

                        if (mIndex >= cPicCount)
                        {
                            mIndex = 0;
                            mState = eBalanceState.Balance;

                            // Ends this Update early. The frame loop below does not run on a loss
                            // anyway.
                            return;
                        }
                        mMedal.spriteName = mPicStr + (mIndex + 1).ToString();
                    }
                }
                else
                    mState = eBalanceState.Balance;

                break;
            case eBalanceState.Balance:
                // One-time setup on the first Balance frame: counter steps and the auto-post
                // check.
                if (!bBalanceInit)
                {
                    bBalanceInit = true;
                    mMissionData = TMissionData.Self.GetMissionDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);

                    if (mCoinCount != 0)
                    {
                        // The step is count / 20, truncated and at least 1, so 15 coins gives
                        // 0.75, then 1, and takes 15 ticks. A total of 0 leaves the label
                        // unchanged.
                        mCoinAddValue = (int)(mCoinCount / 20f);
                        if (mCoinAddValue < 1)
                            mCoinAddValue = 1;
                    }
                    else
                        mCoinAddValue = 0;

                    if (mExpCount != 0)
                    {
                        mExpAddValue = (int)(mExpCount / 20f);
                        if (mExpAddValue < 1)
                            mExpAddValue = 1;
                    }
                    else
                        mExpAddValue = 0;

                    //auto push
                    bool bAutoPush = true;

                    //check login type
                    if (TPlayerData.Self.mPlayerAccountData.mSocialType != (int)eSocialType.FaceBook)
                        bAutoPush = false;

                    // Posting also needs a Facebook login, a victory, and a mission index equal to
                    // main index * 100 + child count, for example main 2 with 5 children gives
                    // 205.
                    int nowHaveTaxIndex = TPlayerData.Self.mRaceData.mMainMissionIndex * 100 + TMissionData.Self.GetNowTaxChildCount( TPlayerData.Self.mRaceData.mMainMissionIndex );
                    if (nowHaveTaxIndex != mMissionData.Index)
                        bAutoPush = false;

                    if (mRaceState != eRaceState.RS_Victory)
                        bAutoPush = false;

                    if (bAutoPush)
                        FBAutoPush();
                }

                mBalanceTimer += Time.deltaTime;

                if (mBalanceTimer >= cDistanceTime)
                {
					MGameSystem.Self.mMusic.AddSE("sound_gold01");
                    mBalanceTimer = 0f;
                    mCoinAddCount += mCoinAddValue;
                    mCoin.text = mCoinAddCount.ToString();
                    
                    mExpAddCount += mExpAddValue;
                    mEXP.text = mExpAddCount.ToString();

                    // Steps can overshoot (250 coins with step 12 reaches 252), so both labels are
                    // set to the exact totals at the end.
                    if (mCoinAddCount >= mCoinCount && mExpAddCount >= mExpCount)
                    {
                        mCoin.text = mCoinCount.ToString();
                        mEXP.text = mExpCount.ToString();
                        mState = eBalanceState.ItemShow;
                    }
                }

                break;
            case eBalanceState.ItemShow:
                // Slots are shown in order. The first empty slot ends the item sequence.
                if (mItemAy[mItemShowmIndex] != 0)
                {
                    mItemSprites[mItemShowmIndex].gameObject.SetActive(true);
                    // Shrink factor scaled by frame time: at 60 fps it is about 0.917 per frame.
                    float aExpFlyInScale = 1 - (Time.deltaTime * 5f);
                    mItemSprites[mItemShowmIndex].gameObject.SetLocalScale(new Vector3(mItemSprites[mItemShowmIndex].gameObject.transform.localScale.x * aExpFlyInScale, mItemSprites[mItemShowmIndex].gameObject.transform.localScale.y * aExpFlyInScale, 1));

                    // At x 83 or less the icon takes its native size, its shine turns on and the
                    // next slot begins. After the third slot, AchievementShow follows.
                    if (mItemSprites[mItemShowmIndex].gameObject.transform.localScale.x <= 83f)
                    {
                        mBalanceTimer = 0f;
                        mItemSprites[mItemShowmIndex].MakePixelPerfect();
                        mShineSprites[mItemShowmIndex].gameObject.SetActive(true);
                        mItemShowmIndex += 1;

                        if (mItemShowmIndex >= cItemCount)
                            mState = eBalanceState.AchievementShow;
                    }

                }
                else
                    mState = eBalanceState.AchievementShow;
				
				break;
				
			case eBalanceState.AchievementShow:
				// Stays here while achievements are queued and sets bBalance so the achievement
				// box knows this screen is up.
				if (TAchievementBox.Self.mUI.mAchievementBoxDataList.Count == 0)
                {
                    TAchievementBox.Self.mCheck.bBalance = false;
                    mState = eBalanceState.Finish;
                }
				else
                    TAchievementBox.Self.mCheck.bBalance = true;
				
                break;
			
            case eBalanceState.Finish:
                // Enables the buttons every frame until a click sets bClick.
                if (!bClick)
                    SetBtnEnabled(true);
                break;
        }

        // Victory medal loop during Balance, ItemShow and Finish: every 0.1 s the frame moves on
        // and wraps from 5 back to 1.
        if (mState == eBalanceState.Balance || mState == eBalanceState.Finish || mState == eBalanceState.ItemShow)
        {
            if (bVictory)
            {
                mTimer += Time.deltaTime;
                if (mTimer >= cVictoryTime)
                {
                    mTimer = 0f;
                    mIndex += 1;

                    if (mIndex >= cPicCount)
                        mIndex = 0;

                    mMedal.spriteName = mPicStr + (mIndex + 1).ToString();
                }
            }
        }
	}
	
	///Init
	public void Init( eRaceState iState )
	{
		mRaceState = iState;
		mState = eBalanceState.WaitServer;
		mItemSprites = new UISprite[cItemCount];
		mShineSprites = new UISprite[cItemCount];
		// Replaced by the result's array when there is one. Slot loops read indexes 0 to 2, so
		// that array needs at least three entries.
		mItemAy = new int[cItemCount];
		
		if (TPlayerData.Self.mRaceResult.mItemAy != null)
        {
            mItemAy = TPlayerData.Self.mRaceResult.mItemAy;
        }
        
		mCoinCount = TPlayerData.Self.mRaceResult.mCoin;
		mExpCount = TPlayerData.Self.mRaceResult.mExp;
        
		mState = eBalanceState.WaitServer;
		
		for (int i = 0; i < cItemCount; i++)
        {
            // Icons and shines stay hidden until ItemShow reaches their slot.
            mItemSprites[i] = gameObject.GetChildGameObject("Item_" + (i + 1).ToString() + "/Icon").GetComponent<UISprite>();
            mItemSprites[i].gameObject.SetActive(false);
			mShineSprites[i] = gameObject.GetChildGameObject("Item_" + (i + 1).ToString() + "/Shine").GetComponent<UISprite>();
            mShineSprites[i].gameObject.SetActive(false);
        }
		
        
        mMedal = gameObject.GetChildGameObject("Panel/Medal").GetComponent<UISprite>();
		mMedal.gameObject.SetActive(false);
		// Read before any shake moves the medal.
		mPrePos = mMedal.transform.localPosition;
        mMission = gameObject.GetChildGameObject("Panel/MissionSprite").GetComponent<UISprite>();
        mMission.gameObject.SetActive( false );
		
		mLvUPSprite = gameObject.GetChildGameObject("Panel/LVUpSprite").GetComponent<UISprite>();
		mLvUPSprite.gameObject.SetActive( false );
		
        mBG = gameObject.GetChildGameObject("BG").GetComponent<UISprite>();
		
		if (iState == eRaceState.RS_Victory)
        {
            bVictory = true;
            mPicStr = cVictoryPicName;
            mMission.spriteName = "Mission-Completed";
            mBG.spriteName = "bg_Mission-Completed01";
            
            // A win sets the retry record's mission and count to 0.
            PlayerRetryData aRetryData = TPlayerData.Self.mRetryData;
            aRetryData.mMissionID = 0;
            aRetryData.mCount = 0;
        }
        else if (iState == eRaceState.RS_Lose)
        {
            mPicStr = cLosePicName;
            mMission.spriteName = "Mission-Failed";
            mBG.spriteName = "bg_Mission-Failed01";
            
            PlayerRetryData aRetryData = TPlayerData.Self.mRetryData;
            // Counts losses on the same mission in a row: a loss on a new mission starts at 1, and
            // a second loss on mission 7 makes it 2.
            if (aRetryData.mMissionID != TPlayerData.Self.mRaceData.mMissionIndex)
            {
                Debug.Log("First Lose");
                aRetryData.mMissionID = TPlayerData.Self.mRaceData.mMissionIndex;
                aRetryData.mCount = 1;
            }
            else if (aRetryData.mMissionID == TPlayerData.Self.mRaceData.mMissionIndex)
            {
                aRetryData.mCount += 1;
                Debug.Log("N Lose Count = " + aRetryData.mCount);
            }
        }

        // mIndex is 0 here, so the medal starts on frame 1.
        mMedal.spriteName = mPicStr + (mIndex + 1).ToString();
        
		mCoin = gameObject.GetChildGameObject("Label_Coin").GetComponent<UILabel>();
        mCoin.text = "0";
		
		mEXP = gameObject.GetChildGameObject("Label_EXP").GetComponent<UILabel>();
        mEXP.text = "0";
		
		MGameSystem.Self.mMusic.AddSE("sound_win01");
		
		// Win effect under the garage body. Show turns it on, and Update or OnBalanceToMainMenu
		// turns it off.
		mWinEff = TGarage.Self.mGarage.gameObject.GetChildGameObject("GarageBody/WinCarEff");
	}
	
	///Init Sprite
	public void InitSprite()
	{
        //OK
		mOKBtn = gameObject.GetChildGameObject( "Btn_OK" ).AddComponent<UIButtonMessage>();
		// Each click calls the method named here on this object.
		mOKBtn.functionName = "OnBtnClick";
		mOKBtn.target = gameObject;
		mOKBtn.trigger = UIButtonMessage.Trigger.OnClick;
		
        mOKBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);
        
        //Retry
		mRetryBtn = gameObject.GetChildGameObject( "Btn_Retry" ).AddComponent<UIButtonMessage>();
		mRetryBtn.functionName = "OnRetryBtnClick";
		mRetryBtn.target = gameObject;
		mRetryBtn.trigger = UIButtonMessage.Trigger.OnClick;
        
        mRetryBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);
		
		//Disabled
		SetBtnEnabled( false );
		
		// After a win or a PVP race only OK is shown, moved to the centre.
		if( mRaceState == eRaceState.RS_Victory || TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVP )
		{
			mOKBtn.gameObject.SetLocalPostion( new Vector3( 0 , -405 , -20 ));
			mRetryBtn.gameObject.SetActive( false );
		}
	}
	
	///BtnClick
	private void OnBtnClick ( GameObject iObj )
	{
		if( bClick )
			return;
		
		OnBalanceToMainMenu();
	}
	
	///RetryBtnClick
	private void OnRetryBtnClick ( GameObject iObj )
	{
		if( bClick )
			return;
		
		// The retry intent is recorded on every Retry press, whatever the loss count.
		TPlayerData.Self.mRetryData.bRetry = true;
		
		// Below 3 losses Retry leaves at once. At 3 or more, the first press shows a message
		// through TGameMessage.
		if( TPlayerData.Self.mRetryData.mCount < cRetrySugCount )
		{
			OnBalanceToMainMenu();
		}
		else
		{
			if( bOpenBuyItemMessage == false )
			{
				bOpenBuyItemMessage = true;
				MGameSystem.Self.StartCoroutine( TGameMessage.Init( TLanguageMgr.GetString( eStrEnum.RetryMessage ) , eGameMessageFunction.OnRetryBtnClick) );
			}
			else
				OnBalanceToMainMenu();
		}
	}
	
	///SetBtnDisabled
	public void SetBtnEnabled( bool iActive )
	{
		// Needs InitSprite to have created both buttons. Finish calls this every frame until a
		// click.
		mOKBtn.gameObject.GetComponent<UIButton>().isEnabled = iActive;
		mRetryBtn.gameObject.GetComponent<UIButton>().isEnabled = iActive;
	}
	
	///MoveToMainMenu
	public void OnBalanceToMainMenu()
	{
		mWinEff.SetActive( false );
		// Set before the transition so that later clicks and Finish can do nothing more.
		bClick = true;
		SetBtnEnabled( false );
        MGameSystem.Self.StartCoroutine(MGameSystem.Self.BalanceToMainMenu());
	}

    /// <summary>
    /// Facebook Auto Push;
    /// </summary>
    private void FBAutoPush()
    {
        // Posts at most once per mission index.
        if (!CheckPush())
            return;

        //Message
        string aMessage = string.Empty;
        if (TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVE)
        {
            //random
            aMessage = string.Format(
                TLanguageMgr.GetString((eStrEnum)((int)eStrEnum.FBAutoPush_Message_1 + Random.Range(0, 3)))
                , (TPlayerData.Self.mRaceData.mMainMissionIndex + 1).ToString());//story
        }
        else if (TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVP)
        {
            //pvp
            aMessage = string.Format(TLanguageMgr.GetString(eStrEnum.FBAutoPush_PVPMessage), "PVP");
        }


        //Image
        string aImgURL = string.Empty;
        aImgURL = (TGameSetting.Self.mHostIP + "FunkyRacerBundle/FacebookPic/FB-AppIcon.png");

        // FBAutoPushFinsih is called when the post completes.
        Facebook.instance.postMessageWithLinkAndLinkToImage(
            aMessage
            , "https://www.facebook.com/appcenter/funkyracer"
            , "FunkyRacer"
            , aImgURL
            , "FunkyRacer"
            , FBAutoPushFinsih);
    }

    private bool CheckPush()
    {
        string aLoadStr = TFileSaveLoad.FileLoad(cFBAutoPushData);
        // With no save file, posting is allowed.
        if (aLoadStr == null)
            return true;

        //read
        string[] aPlayerPushIndex = aLoadStr.Split(',');
        for (int i = 0; i < aPlayerPushIndex.Length; i++)
        {
            // For example, a saved "3,105" blocks mission index 105.
            if (mMissionData.Index == int.Parse(aPlayerPushIndex[i]))
                return false;
        }
        return true;
    }

    private void FBAutoPushFinsih(string iError, object iResult)
    {
        if (iError != null)
        {
            Debug.Log(iError);
        }

        string aFileStr;
        string aLoadStr = TFileSaveLoad.FileLoad(cFBAutoPushData);
        // The index is recorded even after an error, so a failed post is not tried again.
        if (aLoadStr == null)
            aFileStr = mMissionData.Index.ToString();
        else
            aFileStr = aLoadStr + "," + mMissionData.Index.ToString();

        TFileSaveLoad.FileSave(cFBAutoPushData, aFileStr);
    }
}
