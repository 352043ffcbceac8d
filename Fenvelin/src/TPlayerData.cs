/*
 * Holds the player's in-memory state: stats, race data and result, bag, cars, achievements,
 * friends, mail and daily states. Account settings are saved to and loaded from
 * PlayerAccountData.xml. The Init coroutine creates the singleton with one default car and an
 * empty bag. Setters take server values and, when the matching UI singleton exists, raise its
 * dirty flag so that UI refreshes itself. Cars are addressed by id through GetCarIndex, but
 * mBattleCarIndex stores a list position, so removing cars shifts it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Fenvelin.Network;

/// <summary>
/// The percentage, duration and multiplier fields are derived from the battle car by
/// ReAbilityPerCent. mBattleCarIndex is a position in mCarList, not a car id.
/// </summary>
public class PlayerBasicData
{
	public string	mUUID;
	public	string	mPlayerName;						//角色名称
	public	int	mCoin;									//金币
	public	int	mOil;									//油量
	public	byte mTicket;								//票券
	public	byte mLevel;								//车队等级
	public	float mPowerPerCent;						//动力百分比
	public	float mSpeedUpSec;							//推进持续时间
	public	float mLuckyFold;							//幸运倍率
	public	float mMissPerCent;							//揪球机率
	public	byte mBattleCarIndex;						//出战车辆索引
	public	float mMoveSpeed;							//角色馲动速度
	public	byte mNoviceStatus;
}

/// <summary>
/// The constructor creates mRivalCarData so it is never null on a new instance.
/// </summary>
public class PlayerRaceData
{
	public	eRaceType	mRaceType;						//竞速类别
	
	public	string	mRivalName;							//竞速对手名称
	public	CarData	mRivalCarData;						//竞速对手车
	public	string	mRivalUID;							//Friend ID

	public	byte	mMainMissionIndex;					//赛事线索引
	public	int	mMissionIndex;							//赛事任务				

	public	int	mCoinCount;								//赛事金额
	public	float	mTime;								//竞速时间
	
	public	int	mGatherCount;							//搜集最大数量
	public	int	mGatherGetCount;						//搜集数量

	public	bool	bBuyRaceItem;						//是否买道具
	public	int	mRaceShopItemID;						//Race的DisCount道具ID

	public PlayerRaceData()
	{
		mRivalCarData = new CarData();
	}
}

/// <summary>
/// SetBagData fills mItemIndexAy with indexes converted from item ids, while SetBagItem copies
/// values as given. The capacity checks use the array length, not mCount.
/// </summary>
public class BagData
{
	public	byte	mMaxCount;							//包包格数
	public	byte	mCount;								//装的道具物品
	public	int[]	mItemIndexAy;						//包包Index阵列					
}

/// <summary>
/// Serialised as a whole by XmlSaveLoad; ReadPlayerAccountXml supplies the defaults when no file
/// loads.
/// </summary>
public class PlayerAccountData
{
	public	byte	mSocialType;						//色式
	public	string	mSocialID;							//FBｉｄ
	public	string	mMobileID;							//机子Id
	public	string	mUuid;								//Uuid

	public	string	mUserPicURL;						// 头像

	public	byte	mMusic;								//音乐开关	1:on , 0:off
	public	byte	mSoundEffect;						//音效开关	1:on , 0:off
	public	byte	mShake;								//震动开关	1:on , 0:off
	public	float	mMoveSpeed;							//角色移动速度
}

public	class	PlayerRaceResult
{
	public	bool			bComplete;					//赛事成功
	public	int				mCoin;						//获得金币
	public	int				mExp;						//获得经验
	public	bool			bLvUp;						//车队升等
	/// <summary>
	/// Always holds exactly three entries.
	/// </summary>
	public	int[]			mItemAy = new int[3];		//物品
}

public	class	PlayerRetryData
{
	public	bool	bRetry;
	public	int	mMissionID;
	public	int	mCount;
}

public class TPlayerData
{
	public static TPlayerData Self;
	
	/// <summary>
	/// IsTicketMax reports true once the count reaches 15 or more.
	/// </summary>
	private	const byte	cTicketCount = 15;		//票券个数上限
	/// <summary>
	/// CheckCarCount refuses once the list holds 10 cars.
	/// </summary>
	public const byte cCarMaxCount = 10;
	private const string cUserTitle = "FR";
	/// <summary>
	/// Lower bound that SetPlayerMissionAchieveID clamps to.
	/// </summary>
	private	const int	cMissionBasicID = 101;
	
	public	PlayerBasicData	mBasciData;
	public	PlayerRaceData	mRaceData;
	public	PlayerRaceResult	mRaceResult;
	public	BagData			mBag;
	public	List<CarData>	mCarList;
	/// <summary>
	/// Finished achievement ids. It stays null until SetAchievementData runs, and
	/// SetAchievementDataAdd needs it set first.
	/// </summary>
	public	byte[]	mAchievementOpenDataAy;

	public	List<FriendData>	mFriendListData;	
	public	List<MailData>		mMailDataList;
	public	string	mVisitFriendSocialID;	
	public	bool bAskticket;
	
	public	PlayerRetryData	mRetryData = new PlayerRetryData();

	public	bool	bChallenge;
	public	CarData mVisitFriendData;
	public	float mTicketTimer;

	public const string cXMLPath = "PlayerAccountData.xml";
	public PlayerAccountData mPlayerAccountData = new PlayerAccountData();

	public	int	mMissionAchieveID = cMissionBasicID;		//成就赛线,决定新手村赛车开到哪里

	/// <summary>
	/// Replaced with a new GUID string by Init and by each RefreshGashaponSerial call.
	/// </summary>
	private string mGashaponSerial = string.Empty;

	/// <summary>
	/// Seven slots, each filled with a DailyState by Init.
	/// </summary>
	public DailyState[]	mDailyStateList = new DailyState[7];

	// 是否為創建增加車輛
	bool bFirstGetCarCount = false;

    //故事系列數據
    public List<SeriesServerData> mSeriesServerDataList = new List<SeriesServerData>();

	public int mNewCarIconID = 0;

	/// <summary>
	/// A second call exits without yielding. The default car, id 0 with body 70001 and sticker
	/// 60000, keeps the list non-empty until SetCarCount loads real cars.
	/// </summary>
	public static IEnumerator Init()
	{
		if(Self != null)
			yield break;
		yield return true;
	
		Self = new TPlayerData();		
		Self.mBasciData		= new PlayerBasicData();
		Self.mRaceData		= new PlayerRaceData();		
		Self.mCarList	= new List<CarData>();

		CarData aCarData		= new CarData();
		aCarData.Id = 0;
		aCarData.BodyGroundID = 70001;
		aCarData.BodyStickerID = 60000;
		Self.mCarList.Add(aCarData);

		Self.mBag			= new BagData();		
		Self.mBag.mItemIndexAy = new int[0];
		
		Self.mFriendListData = new List<FriendData>();
		Self.mMailDataList = new List<MailData>();
		
		Self.mRaceResult = new PlayerRaceResult();
		Self.mVisitFriendData = new CarData();
		
		Self.RefreshGashaponSerial ();

		for(int i = 0; i < Self.mDailyStateList.Length; ++i)
		{
			Self.mDailyStateList[i] = new DailyState();
		}
	}

	void testSetDailyData()
	{
		mDailyStateList [0].itemID = 20173;
		mDailyStateList [0].flag = 1;
		mDailyStateList [1].itemID = 100002;
		mDailyStateList [1].flag = 0;
		mDailyStateList [2].itemID = 40051;
		mDailyStateList [2].flag = 2;
		mDailyStateList [3].itemID = 30053;
		mDailyStateList [3].flag = 1;
		mDailyStateList [4].itemID = 50171;
		mDailyStateList [4].flag = 3;
		mDailyStateList [5].itemID = 10014;
		mDailyStateList [5].flag = 4;
		mDailyStateList [6].itemID = 40101;
		mDailyStateList [6].flag = 4;
	}

	/// <summary>
	/// _index must be 0 to 6, the length of mDailyStateList.
	/// </summary>
	public void DoResign(int _index)
	{
		mDailyStateList [_index].flag = 2;
	}

	public	void RefreshGashaponSerial()
	{
		this.mGashaponSerial = Guid.NewGuid().ToString();
	}

	public	string GetGashaponSerial()
	{
		return this.mGashaponSerial;
	}

	/// <summary>
	/// Each derived value comes from a TGameSetting formula applied to the battle car's stats. Call
	/// it again after the battle car or its stats change.
	/// </summary>
	public void ReAbilityPerCent()
	{
		mBasciData.mPowerPerCent = TGameSetting.Self.CarRacePowerMath(mCarList[mBasciData.mBattleCarIndex].Power);
		mBasciData.mSpeedUpSec = TGameSetting.Self.CarRaceSpeedMath(mCarList[mBasciData.mBattleCarIndex].Speed);
		mBasciData.mLuckyFold = TGameSetting.Self.CarRaceLuckyMath(mCarList[mBasciData.mBattleCarIndex].Lucky);
		mBasciData.mMissPerCent = TGameSetting.Self.CarRaceMissMath(mCarList[mBasciData.mBattleCarIndex].Lucky);
	}
	public void SetPlayerAccountXml()
	{
		XmlSaveLoad<PlayerAccountData>.SaveXML(EXMLKind.Persistent, cXMLPath, mPlayerAccountData);
	}
		
	public	void ReadPlayerAccountXml()
	{
		Debug.Log ("ReadPlayerAccountXml");
		// A null load result is replaced below with defaults: shake on, music and effects 0, move
		// speed 27.5.
		mPlayerAccountData = XmlSaveLoad<PlayerAccountData>.LoadXml(EXMLKind.Persistent, cXMLPath);

		if(mPlayerAccountData == null)
		{
			mPlayerAccountData = new PlayerAccountData();
			mPlayerAccountData.mSocialType = 0;
			mPlayerAccountData.mSocialID = string.Empty;
			mPlayerAccountData.mMobileID = string.Empty;
			mPlayerAccountData.mUuid = string.Empty;
			mPlayerAccountData.mUserPicURL = string.Empty;
			mPlayerAccountData.mMusic = 0;
			mPlayerAccountData.mSoundEffect = 0;
			mPlayerAccountData.mShake = 1;
			mPlayerAccountData.mMoveSpeed = 27.5f;
		}

		// Copies the move speed into the basic data, so Init must have run first.
		Self.mBasciData.mMoveSpeed = mPlayerAccountData.mMoveSpeed;
	}

	public	void DeletePlayerAccountXml(ref bool bSocialLoginInGame)
	{
		string iPath = Application.persistentDataPath + "/" + cXMLPath;
		
		System.IO.File.Delete(iPath);
		
		Debug.Log ("DeletePlayerAccountXml");
		
		//更換帳號清除和另一個FB帳號綁定關係
		if(bSocialLoginInGame == true)
		{
			bSocialLoginInGame = false;
			
			mPlayerAccountData.mSocialType = (byte)eSocialType.FaceBook;
			mPlayerAccountData.mSocialID = TFBLogin.mFBID;
			mPlayerAccountData.mUserPicURL = TFBLogin.mURL;
			mPlayerAccountData.mMusic = 0;
			mPlayerAccountData.mSoundEffect = 0;
			mPlayerAccountData.mShake = 1;
			mPlayerAccountData.mMoveSpeed = 27.5f;
			
			SetPlayerAccountXml();
		}
	}

	public	void CheckPlayerAccountXML()
	{
		if(System.IO.File.Exists(cXMLPath) == false)
		{
			System.IO.Directory.CreateDirectory(cXMLPath);
		}
	}

	public	bool IsTicketMax()
	{
		if(mBasciData.mTicket >= cTicketCount)
			return true;
		
		return false;
	}

	public	void SetVisitFriendData(CarData iData)
	{
		//只有是朋友才會SetData
		TSDebug.info("SetVisitFriendData");
		Debug.Log ("SetVisitFriendData");
		
		mVisitFriendData = iData;
	}

	//辦公室USE
	public CarData GetBattleCarData()
	{
		return mCarList[mBasciData.mBattleCarIndex];
	}

	public	bool IsBagMax()
	{
		return mBag.mItemIndexAy.Length >= mBag.mMaxCount;
	}

	/// <summary>
	/// Example: 8 items, capacity 10 and _count 3 gives 11 &gt; 10, so true; with _count 2 it gives
	/// false.
	/// </summary>
	public	bool IsBagOverCount(int _count)
	{
		Debug.Log ("mBag.mItemIndexAy.Length = " + mBag.mItemIndexAy.Length + ", _count =" + _count + ", mBag.mMaxCount = " + mBag.mMaxCount);
		return (mBag.mItemIndexAy.Length + _count) > mBag.mMaxCount;
	}

	/// <summary>
	/// Zero maps to false and any other value to true. Shake goes to bShock, music and effects to
	/// their mute setters.
	/// </summary>
	public void SetPlayerSetting()
	{
		if(Self.mPlayerAccountData.mShake == 0)
			MGameSystem.Self.bShock = false;
		else
			MGameSystem.Self.bShock = true;
		
		if(Self.mPlayerAccountData.mMusic == 0)
			MGameSystem.Self.mMusic.SetSettingMute(false);
		else 
			MGameSystem.Self.mMusic.SetSettingMute(true);
		
		if(Self.mPlayerAccountData.mSoundEffect == 0)
			MGameSystem.Self.mMusic.SetSettingSEMute(false);
		else 
			MGameSystem.Self.mMusic.SetSettingSEMute(true);			
	}

	/// <summary>
	/// Reads the state back from the game system, so it reflects SetPlayerSetting only when called
	/// after it.
	/// </summary>
	public void SetSettingSprite()
	{
		TMainMenu.Self.mUI.SetShakeBtnSprite(MGameSystem.Self.bShock);
		TMainMenu.Self.mUI.SetMusicBtnSprite(MGameSystem.Self.mMusic.IsMute());
		TMainMenu.Self.mUI.SetSoundBtnSprite(MGameSystem.Self.mMusic.IsSEMute());
	}
	
	/// <summary>
	/// A cost equal to the balance passes. A short coin balance opens a message and a short oil
	/// balance opens a yes/no box leading to purchase. Any other cost type always passes.
	/// </summary>
	public bool CheckCoinAndOil(byte iCostType, int iCost)
	{
		if(iCostType == (byte)eStoreCostType.Coin)
		{
			if (Self.mBasciData.mCoin < iCost)
			{
				MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.Store_CoinNotEnough),eGameMessageFunction.OnBtnClick));
				return false;
			}
		}
		else if(iCostType == (byte)eStoreCostType.Oil)
		{
			if (Self.mBasciData.mOil < iCost)
			{						
				TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.YNBox, eSuggestionFunction.Check, eSuggestionFunction.IAPUIOpen,TLanguageMgr.GetString(eStrEnum.Store_OilNotEnough));
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// This setter and the three below store the value, then flag the menu title to redraw only if
	/// it exists.
	/// </summary>
	public void SetPlayerName(string iName)
	{
		Debug.Log ("SetPlayerName");
		mBasciData.mPlayerName = iName;
		if(TMenuTitle.Self != null)
		{
			TMenuTitle.Self.mMenuTitle.bUpdateName = true;
		}
	}	

	public void SetPlayerTicket(byte iValue)
	{
		Debug.Log ("SetPlayerTicket = " + iValue);
		mBasciData.mTicket = iValue;

		if(TMenuTitle.Self != null)
		{
			TMenuTitle.Self.mMenuTitle.bUpdateTicket = true;
		}
	}
	
	public void SetPlayerOil(int iValue)
	{
		Debug.Log ("SetPlayerOil");
		mBasciData.mOil = iValue;
		
		if(TMenuTitle.Self != null)
		{
			TMenuTitle.Self.mMenuTitle.bUpdateOil = true;
		}
	}

	public void SetPlayerCoin(int iValue)
	{
		Debug.Log ("SetPlayerCoin");
		mBasciData.mCoin = iValue;
		if(TMenuTitle.Self != null)
		{
			TMenuTitle.Self.mMenuTitle.bUpdateCoin = true;
		}
	}
	
	/// <summary>
	/// Example: 50 is raised to 101, and a value above the last mission entry's Index is lowered to
	/// it. The mission list must be non-empty.
	/// </summary>
	public void SetPlayerMissionAchieveID(int iValue)
	{
		Debug.Log ("SetPlayerMissionAchieveID = " + iValue);
		mMissionAchieveID = iValue;
		
		//检查是否为合理範围0~MaxMission
		if(mMissionAchieveID < cMissionBasicID)
		{
			mMissionAchieveID = cMissionBasicID;
		}
		
		int iLast = TMissionData.Self.mMissionList[TMissionData.Self.mMissionList.Count-1].Index;
		if(mMissionAchieveID > iLast)
		{
			mMissionAchieveID = iLast;
		}
	}

	/// <summary>
	/// A count of 0 returns with nothing changed; otherwise only iIDAy decides what is added. On
	/// the first call when not creating, the default car is cleared once. After that, ids already
	/// in the list are skipped, so list {0,3} with {3,5} adds only 5.
	/// </summary>
	public	void	SetCarCount(byte iCount,byte[] iIDAy)
	{
		Debug.Log("SetCarCount = " + iCount);
		if(iCount == 0)
			return;

		if (MGameSystem.Self.bCreate == false && bFirstGetCarCount == false) {
			bFirstGetCarCount = true;
			mCarList.Clear ();
		}
		
		List<int> iAddCarList = new List<int>();
		for(int i = 0; i < iIDAy.Length; i++)
		{
			bool bHave = false;
			for(int j = 0; j < mCarList.Count; j++)
			{
				if(iIDAy[i] ==  mCarList[j].Id)
				{
					bHave = true;
					break;
				}
			}
			if(bHave == false)//add
			{							
				iAddCarList.Add(iIDAy[i]);
			}
		}

		for(int i = 0; i < iAddCarList.Count; i++)
		{
			CarData iData		= new CarData();
			// Ids are narrowed from int to byte.
			iData.Id = (byte)iAddCarList[i];
			mCarList.Add(iData);
		}
		
		if (TBag.Self != null)
		{
			TBag.Self.mUI.ReCarEquipChageAy();
		}
	}

	#region  ***車輛更換***

	//更換
	public	void	SetCarLevel(byte iID, byte iLevel)
	{
		Debug.Log("SetCarLevel CarID = " + iID + " LV:" + iLevel);
		// Unknown ids resolve to index 0 and so update the first car. bLvUp reflects only the
		// latest call.
		byte iIndex = GetCarIndex(iID);

		byte iOLD = mCarList[iIndex].Level;	//原本
		if(iLevel > iOLD)	//有升等
		{
			Debug.Log("LV UP = " + (iLevel - iOLD));
			mRaceResult.bLvUp = true;
		}
		else
			mRaceResult.bLvUp = false;

		mCarList[iIndex].Level = iLevel;
	}

	public	void	SetCarExp(byte iID, int iExp)
	{
		Debug.Log("SetCarExp CarID = " + iID + " EXP:" + iExp);
		byte iIndex = GetCarIndex(iID);

		// The integer experience is stored as a float.
		float iValue = iExp; 
		
		mCarList[iIndex].EXP = iValue;
	}

	//Update After Connect APP
	public	void	SetCarAbility(byte iID,int iPower,int iSpeed, int iLucky)
	{
		Debug.Log("SetCarAbility P = " + iPower + " S = " + iSpeed + " L = " + iLucky);
		byte iIndex = GetCarIndex(iID);
		
		// Actual and displayed stats are set to the same values.
		mCarList[iIndex].Power = iPower;  
		mCarList[iIndex].Speed = iSpeed;  
		mCarList[iIndex].Lucky = iLucky; 

		mCarList[iIndex].ShowPower = iPower;
		mCarList[iIndex].ShowSpeed = iSpeed;  
		mCarList[iIndex].ShowLucky = iLucky; 
	}
	
	public	void	SetCarAvatar(byte iID,int iBodyGroundID, int iWishID, int iRoofID, int iTailID, int iSideID, int iTireID, int iBodyStickerID)
	{
		Debug.Log("SetCarAvatar iBodyGroundID = " + iBodyGroundID + " iWishID = " + iWishID + " iRoofID = " 
		          + iRoofID + " iTailID = " + iTailID + " iSideID = " + iSideID + " iTireID = " + iTireID + " iBodyStickerID = " + iBodyStickerID);

		byte iIndex = GetCarIndex(iID);
		mCarList[iIndex].BodyGroundID 	= iBodyGroundID;
		mCarList[iIndex].WishID 		= iWishID;				
		mCarList[iIndex].RoofID 		= iRoofID;				
		mCarList[iIndex].TailID 		= iTailID;				
		mCarList[iIndex].SideID 		= iSideID;				
		mCarList[iIndex].TireID 		= iTireID;				
		mCarList[iIndex].BodyStickerID 	= iBodyStickerID;

	}

	public	void	SetCarBattleID(byte iID)
	{
		Debug.Log("SetCarBattleID = " + iID);
		// Stores the list position; an unknown id selects position 0.
		mBasciData.mBattleCarIndex = GetCarIndex(iID);
	}

	public	bool CheckCarCount()
	{
		if(mCarList.Count >= cCarMaxCount)
			return false;
		
		return true;
	}
	
	public	void	CarSell(byte iCarID)
	{
		// Removes only the first car with this id; removing cars shifts indexes, so
		// mBattleCarIndex is moved with them, or reset to the first car if the battle car is sold.
		for(byte i =0;i < mCarList.Count;i++)
		{
			if(mCarList[i].Id == iCarID)
			{
				mCarList.RemoveAt(i);//车队移除
				if(i < mBasciData.mBattleCarIndex)
					mBasciData.mBattleCarIndex--;
				else if(i == mBasciData.mBattleCarIndex)
					mBasciData.mBattleCarIndex = 0;
				break;
			}
		}
		// Requires TCarAssembler.Self, and it runs even when no car matched.
		TCarAssembler.Self.mCarCenter.SellCarModleShow();
	}
	
	//CarID换ListIndex
	public	byte	GetCarIndex(byte iID)
	{	
		byte index = 0;
		for(byte i = 0;i < mCarList.Count;i++)
		{
			if(iID ==  mCarList[i].Id)
			{
				index = i;
				break;
			}
		}
		return index;
	}

	//ListIndex换CarID
	public	byte	GetCarID(byte iIndex)
	{	
		// Out-of-range positions return 0.
		byte iID = 0;
		if(iIndex >= 0 && iIndex < mCarList.Count)
		{
			iID = mCarList[iIndex].Id;
		}
		return iID;
	}

	/// <summary>
	/// Leaves one default car with id 0 and BodyGroundID 70001; no sticker id is set here.
	/// </summary>
	public	void ClearResetCarData()
	{
		Self.mCarList.Clear();

		CarData aCarData		= new CarData();
		aCarData.Id = 0;
		aCarData.BodyGroundID = 70001;
		Self.mCarList.Add(aCarData);

		TSDebug.info("Reset Car List");
	}
	#endregion

	#region  ***道具事件***
	public	void SetBagGridCount(byte iBagGridCount)
	{
		int iOldGrid = mBag.mMaxCount;

		Debug.Log("SetBagGridCount" + iBagGridCount);	
		mBag.mMaxCount = iBagGridCount;

		// Example: 10 to 12 raises bBagUp, but 0 to 10 does not. When it fires, TBag.Self must
		// exist, since it is not null-checked.
		if(iOldGrid > 0 && iOldGrid < iBagGridCount)
			TBag.Self.mUI.bBagUp = true;
	}

	//登入使用
	public	void	SetBagData(byte iBagGridCount,int[] iItemAy)
	{
		Debug.Log("SetBagData");	
		
		mBag.mMaxCount = iBagGridCount;
		// Item count above 255 would not fit; mCount takes the array length cast to byte.
		mBag.mCount = (byte)iItemAy.Length;

		if ( mBag.mCount == 0 )
		{
			mBag.mItemIndexAy	 = new int[0];
		}
		else
		{
			mBag.mItemIndexAy	 = new int[mBag.mCount];
		}
		
		for(int i = 0; i < mBag.mCount; i++)
		{											
			// Each item id is converted to an item index before it is stored.
			mBag.mItemIndexAy[i] = TItemData.Self.SearchItemIndex(iItemAy[i]);
			Debug.Log("ItemID " + i + " = " + iItemAy[i]);
		}		
		
		if(TBag.Self != null)
			TBag.Self.mUI.bUpdateBag = true;
	}
	#endregion

	public void SetBagItem(int[] iItemAy)
	{
		Debug.Log("SetBagItem");	
		//消耗道具時使用
		Array.Resize(ref mBag.mItemIndexAy,iItemAy.Length);
		
		Array.Copy(iItemAy,mBag.mItemIndexAy,iItemAy.Length);
	}

	public	void SetAchievementData(byte[] iDataAy)
	{
		Debug.Log("SetAchievementData");	

		mAchievementOpenDataAy = null;
		mAchievementOpenDataAy = new byte[iDataAy.Length];

		// Keeps a private copy so later changes to the caller's array do not alter it.
		Array.Copy(iDataAy,mAchievementOpenDataAy,mAchievementOpenDataAy.Length);

		for(byte i = 0;i < iDataAy.Length; i++)
		{
			TAchievementData.Self.SetAchievementFinish(mAchievementOpenDataAy[i]);
			Debug.Log("SetAchievementData_" + (i+1) + " = " + mAchievementOpenDataAy[i]);	
		}
	}

	public	void SetAchievementDataAdd(byte iID)
	{
		Debug.Log("SetAchievementDataAdd ID = " + iID);	
				
		TAchievementData.Self.SetAchievementFinish(iID);

		
		// The array grows by one per added achievement.
		int iSize = mAchievementOpenDataAy.Length + 1;
		
		Array.Resize(ref mAchievementOpenDataAy,iSize);
		
		mAchievementOpenDataAy[iSize-1] = iID;
	}
	
	public	IEnumerator	DownLoadFriendPic(FriendData iData)
	{
		// Yields once before starting the download.
		yield return true;

		TSDebug.info("FriendListData Name = " + iData.mName + " isPlay = " + iData.bPlay);
			
		WWW mWWW = new WWW(iData.mPicURL);
		yield return mWWW;
		iData.mPicTexture = mWWW.texture;
		// The shared counter goes up after every download finishes, so callers can compare it with
		// the friend count.
		MGameSystem.Self.mFriendPicDownloadCount++;
	}
	
	public  void AddMailData(MailData iData)
	{	
		// The id is the count before the add, so mail added only here gets ids 0, 1, 2 and so on.
		iData.mID = mMailDataList.Count;
		mMailDataList.Add(iData);
		if(TMail.Self != null)
		{
			TMail.Self.mUI.bSaveMail = true;
		}
	}	
		
	public	void ResetAskFriendTicket()
	{	
		// Every friend becomes askable again.
		for(int i =0;i <mFriendListData.Count;i++ )
		{
			mFriendListData[i].bAsk = false;
		}
	}
}
