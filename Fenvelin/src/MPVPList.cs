/*
 * Shows a PVP rival list. Rows queued with AddRankData are built one at a time: Update starts the
 * UpdateRank coroutine, which downloads an avatar first when the row's URL is longer than 16
 * characters. A generation counter is captured by each coroutine and raised by the clear methods,
 * so work started before a reset stops instead of touching emptied lists. Six seconds after a
 * reset the rows and back button appear, or a no-rival message shows if nothing arrived. A
 * challenge click copies the chosen row into the player's race data and opens the garage and
 * race-message screens, while TPVPList builds the single instance and loads its atlas before
 * calling Init.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Fenvelin.Network;

/// <summary>
/// One rival row as supplied by the caller, marked serializable with an XML root name.
/// </summary>
[Serializable, XmlRoot("RankData")]
public class RankData
{
    public string mUID;
	public string mName;
	public string mURL;
    public int mWinCount;
	public int mLostCount;
    /// <summary>
    /// Percentage from 0 to 100, computed once in the constructor, so later changes to the counts
    /// do not update it.
    /// </summary>
    public float mWinRate;
    /// <summary>
    /// Mission ID that OnBtnClick turns into a mission index when this rival is challenged.
    /// </summary>
    public int mMisisonID;
	public CarData mCarData;
	
	public RankData(string iUID, string iName, string iURL, int iWin, int iLost, int iMissionID, CarData iData)
	{
        mUID = iUID;
		mName = iName;
		mURL = iURL;
        mWinCount = iWin;
		mLostCount = iLost;
		mCarData = iData;
        mMisisonID = iMissionID;
        // A zero win count gives 0 directly, which also covers the no-games case where the
        // division below would be 0/0 and produce NaN.
        if (mWinCount == 0 && mWinCount == 0)
        {
            mWinRate = 0;
        }
        else
        {
            // Wins over total games times 100, e.g. 3 wins and 1 loss give 3 / 4 * 100 = 75.
            mWinRate = ((float)mWinCount / ((float)mWinCount + (float)mLostCount)) * 100;
        }
	}
}

[DisallowMultipleComponent]
public class MPVPList : MonoBehaviour 
{
	const float mRacingListPosX = 0.0f;
	const float mRacingListPosY = 0.0f;
	/// <summary>
	/// Vertical spacing between rows: row n sits at y = -n * 145, so the third row (index 2) lands
	/// at -290.
	/// </summary>
	const float mRacingListHeight = 145.0f;

    public UIAtlas mAtlas = null;
	/// <summary>
	/// Rows queued by AddRankData and read by position through mIndex and the challenge button's
	/// stored index.
	/// </summary>
	List<RankData> mRankList = new List<RankData>();
	
	//是否可單獨使用 物件參考
	private GameObject mRacingListParentObj = null;
	/// <summary>
	/// Template row that CreateRank clones; Init sets its atlases and challenge button before any
	/// clone is made.
	/// </summary>
	private GameObject mInsListObj = null;
	private GameObject mBtn_BackObj = null;


    /// <summary>
    /// Every built row, kept so the clear methods can destroy them and SetDragObjActive can show or
    /// hide them together.
    /// </summary>
    List<GameObject> mRankObjList = new List<GameObject>();

    
    CarData mCarData = null;
    GameObject mNPCCarObj = null;

    
//---------------------------------------DataView
    public int mDataCount = 0;
    
    /// <summary>
    /// Position of the next row to build, also used as the row's list index and vertical slot.
    /// </summary>
    private int mIndex = 0;
	/// <summary>
	/// True while a row's coroutine is running, so Update starts only one at a time.
	/// </summary>
	private bool bUpdate;
	/// <summary>
	/// Raised by each clear; coroutines compare it with their captured value and drop work begun
	/// before the reset.
	/// </summary>
	private int mGeneration = 0;
    /// <summary>
    /// Next texture to use from mRankPicList; it advances only for rows with a picture, keeping
    /// textures and rows in the same download order.
    /// </summary>
    private int mPicIndex = 0;
	private bool bEnd;
	/// <summary>
	/// Seconds since the last reset; bEnd stops the count once six seconds are reached.
	/// </summary>
	private float mTimer;
    //-------------------material
    Material mSocialMaterial;
    /// <summary>
    /// Downloaded avatars in the order their rows were built.
    /// </summary>
    public List<Texture2D> mRankPicList = new List<Texture2D>();

    //---------------------------------------

	// Use this for initialization
	void Start ()
	{
    }

    /// <summary>
    /// Must run after mAtlas is set, because it assigns that atlas to the title, win, lose and
    /// button sprites.
    /// </summary>
    public void Init()
    {
        mRacingListParentObj = this.gameObject.GetChildGameObject("Drag");
        mInsListObj = this.gameObject.GetChildGameObject("Drag/Tmp");
        mInsListObj.SetChildSrpiteAtlas("Win", mAtlas);
        mInsListObj.SetChildSrpiteAtlas("Lose", mAtlas);

        UIButtonMessage mChallengeBtn = mInsListObj.GetChildGameObject("Btn_Challenge").AddComponent<UIButtonMessage>();
        mChallengeBtn.functionName = "OnBtnClick";
        mChallengeBtn.target = this.gameObject;
        mChallengeBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mChallengeBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        mBtn_BackObj = this.gameObject.GetChildGameObject("btn_Back");
        mBtn_BackObj.AddComponent<UIButtonMessage>().functionName = "OnBtnClick";
        mBtn_BackObj.GetComponent<UIButtonMessage>().target = this.gameObject;
        mBtn_BackObj.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;

        // Base material for icons; CreateRank clones it per row so each icon holds its own
        // texture.
        mSocialMaterial = Resources.Load("Material/Pic") as Material;

        this.gameObject.SetChildSrpiteAtlas("Title1", mAtlas);
        this.gameObject.SetChildSrpiteAtlas("Title2", mAtlas);
    }
	
	// Update is called once per frame
	void Update ()
	{
		// Starts a row only when rows are pending, none is in progress and the index is still
		// inside the list.
		if(mDataCount > 0 && mIndex < mDataCount && bUpdate == false && mIndex < mRankList.Count)
		{
            bUpdate = true;

            Debug.Log("UpdateRank_" + mIndex.ToString());
            TSDebug.info("UpdateRank_" + mIndex.ToString());
			// Run on MGameSystem so the coroutine is not owned by this component.
			MGameSystem.Self.StartCoroutine(UpdateRank());
		
		}

		if(bEnd == false)
		{
			mTimer += Time.deltaTime;
			// Fires once six seconds after a reset, then stays off until a clear sets bEnd back to
			// false.
			if(mTimer >= 6.0f)
			{
				mTimer = 0.0f;
				bEnd = true;
				
				SetDragObjActive(true);
				
				TFadeBlack.Self.mUI.StartFadeIn();
				mBtn_BackObj.SetActive(true);

                // No rows arrived in that time, so the no-rival message replaces the list and the
                // loading screen is hidden.
                if (mDataCount == 0)
                {
                    MGameSystem.Self.StartCoroutine(
                        TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.PVP_NoRival),
                        eGameMessageFunction.OnBtnClick));

                    TLoading.Self.SetActive(false);

                }
			}
		}
	}
    
    public IEnumerator UpdateRank()
    {
        // Captured so any clear that runs while this coroutine waits can be detected afterwards.
        int tmpGeneration = mGeneration;
        yield return true;
        if (tmpGeneration != mGeneration)
            yield break;
        // A URL longer than 16 characters counts as having a picture; the callback stores the
        // texture only if no reset happened during the download.
        if (mRankList[mIndex].mURL.Length > 16)
            yield return MGameSystem.Self.StartCoroutine(
                GLoadBundle.DownLoadPic(mRankList[mIndex].mURL, iTex => { if (tmpGeneration == mGeneration) FinishBundleData(iTex); }));
        // Checked again because a clear may have run while the download was in progress.
        if (tmpGeneration != mGeneration)
            yield break;
        CreateRank(); 
    }
	
	void FinishBundleData(Texture2D iBundleTexture)
    {
        mRankPicList.Add(iBundleTexture); 
    }

	
	void CreateRank()
	{

        // The instantiate position is overwritten by the local position set once the clone is
        // parented.
        GameObject InsData = Instantiate(mInsListObj, new Vector2(mRacingListPosX,mRacingListPosY), Quaternion.identity) as GameObject;
		mRacingListParentObj.AddChild(InsData);
		InsData.transform.localScale = new Vector3(1f, 1.0f, 1.0f);
		InsData.transform.localPosition = new Vector3(mRacingListPosX, mRacingListPosY - (mIndex * mRacingListHeight), 0);

        //創建臨時material

        Material dMaterial = Instantiate(mSocialMaterial) as Material;

		UITexture aIconTexture = InsData.GetChildGameObject("Icon").GetComponent<UITexture>();
        aIconTexture.material = dMaterial;

        // Same 16-character test as UpdateRank, so each picture row consumes exactly the texture
        // its own download added.
        if (mRankList[mIndex].mURL.Length > 16)
        {
            aIconTexture.material.mainTexture = mRankPicList[mPicIndex];
            mPicIndex++;
        }

		aIconTexture.depth = 20;
		InsData.GetChildGameObject("Label_PlayerName").GetComponent<UILabel>().text = mRankList[mIndex].mName;
		InsData.GetChildGameObject("Label_PlayerLV").GetComponent<UILabel>().text = "LV" + mRankList[mIndex].mCarData.Level;
		InsData.GetChildGameObject("Label_WinCount").GetComponent<UILabel>().text = "" + mRankList[mIndex].mWinCount;
        InsData.GetChildGameObject("Label_LoseCount").GetComponent<UILabel>().text = "" + mRankList[mIndex].mLostCount;

        // "F1" keeps one decimal, e.g. a rate of 75 shows as "75.0%".
        InsData.GetChildGameObject("Label_WinRate").GetComponent<UILabel>().text = mRankList[mIndex].mWinRate.ToString("F1") + "%";






		InsData.GetChildGameObject("Btn_Challenge").AddComponent<UIButtonMessage>().functionName = "OnBtnClick";
		InsData.GetChildGameObject("Btn_Challenge").GetComponent<UIButtonMessage>().target = this.gameObject; 
		InsData.GetChildGameObject("Btn_Challenge").GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
		
		// Stores the row index on the button so OnBtnClick can find the matching RankData.
		InsData.GetChildGameObject("Btn_Challenge").AddComponent<MBasicData>().Index = mIndex;
		mRankObjList.Add(InsData);
		InsData.SetActive(true);

		// Advancing the index and clearing the flag lets the next Update start the following row.
		mIndex ++;
		bUpdate = false;


	}

    /// <summary>
    /// Truncates to iDigit decimals: 3.456 with 2 gives (int)345.6 = 345, then 3.45; rounding an
    /// integer changes nothing, so values are cut toward zero.
    /// </summary>
    private float GetDigitOfloat(float ifloat, int iDigit)
    {
        int getInt = (int)(ifloat * Mathf.Pow(10, iDigit));
        return Mathf.Round(getInt) / Mathf.Pow(10, iDigit);
    }
	
	void OnBtnClick(GameObject iObj)
	{
		// Dispatches on the clicked object's name, which matches the button children wired in Init
		// and CreateRank.
		switch(iObj.name)
		{
            case "btn_Back":
                MGameSystem.Self.StartCoroutine(ClearData());
                break;

            case "Btn_Challenge":
                TPlayerData.Self.mRaceData.mRaceType = eRaceType.PVP;
                // The index stored by CreateRank picks the challenged rival.
                RankData tmpRankData =  mRankList[iObj.GetComponent<MBasicData>().Index];

                int TmpRankMissionID = mRankList[iObj.GetComponent<MBasicData>().Index].mMisisonID;

                // Converts the rival's mission ID to the mission index that the race data and race
                // shop use.
                TPlayerData.Self.mRaceData.mMissionIndex = TMissionData.Self.GetMissionIndexByID(TmpRankMissionID);
                TPlayerData.Self.mRaceData.mRivalName = tmpRankData.mName;
                TPlayerData.Self.mRaceData.mRivalUID = tmpRankData.mUID;
                TPlayerData.Self.mRaceData.mRivalCarData = tmpRankData.mCarData;
                // Hides this list and opens the garage, NPC car, race message, car info and shop
                // for the chosen rival.
                TPVPList.Self.SetActive(false);

                MGameSystem.Self.Set3DCameraActive(true);
                TMainMenu.Self.SetActive(true);
                TMainMenu.Self.mUI.BGSetActive(true);
                TMainMenu.Self.mUI.MainSelectBtnsSetActive(false);

                TGarage.Self.mGarage.BossMessageScreen();
                TGarage.Self.SetActive(true);

                TCarAssembler.Self.mCarCenter.SetNPCShow();
                TCarAssembler.Self.SetActive(true);

                TMissionFlow.Self.SetRaceMessageActive(true);
                TMissionFlow.Self.mRaceMessage.UpDatePVPMessage
					(tmpRankData.mName, tmpRankData.mCarData,TPlayerData.Self.mRaceData.mRaceType, eBackType.PVPList);
                
                TCarInfo.Self.mInfo.SetRaceMessageInfo(tmpRankData.mCarData, 0);

                TCarInfo.Self.SetActive(true);

                //race shop
                TRaceShop.Self.mUI.setShopDragItem(TPlayerData.Self.mRaceData.mMissionIndex);

                break;
        }
    }



	
	/// <summary>
	/// Queues a row; Update picks it up on a later frame.
	/// </summary>
	public void AddRankData(RankData iData)
	{
        mRankList.Add(iData);
        mDataCount++;

        Debug.Log("PVP Data Add Finish!");
	}
	
	//隱藏顯示用
	private void SetDragObjActive(bool iActive)
	{
		// Shows or hides every built row together.
		for(int j = 0 ; j < mRankObjList.Count ; j++)
		{
			mRankObjList[j].SetActive(iActive);
		}
	}
	
	/// <summary>
	/// Hides the list and fades out before waiting a frame, then resets state. It is started on
	/// MGameSystem, so deactivating this object does not stop it.
	/// </summary>
	public IEnumerator ClearData()
	{
		//mask on
		SetDragObjActive(false);
		TFadeBlack.Self.mUI.StartFadeOut();
		this.gameObject.SetActive(false);
		yield return true;

		//reset data
		mGeneration++;
		// With the generation already raised, pending UpdateRank coroutines exit at their next
		// check, and zeroed counters let Update build from index 0 when new rows arrive.
		bUpdate = false;
		mTimer = 0.0f;
		mDataCount = 0;
		mIndex = 0;
		mPicIndex = 0;
		bEnd = false;
        // Textures are cleared with the rows so mPicIndex 0 matches the next download.
        mRankPicList.Clear(); 
        mRankList.Clear();
        
        for (int i = 0; i < mRankObjList.Count; ++i)
        {
            Destroy(mRankObjList[i]);
        }
        mRankObjList.Clear();

        mBtn_BackObj.gameObject.SetActive(false);
		
		// Runs MGameSystem's SysFree after the rows are destroyed.
		MGameSystem.Self.StartCoroutine(MGameSystem.Self.SysFree());
		
		// Waits one second before fading back in and restoring the main menu and world.
		yield return new WaitForSeconds(1);
		
		//mask off
		TFadeBlack.Self.mUI.StartFadeIn();
		
		TMainMenu.Self.SetActive(true);
		TMainMenu.Self.SetActive(true);
		TMainMenu.Self.mUI.MainSelectBtnsSetActive(true);
		TMainMenu.Self.mUI.BGSetActive(false);

        TMissionFlow.Self.SetWorldActive(true);
	}
    

    /// <summary>
    /// Performs the same reset as ClearData but leaves this object's visibility, the back button
    /// and the menu screens unchanged.
    /// </summary>
    public IEnumerator RaceShopClearData()
    {
        yield return true;

        //reset data
        mGeneration++;
        bUpdate = false;
        mTimer = 0.0f;
        mDataCount = 0;
        mIndex = 0;
        mPicIndex = 0;
        bEnd = false;
        mRankPicList.Clear();
        mRankList.Clear();

        for (int i = 0; i < mRankObjList.Count; ++i)
        {
            Destroy(mRankObjList[i]);
        }
        mRankObjList.Clear();

        MGameSystem.Self.StartCoroutine(MGameSystem.Self.SysFree());

        yield return new WaitForSeconds(1);

        //mask off
        TFadeBlack.Self.mUI.StartFadeIn();
 
    }
}

//骨架
public class TPVPList
{
	/// <summary>
	/// Single instance, created by Init and set to null again by Free.
	/// </summary>
	public static TPVPList Self;
	public MPVPList mUI = null;
	
	/// <summary>
	/// Returns at once if an instance exists; otherwise it builds the prefab, adds MPVPList and
	/// waits for the atlas bundle.
	/// </summary>
	public static IEnumerator Init()
	{
		if(Self != null)
			yield break;
		
		yield return true;
		
		Self = new TPVPList();

        GameObject aObj = GBuild.BuildPrefab("UI/PVPUI");
        aObj.name = "PVPUI";

		//加到最高層,並將Z軸拉至最前,並初始大小
		MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        // Z of -2 places the list in front of the anchor's other children.
        aObj.transform.localPosition = new Vector3(0, 0, -2);
		aObj.transform.localScale = Vector3.one;
		
		Self.mUI = aObj.AddComponent<MPVPList>();
        yield return MGameSystem.Self.StartCoroutine(
            GLoadBundle.LoadAssetBundle("PVPLA", Self.FinishAtlasBundle));
	}

    /// <summary>
    /// The atlas must be set before Init, which applies it; the list then starts hidden.
    /// </summary>
    private void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject tmpObj = Extension.Load(iBundle, "PVPLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = tmpObj.GetComponent<UIAtlas>();
        Self.mUI.Init();
        SetActive(false);
    }

    public void SetActive(bool iActive)
    {
        mUI.gameObject.SetActive(iActive);
    }

	
	//leave game收物件
	public static IEnumerator Free()
	{
		if(Self == null)
			yield break;
		
		yield return true;
		
		// Destroys the UI object; clearing Self lets a later Init build it again.
		UnityEngine.Object.DestroyObject(Self.mUI.gameObject);
		Self = null;
	}
}

//--------------------------------------- 玩家/NPC最高紀錄檢視
public class UserRank
{
    /// <summary>
    /// Player or NPC best-record view: rank position, car level and best time.
    /// </summary>
    public int mRankLv = 0; //nth rank
    public byte mCarLV;
    public float mPlayerBestTime = 0;
}

//--------------------------------------- 排行榜結算數據
public class RankTen
{
    /// <summary>
    /// One leaderboard result row with rank, identity, avatar URL, best time and car.
    /// </summary>
    public int mRankLv = 0; //nth rank
    public string mUID;
	public string mName;
	public string mURL;
	public float mPlayerBestTime = 0;
	public CarData mCarData;
	
	/// <summary>
	/// Parameterless constructor leaves every field at its default.
	/// </summary>
	public RankTen() { }

    public RankTen(int iRankLv, string iUID, string iName, string iURL, float iBestTime, CarData iData)
	{
        mRankLv = iRankLv;
        mUID = iUID;
		mName = iName;
		mURL = iURL;
        mPlayerBestTime = iBestTime;
		mCarData = iData;
	}
}


/// <summary>
/// Rank and time pair with no behaviour.
/// </summary>
public class PlayerLevelData
{
    public int mRank;
    public float mTime;
    
}
