using System;
using UnityEngine;

using Fenvelin.Network;

/// <summary>
/// Explicit start values on these enums fix the integer each member has.
/// </summary>
public enum CarInfoType {Power = 0, Speed, Lucky};
public enum e3DEffectType { NULL = 0, Ice, Doro, SpeedUp, };
public enum FadeType { FT_FadeOut, FT_FadeIn, FT_None, };
public enum eUIMode { UIMode_Width, UIMode_Height };

/// <summary>
/// Members count up from 0, so new music should be added at the end to keep the existing values.
/// </summary>
public enum eBGMusic { BGM_Login = 0,
                       BGM_Lobby,
                       BGM_Main,
                       BGM_WorldMap,
                       BGM_Map_Snow,
                       BGM_Map_Forest,
                       BGM_Map_Sand,
}

public enum eBGMState { NULL = 0, FadeIn, FadeOut };

public enum eMoveType { NULL = 0 , MT_AHEAD, MT_BACK,  }

public enum eSceneTime { Day = 0, Night, Dusk}

public enum eMapWeather { NULL = 0, Levaves, Fog, Storm, Snow}

public enum eMapMoveState { Null = 0, SpeedUp, SpeedDown }

// Post show type 
public enum PostTypy {NewRecord = 0, Achievement};

// Achievement Type
public enum eAchievementBoxType { Achievement = 0, Record};

// Network connect state
public enum PortalConnnect
{Null = 0,
 Init,
 Connenct,
 WaitConnenct,
 SendAction,
 Finish
}

public enum eWaitServerResult {
	Null = 0,
	Wait,
	Complete
};

public enum eConnectState {
    Null = 0,
    WaitBtnClick,
    Connect,
    SendReLogin,
    SendReLoginOK,
    SendAction,
    WaitLoginComplete
}

// Left out of the build: MCreateRole.cs declares this enum too, and its copy is the one the game uses.
#if GCOMMON_DUPLICATES
// Create state
public enum eCreateState {
	ToName = 0,
	CreateCar,
	Null
};
#endif

// EXMLHandle
public enum EXMLKind : byte
{
    Temporary = 0,  // Server data parser
    Persistent,     // Local data
    Resource,       // Resources files
}

public enum eCarAniType {Idle = 0, Run, Shock, Skid, Win};

public enum eCarActState {Normal = 0, Ahead1, Ahead2, Behind1, Behind2 };

public enum eRaceType { PVE = 0, PVP };

// Mail type 2011/2/21
public enum eMailType { Gift_Ticket = 0, Flag, Note, Gift_Item, Gift_Oil, Gift_Coin, Gift_ReCall };

// sns type 2011/2/21
public enum eSocialType { Null = 0, FaceBook, Kakao };

public enum eEyesType { Happy = 0, Angry, Sad };

// Mission mode
public enum eMissionMode {
    /// <summary>
    /// COUNT comes right after the last mode and gives the number of modes, which is 10.
    /// </summary>
    NORMAL = 0,
    MISS,
    LIMITTIMES,
    DEADMODE,
    HIT,
    ABLEPSIA,
    PURSUE,
    ESCAPE,
    ACT,
    GATHER,
    COUNT
}

// Left out of the build: MObsEffect.cs declares this enum too, and its copy is the one the game uses.
#if GCOMMON_DUPLICATES
// Effect type
public enum eEffectType {
    Null = 0,
    SpeedUp,
    SpeedDown,
    DeathLess,
    Paralysis,
    Ablepsia,
    AddCoin,
    LoseCoin,
    LifeLess,
    AddGather,
    GetSpring,
    GetFlares,
    GetCross,
    GetFigure,
    GetNailWheel,
    GetWipers,
    GetSunGlasses,
    GetSpading,
    /// <summary>
    /// Count equals the number of effects, Null included, which is 19.
    /// </summary>
    Count
}
#endif

// Left out of the build: MObsAction.cs declares this enum too, and its copy is the one the game uses.
#if GCOMMON_DUPLICATES
// Obstacle action type
public enum eObsActionType {
    /// <summary>
    /// Numbering starts at 1, so 0 is not a valid action type.
    /// </summary>
    Immobile = 1,
    Vertical,
    Horizontal,
    Rotate,
    Clockwise,
    Counterclockwise,
    ReFlexLimit,
    ReFlexUnLimit,
    VerticalDown,
    VerticalUp,
    HorizontalLeft,
    HorizontalRight
}
#endif

// Weather
public enum eWeatherParticle 
{
    Null = 0,
    FallenLeaf,
    Cloudy,
    Snow,
    Storm,
    /// <summary>
    /// Count is 5, with Null counted.
    /// </summary>
    Count
};

// Avatar
public enum eAvatarType {
    BodyGround = 0,
    Wish,
    Roof,
    Tail,
    Side,
    Tire,
    Body,
    /// <summary>
    /// Count is the number of avatar slots, which is 7.
    /// </summary>
    Count,
}

// state
public enum eStrEnum {
    /// <summary>
    /// Members take implicit values, so adding one in the middle moves every later value, the error
    /// codes included.
    /// </summary>
    NULL = 0,
    Create_SelectCarCheck,
    Store_TicketFull,
    Store_CarFull,
    Store_BagGridFull,
    Store_CoinNotEnough,
    Store_OilNotEnough,
    Bag_Buy,
    Bag_FullBuy,
    Bag_Full,
    Bag_OnlyOneCar,
    Bag_BuyFinish,
    Mission_Content,
    Mission_Normal,
    Mission_Normal_Content,
    Mission_Miss,
    Mission_Miss_Content,
    Mission_LimitTimes,
    Mission_LimitTimes_Content,
    Mission_Dead,
    Mission_Dead_Content,
    Mission_Hit,
    Mission_Hit_Content,
    Mission_Gather,
    Mission_Gather_Content,
    Mission_Ablepsia,
    Mission_Ablepsia_Content,
    Mission_Pursue,
    Mission_Pursue_Content,
    Mission_Escape,
    Mission_Escape_Content,
    Mission_Act,
    Mission_Act_Content,
	RaceShop_BuyTip,
    Mail_GetTicket,
    Mail_GetFlag,
    Mail_You_Challenge_Someone_Win,
    Mail_You_Challenge_Someone_Lose,
    Mail_Someone_Challenge_You_Win,
    Mail_Someone_Challenge_You_Lose,
    Mail_Check_Challenge,
    Mail_Check_Message,
    Achi_Publish_Message,
    Achi_Record_Message,
    Achi_Publish_NoSocial,
    Achi_Record_Nosocial,
    FB_PostAchi,
    FB_PostRecord,
    PVP_NoRival,
    Sug_Check_Sell,
	Sug_Check_CarSell,
	Sug_Check_Buy,
	Sug_Check_Clear,
	Sug_BuyItem,
	Sug_ItemMessage,
	Sug_ClearMessage,
    Sug_TicketFull,
    Sug_TicketNotEnough_NoSocial,
    Sug_TicketNotEnough_HaveSocial,
    Sug_Send_TicketFinish,
    Novice_ConfirmMessage,
    Exit_Check_Exit,
    Sug_LinkFailm,
    Sug_LinkSuccess,
    IAP_Buy_Success,
    IAP_Buy_Fail,

    // Error
    ERROR_CODE,
	ERROR_SYSTEM_IS_MAINTAIN,				//系統維護中
	ERROR_USER_LOGIN_OTHER_DEVICE,			//帳號於別處登入
	ERROR_LOGIN_PARAMETER_NOT_ENOUHTH,		//登入所需參數不完全
	ERROR_BAG_GRID_ALREADY_MAX,				//背包欄位已達擴充上限
	ERROR_NOT_ENOUGH_GAMECOIN,				//遊戲幣不足
	ERROR_NOT_ENOUGH_CASHCOIN,				//現金幣不足
	ERROR_CANNOT_RANDOM_NEW_CAR,			//無法隨機挑選新車
	ERROR_CARID_NOT_EXISTING,				//該車Id不存在於使用者帳號中
	ERROR_ITEMID_INVALID,					//配件代號錯誤
	ERROR_ITEM_NOT_IN_BAG,					//配件不在背包中
	ERROR_TICKET_FULL,						//禮物票券已滿
	ERROR_TICKET_ALREADY_ASKED_TODAY,		//今日票券要求已使用
	ERROR_REMOVE_ITEM_FROM_BAG_FAILED,		//將配件自背包中移除失敗
	ERROR_USERID_NOT_EXISTING,				//使用者帳號不存在
	ERROR_BAG_IS_FULL,						//背包已滿
	ERROR_INVALID_PURCHASE_ITEM,			//不合法配件（購買）
	ERROR_NO_TICKET,						//無此張票，不轉送
	ERROR_MAIL_NOT_FOUND,					//信件背包內部無此物件
	ERROR_USER_IS_ONLINE_NOW,				//使用者現在是連線狀態
	ERROR_USER_NOT_LOGIN_YET,				//使用者現在不在連線狀態＂
	ERROR_ACCOUNT_IS_BINDTO_NEW_DEVICE,		//帳號綁到新的裝置
	ERROR_CANNOT_SALE_LAST_CAR,             //無法賣出最後一台車
	ERROR_DISCONNECT,
    ERROR_USER_LINK_FAIL,                   //連動失敗 719
    ERROR_SOCIAL_ALREADY_LOGIN,             // 720
    ScreenShotMessage,
    KAKAO_LOGOUT_MESSAGE,
    FB_IMAGE_PUSH_MESSAGE,
    FB_IMAGE_PUSH_FINISH,
    RetryMessage,                   // Button message
    SureLogin,
    VersionUpdate,
    ScreenShotSaveMessage,
    Sug_BuySeries,
    Mail_GetCoin,
    Mail_GetOil,
    Mail_GetItem,
    FBAutoPush_Message_1,
    FBAutoPush_Message_2,
    FBAutoPush_Message_3,
    FBAutoPush_PVPMessage,
    SeriesTip,
    Ask_Resign,
    Check_Resign,
    Ask_PlayGashapon1,
    Ask_PlayGashapon2,
    Ask_PlayGashapon3,
    Ask_PlayGashapon4,
    Check_PlayGashapon,  
    OverBagSpace,      
    GashaponTimeOut,
    SkipTip,
}

// Function type
public enum eGameMessageFunction {
    OnBtnClick = 0,
    OnPortalBtnClick,
    OnReLoginBtnClick,
    OnCheckBundleBtnClick,
    OnChechkConnectBtnClick,
    OnStoreBtnClick,
    OnRetryBtnClick,
    OnVersionUpdataBtnClick,
    OnSkipTip
}

public enum eSuggestionFunction {
    AttachEquip = 0,    // Bag
	UnloadEquip,        // Equip
	SellEquip,          // Equip      
	BuyEquip,           // Store
	EquipCancle,     
	BuyBag,
    Cancle,
	CarNameOK,
	SelectCarOK,
	BuyNewCar,
	MailDelete,         // Bag
	AddFriendYes,
	AddFriendNo,
	AddFriendCancle,
    SellCar,            // Store
    SellCarCancle,
    RaceShopItemBuy,    // RaceShop
    Check,              // Check try equip
    MailGetTicket,      // Mail get ticket
    MailNo,
	IAPUIOpen,
	BuyTicket,
	AskTicket,
    BindSocial,         // pop social login
    ClearEquip,         // Equip
    MailDone,           // Bag
    MailChallenge,      
    SocialLoginYes,     // SocialUI
    SocialLoginNo,      // SocialUI
    ShotSocialBind,     // shot screenShot post, then bind can show window
    ShotCancle,         // cancle screenShot post
    KakaoLogoutCheck,
    KakaoLogoutCancel,
    PlayGashapon,
    MailGetCoin,         // Bag
    MailGetOil,          // Bag
    MailGetItem,         // Bag
}

public enum eIAPKeyType {
    NULL = 0,
    CHT,
    MOL,
    Global,
}

public enum eLogoType {
    Null = 0,
    Mask,
    SocialLogo,
    FenvelinLogo,
    Social,
}

public enum eBackType {Normal = 0 , PVPList, MissionRank, Mail, Friend};

// Left out of the build: MFriend.cs declares this enum too, and its copy is the one the game uses.
#if GCOMMON_DUPLICATES
[Serializable]
public enum eFriendUIState {Roster = 0, Quick}
#endif

public enum eChangeCarShowState {FadeIn = 0, Show, FadeOut};

// Store state
public enum eStoreState { 
    NewCar = 0 ,
    Parts ,
    Series ,
    Ticket ,
    Select ,
    /// <summary>
    /// count is 5, the number of real store states.
    /// </summary>
    count
};  

public enum eChangeType { Right = 0, Left};

public enum eIAPState { FirstPage = 0 , MOLPage , ItemPage } ;

public enum eRaceShopState { Null = 0, GoRace };

/// <summary>
/// COUNT is 2.
/// </summary>
public enum eMapRandomMode {EASYMODE = 0, ALLRONDOM,COUNT };

// Left out of the build: MCheckVersion.cs declares this enum too, and its copy is the one the game uses.
#if GCOMMON_DUPLICATES
public enum eGameDataCheck
{
	/// <summary>
	/// The check steps follow each other in order, and Error and Complete end the sequence.
	/// </summary>
	InitDeleteData = 0,
	WaitDeleteData,
	DeleteData,
    InitInventory,
    WaitInventory,
    ParseInventory,
	CheckGameVersion,
    CheckUpdateFiles,
    GetUpdateFiles,
    WaitUpdateFiles,
    SaveUpdateFile,
	GoToNextState,
	Error,
	Complete
}
#endif

// Win, Lose
public enum eRaceState {RS_Null = 0 , RS_Ready , RS_Victory , RS_Lose};

public enum eRaceGachaState {Wait, Start, Jump, Complete};

// Main menu state
public enum eMainMenuState 
{ 
    Lobby,
    GoRace, 
    MyCar, 
    Shop, 
    Other,
    Balance,
    Friend,
    Setting,
    RaceShop,
}

public enum eBalanceState{
    WaitServer,
    SetData,
    CarInto,
    Rotate,
    Show,
    FlyIn,
    MedalAct,
    Balance,
    ItemShow,
    AchievementShow,
    Finish,
};

public enum eScreenShotState {
    ScreenShot,
    ScreenPush,
    ScreenFinish,
};

// Game State
public enum eGameState { 
    GS_CHECK_INTERNET = 0,  
    GS_LOGIN, 
    GS_CREATE, 
    GS_MAINMENU, 
    GS_STORE, 
    GS_RACE, 
    GS_BALANCE, 
    /// <summary>
    /// GS_COUNT is the number of game states, which is 7.
    /// </summary>
    GS_COUNT 
};

// Game now state
public enum eNowState {
    Title,
    Login,
    Create
}

public enum eWindowType {
    Bag = 0, 
    Equip, 
    Store, 
    Message, 
    YNBox,
    AddFriendYNBox,
    BuyBag,
    SellCar,
	BuyRaceShopItem,
    SocialLoginInGame,
    Gashapon
}

///////////////////////////////////////////////////////////////////////////////

// Btn click type
public enum eBtnClickType { Equip = 0, Item, Shop };

// Bottom montion type
public enum eBtnState {Nothing = 0, Item, Series, count};


namespace AnimationOrTween
{
	public enum DisableCondition
	{
		/// <summary>
		/// The values carry meaning: 1 means forward and -1 means reverse, matching Direction.
		/// </summary>
		DoNotDisable 		= 0,
		DisableAfterForward	= 1,
		DisableAfterReverse = -1,
	}
	
	public enum EnableCondition
	{
		DoNothing 		= 0,
		EnableThenPlay	= 1,
	}
	
	public enum Trigger
	{
		OnClick				= 0,
		OnHover				= 1,
		OnPress				= 2,
		OnHoverTrue			= 3,
		OnHoverFalse		= 4,
		OnPressTrue			= 5,
		OnPressFalse		= 6,
		OnActivate			= 7,
		OnActivateTrue		= 8,
		OnActivateFalse		= 9,
		OnDoubleClick		= 10,
		OnSelect			= 11,
		OnSelectTrue		= 12,
		OnSelectFalse		= 13,
	}
	
	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction, and 0 means toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
