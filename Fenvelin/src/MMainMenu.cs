using UnityEngine;

/// <summary>
/// Main menu (lobby). Holds the main buttons (my car, go race, shop, other), the banner buttons,
/// the next-car button, and the button groups of the Other and Setting sub-menus and of a
/// friend's garage. SetState switches the groups and opens the screen that belongs to the state;
/// the screens themselves go back with SetState as well.
/// </summary>
public class MMainMenu : MonoBehaviour
{
	// Both atlases are assigned by TMainMenu before Init runs.
	public UIAtlas mBannerAltas;
	public UIAtlas mMainMenuAltas;

	public UIButtonMessage mNextBtn;

	/// <summary>
	/// Raised when mail arrives; the next Update refreshes the new-mail sign.
	/// </summary>
	public bool bUpdateSign;

	private eMainMenuState mState = eMainMenuState.Lobby;

	private GameObject mBGObj;
	private GameObject mMainSelectObj;
	private GameObject mBannerObj;
	private GameObject mCarSelectObj;
	private GameObject mOtherObj;
	private GameObject mSettingObj;
	private GameObject mFriendObj;
	private GameObject mMailSignObj;

	private UIButtonMessage mFriendBtn;
	private UIButtonMessage mLoginBtn;
	private UIButtonMessage mShakeBtn;
	private UIButtonMessage mMusicBtn;
	private UIButtonMessage mSoundBtn;
	private UIButtonMessage mChallengeBtn;
	private UIButtonMessage mAskTicketBtn;

	void Start()
	{
	}

	void Update()
	{
		if (bUpdateSign)
		{
			bUpdateSign = false;
			CheckMail();
		}
	}

	public void Init()
	{
		mBGObj = gameObject.GetChildGameObject("BG");

		// The tutorial asks for taps on Btn_MyCar, Btn_GoRace, Btn_Shop and Btn_Other.
		mMainSelectObj = gameObject.GetChildGameObject("MainSelect");
		AddBtn(mMainSelectObj, "Btn_MyCar", mMainMenuAltas);
		AddBtn(mMainSelectObj, "Btn_GoRace", mMainMenuAltas);
		AddBtn(mMainSelectObj, "Btn_Shop", mMainMenuAltas);
		AddBtn(mMainSelectObj, "Btn_Other", mMainMenuAltas);

		mBannerObj = gameObject.GetChildGameObject("Banner");
		AddBtn(mBannerObj, "Btn_Gashapon", mBannerAltas);
		AddBtn(mBannerObj, "Btn_News", mBannerAltas);

		// MCarCenter turns the next-car button's UIImageButton off while a car drives in.
		mCarSelectObj = gameObject.GetChildGameObject("CarSelect");
		mNextBtn = AddBtn(mCarSelectObj, "Btn_Next", mMainMenuAltas);

		mOtherObj = gameObject.GetChildGameObject("Other");
		AddBtn(mOtherObj, "Btn_Mail", mMainMenuAltas);
		mMailSignObj = mOtherObj.GetChildGameObject("Btn_Mail/New");
		mFriendBtn = AddBtn(mOtherObj, "Btn_Friend", mMainMenuAltas);
		AddBtn(mOtherObj, "Btn_Achievement", mMainMenuAltas);
		AddBtn(mOtherObj, "Btn_MoveControll", mMainMenuAltas);
		AddBtn(mOtherObj, "Btn_Setting", mMainMenuAltas);
		AddBtn(mOtherObj, "Btn_Back", mMainMenuAltas);

		mSettingObj = gameObject.GetChildGameObject("Setting");
		mMusicBtn = AddBtn(mSettingObj, "Btn_Music", mMainMenuAltas);
		mSoundBtn = AddBtn(mSettingObj, "Btn_Sound", mMainMenuAltas);
		mShakeBtn = AddBtn(mSettingObj, "Btn_Shake", mMainMenuAltas);
		mLoginBtn = AddBtn(mSettingObj, "Btn_Login", mMainMenuAltas);
		AddBtn(mSettingObj, "Btn_Credits", mMainMenuAltas);
		AddBtn(mSettingObj, "Btn_Back", mMainMenuAltas);

		mFriendObj = gameObject.GetChildGameObject("Friend");
		mChallengeBtn = AddBtn(mFriendObj, "Btn_Challenge", mMainMenuAltas);
		mAskTicketBtn = AddBtn(mFriendObj, "Btn_AskTicket", mMainMenuAltas);
		AddBtn(mFriendObj, "Btn_Back", mMainMenuAltas);

		// Friends need a linked social account, and a linked account needs no login button; after
		// a link MGameSystem switches both the same way.
		bool aSocial = TPlayerData.Self.mPlayerAccountData.mSocialType != (byte)eSocialType.Null;
		FriendBtnIsEnable(aSocial);
		LoginBtnIsEnable(!aSocial);

		// Only the lobby layout is set here; the other screens are built after the main menu.
		BGSetActive(false);
		CarSelectBtnsSetActive(false);
		mOtherObj.SetActive(false);
		mSettingObj.SetActive(false);
		mFriendObj.SetActive(false);
		CheckMail();
	}

	private UIButtonMessage AddBtn(GameObject iParent, string iName, UIAtlas iAtlas)
	{
		UIButtonMessage aBtn = iParent.GetChildGameObject(iName).AddComponent<UIButtonMessage>();
		aBtn.functionName = "OnBtnClick";
		aBtn.target = gameObject;
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.gameObject.SetChildSrpiteAtlas("Background", iAtlas);
		return aBtn;
	}

	/// <summary>
	/// Buttons are told apart by name, and Btn_Back by the state it is shown in.
	/// </summary>
	void OnBtnClick(GameObject iObj)
	{
		// Ignored while a suggestion window is open, as in the other screens.
		if (TSuggestionWindow.Self.GetWindowActice())
			return;

		switch (iObj.name)
		{
		case "Btn_MyCar":
			SetState(eMainMenuState.MyCar);
			NovicePressBtn();
			break;
		case "Btn_GoRace":
			SetState(eMainMenuState.GoRace);
			NovicePressBtn();
			break;
		case "Btn_Shop":
			SetState(eMainMenuState.Shop);
			NovicePressBtn();
			break;
		case "Btn_Other":
			SetState(eMainMenuState.Other);
			NovicePressBtn();
			break;
		case "Btn_Next":
			TCarAssembler.Self.mCarCenter.ChangeCar(eChangeType.Right);
			TCarInfo.Self.mInfo.SetMyInfo();
			break;
		case "Btn_Gashapon":
			TGashapon.Self.mUI.SetActive(true);
			break;
		case "Btn_News":
			// The news board turns the banner buttons back on when it closes.
			BannerBtnsSetActive(false);
			TNews.Self.SetActive(true);
			break;
		// Mail, friends and steering come back with SetState(Other).
		case "Btn_Mail":
			gameObject.SetActive(false);
			TMail.Self.SetActive(true);
			break;
		case "Btn_Friend":
			gameObject.SetActive(false);
			TFriend.Self.SetActive(true);
			break;
		case "Btn_MoveControll":
			gameObject.SetActive(false);
			TMoveControll.Self.SetActive(true);
			break;
		// The achievement screen's Back shows the menu, garage and title bar again.
		case "Btn_Achievement":
			gameObject.SetActive(false);
			TGarage.Self.SetActive(false);
			TMenuTitle.Self.SetActive(false);
			TAchievement.Self.SetActive(true);
			break;
		case "Btn_Setting":
			SetState(eMainMenuState.Setting);
			break;
		case "Btn_Music":
			SetMusicBtnSprite(MGameSystem.Self.mMusic.SetMute());
			break;
		case "Btn_Sound":
			SetSoundBtnSprite(MGameSystem.Self.mMusic.SetSEMute());
			break;
		case "Btn_Shake":
			MGameSystem.Self.bShock = !MGameSystem.Self.bShock;
			TPlayerData.Self.mPlayerAccountData.mShake = (byte)(MGameSystem.Self.bShock ? 1 : 0);
			TPlayerData.Self.SetPlayerAccountXml();
			SetShakeBtnSprite(MGameSystem.Self.bShock);
			break;
		case "Btn_Login":
			TFBLogin.Self.FBLink();
			break;
		case "Btn_Credits":
			TCredits.Self.SetActive(true);
			break;
		case "Btn_Challenge":
			Challenge();
			break;
		case "Btn_AskTicket":
			// Asks the visited friend, whose id MFriend stored when the visit started.
			mAskTicketBtn.gameObject.SetActive(false);
			TClientSendCommand.Self.Send_FriendAskTicket();
			break;
		case "Btn_Back":
			if (mState == eMainMenuState.Other)
				SetState(eMainMenuState.Lobby);
			else if (mState == eMainMenuState.Setting)
				SetState(eMainMenuState.Other);
			else if (mState == eMainMenuState.Friend)
				MGameSystem.Self.StartCoroutine(MGameSystem.Self.FriendToMainMenu());
			break;
		}
	}

	private void NovicePressBtn()
	{
		if (TNoviceTuitional.Self != null)
			TNoviceTuitional.Self.mUI.NovicePressBtn();
	}

	/// <summary>
	/// Races the visited friend as PVP, the way the PVP list does; the race message's Back returns
	/// to the Friend state. Rival name, id and mission were stored when the visit started.
	/// </summary>
	private void Challenge()
	{
		TPlayerData.Self.mRaceData.mRaceType = eRaceType.PVP;
		TPlayerData.Self.mRaceData.mRivalCarData = TPlayerData.Self.mVisitFriendData;
		mFriendObj.SetActive(false);
		BGSetActive(true);

		TGarage.Self.mGarage.BossMessageScreen();
		TMissionFlow.Self.SetRaceMessageActive(true);
		TMissionFlow.Self.mRaceMessage.UpDatePVPMessage
			(TPlayerData.Self.mRaceData.mRivalName, TPlayerData.Self.mVisitFriendData, TPlayerData.Self.mRaceData.mRaceType, eBackType.Friend);
		TCarInfo.Self.mInfo.SetRaceMessageInfo(TPlayerData.Self.mVisitFriendData, 0);
		TCarInfo.Self.SetActive(true);
		TRaceShop.Self.mUI.setShopDragItem(TPlayerData.Self.mRaceData.mMissionIndex);
	}

	/// <summary>
	/// Shows the menu with the buttons of iState and opens its screen. Callers close the screen
	/// they come from; only the world map, whose menu buttons stay usable, is closed here.
	/// </summary>
	public void SetState(eMainMenuState iState)
	{
		Debug.Log("MMainMenu SetState " + iState.ToString());
		eMainMenuState aPreState = mState;
		mState = iState;
		if (aPreState == eMainMenuState.GoRace && iState != eMainMenuState.GoRace)
			TMissionFlow.Self.SetWorldActive(false);

		gameObject.SetActive(true);
		MainSelectBtnsSetActive(iState == eMainMenuState.Lobby || iState == eMainMenuState.GoRace);
		BannerBtnsSetActive(iState == eMainMenuState.Lobby);
		CarSelectBtnsSetActive(false);
		BGSetActive(false);
		mOtherObj.SetActive(iState == eMainMenuState.Other);
		mSettingObj.SetActive(iState == eMainMenuState.Setting);
		mFriendObj.SetActive(iState == eMainMenuState.Friend);

		// The store runs as its own game state; its Back sets GS_MAINMENU again.
		if (iState == eMainMenuState.Shop)
			MGameSystem.Self.ChangeState(eGameState.GS_STORE);
		else if (MGameSystem.Self.mGameState == eGameState.GS_STORE)
			MGameSystem.Self.ChangeState(eGameState.GS_MAINMENU);

		// The world map and its mission lists are drawn without the 3D garage.
		MGameSystem.Self.Set3DCameraActive(iState != eMainMenuState.GoRace);

		switch (iState)
		{
		case eMainMenuState.Lobby:
			if (aPreState == eMainMenuState.GoRace)
				MGameSystem.Self.mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Lobby);
			break;
		case eMainMenuState.GoRace:
			TMissionFlow.Self.SetWorldActive(true);
			if (aPreState != eMainMenuState.GoRace)
				MGameSystem.Self.mMusic.ReplacePlayBGMusic(eBGMusic.BGM_WorldMap);
			break;
		case eMainMenuState.MyCar:
			TGarage.Self.mGarage.MyCarScreen();
			TBag.Self.SetActive(true);
			TCarInfo.Self.mInfo.SetMyInfo();
			TCarInfo.Self.SetActive(true);
			CarSelectBtnsSetActive(TPlayerData.Self.mCarList.Count > 1);
			break;
		case eMainMenuState.Shop:
			TGarage.Self.mGarage.StoreScreen();
			TStore.Self.SetActive(true);
			break;
		case eMainMenuState.Friend:
			TMenuTitle.Self.SetFriend();
			mChallengeBtn.gameObject.SetActive(TPlayerData.Self.bChallenge);
			mAskTicketBtn.gameObject.SetActive(TPlayerData.Self.bAskticket);
			break;
		case eMainMenuState.RaceShop:
			// The race shop is shown without the menu, as from the race message's Next.
			gameObject.SetActive(false);
			TRaceShop.Self.SetActive(true);
			TRaceShop.Self.mUI.Reposition();
			TMenuTitle.Self.SetActive(true);
			break;
		}
	}

	public void CarSelectBtnsSetActive(bool iActive)
	{
		mCarSelectObj.SetActive(iActive);
	}

	public void MainSelectBtnsSetActive(bool iActive)
	{
		mMainSelectObj.SetActive(iActive);
	}

	public void BannerBtnsSetActive(bool iActive)
	{
		mBannerObj.SetActive(iActive);
	}

	public void BGSetActive(bool iActive)
	{
		mBGObj.SetActive(iActive);
	}

	public void FriendBtnIsEnable(bool iEnable)
	{
		mFriendBtn.gameObject.GetComponent<UIButton>().isEnabled = iEnable;
	}

	public void LoginBtnIsEnable(bool iEnable)
	{
		mLoginBtn.gameObject.GetComponent<UIButton>().isEnabled = iEnable;
	}

	/// <summary>
	/// The new-mail sign shows while any mail is unread.
	/// </summary>
	public void CheckMail()
	{
		bool aNew = false;
		for (int i = 0; i < TPlayerData.Self.mMailDataList.Count; i++)
		{
			if (TPlayerData.Self.mMailDataList[i].bNew)
			{
				aNew = true;
				break;
			}
		}
		mMailSignObj.SetActive(aNew);
	}

	/// <summary>
	/// Called after a car is sold: the next-car button is only useful with more than one car.
	/// </summary>
	public void SetNextBtn()
	{
		mNextBtn.gameObject.SetActive(TPlayerData.Self.mCarList.Count > 1);
	}

	// The setting buttons show "-1" when the setting is on and "-2" when it is off or muted.
	public void SetShakeBtnSprite(bool iShake)
	{
		SetBtnSprite(mShakeBtn, "btn_Shake", iShake);
	}

	public void SetMusicBtnSprite(bool iMute)
	{
		SetBtnSprite(mMusicBtn, "btn_Music", !iMute);
	}

	public void SetSoundBtnSprite(bool iMute)
	{
		SetBtnSprite(mSoundBtn, "btn_Sound", !iMute);
	}

	private void SetBtnSprite(UIButtonMessage iBtn, string iName, bool iOn)
	{
		UISprite aBackground = iBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>();
		aBackground.spriteName = iName + (iOn ? "-1" : "-2");
	}
}
