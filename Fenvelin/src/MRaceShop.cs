/*
 * Runs the pre-race shop. TRaceShopData loads the item list and icon atlas, while TRaceShop builds
 * the shop prefab and calls MRaceShop.Init once its atlas is set. setShopDragItem fills the scroll
 * list from a mission's comma-separated item IDs. The race and item buttons check the player's
 * tickets against the mission's ticket cost and open a ticket dialog when short. A race click
 * sends a start command, and a later SetToNextState call lets Update open the versus screen and
 * switch to the race; buying an item records its ID and switches to the race directly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fenvelin.Network;

[DisallowMultipleComponent]
public class MRaceShop : MonoBehaviour
{
    /// <summary>
    /// Total shop item count, read from TRaceShopData in Init, so that data must be loaded first.
    /// </summary>
    private byte mSellItemCount = 0;
    public UIAtlas mAtlas = null;

    //是否可單獨使用 物件參考
    private UIButtonMessage mBackBtn = null;
    private UIButtonMessage mRaceBtn = null;
    private UILabel mTitleLabel = null;
    private UIDraggablePanel mDragPanel = null;
    /// <summary>
    /// Contents of the rows added by setShopDragItem; CheckIsDrag uses its count.
    /// </summary>
    private List<UIDragPanelContents> mDragItemList = null;
	private UIGrid mDragGrid = null;
    /// <summary>
    /// Template row cloned once per shop item.
    /// </summary>
    private GameObject mDragTmpObj = null;
    /// <summary>
    /// Background collider, hidden when Init runs.
    /// </summary>
    private GameObject mBGCollider = null;

    //狀態
    private eRaceShopState mState = eRaceShopState.Null;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () 
	{
        // Does nothing until SetToNextState switches the state to GoRace.
        if(mState == eRaceShopState.Null)
            return;
        else if(mState == eRaceShopState.GoRace)
        {
            MGameSystem.Self.StartCoroutine(TRaceVSUI.Init());
            this.gameObject.SetActive(false);
            // Resetting to Null makes the race transition run once per SetToNextState call.
            mState = eRaceShopState.Null;

            //快速再戰前別人改贊助屬性導致數值修改，故重填吧
            TPlayerData.Self.ReAbilityPerCent();

            TMenuTitle.Self.SetActive(false);
            TMenuTitle.Self.mMenuTitle.SetCountDownObj(false);

            // A mail deletion is carried out only if one was flagged; a failed ticket check clears
            // that flag.
            if(TMail.Self != null && TMail.Self.mUI.bDeleteMail)
                TMail.Self.mUI.DeleteMail();

            // Starts the switch from the main menu to the race after the versus screen has begun
            // loading.
            MGameSystem.Self.StartCoroutine(MGameSystem.Self.ManinMenuToRace());

        }
	}

    //每次進此畫面時
    public void Init()
	{
        //UIButtonMessage Init
        mBackBtn = this.gameObject.GetChildGameObject("Btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBtnClick";
        mBackBtn.target = this.gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mRaceBtn = this.gameObject.GetChildGameObject("btn_Race").AddComponent<UIButtonMessage>();
        mRaceBtn.functionName = "OnBtnClick";
        mRaceBtn.target = this.gameObject;
        mRaceBtn.trigger = UIButtonMessage.Trigger.OnClick;

        // The drag panel and grid are the same object, so the grid lays out the rows the panel
        // scrolls.
        mDragPanel = this.gameObject.GetChildGameObject("Drag").GetComponent<UIDraggablePanel>();
        mDragGrid = this.gameObject.GetChildGameObject("Drag").GetComponent<UIGrid>();
        mDragItemList = new List<UIDragPanelContents>();


        mDragTmpObj = this.gameObject.GetChildGameObject("btn_Tmp");

        mSellItemCount = (byte)TRaceShopData.Self.GetRaceShopItemCount();
        mBGCollider = this.gameObject.GetChildGameObject("BGCollider");
        mBGCollider.SetActive(false);

        this.gameObject.SetChildSrpiteAtlas("Title1",mAtlas);
        this.gameObject.SetChildSrpiteAtlas("Title2",mAtlas);
	}

    /// <summary>
    /// Rebuilds the shop list for the mission at _index; if no mission is found the old rows are
    /// destroyed and nothing is added.
    /// </summary>
    public void setShopDragItem(int _index)
    {
        // Destroy takes effect at the end of the frame, so childCount and GetChild(j) stay stable
        // while this loop runs.
        for (int j=0; j<mDragPanel.transform.childCount; j++)
        {
            Destroy(mDragPanel.transform.GetChild(j).gameObject);
        }

        MissionData mMissionData = TMissionData.Self.SearchDataByIndex(_index);
        if (mMissionData != null)
        {
            // e.g. "3,7" gives items 3 and 7; each piece must parse as an integer, because
            // int.Parse throws on an empty or non-numeric piece.
            string[] mRecievStrArray = mMissionData.RaceShopItemStr.Split(',');
            Debug.Log("RaceShopItemStr=" + mMissionData.RaceShopItemStr);
            for (int i = 0; i < mRecievStrArray.Length; i++)
            {
                int mShopItemID = int.Parse(mRecievStrArray[i]);

                // An ID not in the data yields a blank item with ID 0 and null text.
                RaceShopItem mShopData = TRaceShopData.Self.GetRaceShopItemByID(mShopItemID);
                //clone obj

                GameObject insDragItemObj = Instantiate(mDragTmpObj) as GameObject;
                mDragPanel.gameObject.AddChild(insDragItemObj);
                // The row is named by item ID.
                insDragItemObj.name = mShopData.ID.ToString();
                insDragItemObj.transform.localScale = new Vector3(1, 1, 1);

                insDragItemObj.transform.localPosition = new Vector3(
                    insDragItemObj.transform.localPosition.x, insDragItemObj.transform.localPosition.y, 0.0f); 


                //btn control
                MBasicData data = insDragItemObj.GetChildGameObject("btn_buy").AddComponent<MBasicData>();
                data.Index = i;
                data.ID = mShopItemID;

                UIButtonMessage mDragItemBtn = insDragItemObj.GetChildGameObject("btn_buy").AddComponent<UIButtonMessage>();
                mDragItemBtn.functionName = "OnItemnBtnClick";
                mDragItemBtn.target = this.gameObject;
                mDragItemBtn.trigger = UIButtonMessage.Trigger.OnClick;


                insDragItemObj.GetChildGameObject("Label_Title").GetComponent<UILabel>().text = mShopData.Name;
                //costtype
                if(mShopData.CostType == 2)
                    insDragItemObj.GetChildGameObject("Sprite_Cost").GetComponent<UISprite>().spriteName = "oil";
                else
                    insDragItemObj.GetChildGameObject("Sprite_Cost").GetComponent<UISprite>().spriteName = "coin";

                // The cost sprite chosen above is oil for cost type 2 and coin for any other type;
                // this label shows only the number.
                insDragItemObj.GetChildGameObject("Label_Oil").GetComponent<UILabel>().text = mShopData.Cost.ToString();
                insDragItemObj.GetChildGameObject("Label_Content").GetComponent<UILabel>().text = mShopData.Content;
                insDragItemObj.GetChildGameObject("Count").GetComponent<UILabel>().text = "x" + mShopData.UseCount.ToString();

                UISprite mSpirte = insDragItemObj.GetChildGameObject("Icon").GetComponent<UISprite>();
                // Icons come from the atlas that TRaceShopData loads.
                mSpirte.atlas = TRaceShopData.Self.mRaceShopItemAtlas;
                mSpirte.spriteName = mShopData.ObsPic;

                mDragItemList.Add(insDragItemObj.GetComponent<UIDragPanelContents>());

                insDragItemObj.SetActive(true);
            }
            // Lays out the grid once all rows are added.
            mDragGrid.Reposition();

        }

        
    }

    public void Reposition()
    {
        mDragGrid.Reposition();
    }

	//按鈕點擊事件
	void OnBtnClick(GameObject iObj)
	{
		switch(iObj.name)
		{
            // Closes the shop and reopens the race message and car info; for PVP the car info is
            // hidden again, so it stays visible only in other race types.
            case "Btn_Back":
                this.gameObject.SetActive(false);
                
                //開啟關母題回復用物件
                TMissionFlow.Self.SetRaceMessageActive(true);

                TCarInfo.Self.SetActive(true);

                TMenuTitle.Self.SetActive(false);

				if(TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVP)
					TCarInfo.Self.SetActive(false);
			break;

			case "btn_Race":
				MissionData tmpData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
				// With too few tickets the mail deletion flag is cleared and no start is sent.
				if(!CheckGoRace(tmpData.Ticket))
				{
                    if(TMail.Self != null)
                        TMail.Self.mUI.bDeleteMail = false;
					return;
				}
				
				TSDebug.info("Click Race Btn ");
				TSDebug.info("Race Mode = " + TPlayerData.Self.mRaceData.mRaceType.ToString());
				// PVE sends the mission index, and PVP sends the rival UID and mission index; any
				// other race type sends nothing but still reaches the tutorial step.
				if(TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVE)
					TClientSendCommand.Self.Send_GameStart(tmpData.Index, 0);
				else if(TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVP)
					TClientSendCommand.Self.Send_PvpGameStart(TPlayerData.Self.mRaceData.mRivalUID, 0, tmpData.Index);

                //新手教學狀態
                if(TNoviceTuitional.Self != null)
                    TNoviceTuitional.Self.mUI.NovicePressBtn();
				break;
		}
	}
    void OnItemnBtnClick(GameObject iObj)
    {
        // Uses the same ticket check as the race button before opening the item window.
        MissionData tmpData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
        if(!CheckGoRace(tmpData.Ticket))
        {
            return;
        }


        // The ID stored on the buy button in setShopDragItem selects the item window.
        TSuggestionWindow.Self.mUI.OpenRaceShopItemWindowByID(iObj.GetComponent<MBasicData>().ID);
        return;
    }


    /// <summary>
    /// Returns false and opens a yes/no dialog when tickets are short, e.g. 0 owned against 1
    /// required; equal counts pass.
    /// </summary>
    private bool CheckGoRace(byte iTicket)
    {
        if (TPlayerData.Self.mBasciData.mTicket < iTicket)
        {
            // Players with no social binding are offered binding or buying; others are offered
            // asking or buying.
            if (TPlayerData.Self.mPlayerAccountData.mSocialType == (byte)eSocialType.Null)
                TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.YNBox, 
                    eSuggestionFunction.BindSocial, eSuggestionFunction.BuyTicket, 
                    TLanguageMgr.GetString(eStrEnum.Sug_TicketNotEnough_NoSocial));
            else
                TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.YNBox, 
                    eSuggestionFunction.AskTicket, eSuggestionFunction.BuyTicket, 
                    TLanguageMgr.GetString(eStrEnum.Sug_TicketNotEnough_HaveSocial));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Records the bought item for the race, recalculates ability percentages and switches to the
    /// race without going through the GoRace state.
    /// </summary>
    public void BuyItemComplete(int _id)
    {
        TPlayerData.Self.mRaceData.bBuyRaceItem = true;
        TPlayerData.Self.mRaceData.mRaceShopItemID = _id;
        TPlayerData.Self.ReAbilityPerCent();
        TMenuTitle.Self.SetActive(false);
        TMenuTitle.Self.mMenuTitle.SetCountDownObj(false);
        
        MGameSystem.Self.StartCoroutine(MGameSystem.Self.ManinMenuToRace());
        
    }

    /// <summary>
    /// Only sets the state; the race transition runs on the next Update, so this object must be
    /// active for it to happen.
    /// </summary>
    public void SetToNextState()
    {
        Debug.Log("[SSend_GameStartResult] Run");
        mState = eRaceShopState.GoRace;
    }

    /// <summary>
    /// Three or fewer tracked rows disable dragging, e.g. 3 rows fixed and 4 scrollable.
    /// </summary>
    public void CheckIsDrag()
    {
        if (mDragItemList.Count <= 3)
            mDragPanel.enabled = false;
        else
            mDragPanel.enabled = true;
    }
}

//骨架
public class TRaceShop
{
	/// <summary>
	/// Single shop instance, created by Init and set to null again by Free.
	/// </summary>
	public static TRaceShop Self;
	public MRaceShop mUI = null;
	
	/// <summary>
	/// Returns at once if an instance exists; builds the prefab and adds MRaceShop, then waits for
	/// the atlas bundle.
	/// </summary>
	public static IEnumerator Init()
	{
		if(Self != null)
			yield break;
		
		yield return true;
		
		Self = new TRaceShop();

        GameObject aObj = GBuild.BuildPrefab("UI/RaceShop");
        aObj.name = "RaceShop";
		//加到最高層,並將Z軸拉至最前,並初始大小
		MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        // Z of -2 places the shop in front of the anchor's other children.
        aObj.transform.localPosition = new Vector3(0, 0, -2);
		aObj.transform.localScale = Vector3.one;
		
		Self.mUI = aObj.AddComponent<MRaceShop>();

        yield return MGameSystem.Self.StartCoroutine
            ( GLoadBundle.LoadAssetBundle("RaceShopLA", Self.FinishAtlasBundle));
	}

    /// <summary>
    /// The atlas must be set before Init, which applies it; the shop then starts hidden.
    /// </summary>
    private void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject tmpObj = Extension.Load(iBundle, "RaceShopLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = tmpObj.GetComponent<UIAtlas>();

        Self.mUI.Init();
        Self.SetActive(false);
    }

	public void SetActive(bool iActive)
	{
		mUI.gameObject.SetActive(iActive);

        // Refreshes drag enabling each time the shop is shown, after the rows were built.
        if (iActive)
        {
            mUI.CheckIsDrag();
        }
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

/// <summary>
/// Shop item record filled from XML; CostType 2 selects the oil sprite in the list.
/// </summary>
public class RaceShopItem
{
    public int      ID;
    public string   Name;
    public string   ObsPic;
    public string   Content;
    public byte     EffectType;
    public int      EffectValue;
    public byte     CostType;
    public int      Cost;
    public byte     UseCount;
    public byte     Ani2d;
    public byte     Ani3d;
}

public class TRaceShopData
{
    public static TRaceShopData Self;
    
    /// <summary>
    /// Stays null until the data bundle has loaded, so every lookup below needs Init to have
    /// finished.
    /// </summary>
    private List<RaceShopItem> mRaceShopItemList      = null;
    public UIAtlas mRaceShopItemAtlas = null;
    

    /// <summary>
    /// Loads the item data first, then the icon atlas, each one waiting for the previous to finish.
    /// </summary>
    public static IEnumerator Init()
    {
        if(Self != null)
			yield break;
        
        yield return true;

        Self = new TRaceShopData();
        
        yield return MGameSystem.Self.StartCoroutine
            (GLoadBundle.LoadAssetBundle("RaceShopData", Self.FinishBundleData));
        yield return MGameSystem.Self.StartCoroutine
            (GLoadBundle.LoadAssetBundle("RaceShopItemAtlas", Self.FinishAtlasBundle));
    }
    
    private void FinishBundleData(UnityEngine.Object[] iBundle)
    {
        // Deserializes the bundle's XML into the item list.
        mRaceShopItemList = Extension.XmlToData<List<RaceShopItem>>(iBundle, "RaceShopData");
    }
    
        private void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject tmpObj = Extension.Load(iBundle, "RaceShopItemAtlas", typeof(GameObject)) as GameObject;
        Self.mRaceShopItemAtlas = tmpObj.GetComponent<UIAtlas>();
    }
    
    /// <summary>
    /// Linear search by ID; a miss returns a new blank item rather than null.
    /// </summary>
    public RaceShopItem GetRaceShopItemByID(int iID)
	{
		RaceShopItem mTmpData = new RaceShopItem();
		for(int i = 0 ; i < mRaceShopItemList.Count ; i++)
		{
			if(mRaceShopItemList[i].ID == iID)
			{
				return mRaceShopItemList[i];
			}
		}
		
		return mTmpData;
	}

    /// <summary>
    /// Returns 0 on a miss, the same value as the first item's index.
    /// </summary>
    public int SearchRaceShopIndexByID(int iID)
    {
        for (int i = 0; i < mRaceShopItemList.Count; i++)
        {
            if (mRaceShopItemList[i].ID == iID)
            {
                return i;
            }
        }
        Debug.Log("SearchRaceShopIndexByID Error");
        return 0;
    }

    public int GetRaceShopItemCount()
    {
        return mRaceShopItemList.Count;
    }

    /// <summary>
    /// Joins every ID with a trailing comma, e.g. IDs 1 and 2 give "1,2,"; an empty list gives an
    /// empty string.
    /// </summary>
    public string GetAllItemStr()
    {
        string ret = string.Empty;
        for (int i = 0; i < mRaceShopItemList.Count; ++i)
        {
            ret += mRaceShopItemList[i].ID.ToString() + ",";
        }
        return ret;
    }
}
