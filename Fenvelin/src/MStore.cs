/*
 * Runs the in-game store screen as a small state machine over a select menu and four shop pages
 * (new car, parts, series, ticket), showing purchasable items six per page and previewing choices
 * on the current car. Init must run first: it finds the child objects and wires every button so
 * clicks come back to this component's handlers by name. Shop buttons fetch an item index list
 * into mStoreItemIndexAy, OrderItme filters and sorts it, and SetStoreItem or SetGroupEquipItem
 * paints the page at mNowItemIndex. Clicking an item opens a confirmation window whose callbacks
 * reach the public Buy methods, which check funds and send requests to the server. Update then
 * watches mServerState/mTimer to time out a pending request or hide the loading screen once
 * SetBuyItemComplete is called.
 */
using System;
using UnityEngine;

public class MStore : MonoBehaviour
{
	/// <summary>
	/// Number of tab buttons on the parts page; Init looks them up as TypeBtn/Btn_C0 to Btn_C5, and
	/// a tab index is later cast straight to eAvatarType.
	/// </summary>
	private const sbyte cTabBtnCount = 6;

	/// <summary>
	/// Item slots per page; paging moves mNowItemIndex in steps of this many (written as the
	/// literal 6 in several places), and the series page also builds six buttons.
	/// </summary>
	private const sbyte cItemCount = 6;

	/// <summary>
	/// Color choices for a new car; SetColorBntsAvatar fills exactly these four buttons from
	/// AvatarID1..4 and UseColor1..4.
	/// </summary>
	private const byte cCarColorCount = 4;

	public UIAtlas mAtlas;

	private UIButtonMessage mBackBtn;

	private UIButtonMessage mLeftBtn;

	private UIButtonMessage mRightBtn;

	public UIButtonMessage mNextCarBtn;

	private UIButtonMessage mBackToCarBtn;

	private UIButtonMessage mAddOilBtn;

	private GameObject mSelectShopObj;

	private UIButtonMessage[] mSelectBtns;

	private GameObject[] mShopObjs;

	private UIButtonMessage[] mTabBtns;

	private GameObject mItemGroupObj;

	private UIButtonMessage[] mItemBtns;

	private eStoreState mStorState;

	/// <summary>
	/// Offset of the first item shown on the current page, moved in steps of six by the left and
	/// right buttons and reset to 0 when a shop or tab opens.
	/// </summary>
	private int mNowItemIndex;

	/// <summary>
	/// Item indices fetched from the item or series tables for the current shop; sorted in place by
	/// OrderItme and read directly by the new car and ticket pages.
	/// </summary>
	private int[] mStoreItemIndexAy;

	/// <summary>
	/// Filtered copy of mStoreItemIndexAy for the selected parts tab; the parts page and the paging
	/// for nonzero tabs read this array instead.
	/// </summary>
	private int[] mOrderItemIndexAy;

	private CarData mNewCarData;

	/// <summary>
	/// Car data captured when the new car page opens, so Btn_BackToCar can put the player's car
	/// mesh back after previews.
	/// </summary>
	private CarData mPreCarData;

	/// <summary>
	/// Absolute index (page offset plus slot) of the car last previewed on the new car page; a
	/// second click on the same index opens the buy window.
	/// </summary>
	private int mPreCarClickIndex;

	/// <summary>
	/// Tab that was active before the last ChangeBtnSprite call; OnTabBtnClick uses it to decide
	/// whether the equip list needs fetching again.
	/// </summary>
	private int mPreTabBtnIndex;

	private byte mNowTabBtnIndex;

	/// <summary>
	/// Item ID of the car chosen for purchase, set in OnItemBtnClick before the confirmation window
	/// and read by BuyNewCar.
	/// </summary>
	private int mCarBuyItemID;

	/// <summary>
	/// Avatar ID of the color currently previewed on the new car, passed to the player data when
	/// the buy window opens.
	/// </summary>
	private int mColorIconID;

	private const string cItemIconDefaultName = "e_blue";

	private UIButtonMessage[] mColorBtns = new UIButtonMessage[cCarColorCount];

	/// <summary>
	/// Seconds Update waits for a server answer before showing the disconnect message.
	/// </summary>
	private const float cWaitServerTimer = 10f;

	private float mTimer;

	private eWaitServerResult mServerState;

	private UIButtonMessage[] mSeriesBtns;

	private GameObject mSeries_SecPage;

	private UIButtonMessage mCoinBuyBtn;

	private UIButtonMessage mOilBuyBtn;

	private GameObject mSeries_FirstPage;

	private int mNowSeriesItem;

	private int mNowCoinValue;

	private int mNowOilValue;

	/// <summary>
	/// Currency of the pending purchase: 1 pays in coin and 2 in oil, matching the "coin" and "oil"
	/// sprites chosen in SetStoreItem.
	/// </summary>
	private byte mNowCostType;

	public eBtnState mBtnState;

    private void Start()
    {

    }

    /// <summary>
    /// Polls the pending server request each frame: Wait times out after cWaitServerTimer seconds
    /// with a disconnect message, while Complete keeps the loading screen up for 1.5 seconds before
    /// hiding it. Both paths reset mTimer and go back to Null, so the timeout fires once per
    /// request.
    /// </summary>
    private void Update()
    {
        if (eWaitServerResult.Wait == this.mServerState)
        {
            this.mTimer += Time.deltaTime;
            if (this.mTimer >= cWaitServerTimer)
            {
                this.mTimer = 0f;
                this.mServerState = eWaitServerResult.Null;
                MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.ERROR_DISCONNECT), eGameMessageFunction.OnStoreBtnClick));
                return;
            }
        }
        else
        {
            if (eWaitServerResult.Complete == this.mServerState)
            {
                this.mTimer += Time.deltaTime;
                if (this.mTimer >= 1.5f)
                {
                    this.mTimer = 0f;
                    this.mServerState = eWaitServerResult.Null;
                    TLoading.Self.SetActive(false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Looks up every child object by name and attaches a UIButtonMessage that sends an OnClick to
    /// a named handler on this object, so any renamed child object in the scene breaks this lookup.
    /// Must run before any other method, since every button and page field starts null; Start does
    /// nothing, so a caller has to invoke it.
    /// </summary>
    public void Init()
    {
        this.mBackBtn = Extension.GetChildGameObject(base.gameObject, "Btn_Back").AddComponent<UIButtonMessage>();
        this.mBackBtn.functionName = "OnBtnClick";
        this.mBackBtn.target = base.gameObject;
        this.mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;
        this.mLeftBtn = Extension.GetChildGameObject(base.gameObject, "Btn_Left").AddComponent<UIButtonMessage>();
        this.mLeftBtn.functionName = "OnBtnClick";
        this.mLeftBtn.target = base.gameObject;
        this.mLeftBtn.trigger = UIButtonMessage.Trigger.OnClick;
        this.mRightBtn = Extension.GetChildGameObject(base.gameObject, "Btn_Right").AddComponent<UIButtonMessage>();
        this.mRightBtn.functionName = "OnBtnClick";
        this.mRightBtn.target = base.gameObject;
        this.mRightBtn.trigger = UIButtonMessage.Trigger.OnClick;
        this.mNextCarBtn = Extension.GetChildGameObject(base.gameObject, "Btn_Next").AddComponent<UIButtonMessage>();
        this.mNextCarBtn.functionName = "OnBtnClick";
        this.mNextCarBtn.target = base.gameObject;
        this.mNextCarBtn.trigger = UIButtonMessage.Trigger.OnClick;
        this.mBackToCarBtn = Extension.GetChildGameObject(base.gameObject, "Btn_BackToCar").AddComponent<UIButtonMessage>();
        this.mBackToCarBtn.functionName = "OnBtnClick";
        this.mBackToCarBtn.target = base.gameObject;
        this.mBackToCarBtn.trigger = UIButtonMessage.Trigger.OnClick;
        this.mSelectShopObj = Extension.GetChildGameObject(base.gameObject, "SelectShop");
        Extension.SetChildSrpiteAtlas(this.mSelectShopObj, "Title", this.mAtlas);
        // The four select buttons and the four shop objects are filled in the same order (new car,
        // parts, series, ticket), so index i of one matches index i of the other.
        this.mSelectBtns = new UIButtonMessage[4];
        this.mSelectBtns[0] = Extension.GetChildGameObject(this.mSelectShopObj, "Btn_NewCar").AddComponent<UIButtonMessage>();
        this.mSelectBtns[1] = Extension.GetChildGameObject(this.mSelectShopObj, "Btn_Parts").AddComponent<UIButtonMessage>();
        this.mSelectBtns[2] = Extension.GetChildGameObject(this.mSelectShopObj, "Btn_Series").AddComponent<UIButtonMessage>();
        this.mSelectBtns[3] = Extension.GetChildGameObject(this.mSelectShopObj, "Btn_Ticket").AddComponent<UIButtonMessage>();
        int num = 0;
        num = 0;
        while (num < 4)
        {
            Extension.SetChildSrpiteAtlas(this.mSelectBtns[num].gameObject, "Background", this.mAtlas);
            num++;
        }
        // The add-coin button shares the select handler, which matches it by the name Btn_AddCoin
        // and starts the in-app purchase flow.
        this.mAddOilBtn = Extension.GetChildGameObject(base.gameObject, "Btn_AddCoin").AddComponent<UIButtonMessage>();
        this.mAddOilBtn.functionName = "OnSelectShopBtnClick";
        this.mAddOilBtn.target = base.gameObject;
        this.mAddOilBtn.trigger = UIButtonMessage.Trigger.OnClick;
        num = 0;
        this.mShopObjs = new GameObject[4];
        this.mShopObjs[num] = Extension.GetChildGameObject(base.gameObject, "Buy_NewCar");
        num++;
        this.mShopObjs[num] = Extension.GetChildGameObject(base.gameObject, "Buy_Parts");
        num++;
        this.mShopObjs[num] = Extension.GetChildGameObject(base.gameObject, "Buy_Series");
        num++;
        this.mShopObjs[num] = Extension.GetChildGameObject(base.gameObject, "Buy_Ticket");
        num = 0;
        while (num < 4)
        {
            this.mSelectBtns[num].functionName = "OnSelectShopBtnClick";
            this.mSelectBtns[num].target = base.gameObject;
            this.mSelectBtns[num].trigger = UIButtonMessage.Trigger.OnClick;
            num++;
        }
        this.mTabBtns = new UIButtonMessage[cTabBtnCount];
        num = 0;
        while (num < cTabBtnCount)
        {
            // Tab buttons live under the parts shop; each stores its own index in MBasicData.ID,
            // which OnTabBtnClick reads back.
            this.mTabBtns[num] = Extension.GetChildGameObject(this.mShopObjs[1], "TypeBtn/Btn_C" + num).AddComponent<UIButtonMessage>();
            this.mTabBtns[num].functionName = "OnTabBtnClick";
            this.mTabBtns[num].target = base.gameObject;
            this.mTabBtns[num].trigger = UIButtonMessage.Trigger.OnClick;
            this.mTabBtns[num].gameObject.AddComponent<MBasicData>().ID = num;
            num++;
        }
        this.mSeries_FirstPage = Extension.GetChildGameObject(this.mShopObjs[2], "FirstPage");
        this.mSeries_SecPage = Extension.GetChildGameObject(this.mShopObjs[2], "SecPage");
        Extension.GetChildGameObject(this.mSeries_SecPage, "Tip/Label").GetComponent<UILabel>().text = TLanguageMgr.GetString(eStrEnum.SeriesTip);
        this.mCoinBuyBtn = Extension.GetChildGameObject(this.mSeries_SecPage, "Btn_CoinBuy").AddComponent<UIButtonMessage>();
        this.mCoinBuyBtn.functionName = "OnClickCoinBuy";
        this.mCoinBuyBtn.target = base.gameObject;
        this.mCoinBuyBtn.trigger = UIButtonMessage.Trigger.OnClick;
        this.mOilBuyBtn = Extension.GetChildGameObject(this.mSeries_SecPage, "Btn_OilBuy").AddComponent<UIButtonMessage>();
        this.mOilBuyBtn.functionName = "OnClickOilBuy";
        this.mOilBuyBtn.target = base.gameObject;
        this.mOilBuyBtn.trigger = UIButtonMessage.Trigger.OnClick;
        // Item and series buttons are created in one loop; their MBasicData start empty and are
        // filled later by SetStoreItem, SetStoreItem2 or SetGroupEquipItem.
        this.mItemGroupObj = Extension.GetChildGameObject(base.gameObject, "ItemGroup");
        this.mItemBtns = new UIButtonMessage[cItemCount];
        this.mSeriesBtns = new UIButtonMessage[6];
        num = 0;
        while (num < cItemCount)
        {
            this.mItemBtns[num] = Extension.GetChildGameObject(this.mItemGroupObj, "Item" + (num + 1)).AddComponent<UIButtonMessage>();
            this.mItemBtns[num].functionName = "OnItemBtnClick";
            this.mItemBtns[num].target = base.gameObject;
            this.mItemBtns[num].trigger = UIButtonMessage.Trigger.OnClick;
            this.mItemBtns[num].gameObject.AddComponent<MBasicData>();
            this.mSeriesBtns[num] = Extension.GetChildGameObject(this.mSeries_FirstPage, "Series_" + (num + 1)).AddComponent<UIButtonMessage>();
            this.mSeriesBtns[num].functionName = "OnSeriesBtnClick";
            this.mSeriesBtns[num].target = base.gameObject;
            this.mSeriesBtns[num].trigger = UIButtonMessage.Trigger.OnClick;
            this.mSeriesBtns[num].gameObject.AddComponent<MBasicData>();
            num++;
        }
        num = 0;
        while (num < cCarColorCount)
        {
            // Color buttons belong to the new car shop; their IDs are set per car by
            // SetColorBntsAvatar.
            this.mColorBtns[num] = Extension.GetChildGameObject(this.mShopObjs[0], "Btn_Color" + (num + 1)).AddComponent<UIButtonMessage>();
            this.mColorBtns[num].functionName = "OnColorBtnClick";
            this.mColorBtns[num].target = base.gameObject;
            this.mColorBtns[num].trigger = UIButtonMessage.Trigger.OnClick;
            this.mColorBtns[num].gameObject.AddComponent<MBasicData>();
            num++;
        }
        // Starts on tab 0 (body), with an empty filter list and the select menu shown.
        this.mNowTabBtnIndex = 0;
        this.mOrderItemIndexAy = new int[0];
        this.mStorState = eStoreState.Select;
        this.SetActive();
    }

    /// <summary>
    /// Sorts the fetched index list in place and paints the current page from it, without
    /// filtering; used by the new car and ticket shops.
    /// </summary>
    private void OrderItme()
    {
        Array.Sort<int>(this.mStoreItemIndexAy);
        this.SetStoreItem(this.mStoreItemIndexAy);
    }

    /// <summary>
    /// Builds mOrderItemIndexAy for a parts tab: the list is sorted, then Body keeps every index
    /// while any other type keeps only indices whose item type matches. Two passes are made, one to
    /// count and one to copy, so the result array has the exact size. For example a sorted list
    /// 3,7,9 where only 7 is a Tire gives a one-element list 7 for the Tire tab. Paging restarts at
    /// 0 with left hidden and right shown; OnTabBtnClick corrects the right button afterwards from
    /// the list length.
    /// </summary>
    private void OrderItme(eAvatarType iType)
    {
        if (iType == eAvatarType.Count)
        {
            Debug.Log("Ordertype: Null");
        }
        else
        {
            Array.Sort<int>(this.mStoreItemIndexAy);
            int aCount = 0;
            if (iType == eAvatarType.Body)
            {
                aCount = this.mStoreItemIndexAy.Length;
            }
            else
            {
                for (int i = 0; i < this.mStoreItemIndexAy.Length; i++)
                {
                    if (TItemData.Self.GetTypeByIndex(this.mStoreItemIndexAy[i]) == iType)
                    {
                        aCount++;
                    }
                }
            }
            int[] aOrderAy = new int[aCount];
            if (iType == eAvatarType.Body)
            {
                Array.Copy(this.mStoreItemIndexAy, aOrderAy, aCount);
            }
            else
            {
                int aOrderIndex = 0;
                for (int j = 0; j < this.mStoreItemIndexAy.Length; j++)
                {
                    if (TItemData.Self.GetTypeByIndex(this.mStoreItemIndexAy[j]) == iType)
                    {
                        aOrderAy[aOrderIndex] = this.mStoreItemIndexAy[j];
                        aOrderIndex++;
                    }
                }
            }
            Array.Resize<int>(ref this.mOrderItemIndexAy, aCount);
            this.mOrderItemIndexAy = aOrderAy;
            this.mNowItemIndex = 0;
            this.mLeftBtn.gameObject.SetActive(false);
            this.mRightBtn.gameObject.SetActive(true);
            this.SetStoreItem(this.mOrderItemIndexAy);
        }
    }

    /// <summary>
    /// Paints the six item slots from iItemAy starting at mNowItemIndex. Slots past the end of the
    /// array are blanked and get ID 0, which OnItemBtnClick treats as empty and ignores. For
    /// example with 8 items on the page starting at 6, slots 0 and 1 show items 6 and 7 and slots 2
    /// to 5 are cleared.
    /// </summary>
    private void SetStoreItem(int[] iItemAy)
    {
        for (int i = 0; i < cItemCount; i++)
        {
            MBasicData component = this.mItemBtns[i].gameObject.GetComponent<MBasicData>();
            if (this.mNowItemIndex + i >= iItemAy.Length)
            {
                component.Index = 0;
                component.ID = 0;
                TItemData.Self.ChangeIconAtals(Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Icon").GetComponent<UISprite>(), cItemIconDefaultName);
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Icon").SetActive(false);
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Shine").gameObject.SetActive(false);
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Label").GetComponent<UILabel>().text = string.Empty;
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Coin").SetActive(false);
            }
            else
            {
                component.Index = iItemAy[this.mNowItemIndex + i];
                // Index keeps the position in the item table (passed to the suggestion window) and
                // ID the item's own ID; both are read back on click.
                component.ID = TItemData.Self.SearchItemByIndex(component.Index).ID;
                ItemData itemData = TItemData.Self.SearchItemByIndex(iItemAy[this.mNowItemIndex + i]);
                TItemData.Self.ChangeIconAtals(Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Icon").GetComponent<UISprite>(), itemData.ID);
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Icon").GetComponent<UISprite>().MakePixelPerfect();
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Icon").SetActive(true);
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Shine").gameObject.SetActive(true);
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Label").GetComponent<UILabel>().text = itemData.Cost.ToString();
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Coin").SetActive(true);
                // Only cost types 1 and 2 change the currency sprite; any other value keeps
                // whatever sprite the slot last showed.
                if (itemData.CostType == 1)
                {
                    Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Coin").GetComponent<UISprite>().spriteName = "coin";
                }
                else
                {
                    if (itemData.CostType == 2)
                    {
                        Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Coin").GetComponent<UISprite>().spriteName = "oil";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the series purchase for the current car, paying the coin or oil total computed in
    /// OnSeriesBtnClick according to mNowCostType; a cost type other than 1 or 2 sends a value of
    /// 0.
    /// </summary>
    public void BuySeries()
    {
        byte id = TPlayerData.Self.mCarList[(int)TCarAssembler.Self.mCarCenter.GetNowCarIndex()].Id;
        int aCostValue = 0;
        if (this.mNowCostType == 1)
        {
            aCostValue = this.mNowCoinValue;
        }
        else
        {
            if (this.mNowCostType == 2)
            {
                aCostValue = this.mNowOilValue;
            }
        }
        Debug.Log(string.Concat(new object[]
        {
            " , SeriesItem = ",
            this.mNowSeriesItem,
            " ,type = ",
            this.mNowCostType,
            " , mNowCoinValue = ",
            aCostValue
        }));
        TClientSendCommand.Self.Send_BuyGroupEquip(id, this.mNowSeriesItem, this.mNowCostType, aCostValue);
    }

    /// <summary>
    /// Buys one part for the current car. A full bag shows a message and stops; too little currency
    /// reverts the preview to the part the car already has of that type. Otherwise the equipped
    /// part of that type is unloaded first, and only if that succeeds is the request sent and the
    /// wait timer started for Update.
    /// </summary>
    public void BuyEquip(int iItemIndex)
    {
        ItemData itemData = TItemData.Self.SearchItemByIndex(iItemIndex);
        int aItemID = itemData.ID;
        eAvatarType typeByIndex = TItemData.Self.GetTypeByIndex(iItemIndex);
        if (TPlayerData.Self.IsBagMax())
        {
            MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.Bag_Full), eGameMessageFunction.OnBtnClick));
		}
        else
        {
            if (!TPlayerData.Self.CheckCoinAndOil(itemData.CostType, itemData.Cost))
            {
                TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), typeByIndex, TCarAssembler.Self.mCarCenter.GetItmeIDByType(typeByIndex));
            }
            else
            {
                if (TBag.Self.mUI.UnloadEquip(typeByIndex))
                {
                    byte id = TPlayerData.Self.mCarList[(int)TCarAssembler.Self.mCarCenter.GetNowCarIndex()].Id;
                    TClientSendCommand.Self.Send_StoreBuyItem(id, aItemID);
                    this.mTimer = 0f;
                    this.mServerState = eWaitServerResult.Wait;
                }
            }
        }
    }

    /// <summary>
    /// Buys the car chosen on the new car page, using mCarBuyItemID and the body color held in
    /// mNewCarData. The car count limit is checked first and shows a message; a failed currency
    /// check returns without sending anything.
    /// </summary>
    public void BuyNewCar()
    {
        if (TPlayerData.Self.CheckCarCount())
        {
            byte newCarID = TCarAssembler.Self.mCarCenter.GetNewCarID();
            this.mNewCarData.Id = TCarAssembler.Self.mCarCenter.GetCarID();
            ItemData itemData = TItemData.Self.SearchItem(this.mCarBuyItemID);
            if (!TPlayerData.Self.CheckCoinAndOil(itemData.CostType, itemData.Cost))
            {
                return;
            }
            TClientSendCommand.Self.Send_CarBuy(newCarID, this.mCarBuyItemID, this.mNewCarData.BodyGroundID);
        }
        else
        {
            MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.Store_CarFull), eGameMessageFunction.OnBtnClick));
        }
    }

    /// <summary>
    /// Tickets are not tied to a car, so the request is sent with car ID 0 and the server wait
    /// starts right away.
    /// </summary>
    public void BuyTicket(int iItemIndex)
    {
        int aItemID = TItemData.Self.SearchItemIDByIndex(iItemIndex);
        TClientSendCommand.Self.Send_StoreBuyItem(0, aItemID);
        this.mTimer = 0f;
        this.mServerState = eWaitServerResult.Wait;
    }

    /// <summary>
    /// Like BuyEquip without the bag check or unloading: on failed funds the preview reverts, and
    /// on success the request is sent and the item is also applied to the current car model at
    /// once.
    /// </summary>
    public void BuyCustomize(int iItemIndex)
    {
        ItemData itemData = TItemData.Self.SearchItemByIndex(iItemIndex);
        int aItemID = itemData.ID;
        eAvatarType typeByIndex = TItemData.Self.GetTypeByIndex(iItemIndex);
		bool bOK = TPlayerData.Self.CheckCoinAndOil(itemData.CostType, itemData.Cost);
        if (!bOK)
        {
            TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), typeByIndex, TCarAssembler.Self.mCarCenter.GetItmeIDByType(typeByIndex));
        }
        else
        {
            byte id = TPlayerData.Self.mCarList[(int)TCarAssembler.Self.mCarCenter.GetNowCarIndex()].Id;
            TClientSendCommand.Self.Send_StoreBuyItem(id, aItemID);
            this.mServerState = eWaitServerResult.Wait;
            TCarAssembler.Self.mCarAssembler.AddAssmbler(TCarAssembler.Self.mCarCenter.GetNowCarObj(), typeByIndex, aItemID);
        }

    }

    /// <summary>
    /// Handles back, paging, next car and back-to-car clicks, and ignores all of them while the
    /// suggestion window is open.
    /// </summary>
    private void OnBtnClick(GameObject iObj)
    {
        if (!TSuggestionWindow.Self.GetWindowActice())
        {
            string name = iObj.name;
            if (name != null)
            {
                // Back leaves the store entirely from the select menu. With a tutorial object
                // present it only notifies the tutorial; otherwise it steps back one level: from
                // the new car page it restores the default body color 70001 and shows the player's
                // car, and from the series second page it returns to the series list and restores
                // the car's own equipment.
                if (name == "Btn_Back")
                {
                    this.mPreCarClickIndex = 0;
                    if (this.mStorState == eStoreState.Select)
                    {
                        base.gameObject.SetActive(false);
                        TCarAssembler.Self.mCarCenter.SetMyCarShow();
                        TMainMenu.Self.mUI.SetState(eMainMenuState.Lobby);
                        MGameSystem.Self.ChangeState(eGameState.GS_MAINMENU);
                        TGarage.Self.mGarage.LobbyScreen();
                    }
                    if (TNoviceTuitional.Self != null)
                    {
                        TNoviceTuitional.Self.mUI.NovicePressBtn();
                    }
                    else
                    {
                        this.mNowItemIndex = 0;
                        if (this.mStorState == eStoreState.NewCar)
                        {
                            TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), eAvatarType.BodyGround, 70001);
                            TCarAssembler.Self.mCarCenter.SetMyCarShow();
                            this.mStorState = eStoreState.Select;
                            this.mPreCarData = null;
                        }
                        else
                        {
                            if (this.mStorState == eStoreState.Series)
                            {
                                if (this.mSeries_SecPage.activeSelf)
                                {
                                    this.mSeries_SecPage.SetActive(false);
                                    this.mSeries_FirstPage.SetActive(true);
                                    this.mItemGroupObj.SetActive(false);
                                    this.CancleAllEquip();
                                }
                                else
                                {
                                    this.mStorState = eStoreState.Select;
                                }
                            }
                            else
                            {
                                this.mStorState = eStoreState.Select;
                            }
                        }
                    }
                    // Whatever level was left, the car info panel, car select buttons and
                    // shop-only buttons are hidden and the view is rebuilt for the new state.
                    TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
                    TCarInfo.Self.SetActive(false);
                    this.SetActive();
                    this.SetAddOilBtnPos();
                    this.mNextCarBtn.gameObject.SetActive(false);
                    this.mBackToCarBtn.gameObject.SetActive(false);
                }
                else
                {
                    if (name == "Btn_Left")
                    {
                        // Tab 0 clamps the offset at 0, so a left click on the first page stays
                        // there; other tabs only hide left once the offset is exactly 0, and keep
                        // right only if more than six filtered items remain.
                        if (this.mNowTabBtnIndex == 0)
                        {
                            this.mNowItemIndex -= 6;
                            if (this.mNowItemIndex <= 0)
                            {
                                this.mNowItemIndex = 0;
                                this.mLeftBtn.gameObject.SetActive(false);
                                this.mRightBtn.gameObject.SetActive(true);
                            }
                            else
                            {
                                this.mRightBtn.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            this.mNowItemIndex -= 6;
                            if (this.mNowItemIndex == 0)
                            {
                                this.mLeftBtn.gameObject.SetActive(false);
                                if (this.mOrderItemIndexAy.Length - this.mNowItemIndex > 6)
                                {
                                    this.mRightBtn.gameObject.SetActive(true);
                                }
                                else
                                {
                                    this.mRightBtn.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                this.mRightBtn.gameObject.SetActive(true);
                            }
                        }
                        // Repaints from the list that matches the state: the filtered list for
                        // parts, the server series list for series, and the raw list for new car
                        // and ticket.
                        if (this.mStorState == eStoreState.Parts)
                        {
                            this.SetStoreItem(this.mOrderItemIndexAy);
                        }
                        else
                        {
                            if (this.mStorState == eStoreState.Series)
                            {
                                this.SetGroupEquipItem();
                            }
                            else
                            {
                                this.SetStoreItem(this.mStoreItemIndexAy);
                            }
                        }
                    }
                    else
                    {
                        if (name == "Btn_Right")
                        {
                            // Moves forward one page; for tab 0 right hides when the page after
                            // this one would start past the end. Example with 14 items: offsets 0
                            // to 6 keeps right (12 is less than 14), 6 to 12 hides it (18 is at
                            // least 14).
                            this.mNowItemIndex += 6;
                            if (this.mNowTabBtnIndex == 0)
                            {
                                if (this.mNowItemIndex + 6 >= this.mStoreItemIndexAy.Length)
                                {
                                    this.mRightBtn.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                // Other tabs hide right when six or fewer filtered items remain
                                // from the new offset.
                                if (this.mOrderItemIndexAy.Length - this.mNowItemIndex <= 6)
                                {
                                    this.mRightBtn.gameObject.SetActive(false);
                                }
                                else
                                {
                                    this.mRightBtn.gameObject.SetActive(true);
                                }
                            }
                            this.mLeftBtn.gameObject.SetActive(true);
                            if (this.mStorState == eStoreState.Parts)
                            {
                                this.SetStoreItem(this.mOrderItemIndexAy);
                            }
                            else
                            {
                                if (this.mStorState == eStoreState.Series)
                                {
                                    this.SetGroupEquipItem();
                                }
                                else
                                {
                                    this.SetStoreItem(this.mStoreItemIndexAy);
                                }
                            }
                        }
                        else
                        {
                            if (name == "Btn_Next")
                            {
                                TCarAssembler.Self.mCarCenter.ChangeCar(eChangeType.Right);
                                TCarInfo.Self.mInfo.SetMyInfo();
                            }
                            else
                            {
                                if (name == "Btn_BackToCar")
                                {
                                    this.mNowItemIndex = 0;
                                    // Leaving the new car page puts back the car data saved in
                                    // OnNewCarBtnClick, undoing any color or model preview before
                                    // the store closes and the menu returns to MyCar.
                                    if (this.mStorState == eStoreState.NewCar)
                                    {
                                        TCarAssembler.Self.mCarAssembler.SetCarAvatarMesh(TCarAssembler.Self.mCarCenter.GetNowCarObj(), this.mPreCarData);
                                        this.mPreCarData = null;
                                    }
                                    TCarInfo.Self.SetActive(false);
                                    TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
                                    this.mStorState = eStoreState.Select;
                                    this.SetActive();
                                    TMainMenu.Self.mUI.SetState(eMainMenuState.MyCar);
                                    base.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the shop picked on the select menu, or starts an in-app purchase for the add-coin
    /// button. Item highlights are cleared first, and afterwards the page offset is reset and
    /// visibility and the add-coin position are refreshed for whatever state was entered.
    /// </summary>
    private void OnSelectShopBtnClick(GameObject iObj)
    {
        this.SetShineItemBtn();
        string name = iObj.name;
        if (name != null)
        {
            if (name == "Btn_NewCar")
            {
                this.OnNewCarBtnClick();
            }
            else
            {
                if (name == "Btn_Parts")
                {
                    // The parts shop reloads the list for the remembered tab, so reopening it
                    // returns to the last tab used.
                    TCarAssembler.Self.mCarCenter.SetNextBtnmEnabled(true);
                    TCarInfo.Self.mInfo.SetMyInfo();
                    TCarInfo.Self.SetActive(true);
                    this.mStorState = eStoreState.Parts;

                    this.ChangeBtnSprite(this.mNowTabBtnIndex);
                    if (this.mNowTabBtnIndex == 0)
                    {
                        TItemData.Self.GetCarBodyItem(ref this.mStoreItemIndexAy);
                    }
                    else
                    {
                        TItemData.Self.GetCarEquipItem(ref this.mStoreItemIndexAy);
                    }
                    this.mBackToCarBtn.gameObject.SetActive(true);
                    // Next car is offered only when the player owns at least two cars.
                    if (TPlayerData.Self.mCarList.Count < 2)
                    {
                        TStore.Self.mUI.mNextCarBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        TStore.Self.mUI.mNextCarBtn.gameObject.SetActive(true);
                    }
                    if (this.mNowTabBtnIndex == 0)
                    {
                        this.OrderItme(eAvatarType.Body);
                    }
                    else
                    {
                        // The tab index is cast directly to eAvatarType, so tab order must follow
                        // the enum order.
                        this.OrderItme((eAvatarType)this.mNowTabBtnIndex);
                    }
                }
                else
                {
                    if (name == "Btn_Series")
                    {
                        this.mStorState = eStoreState.Series;
                        TSeriesData.Self.GetSeriesItem(ref this.mStoreItemIndexAy);
                        this.SetGroupEquipItem();
                    }
                    else
                    {
                        if (name == "Btn_Ticket")
                        {
                            this.mStorState = eStoreState.Ticket;
                            TItemData.Self.GetTicketItem(ref this.mStoreItemIndexAy);
                            this.OrderItme();
                        }
                        else
                        {
                            if (name == "Btn_AddCoin")
                            {
                                MGameSystem.Self.StartCoroutine(TInAppPurchases.Init());
                            }
                        }
                    }
                }
            }
        }
        this.mNowItemIndex = 0;
        this.SetActive();
        this.SetAddOilBtnPos();
    }

    /// <summary>
    /// Puts the add-coin button on the left in the select menu and mirrors it to the right in any
    /// shop page.
    /// </summary>
    private void SetAddOilBtnPos()
    {
        if (this.mStorState == eStoreState.Select)
        {
            Extension.SetLocalPostion(this.mAddOilBtn.gameObject, new Vector3(-253f, 323f, -20f));
        }
        else
        {
            Extension.SetLocalPostion(this.mAddOilBtn.gameObject, new Vector3(253f, 323f, -20f));
        }
    }

    /// <summary>
    /// Opens the ticket shop directly, following the same steps as the Btn_Ticket path in
    /// OnSelectShopBtnClick.
    /// </summary>
    public void SetToBuyTicket()
    {
        this.mStorState = eStoreState.Ticket;
        TItemData.Self.GetTicketItem(ref this.mStoreItemIndexAy);
        this.OrderItme();
        this.mNowItemIndex = 0;
        this.SetActive();
        this.SetAddOilBtnPos();
    }

    /// <summary>
    /// Enters the new car page and previews the car at mPreCarClickIndex in its first color. The
    /// player's current car data is saved to mPreCarData first, so leaving the page can restore it;
    /// mNewCarData holds only the body color plus fixed part IDs 50001 and 60000.
    /// </summary>
    public void OnNewCarBtnClick()
    {
        this.mStorState = eStoreState.NewCar;
        TItemData.Self.GetNewCarItem(ref this.mStoreItemIndexAy);
        TCarAssembler.Self.mCarCenter.SetStoreCarShow();
        this.OrderItme();
        TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
        this.SetShineItemBtn(this.mPreCarClickIndex);
        this.SetColorBntsAvatar(this.mPreCarClickIndex);
        this.mPreCarData = TCarAssembler.Self.mCarCenter.GetNowCarData();
        CarMeshAvatatData carAvatarDataByIndex = TCarMeshAvatatData.Self.GetCarAvatarDataByIndex(this.mPreCarClickIndex);
        this.mColorIconID = carAvatarDataByIndex.AvatarID1;
        this.mNewCarData = new CarData(0, carAvatarDataByIndex.AvatarID1, 0, 0, 0, 0, 50001, 60000);
        TCarAssembler.Self.mCarAssembler.SetCarAvatarMesh(TCarAssembler.Self.mCarCenter.GetNowCarObj(), this.mNewCarData);
        TCarAssembler.Self.mCarCenter.mEyes.bStart = false;
    }

    /// <summary>
    /// Switches the parts tab. Clicking the active tab while on its first page does nothing; on a
    /// later page it resets to page one.
    /// </summary>
    private void OnTabBtnClick(GameObject iObj)
    {
        if (!TSuggestionWindow.Self.GetWindowActice())
        {
            int id = iObj.GetComponent<MBasicData>().ID;
            if (this.mNowTabBtnIndex == id && this.mNowItemIndex == 0)
            {
                return;
            }
            // Must run before the list is rebuilt, because it moves the old tab into
            // mPreTabBtnIndex and the new one into mNowTabBtnIndex, which the following lines
            // read.
            this.ChangeBtnSprite((byte)iObj.GetComponent<MBasicData>().ID);
            if (id == 0)
            {
                TItemData.Self.GetCarBodyItem(ref this.mStoreItemIndexAy);
            }
            else
            {
                // The equip list is fetched only when coming from tab 0; between two equip tabs
                // the list already loaded is filtered again.
                if (this.mPreTabBtnIndex == 0)
                {
                    TItemData.Self.GetCarEquipItem(ref this.mStoreItemIndexAy);
                }
            }
            if (id == 0)
            {
                this.OrderItme(eAvatarType.Body);
            }
            else
            {
                this.OrderItme((eAvatarType)this.mNowTabBtnIndex);
            }
            // More than six filtered items means a second page exists, so only right is shown.
            if (this.mOrderItemIndexAy.Length > 6)
            {
                this.mLeftBtn.gameObject.SetActive(false);
                this.mRightBtn.gameObject.SetActive(true);
            }
            else
            {
                this.mLeftBtn.gameObject.SetActive(false);
                this.mRightBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handles a click on an item slot, ignoring empty slots with ID 0 and any click while the
    /// suggestion window is open.
    /// </summary>
    private void OnItemBtnClick(GameObject iObj)
    {
        if (!TSuggestionWindow.Self.GetWindowActice())
        {
            MBasicData component = iObj.GetComponent<MBasicData>();
            if (component.ID != 0)
            {

                this.mBtnState = eBtnState.Item;
                if (this.mStorState == eStoreState.NewCar)
                {
                    int num = 0;
                    if (component.ID == 0)
                    {
                        return;
                    }
                    // The clicked slot is found by comparing object names, then turned into an
                    // absolute car index by adding the page offset.
                    for (int i = 0; i < cItemCount; i++)
                    {
                        if ((iObj.name == this.mItemBtns[i].name))
                        {
                            num = i;
                        }
                    }
                    this.SetShineItemBtn(num);
                    num += this.mNowItemIndex;
                    CarMeshAvatatData carAvatarDataByIndex = TCarMeshAvatatData.Self.GetCarAvatarDataByIndex(num);
                    if (carAvatarDataByIndex == null)
                    {
                        Debug.Log("Store OnItemBtnClick Error: aCarAvatarData Not Found");
                        return;
                    }
                    // A first click on a car previews it in its first color and remembers it;
                    // clicking the same car again opens the purchase window with BuyNewCar as the
                    // confirm action.
                    if (num == this.mPreCarClickIndex)
                    {
                        this.SetBackBtnActive(false);
                        component = iObj.GetComponent<MBasicData>();
                        this.mCarBuyItemID = component.ID;
                        if (component.ID != 0)
                        {
                            TPlayerData.Self.mNewCarIconID = this.mColorIconID;
                            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Store, component.Index, eSuggestionFunction.Cancle, eSuggestionFunction.BuyNewCar);
                        }
                    }
                    else
                    {
                        this.mPreCarClickIndex = num;
                        this.SetColorBntsAvatar(num);
                        this.mColorIconID = carAvatarDataByIndex.AvatarID1;
                        this.mNewCarData = new CarData(0, carAvatarDataByIndex.AvatarID1, 0, 0, 0, 0, 50001, 60000);
                        TCarAssembler.Self.mCarAssembler.AddAssmbler(TCarAssembler.Self.mCarCenter.GetNowCarObj(), eAvatarType.BodyGround, carAvatarDataByIndex.AvatarID1);
                    }

                }
                else
                {
                    // Other shops hide back while the confirmation window is open. Tickets open it
                    // only if the player can already pay; parts and series record the cost type
                    // and open it unconditionally, leaving the funds check to BuyEquip.
                    this.SetBackBtnActive(false);
                    component = iObj.GetComponent<MBasicData>();
                    if (component.ID != 0)
                    {
                        if (this.mStorState != eStoreState.Ticket)
                        {
                            ItemData aItemData = TItemData.Self.SearchItemByIndex(component.Index);
                            this.mNowCostType = aItemData.CostType;
                            TSuggestionWindow.Self.mUI.mClickType = eBtnClickType.Shop;
                            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Store, component.Index, eSuggestionFunction.EquipCancle, eSuggestionFunction.BuyEquip);
                        }
                        else
                        {
                            ItemData itemData = TItemData.Self.SearchItemByIndex(component.Index);
                            if (TPlayerData.Self.CheckCoinAndOil(itemData.CostType, itemData.Cost))
                            {
                                TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Store, component.Index, eSuggestionFunction.EquipCancle, eSuggestionFunction.BuyEquip);
                            }
                        }
                    }
                    // Non-ticket items also show their details in the car info panel.
                    if (this.mStorState != eStoreState.Ticket)
                    {
                        TCarInfo.Self.mInfo.EquipItemInfo(component.Index);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Color button IDs are avatar IDs set by SetColorBntsAvatar, so the chosen color replaces
    /// mNewCarData and is previewed on the current car.
    /// </summary>
    private void OnColorBtnClick(GameObject iObj)
    {
        if (!TSuggestionWindow.Self.GetWindowActice())
        {
            this.mColorIconID = iObj.GetComponent<MBasicData>().ID;
            this.mNewCarData = new CarData(0, this.mColorIconID, 0, 0, 0, 0, 50001, 60000);
            TCarAssembler.Self.mCarAssembler.AddAssmbler(TCarAssembler.Self.mCarCenter.GetNowCarObj(), eAvatarType.BodyGround, iObj.GetComponent<MBasicData>().ID);
        }
    }

    /// <summary>
    /// Shows and hides page objects for the current state. New car, parts and ticket show the shop
    /// object whose index equals the state's integer value, in the order built by Init; the series
    /// state shows the series shop on its first page. Right is shown only if items exist beyond the
    /// first page of mStoreItemIndexAy.
    /// </summary>
    private void SetActive()
    {
        switch (this.mStorState)
        {
            case eStoreState.Select:
                this.mSelectShopObj.SetActive(true);
                this.mLeftBtn.gameObject.SetActive(false);
                this.mRightBtn.gameObject.SetActive(false);
                this.mItemGroupObj.SetActive(false);
                this.mNextCarBtn.gameObject.SetActive(false);
                this.mBackToCarBtn.gameObject.SetActive(false);
                for (int i = 0; i < 4; i++)
                {
                    this.mShopObjs[i].gameObject.SetActive(false);
                }
                break;
            case eStoreState.NewCar:
            case eStoreState.Parts:
            case eStoreState.Ticket:
                this.SetBackBtnActive(true);
                this.mSelectShopObj.SetActive(false);
                this.mLeftBtn.gameObject.SetActive(false);
                if (this.mNowItemIndex + 6 >= this.mStoreItemIndexAy.Length)
                {
                    this.mRightBtn.gameObject.SetActive(false);
                }
                else
                {
                    this.mRightBtn.gameObject.SetActive(true);
                }
                this.mItemGroupObj.SetActive(true);
                for (int i = 0; i < 4; i++)
                {
                    if (i == (int)this.mStorState)
                    {
                        this.mShopObjs[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.mShopObjs[i].gameObject.SetActive(false);
                    }
                }
                break;
            case eStoreState.Series:
                this.SetBackBtnActive(true);
                this.mSelectShopObj.SetActive(false);
                this.mShopObjs[2].SetActive(true);
                this.mSeries_FirstPage.SetActive(true);
                this.mSeries_SecPage.SetActive(false);
                if (this.mNowItemIndex + 6 >= this.mStoreItemIndexAy.Length)
                {
                    this.mRightBtn.gameObject.SetActive(false);
                }
                else
                {
                    this.mRightBtn.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Swaps tab highlights: the old tab gets its "-2" sprite and the new one its "-1" sprite, both
    /// named from the tab index.
    /// </summary>
    private void ChangeBtnSprite(byte iIndex)
    {
        this.mPreTabBtnIndex = this.mNowTabBtnIndex;
        Extension.GetChildGameObject(this.mTabBtns[this.mPreTabBtnIndex].gameObject, "Background").GetComponent<UISprite>().spriteName = "btn_c" + this.mPreTabBtnIndex + "-2";
        this.mNowTabBtnIndex = iIndex;
        Extension.GetChildGameObject(this.mTabBtns[this.mNowTabBtnIndex].gameObject, "Background").GetComponent<UISprite>().spriteName = "btn_c" + this.mNowTabBtnIndex + "-1";
    }

    /// <summary>
    /// Loads the four color buttons for the car at iIndex: each gets an avatar ID as its
    /// MBasicData.ID and a matching color sprite.
    /// </summary>
    private void SetColorBntsAvatar(int iIndex)
    {
        CarMeshAvatatData carAvatarDataByIndex = TCarMeshAvatatData.Self.GetCarAvatarDataByIndex(iIndex);
        int num = 0;
        this.mColorBtns[num].gameObject.GetComponent<MBasicData>().ID = carAvatarDataByIndex.AvatarID1;
        Extension.GetChildGameObject(this.mColorBtns[num].gameObject, "Background").GetComponent<UISprite>().spriteName = carAvatarDataByIndex.UseColor1;
        num++;
        this.mColorBtns[num].gameObject.GetComponent<MBasicData>().ID = carAvatarDataByIndex.AvatarID2;
        Extension.GetChildGameObject(this.mColorBtns[num].gameObject, "Background").GetComponent<UISprite>().spriteName = carAvatarDataByIndex.UseColor2;
        num++;
        this.mColorBtns[num].gameObject.GetComponent<MBasicData>().ID = carAvatarDataByIndex.AvatarID3;
        Extension.GetChildGameObject(this.mColorBtns[num].gameObject, "Background").GetComponent<UISprite>().spriteName = carAvatarDataByIndex.UseColor3;
        num++;
        this.mColorBtns[num].gameObject.GetComponent<MBasicData>().ID = carAvatarDataByIndex.AvatarID4;
        Extension.GetChildGameObject(this.mColorBtns[num].gameObject, "Background").GetComponent<UISprite>().spriteName = carAvatarDataByIndex.UseColor4;
    }

    /// <summary>
    /// Highlights slot iIndex with "box_up2" and resets every other slot to "box_up"; an index
    /// outside 0 to 5 clears all highlights.
    /// </summary>
    private void SetShineItemBtn(int iIndex)
    {
        for (int i = 0; i < cItemCount; i++)
        {
            if (i != iIndex)
            {
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Shine").gameObject.GetComponent<UISprite>().spriteName = "box_up";
            }
            else
            {
                Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Shine").gameObject.GetComponent<UISprite>().spriteName = "box_up2";
            }
        }
    }

    private void SetShineItemBtn()
    {
        for (int i = 0; i < cItemCount; i++)
        {
            Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Shine").gameObject.GetComponent<UISprite>().spriteName = "box_up";
        }
    }

    public eStoreState GetStoreState()
    {
        return this.mStorState;
    }

    public byte GetCostType()
    {
        return this.mNowCostType;
    }

    public void SetBackBtnActive(bool iActive)
    {
        this.mBackBtn.gameObject.SetActive(iActive);
    }

    /// <summary>
    /// Switches a pending request to Complete so Update hides the loading screen 1.5 seconds later.
    /// </summary>
    public void SetBuyItemComplete()
    {
        this.mServerState = eWaitServerResult.Complete;
    }

    /// <summary>
    /// Opens the second series page for a clicked series; empty buttons carry ID -1 from
    /// SetGroupEquipItem and are ignored. The six parts are previewed together on the current car
    /// and listed in the item slots.
    /// </summary>
    private void OnSeriesBtnClick(GameObject iObj)
    {
        MBasicData component = iObj.GetComponent<MBasicData>();
        if (component.ID != -1)
        {
            this.mNowSeriesItem = component.ID;
            SeriesData seriesDataByID = TSeriesData.Self.SearchSeriesDataByID(component.ID);
            int[] aPartIDAy = new int[6];
            aPartIDAy[0] = seriesDataByID.wish;
            aPartIDAy[1] = seriesDataByID.roof;
            aPartIDAy[2] = seriesDataByID.tail;
            aPartIDAy[3] = seriesDataByID.side;
            aPartIDAy[4] = seriesDataByID.tire;
            aPartIDAy[5] = seriesDataByID.body;
            this.mSeries_FirstPage.SetActive(false);
            CarData iCarData = new CarData(0, 0, seriesDataByID.wish, seriesDataByID.roof, seriesDataByID.tail, seriesDataByID.side, seriesDataByID.tire, seriesDataByID.body);
            TCarAssembler.Self.mCarAssembler.ChangeAllAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), iCarData);
            this.mItemGroupObj.SetActive(true);
            this.mSeries_SecPage.SetActive(true);
            SeriesServerData seriesServerDataByID = TSeriesData.Self.SearchServerDataByID(component.ID);
            float aCoinCost = 0f;
            float aOilCost = 0f;
            // Without server data for the series the slots are not refreshed and both prices stay
            // 0.
            if (seriesServerDataByID != null)
            {
                this.SetStoreItem2(aPartIDAy, ref aCoinCost, ref aOilCost);
                // The summed costs are scaled by the series percentages, then divided by 100 and
                // rounded up. For example coin parts costing 500 plus oil parts costing 3 sum to
                // 800 coin; a percentG of 90 gives 72000, and 72000 / 100 gives a price of 720.
                if (seriesServerDataByID.percentE > 0f)
                {
                    aOilCost *= seriesServerDataByID.percentE;
                }
                if (seriesServerDataByID.percentG > 0f)
                {
                    aCoinCost *= seriesServerDataByID.percentG;
                }
            }
            this.mNowCoinValue = Mathf.CeilToInt(aCoinCost / 100f);
            this.mNowOilValue = Mathf.CeilToInt(aOilCost / 100f);
            Extension.GetChildGameObject(this.mCoinBuyBtn.gameObject, "Label").GetComponent<UILabel>().text = this.mNowCoinValue.ToString();
            Extension.GetChildGameObject(this.mOilBuyBtn.gameObject, "Label").GetComponent<UILabel>().text = this.mNowOilValue.ToString();
        }
    }

    /// <summary>
    /// Paints the six series buttons from the player's server series list starting at
    /// mNowItemIndex; slots past the end get ID -1 and no icon atlas.
    /// </summary>
    private void SetGroupEquipItem()
    {
        int num = 0;
        int count = TPlayerData.Self.mSeriesServerDataList.Count;
        for (int i = 0; i < 6; i++)
        {
            num = i + this.mNowItemIndex;
            if (num < count)
            {
                SeriesServerData seriesServerData = TPlayerData.Self.mSeriesServerDataList[num];
                SeriesData seriesDataByID = TSeriesData.Self.SearchSeriesDataByID(seriesServerData.ID);
                this.mSeriesBtns[i].GetComponent<MBasicData>().ID = seriesServerData.ID;
                Extension.GetChildGameObject(this.mSeriesBtns[i].gameObject, "Icon").GetComponent<UISprite>().atlas = TSeriesData.Self.mSeriesAtlas;
                Extension.GetChildGameObject(this.mSeriesBtns[i].gameObject, "Icon").GetComponent<UISprite>().spriteName = seriesDataByID.Icon.ToString();
                Extension.GetChildGameObject(this.mSeriesBtns[i].gameObject, "Icon").GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                this.mSeriesBtns[i].GetComponent<MBasicData>().ID = -1;
                Extension.GetChildGameObject(this.mSeriesBtns[i].gameObject, "Icon").GetComponent<UISprite>().atlas = null;
            }
        }
    }

    /// <summary>
    /// Paints the slots from exactly six item IDs and adds each part's price to both running
    /// totals. A coin item adds its cost to the coin total and cost / 100 to the oil total; an oil
    /// item adds cost × 100 to coin and its cost to oil. For example a 500 coin part adds 500 and
    /// 5, and a 3 oil part adds 300 and 3.
    /// </summary>
    private void SetStoreItem2(int[] iItemAy, ref float _CionCost, ref float _OilCost)
    {
        for (int i = 0; i < cItemCount; i++)
        {
            MBasicData component = this.mItemBtns[i].GetComponent<MBasicData>();
            // IDs are cleared before lookup, so a slot whose item is not found keeps ID 0 and
            // ignores clicks.
            component.ID = 0;
            ItemData itemData = TItemData.Self.SearchItem(iItemAy[i]);
            if (itemData == null) {
                Debug.Log ("aItemData==null ,iItemAy[i] = " + iItemAy [i]);
				Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Icon").SetActive(false);
				Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Shine").gameObject.SetActive(true);
				Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Label").GetComponent<UILabel>().text = string.Empty;
				Extension.GetChildGameObject(this.mItemBtns[i].gameObject, "Coin").SetActive(false);
			}else {
			TItemData.Self.ChangeIconAtals(Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Icon").GetComponent<UISprite> (), itemData.ID);
			Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Icon").GetComponent<UISprite> ().MakePixelPerfect ();
			Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Icon").SetActive (true);
			Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Shine").gameObject.SetActive (true);
			Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Label").GetComponent<UILabel> ().text = itemData.Cost.ToString ();
			Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Coin").SetActive (true);
			if (itemData.CostType == 1) {
				Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Coin").GetComponent<UISprite> ().spriteName = "coin";
				_CionCost = _CionCost + (float)itemData.Cost;
				_OilCost = _OilCost + (float)itemData.Cost / 100f;
			} else {
				if (itemData.CostType == 2) {
					Extension.GetChildGameObject (this.mItemBtns [i].gameObject, "Coin").GetComponent<UISprite> ().spriteName = "oil";
					_CionCost = _CionCost + (float)itemData.Cost * 100f;
					_OilCost = _OilCost + (float)itemData.Cost;
				}
			}
			component.ID = itemData.ID;
			component.Index = TItemData.Self.SearchItemIndex (itemData.ID);
		}
        }
    }

    /// <summary>
    /// Pays the series in coin: if the current car's equipment would overflow the bag, a bag
    /// warning opens instead; otherwise the coin price goes to the series window and the cost type
    /// is set to 1.
    /// </summary>
    private void OnClickCoinBuy()
    {
		CarData aCarData = TCarAssembler.Self.mCarCenter.GetNowCarData();
        int carEquipCount = aCarData.GetCarEquipCount();
        if (TPlayerData.Self.IsBagOverCount(carEquipCount))
        {
            TSuggestionWindow.Self.mUI.OpenBagOverCountWindows();
        }
        else
        {
            this.mBtnState = eBtnState.Series;
            this.mNowCostType = 1;
            TSuggestionWindow.Self.mUI.OpenSeriesWindows(1, this.mNowSeriesItem, this.mNowCoinValue);
        }
    }

    /// <summary>
    /// Oil counterpart of OnClickCoinBuy: same bag check, cost type 2 and the oil price.
    /// </summary>
    private void OnClickOilBuy()
    {
		CarData aCarData = TCarAssembler.Self.mCarCenter.GetNowCarData();
        int carEquipCount = aCarData.GetCarEquipCount();
        if (TPlayerData.Self.IsBagOverCount(carEquipCount))
        {
            TSuggestionWindow.Self.mUI.OpenBagOverCountWindows();
        }
        else
        {
            this.mBtnState = eBtnState.Series;
            this.mNowCostType = 2;
            TSuggestionWindow.Self.mUI.OpenSeriesWindows(2, this.mNowSeriesItem, this.mNowOilValue);
        }
    }

    /// <summary>
    /// Restores every part on the current car model from its saved entry in the player's car list,
    /// undoing a series preview.
    /// </summary>
    private void CancleAllEquip()
    {
        TCarAssembler.Self.mCarAssembler.ChangeAllAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), TPlayerData.Self.mCarList[(int)TCarAssembler.Self.mCarCenter.GetNowCarIndex()]);
    }
}
