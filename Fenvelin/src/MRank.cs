/*
 * Builds a leaderboard screen one row at a time. AddRankData queues entries, and Update starts an
 * UpdateRank coroutine for the next entry only while no other is running; that coroutine downloads
 * the entry's picture if it has a URL and then calls CreateRank to clone the row template. bUpdate
 * and mIndex carry this hand-off, and mLoadGeneration lets ClearData abandon coroutines and
 * download callbacks started before it. Four seconds after the timer starts, all rows are shown,
 * the screen fades in and the back button appears, while the player's own rank arrives through
 * SetUserRankData and reaches the labels on the next Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fenvelin.Network;

public class MRank : MonoBehaviour
{
	const float mRankTenPosX = 0.0f;
	const float mRankTenPosY = 0.0f;
	/// <summary>
	/// Vertical spacing between rows: row n sits at y = -n * 145, so the fourth row (index 3) is at
	/// -435.
	/// </summary>
	const float mRankTenHeight = 145;
	public UIAtlas			        mAtlas		= null;
	private UIButtonMessage			mBackBtn	= null;
	private UIButtonMessage			mTotalBtn	= null;
	private UIButtonMessage			mActivityBtn = null;
	
	private GameObject				mTotalObj	= null;
	private GameObject				mActivityObj= null;
	/// <summary>
	/// Row template under Drag that CreateRank clones for every entry.
	/// </summary>
	private GameObject				mInsRankTenObj = null;
	private	GameObject				mRankTenParentObj = null;
	private GameObject				mLabelPlayerName = null;
	private GameObject				mLabelPlayerRank = null;
	private	GameObject				mLabelPlayerTime = null;
	private	GameObject				mLabelPlayerLV	= null;

	public 	List<RankTen> 			mRankTenDataList = new List<RankTen>();
	/// <summary>
	/// Rows created by CreateRank, kept so they can be shown, hidden and destroyed together.
	/// </summary>
	public 	List<GameObject>		mRecordRankTenObj = new List<GameObject>();
	
	/// <summary>
	/// Number of entries queued through AddRankData; Update builds rows while mIndex is below it.
	/// </summary>
	public	int						mDataCount = 0;
	/// <summary>
	/// Index of the next entry to build; only CreateRank advances it.
	/// </summary>
	private	int						mIndex = 0;
	/// <summary>
	/// True while an UpdateRank coroutine is working on mIndex, so Update starts at most one at a
	/// time.
	/// </summary>
	private	bool					bUpdate = false;
	public	List<Texture2D>			mRankPicList = new List<Texture2D>();
	private PlayerLevelData         mPlayerlevelData = new PlayerLevelData();
	/// <summary>
	/// Next unused texture in mRankPicList. It is kept apart from mIndex because only entries with
	/// a URL longer than four characters add a picture: if entry 0 has no URL and entry 1 has one,
	/// entry 1 takes picture 0.
	/// </summary>
	private int						mPicIndex = 0;
	/// <summary>
	/// Set once the four-second intro timer has run; ClearData resets it.
	/// </summary>
	private	bool					bEnd = false;
	private	float					mTimer = 0.0f;
	private UserRank				mUserRank = new UserRank();
	private	bool					bUpdateUserRank	= false;
	/// <summary>
	/// Bumped by ClearData; coroutines and download callbacks compare it with the value they
	/// captured and stop if it changed.
	/// </summary>
	private	int						mLoadGeneration = 0;
	private	Material				mSocialMaterial = null;
	static	Dictionary<string,int> hv;
	// Use this for initialization
	void Start () 
	{
	}
	/// <summary>
	/// Wires the back button to OnBtnClick and looks up the labels by child path. mAtlas must
	/// already be set, since it is applied to both titles. The player icon is downloaded when the
	/// account picture URL is longer than four characters; otherwise the icon just gets a copy of
	/// the plain material.
	/// </summary>
	public  void Init()
	{
		mBackBtn = Extension.GetChildGameObject(gameObject, "Btn_Back").AddComponent<UIButtonMessage>();
		mBackBtn.functionName = "OnBtnClick";
		mBackBtn.target = gameObject;
		mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

		mActivityObj					= Extension.GetChildGameObject(gameObject, "Btn_Activity");
		mInsRankTenObj 					= Extension.GetChildGameObject(gameObject, "Drag/Tmp");
		mRankTenParentObj 				= Extension.GetChildGameObject(gameObject, "Drag");
		mLabelPlayerName				= Extension.GetChildGameObject(gameObject,"PlayerRank/Label_PlayerName");
		mLabelPlayerRank				= Extension.GetChildGameObject(gameObject,"PlayerRank/Label_PlayerRank");
		mLabelPlayerTime				= Extension.GetChildGameObject(gameObject,"PlayerRank/Label_PlayerTime");
		mLabelPlayerLV					= Extension.GetChildGameObject(gameObject,"PlayerRank/Label_PlayerLV");
		mSocialMaterial					= Resources.Load("Material/Pic") as Material;

		Extension.SetChildSrpiteAtlas(gameObject, "Title1",mAtlas);
		Extension.SetChildSrpiteAtlas(gameObject, "Title2",mAtlas);

		if(TPlayerData.Self.mPlayerAccountData.mUserPicURL.Length > 4)
		{
			MGameSystem.Self.StartCoroutine(GLoadBundle.DownLoadPic(TPlayerData.Self.mPlayerAccountData.mUserPicURL,new GLoadBundle.OnLoadTextureFinish(FinishUserBundle)));
		}
		else
		{
			InitUserIcon();
		}
		mLabelPlayerName.GetComponent<UILabel>().text = TPlayerData.Self.mBasciData.mPlayerName;
		// Placeholder until SetUserRankData supplies the car level.
		mLabelPlayerLV.GetComponent<UILabel>().text = "LV --";
	}
	// Update is called once per frame
	void Update () 
	{
		// mIndex must be below both the queued count and the list size, and no row may be in
		// progress, before the next entry is started.
		if(mDataCount > 0 && mIndex < mDataCount && !bUpdate && mIndex < mRankTenDataList.Count)
		{
			bUpdate = true;
			Debug.Log ("UpdateRank_" + mIndex.ToString());
			TSDebug.info ("UpdateRank_" + mIndex.ToString());
			MGameSystem.Self.StartCoroutine(UpdateRank());
		}
		if(!bEnd)
		{
			mTimer	= mTimer + Time.deltaTime;
			// After 4 s this reveals every row built so far, fades in and shows the back button;
			// rows built later are activated by CreateRank itself.
			if(mTimer >= 4.0f)
			{
				mTimer = 0.0f;
				bEnd = true;
				SetDragObjActive(true);
				TFadeBlack.Self.mUI.StartFadeIn();
				mBackBtn.gameObject.SetActive(true);
			}
		}
		// Label refresh deferred here from SetUserRankData, run once per call.
		if(bUpdateUserRank)
		{
			bUpdateUserRank = false;
			UpdateUserInfo();
		}
	}
	void InitUserIcon ()
	{
		Material aReadMaterial = Instantiate(mSocialMaterial)as Material;
		UITexture aUITex = Extension.GetChildGameObject(gameObject, "PlayerRank/Icon").GetComponent<UITexture>();
		aUITex.material = aReadMaterial;
		
		aUITex.depth = 2;
		aUITex.MakePixelPerfect ();
	}

	public IEnumerator UpdateRank()
	{
		// Captures the generation so that a ClearData during the wait or the download makes this
		// coroutine quit without building a row.
		int aGeneration = mLoadGeneration;
		yield return true;
		if(aGeneration != mLoadGeneration)
		{
			yield break;
		}
		if(mRankTenDataList[mIndex].mURL.Length > 4)
		{
			
			// The callback checks the generation too, so a picture arriving after ClearData is not
			// added to the cleared list.
			yield return MGameSystem.Self.StartCoroutine(GLoadBundle.DownLoadPic(mRankTenDataList[mIndex].mURL,
			                                                                     new GLoadBundle.OnLoadTextureFinish(delegate(Texture2D iTex) { if(aGeneration == mLoadGeneration) FinishBundleData(iTex); })));
		}
		if(aGeneration != mLoadGeneration)
		{
			yield break;
		}
		CreateRank();
	}
	void FinishBundleData(Texture2D iBundleTexture)
	{
		mRankPicList.Add(iBundleTexture);		
	}
	/// <summary>
	/// Stores the player's own rank, best time and car level; the labels change on the next Update
	/// through bUpdateUserRank.
	/// </summary>
	public void	SetUserRankData(int iRankLv,float iRankTime,byte iCarLv)
	{
		mUserRank.mRankLv = iRankLv;
		mUserRank.mPlayerBestTime = iRankTime;
		mUserRank.mCarLV = iCarLv;
		bUpdateUserRank = true;
	}
	public void UpdateUserInfo()
	{
		mLabelPlayerName.GetComponent<UILabel>().text = TPlayerData.Self.mBasciData.mPlayerName;
		mLabelPlayerLV.GetComponent<UILabel>().text	= "LV" + mUserRank.mCarLV.ToString();
		mLabelPlayerRank.GetComponent<UILabel>().text = "" + mUserRank.mRankLv.ToString();
		mLabelPlayerTime.GetComponent<UILabel>().text = GetTimeFormat(mUserRank.mPlayerBestTime);
	}
	void FinishUserBundle(Texture2D iBundleTexture)
	{
		Material aReadMaterial = Instantiate(mSocialMaterial)as Material;
		UITexture aUITex = Extension.GetChildGameObject(gameObject, "PlayerRank/Icon").GetComponent<UITexture>();
		aUITex.material = aReadMaterial;
		// The texture is applied only when the account URL passes the same length test Init used.
		if(TPlayerData.Self.mPlayerAccountData.mUserPicURL.Length > 4)
		{
			aUITex.material.mainTexture = iBundleTexture;
		}
		
		aUITex.depth = 2;
		aUITex.MakePixelPerfect ();
	}
	/// <summary>
	/// Builds the row for mIndex: clones the template under Drag, places it by index, fills the
	/// name, car level and time labels, and sets a crown for the first three. Clearing bUpdate at
	/// the end lets Update move on to the next entry.
	/// </summary>
	void CreateRank()
	{
		TSDebug.info ("CreateRank " + mIndex.ToString());
		
		GameObject aRankTenObj = 
			Instantiate(mInsRankTenObj, new Vector2(mRankTenPosX,mRankTenPosY), Quaternion.identity) as GameObject;
		aRankTenObj.transform.parent 		= mRankTenParentObj.transform;
		aRankTenObj.transform.localScale	= new Vector3(1,1,1);
		aRankTenObj.transform.localPosition = new Vector3(mRankTenPosX,mRankTenPosY+((-mIndex) * mRankTenHeight),0);
		// Each row gets its own material copy, so setting one row's picture leaves the others
		// unchanged.
		Material aReadMaterial = Instantiate(mSocialMaterial)as Material;

		UITexture aUITex = Extension.GetChildGameObject(aRankTenObj, "Icon").GetComponent<UITexture>();

		aUITex.material = aReadMaterial;
		// Same length test as UpdateRank, so mPicIndex advances only for entries whose picture
		// UpdateRank requested.
		if(mRankTenDataList[mIndex].mURL.Length > 4)
		{
			aUITex.material.mainTexture = mRankPicList[mPicIndex];
			mPicIndex = mPicIndex + 1;
		}
		//Player Name
		Extension.GetChildGameObject(aRankTenObj, "Label_RankName").GetComponent<UILabel>().text = mRankTenDataList[mIndex].mName;
		Extension.GetChildGameObject(aRankTenObj, "Label_RankLV").GetComponent<UILabel>().text = "LV" + mRankTenDataList[mIndex].mCarData.Level;
		Extension.GetChildGameObject(aRankTenObj, "Label_RankTime").GetComponent<UILabel>().text = GetTimeFormat(mRankTenDataList[mIndex].mPlayerBestTime);
		// Indices 0 to 2 get sprites crown01 to crown03; later rows hide the crown.
		if(mIndex < 3)
		{
			Extension.GetChildGameObject(aRankTenObj, "Sprite_Crown").GetComponent<UISprite>().spriteName = "crown0" + (mIndex + 1);
		}
		else
		{
			Extension.GetChildGameObject(aRankTenObj, "Sprite_Crown").SetActive(false);
		}
		mRecordRankTenObj.Add(aRankTenObj);
		aRankTenObj.SetActive(true);
		mIndex = mIndex + 1;
		bUpdate = false;
	}
	/// <summary>
	/// Formats seconds as MM:SS:hundredths, each part padded to two digits. Example: 65.5 becomes
	/// 6550 hundredths, giving 1 minute, 5 seconds and 50, so "01:05:50". Minutes of 100 or more
	/// print in full.
	/// </summary>
	private	string GetTimeFormat(float iTime)
	{
		float aTimeValue	= iTime * 100;
		int aMin			= (int)(aTimeValue/6000);
		string aStrMin		= string.Empty;
		if(aMin == 0)
		{
			aStrMin = "00";
		}
		else if(aMin < 10)
		{
			aStrMin = "0" + aMin;
		}		
		else
		{
			aStrMin = aMin.ToString();
		}
		int aSec			= (int)(aTimeValue % 6000 / 100);
		string aStrSec		= string.Empty;
		if(aSec == 0)
		{
			aStrSec = "00";
		}
		else if(aSec < 10)
		{
			aStrSec = "0" + aSec;
		}		
		else
		{
			aStrSec = aSec.ToString();
		}

		int aRealSec		= (int)(aTimeValue % 100);
		string aRealSecSec		= string.Empty;
		if(aRealSec == 0)
		{
			aRealSecSec = "00";
		}
		else if(aRealSec < 10)
		{
			aRealSecSec = "0" + aRealSec;
		}		
		else
		{
			aRealSecSec = aRealSec.ToString();
		}

		return aStrMin + ":" + aStrSec + ":" + aRealSecSec;
	}
	/// <summary>
	/// Dispatches on the clicked object's name: the back button clears the screen and refreshes the
	/// race message, and Btn_Challenge does nothing.
	/// </summary>
	void OnBtnClick(GameObject iObj)
	{
		switch(iObj.name)
		{
		case "Btn_Back":
			MGameSystem.Self.StartCoroutine(ClearData());
			TMissionFlow.Self.mRaceMessage.UpDateMessage();
			break;
		case "Btn_Challenge":
			break;
		}
	}
	/// <summary>
	/// Tears down the screen. It hides the rows and fades out, waits a frame, resets every counter
	/// and flag, and bumps mLoadGeneration to cancel pending loads. It then destroys the rows, and
	/// after one second it fades in, hides itself and reactivates the garage, car info, race
	/// message and 3D camera.
	/// </summary>
	public IEnumerator ClearData()
	{
		SetDragObjActive(false);
		TFadeBlack.Self.mUI.StartFadeOut();
		
		yield return true;
		mTimer												= 0.0f;
		mDataCount											= 0;
		mIndex												= 0;
		mPicIndex											= 0;
		bEnd												= false;
		bUpdate												= false;
		mLoadGeneration										= mLoadGeneration + 1;
		mRankPicList.Clear();
		mRankTenDataList.Clear();
		
		for (int iRecord=0; iRecord<mRecordRankTenObj.Count; iRecord++) 
		{
			Destroy (mRecordRankTenObj[iRecord]);
		}
		mRecordRankTenObj.Clear ();
		mBackBtn.gameObject.SetActive(false);
		MGameSystem.Self.StartCoroutine(MGameSystem.Self.SysFree());
		
		yield return new WaitForSeconds(1.0f);
		TFadeBlack.Self.mUI.StartFadeIn();
		gameObject.SetActive(false);
		TGarage.Self.SetActive(true);
		TCarInfo.Self.SetActive(true);
		TMissionFlow.Self.SetRaceMessageActive(true);
		MGameSystem.Self.Set3DCameraActive(true);
	}
	void SetDragObjActive(bool iActive)
	{
		for (int iRecord=0; iRecord<mRecordRankTenObj.Count; iRecord++) 
		{
			mRecordRankTenObj[iRecord].SetActive(iActive);
		}	
	}	
	/// <summary>
	/// Queues one entry; Update builds its row once the earlier rows are done.
	/// </summary>
	public void AddRankData(RankTen iData)
	{
		mRankTenDataList.Add(iData);
		mDataCount = mDataCount + 1;
		Debug.Log ("Rank Data Add Finish!");
	}
}
