/*
 * Drives the bag screen: it binds UIButtonMessage click handlers to child objects, shows the
 * player's items four per page filtered by a category tab, and shows five equip slots for the
 * current car. From these the player can attach, unload and sell parts, buy bag space, pick the
 * race car and sell a car. Public flags are set from outside and consumed in the next Update,
 * which also runs a label slide and two timers. Init must run once, after mAtlas is set, before
 * the UI methods, since they use the buttons and label it builds. Equip changes are tracked per
 * car in bCarEquipChageAy and sent through TClientSendCommand by SendChangeAvatar.
 */
using System;
using UnityEngine;


public class MBag : MonoBehaviour
{
    const sbyte cTabBtnCount = 6;      // 上方分類按鈕數量
    const sbyte cEquipCount = 5;     // 可裝備數量
    const sbyte cItemCount = 4;      // 可顯示的道具數量
    /// <summary>
    /// Capacity ceiling: Btn_Look offers a purchase only while mMaxCount is below this.
    /// </summary>
    const sbyte cMaxBagCount = 52;  // 最大可存放數量
    const string cItemIconDefaultName = "e_blue";     // 預設消耗道具圖標
    const string cEquipIconDefaultName = "e_green";   // 預設裝備安裝圖標
    /// <summary>
    /// Distance in local units the label moves each frame; from mStartPos x 500 it passes mShowPos
    /// x 0 after 9 frames (500 − 9×60 = −40), then is snapped to 0.
    /// </summary>
    const float cFadeValue = 60.0f;        // changeCarLabel消失數變量
    /// <summary>
    /// Seconds Update waits after bSellCarFinish is set before restoring the back button and hiding
    /// the loading screen.
    /// </summary>
    const float cSellCarWaitTime = 2.3f;

    /// <summary>
    /// Slide path of mChangeCarLabel: it enters at mStartPos, stops at mShowPos, leaves past
    /// mEndPos, and is then reset to mStartPos.
    /// </summary>
    private Vector3 mStartPos = new Vector3(500.0f, 93.5f, 0.0f);
    private Vector3 mShowPos = new Vector3(0.0f, 93.5f, 0.0f);
    private Vector3 mEndPos = new Vector3(-500.0f, 93.5f, 0.0f);

    public UIAtlas mAtlas;
    public UIButtonMessage mBackBtn;
    private UIButtonMessage mSellBtn;
    private UIButtonMessage mLeftBtn;
    private UIButtonMessage mRightBtn;
    private UIButtonMessage mBtn_Shot;
    private UIButtonMessage[] mTabBtns;
    private UIButtonMessage[] mItemBtns;
    private UIButtonMessage[] mEquipBtns;
    /// <summary>
    /// Offset of the first visible entry, moved in steps of cItemCount; on tab 0 it runs over the
    /// bag capacity, on other tabs over mOrderItemIndexAy.
    /// </summary>
    private sbyte mNowItemIndex;    // 顯示的道具頁數
    /// <summary>
    /// Also cast to eAvatarType to filter items; tabs 1 to 5 pair with equip slots 0 to 4.
    /// </summary>
    private byte mNowTabBtnIndex;  // 當前按到的分類按鈕
    /// <summary>
    /// Item indexes (not IDs) of every item in the bag; AddItemToAy and RemoveItemFromAy replace it
    /// with a resized copy, and it is sorted ascending again before each filter.
    /// </summary>
    public int[] mItemIndexAy;      // 排序道具的indexID
    /// <summary>
    /// Subset of mItemIndexAy for the current tab; SetBagItem reads the shown page from it.
    /// </summary>
    private int[] mOrderItemIndexAy;    // 已排序的道具
    /// <summary>
    /// Item IDs per equip slot, cEquipCount long; 0 marks an empty slot.
    /// </summary>
    public int[] mCarEquip;           // 當前車子身上的裝備
    // 車庫
    private UIButtonMessage mLockBtn;
    private UIButtonMessage mSetRaceBtn;    // 出車按鈕
    /// <summary>
    /// Request flag: the next Update clears it and calls UpdateBagCount, so several sets before
    /// that frame run it once.
    /// </summary>
    public bool bUpdateBagCount = false;
    /// <summary>
    /// Request flag: the next Update clears it, shows the Bag_BuyFinish message, hides the lock
    /// button and re-enables paging right.
    /// </summary>
    public bool bBagUp = false;
    /// <summary>
    /// One dirty flag per car in TPlayerData.Self.mCarList, indexed by GetNowCarIndex; a set flag
    /// makes SendChangeAvatar send that car's avatar data.
    /// </summary>
    public bool[] bCarEquipChageAy;

    // changeCarLabel的變量
    private float mTimer = 0.0f;
    /// <summary>
    /// Current phase of the label slide handled in Update.
    /// </summary>
    private eChangeCarShowState mChangeCarShowState = 0;
    /// <summary>
    /// True while the change-car label is sliding or held on screen; set by Btn_Race.
    /// </summary>
    private bool bChangeCar = false;
    private UILabel mChangeCarLabel;
    public GameObject mBlockObj;

    // 賣車
    private float mSellCarTimer;
    /// <summary>
    /// Starts the cSellCarWaitTime countdown in Update; cleared when the countdown ends.
    /// </summary>
    public bool bSellCarFinish = false;

    /// <summary>
    /// Request flag: the next Update refreshes car info, the race button sprite, the main menu next
    /// button and the equip slots; UpdateEquip also reallocates the per-car change flags.
    /// </summary>
    public bool bChangeData = false;
    /// <summary>
    /// Request flag: the next Update clears it and calls ReBag.
    /// </summary>
    public bool bUpdateBag = false;

    // 換裝特效
    private GameObject mChangeEquipEff;
    /// <summary>
    /// While true, Update counts mChangeEquipTimer up to 1.5 s and then hides mChangeEquipEff.
    /// </summary>
    private bool bChangeEquip = false;
    private float mChangeEquipTimer;

    void Start() { }
    private void Update()
    {
        if (bUpdateBagCount)
        {
            bUpdateBagCount = false;
            UpdateBagCount();
        }

        if (bBagUp)
        {
            bBagUp = false;
            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Message, eSuggestionFunction.Check, TLanguageMgr.GetString(eStrEnum.Bag_BuyFinish));

            mLockBtn.gameObject.SetActive(false);
            mRightBtn.gameObject.SetActive(true);
        }

        if (bChangeData)
        {
            bChangeData = false;
            TCarInfo.Self.mInfo.SetMyInfo();
            SetRaceBtnSprite();
            TMainMenu.Self.mUI.SetNextBtn();
            UpdateEquip();

        }

        if (bUpdateBag)
        {
            bUpdateBag = false;
            ReBag();
        }

        if (bSellCarFinish)
        {
            mSellCarTimer += Time.deltaTime;

            if (mSellCarTimer >= cSellCarWaitTime)
            {
                mSellCarTimer = 0.0f;
                bSellCarFinish = false;
                // Restores the back button that Btn_Sell hid.
                TBag.Self.mUI.mBackBtn.gameObject.SetActive(true);
                TLoading.Self.SetActive(false);
            }
        }

        if (bChangeEquip)
        {
            mChangeEquipTimer += Time.deltaTime;

            if (mChangeEquipTimer >= 1.5f)
            {
                mChangeEquipTimer = 0.0f;
                bChangeEquip = false;
                mChangeEquipEff.SetActive(false);
            }
        }

        // The slide moves a fixed cFadeValue per frame, not scaled by Time.deltaTime, so its speed
        // follows the frame rate; only the 1 s hold uses elapsed time.
        if (bChangeCar)
        {
            if (mChangeCarShowState == eChangeCarShowState.FadeIn)
            {
                mChangeCarLabel.gameObject.transform.localPosition = new Vector3(
                    mChangeCarLabel.gameObject.transform.localPosition.x - cFadeValue,
                    mChangeCarLabel.gameObject.transform.localPosition.y,
                    mChangeCarLabel.gameObject.transform.localPosition.z);

                if (mChangeCarLabel.gameObject.transform.localPosition.x <= mShowPos.x)
                {
                    // Snap to exactly mShowPos because the 60-unit steps overshoot it.
                    mChangeCarShowState = eChangeCarShowState.Show;
                    mChangeCarLabel.gameObject.SetLocalPostion(mShowPos);
                }
            }
            else if (mChangeCarShowState == eChangeCarShowState.Show)
            {
                mTimer += Time.deltaTime;
                if (mTimer >= 1.0f)
                {
                    mTimer = 0.0f;
                    mChangeCarShowState = eChangeCarShowState.FadeOut;
                }
            }
            else if (mChangeCarShowState == eChangeCarShowState.FadeOut)
            {
                mChangeCarLabel.gameObject.transform.localPosition = new Vector3(
                    mChangeCarLabel.gameObject.transform.localPosition.x - cFadeValue,
                    mChangeCarLabel.gameObject.transform.localPosition.y,
                    mChangeCarLabel.gameObject.transform.localPosition.z);

                // From x 0 the label needs 9 steps (−540) to pass −500; it is then parked at
                // mStartPos and hidden with the state back at FadeIn, so the next Btn_Race slide
                // starts from the right again.
                if (mChangeCarLabel.gameObject.transform.localPosition.x <= mEndPos.x)
                {
                    mChangeCarShowState = eChangeCarShowState.FadeIn;
                    mChangeCarLabel.gameObject.SetLocalPostion(mStartPos);
                    mChangeCarLabel.gameObject.SetActive(false);
                    bChangeCar = false;
                }
            }
        }
    }

    // 初始化
    public void Init()
    {

        #region 取得當前道具
        mBlockObj = gameObject.GetChildGameObject("Block");

        // 上方標籤按鈕
        mTabBtns = new UIButtonMessage[cTabBtnCount];
        // Each tab gets MBasicData.ID equal to its position, which OnTabBtnClick reads and
        // ChangeBtnSprite turns into the sprite names btn_c{i}-1 and btn_c{i}-2.
        for (int i = 0; i < cTabBtnCount; i++)
        {
            // UIButtonMessage sends functionName to target on click, so each button here routes by
            // name to a method of this component.
            UIButtonMessage aBtn = gameObject.GetChildGameObject("Bag/Btn_C" + i.ToString()).AddComponent<UIButtonMessage>();
            aBtn.functionName = "OnTabBtnClick";
            aBtn.target = this.gameObject;
            aBtn.trigger = UIButtonMessage.Trigger.OnClick;

            MBasicData aBasicData = aBtn.gameObject.AddComponent<MBasicData>();
            aBasicData.ID = i;
            mTabBtns[i] = aBtn;
        }

        mBackBtn = gameObject.GetChildGameObject("Btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBtnClick";
        mBackBtn.target = this.gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mSellBtn = gameObject.GetChildGameObject("Btn_Sell").AddComponent<UIButtonMessage>();
        mSellBtn.functionName = "OnBtnClick";
        mSellBtn.target = this.gameObject;
        mSellBtn.trigger = UIButtonMessage.Trigger.OnClick;
        // Uses mAtlas, so TBag assigns it before calling Init.
        mSellBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        mLeftBtn = gameObject.GetChildGameObject("Btn_Left").AddComponent<UIButtonMessage>();
        mLeftBtn.functionName = "OnBtnClick";
        mLeftBtn.target = this.gameObject;
        mLeftBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mRightBtn = gameObject.GetChildGameObject("Btn_Right").AddComponent<UIButtonMessage>();
        mRightBtn.functionName = "OnBtnClick";
        mRightBtn.target = this.gameObject;
        mRightBtn.trigger = UIButtonMessage.Trigger.OnClick;

        // The child is named Btn_Look, which is the case OnBtnClick matches; it stays hidden until
        // paging right on tab 0 reaches the bag capacity.
        mLockBtn = gameObject.GetChildGameObject("Lock/Btn_Look").AddComponent<UIButtonMessage>();
        mLockBtn.functionName = "OnBtnClick";
        mLockBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mLockBtn.target = this.gameObject;
        mLockBtn.gameObject.SetActive(false);

        mSetRaceBtn = gameObject.GetChildGameObject("Btn_Race").AddComponent<UIButtonMessage>();
        mSetRaceBtn.functionName = "OnBtnClick";
        mSetRaceBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mSetRaceBtn.target = this.gameObject;

        mBtn_Shot = gameObject.GetChildGameObject("Btn_Shot").AddComponent<UIButtonMessage>();
        mBtn_Shot.functionName = "OnShotBtnClick";
        mBtn_Shot.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_Shot.target = this.gameObject;

        mChangeEquipEff = gameObject.GetChildGameObject("ChangeEquipEff");
        mChangeEquipEff.SetActive(false);
        #endregion

        // 上方道具
        mItemBtns = new UIButtonMessage[cItemCount];
        for (int i = 0; i < cItemCount; i++)
        {
            UIButtonMessage aBtn = gameObject.GetChildGameObject("Bag/Item" + (i + 1).ToString()).AddComponent<UIButtonMessage>();
            aBtn.functionName = "OnItemBtnClick";
            aBtn.target = this.gameObject;
            aBtn.trigger = UIButtonMessage.Trigger.OnClick;

            // Item and equip buttons get an empty MBasicData here; SetBagItem and UpdateEquip fill
            // in ID and Index.
            aBtn.gameObject.AddComponent<MBasicData>();
            mItemBtns[i] = aBtn;
        }

        // 可裝備
        mEquipBtns = new UIButtonMessage[cEquipCount];
        for (int i = 0; i < cEquipCount; i++)
        {
            UIButtonMessage aBtn = gameObject.GetChildGameObject("Equip/Equip" + (i + 1).ToString()).AddComponent<UIButtonMessage>();
            aBtn.functionName = "OnEquipBtnClick";
            aBtn.target = this.gameObject;
            aBtn.trigger = UIButtonMessage.Trigger.OnClick;

            aBtn.gameObject.AddComponent<MBasicData>();
            mEquipBtns[i] = aBtn;
        }

        // 換車提示
        mChangeCarLabel = gameObject.GetChildGameObject("LabelChangeCar").GetComponent<UILabel>();
        // Parked off screen at the slide start and hidden until Btn_Race.
        mChangeCarLabel.gameObject.SetLocalPostion(mStartPos);
        mChangeCarLabel.gameObject.SetActive(false);

        // Starts empty because UpdateItem reads its Length before replacing it.
        mItemIndexAy = new int[0];
        UpdateItem();

        // Must exist before OrderItme, which resizes it.
        mOrderItemIndexAy = new int[0];
        mNowTabBtnIndex = 0;

        // With the index already 0, this just gives tab 0 its selected sprite.
        ChangeBtnSprite(mNowTabBtnIndex);
        // Tab 0 as a type keeps every item; this also draws the first page and sets the arrows.
        OrderItme((eAvatarType)mNowTabBtnIndex);

        // Allocated before UpdateEquip because GetNowCarEquip fills it by ref.
        mCarEquip = new int[cEquipCount];
        UpdateEquip();
    }

    /// <summary>
    /// 更新手上的裝備
    /// </summary>
    public void UpdateEquip()
    {
        // Pulls the current car's equip IDs from the car center, then looks up each slot's item
        // index so a click on the slot can open that item's info.
        TCarAssembler.Self.mCarCenter.GetNowCarEquip(ref mCarEquip);
        MBasicData iTempBasicData;

        // 如果該位置沒有裝備，則圖標顯示預設圖標
        for (int i = 0; i < cEquipCount; i++)
        {
            iTempBasicData = mEquipBtns[i].gameObject.GetComponent<MBasicData>();
            iTempBasicData.ID = mCarEquip[i];
            iTempBasicData.Index = TItemData.Self.SearchItemIndex(mCarEquip[i]);
            if (iTempBasicData.ID != 0)
            {
                UISprite iIcon = mEquipBtns[i].GetChildGameObject("Icon").GetComponent<UISprite>();
                TItemData.Self.ChangeIconAtals(iIcon, iTempBasicData.ID);
                mEquipBtns[i].gameObject.GetChildGameObject("E").gameObject.SetActive(true);
            }
            else
            {
                UISprite iIcon = mEquipBtns[i].GetChildGameObject("Icon").GetComponent<UISprite>();
                TItemData.Self.ChangeIconAtals(iIcon, cEquipIconDefaultName);
                mEquipBtns[i].gameObject.GetChildGameObject("E").gameObject.SetActive(false);
            }
        }

        // Reallocates the per-car change flags, all false.
        ReCarEquipChageAy();
    }

    /// <summary>
    /// 排序道具
    /// </summary>
    public void UpdateItem()
    {
        if (mItemIndexAy.Length < TPlayerData.Self.mBag.mItemIndexAy.Length)
        {
            int iC = TPlayerData.Self.mBag.mItemIndexAy.Length;
            Array.Resize<int>(ref mItemIndexAy, iC);
        }
        // Takes the bag's index list from player data and sorts it ascending so filtering and
        // paging see a stable order.
        mItemIndexAy = TPlayerData.Self.mBag.mItemIndexAy;

        Array.Sort<int>(mItemIndexAy);
    }

    /// <summary>
    /// 道具編碼排序
    /// </summary>
    public void OrderItme()
    {
        // Sorts the full list and redraws the current page from mOrderItemIndexAy as it stands.
        Array.Sort<int>(mItemIndexAy);
        SetBagItem();
    }

    /// <summary>
    /// 道具類型排序
    /// </summary>
    public void OrderItme(eAvatarType iType)
    {
        // eAvatarType.Count is rejected with a log, and nothing is refiltered or redrawn.
        if (iType == eAvatarType.Count)
        {
            Debug.Log("Ordertype: Null");
            return;
        }

        #region 取得類型物品
        // 排序
        Array.Sort<int>(mItemIndexAy);

        // Two passes: the first counts matches so iTempAy can be allocated at the exact size, the
        // second copies them in sorted order; type 0 keeps every item. Example: sorted indexes
        // [3,7,9,12] where only 7 and 12 have type iType give i = 2 and iTempAy = [7,12].
        int i = 0;
        // 篩選類型
        if ((byte)iType == 0)
            i = mItemIndexAy.Length;
        else
        {
            for (int j = 0; j < mItemIndexAy.Length; j++)
                if (TItemData.Self.GetTypeByIndex(mItemIndexAy[j]) == iType)
                    i++;
        }

        int[] iTempAy = new int[i];
        if ((byte)iType == 0)
            Array.Copy(mItemIndexAy, iTempAy, i);
        else
        {
            int j = 0;
            for (int a = 0; a < mItemIndexAy.Length; a++)
                if (TItemData.Self.GetTypeByIndex(mItemIndexAy[a]) == iType)
                {
                    iTempAy[j] = mItemIndexAy[a];
                    j++;
                }
        }
        #endregion

        Array.Resize<int>(ref mOrderItemIndexAy, i);
        mOrderItemIndexAy = iTempAy;

        // Every refilter returns to the first page; the right arrow is shown even when the list
        // fits on one page, and OnTabBtnClick adjusts it afterwards for tabs 1 to 5.
        mNowItemIndex = 0;
        mLeftBtn.gameObject.SetActive(false);
        mRightBtn.gameObject.SetActive(true);
        SetBagItem();
    }

    #region 有關道具的操作與處理

    /// <summary>
    /// 設置道具
    /// </summary>
    private void SetBagItem()
    {
        MBasicData iTempBasicData;
        // Fills the four item buttons from mOrderItemIndexAy starting at mNowItemIndex; positions
        // past the end get ID 0, the default icon and no shine, which OnItemBtnClick treats as
        // empty. Example: with 6 entries and mNowItemIndex 4, buttons 0 and 1 show entries 4 and
        // 5, and buttons 2 and 3 are blank.
        for (int i = 0; i < cItemCount; i++)
        {
            iTempBasicData = mItemBtns[i].gameObject.GetComponent<MBasicData>();
            if (mNowItemIndex + i >= mOrderItemIndexAy.Length)
            {
                iTempBasicData.Index = 0;
                iTempBasicData.ID = 0;
                UISprite iIcon = mItemBtns[i].GetChildGameObject("Icon").GetComponent<UISprite>();
                TItemData.Self.ChangeIconAtals(iIcon, cItemIconDefaultName);

                mItemBtns[i].gameObject.GetChildGameObject("Shine").gameObject.SetActive(false);
            }
            else
            {
                iTempBasicData.Index = mOrderItemIndexAy[mNowItemIndex + i];
                iTempBasicData.ID = TItemData.Self.SearchItemByIndex(iTempBasicData.Index).ID;

                UISprite iIcon = mItemBtns[i].GetChildGameObject("Icon").GetComponent<UISprite>();
                TItemData.Self.ChangeIconAtals(iIcon, TItemData.Self.SearchItemByIndex(mOrderItemIndexAy[mNowItemIndex + i]).ID);

                mItemBtns[i].gameObject.GetChildGameObject("Shine").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 安裝裝備
    /// </summary>
    public void AttachEquip(eAvatarType iEquipType, int iEquipIndex)
    {
        if (iEquipType == eAvatarType.Count)
            return;

        // The slot is the type minus one, so types 1 to 5 map to equip buttons 0 to 4; type 0 is
        // clamped to slot 0.
        int aSlot = ((int)iEquipType - 1);
        if (aSlot < 0) aSlot = 0;

        MBasicData iTempBasicData = mEquipBtns[aSlot].gameObject.GetComponent<MBasicData>();
        // The new part leaves the bag before the old part goes back, so a swap also works in a
        // full bag.
        RemoveItemFromAy(iEquipIndex);
        UnloadEquip(iEquipType);

        // 各別存入背包與裝備
        mCarEquip[aSlot] = TItemData.Self.SearchItemIDByIndex(iEquipIndex);
        iTempBasicData.Index = iEquipIndex;
        iTempBasicData.ID = TItemData.Self.SearchItemByIndex(iEquipIndex).ID;

        // 換圖
        UISprite iIcon = mEquipBtns[aSlot].GetChildGameObject("Icon").GetComponent<UISprite>();
        TItemData.Self.ChangeIconAtals(iIcon, iTempBasicData.ID);
        iIcon.MakePixelPerfect();

        // 該欄位打勾
        mEquipBtns[aSlot].gameObject.GetChildGameObject("E").SetActive(true);

        // 發送資料
        TCarAssembler.Self.mCarCenter.SetItmeIDByType(iEquipType, iTempBasicData.ID);
        // UnloadEquip has already made this type the selected tab, so the list refilters to it.
        OrderItme(iEquipType);

        // Marks the current car dirty so SendChangeAvatar sends it, and starts the 1.5 s equip
        // effect.
        bCarEquipChageAy[TCarAssembler.Self.mCarCenter.GetNowCarIndex()] = true;
        bChangeEquip = true;
        mChangeEquipEff.SetActive(true);
    }

    /// <summary>
    /// 取下裝備
    /// </summary>
    public bool UnloadEquip(eAvatarType iEquipType)
    {
        if (iEquipType == eAvatarType.Count)
            return false;

        // 道具以及裝備欄位問題
        if (mItemIndexAy.Length == TPlayerData.Self.mBag.mMaxCount)
        {
            return false;
        }
        // 無須替換裝備格式，直接切換裝備
        if (iEquipType == eAvatarType.Body)
            return true;

        int aSlot = ((int)iEquipType - 1);
        if (aSlot < 0) aSlot = 0;

        if ((byte)iEquipType != 0)
        {
            // AddItemToAy ignores ID 0, so unloading an empty slot adds nothing to the bag.
            AddItemToAy(mCarEquip[aSlot]);
        }

        mCarEquip[aSlot] = 0;

        // Tells the car center this type's slot is now empty (ID 0).
        TCarAssembler.Self.mCarCenter.SetItmeIDByType(iEquipType, mCarEquip[aSlot]);

        MBasicData iTempBasicData = mEquipBtns[aSlot].gameObject.GetComponent<MBasicData>();
        iTempBasicData.ID = 0;
        iTempBasicData.Index = 0;

        UISprite iIcon = mEquipBtns[aSlot].GetChildGameObject("Icon").GetComponent<UISprite>();
        TItemData.Self.ChangeIconAtals(iIcon, cEquipIconDefaultName);
        iIcon.MakePixelPerfect();

        mEquipBtns[aSlot].gameObject.GetChildGameObject("E").SetActive(false);
        // Switches the selected tab to this type, so the OrderItme below shows the returned part
        // in that tab's list.
        ChangeBtnSprite((byte)iEquipType);

        OrderItme(iEquipType);

        sbyte iIndex = TCarAssembler.Self.mCarCenter.GetNowCarIndex();
        bCarEquipChageAy[iIndex] = true;
        return true;
    }

    /// <summary>
    /// 販賣裝備
    /// </summary>
    public void SellEquip(int iItemIndex)
    {
        // 存檔
        SendChangeAvatar();

        int iItemID = TItemData.Self.SearchItemIDByIndex(iItemIndex);
        eAvatarType iType = TItemData.Self.GetTypeByIndex(iItemIndex);

        TClientSendCommand.Self.Send_BagSellItem(iItemID);
        TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), iType, TCarAssembler.Self.mCarCenter.GetItmeIDByType(iType));
    }

    /// <summary>
    /// 增加道具到陣列
    /// </summary>
    private void AddItemToAy(int iItemID)
    {
        if (iItemID == 0)
            return;

        // Appends the item's index, converted from its ID, at the end; the list stays unsorted
        // until the next OrderItme or UpdateItem.
        int[] aNewAy = new int[mItemIndexAy.Length + 1];
        Array.Copy(mItemIndexAy, aNewAy, mItemIndexAy.Length);
        aNewAy[aNewAy.Length - 1] = TItemData.Self.SearchItemIndex(iItemID);

        mItemIndexAy = null;
        mItemIndexAy = aNewAy;
    }

    /// <summary>
    /// 移除陣列上的道具
    /// </summary>
    private void RemoveItemFromAy(int iItemIndex)
    {
        bool iFind = false;
        // Builds a copy one shorter; after the first match every later entry shifts down by one,
        // so only the first occurrence is dropped. Example: [2,5,5,8] without 5 becomes [2,5,8].
        int[] aNewAy = new int[mItemIndexAy.Length - 1];

        // 是否有兩個一樣的道具
        for (int i = 0; i < mItemIndexAy.Length - 1; i++)
        {
            if (mItemIndexAy[i] == iItemIndex)
            {
                if (!iFind) iFind = true;
            }

            aNewAy[i] = mItemIndexAy[(iFind) ? (i + 1) : (i)];
        }

        mItemIndexAy = null;
        mItemIndexAy = aNewAy;
    }

    /// <summary>
    /// 搜尋背包中的相同項目
    /// </summary>
    public int SearchItemCountInBag(int iItemIndex)
    {
        // Counts copies of one item index across the whole bag, not only the current tab.
        int iC = 0;
        for (int i = 0; i < mItemIndexAy.Length; i++)
        {
            if (mItemIndexAy[i] == iItemIndex)
                iC++;
        }
        return iC;
    }

    /// <summary>
    /// 設定裝備欄位
    /// </summary>
    public void SetEquipAy(eAvatarType iEquipType, int iItemID)
    {
        // Writes the slot array only; icons and the car center are not updated. Expects a type
        // from 1 to cEquipCount, since the slot is the type minus one.
        mCarEquip[(byte)iEquipType - 1] = iItemID;
    }

    #endregion

    #region 接按鈕事件
    /// <summary>
    /// 按鈕事件
    /// </summary>
    private void OnBtnClick(GameObject iObj)
    {
        // Clicks are ignored while a suggestion window is open; otherwise they are dispatched by
        // the clicked object's name.
        if (TSuggestionWindow.Self.GetWindowActice())
            return;

        switch (iObj.name)
        {
            case "Btn_Back":
                {
                    TCarAssembler.Self.mCarCenter.ChangeToRaceCar();

                    TBag.Self.SetActive(false);
                    TMainMenu.Self.mUI.SetState(eMainMenuState.Lobby);
                    TGarage.Self.mGarage.LobbyScreen();
                    TCarInfo.Self.SetActive(false);
                    // Hiding the bag does not clear bCarEquipChageAy, so the changes made while it
                    // was open are still sent here.
                    SendChangeAvatar();

                    // 新手教學
                    if (TNoviceTuitional.Self != null)
                        TNoviceTuitional.Self.mUI.NovicePressBtn();
                }
                break;
            case "Btn_Left":
                {
                    // Tab 0 pages over the whole bag capacity, empty slots included; other tabs
                    // page over mOrderItemIndexAy only.
                    if (mNowTabBtnIndex == 0)
                    {
                        mNowItemIndex -= cItemCount;

                        if (mLockBtn.gameObject.activeSelf)
                        {
                            mLockBtn.gameObject.SetActive(false);
                        }

                        if (mNowItemIndex <= 0)
                        {
                            mNowItemIndex = 0;
                            mLeftBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            mRightBtn.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        mNowItemIndex -= cItemCount;
                        if (mNowItemIndex == 0)
                        {
                            mLeftBtn.gameObject.SetActive(false);
                            // Back on the first page, right stays visible only if entries exist
                            // beyond the first four.
                            if ((mOrderItemIndexAy.Length - mNowItemIndex) > cItemCount)
                            {
                                mRightBtn.gameObject.SetActive(true);
                            }
                            else
                            {
                                mRightBtn.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            mRightBtn.gameObject.SetActive(true);
                        }
                    }
                    SetBagItem();
                }
                break;
            case "Btn_Right":
                {
                    if (mNowTabBtnIndex == 0)
                    {
                        mNowItemIndex += cItemCount;
                        // Paging right on tab 0 stops when the offset equals mMaxCount: that page
                        // shows only empty slots, and the lock button offers more space. Example:
                        // with mMaxCount 20, offsets go 0, 4 … 16, and the next click reaches 20.
                        if (mNowItemIndex == TPlayerData.Self.mBag.mMaxCount)
                        {
                            mLockBtn.gameObject.SetActive(true);
                            mRightBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            mLeftBtn.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        mNowItemIndex += cItemCount;
                        mLeftBtn.gameObject.SetActive(true);
                        // Right hides once the rest fits on this page. Example: 10 entries at
                        // offset 4 leave 6, so right stays; at offset 8 they leave 2, so right
                        // hides.
                        if ((mOrderItemIndexAy.Length - mNowItemIndex) <= cItemCount)
                        {
                            mLeftBtn.gameObject.SetActive(true);
                            mRightBtn.gameObject.SetActive(false);
                        }
                    }
                    SetBagItem();
                }
                break;
            case "Btn_Look":
                {
                    // Buying is offered only below the cMaxBagCount ceiling; at the ceiling, only
                    // the full message opens.
                    if (TPlayerData.Self.mBag.mMaxCount < cMaxBagCount)
                    {
                        TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Message, eSuggestionFunction.BuyBag, eSuggestionFunction.Cancle, TLanguageMgr.GetString(eStrEnum.Bag_Buy));
                    }
                    else
                        TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Message, eSuggestionFunction.Cancle, TLanguageMgr.GetString(eStrEnum.Bag_Full));

                }
                break;
            case "Btn_Race":
                {
                    // The sprite update, label slide and sound run only when SetRaceCarIndex
                    // returns true.
                    if (TCarAssembler.Self.mCarCenter.SetRaceCarIndex())
                    {
                        SetRaceBtnSprite();
                        mChangeCarLabel.gameObject.SetActive(true);
                        bChangeCar = true;
                        MGameSystem.Self.mMusic.AddSE("btn_select01");
                    }

                    // 新手教學
                    if (TNoviceTuitional.Self != null)
                        TNoviceTuitional.Self.mUI.NovicePressBtn();
                }
                break;
            case "Btn_Sell":
                {
                    // 防止車子正在在BackUp所以閃到
                    mBackBtn.gameObject.SetActive(false);

                    // With a single car, only a refusal message opens.
                    if (TPlayerData.Self.mCarList.Count == 1)
                        TSuggestionWindow.Self.mUI.OpenWindows
                        (eWindowType.Message, eSuggestionFunction.SellCarCancle, TLanguageMgr.GetString(eStrEnum.Bag_OnlyOneCar));
                    else
                    {
                        sbyte iIndex = TCarAssembler.Self.mCarCenter.GetNowCarIndex();
                        // Sends the current car's pending avatar data before the sell dialog
                        // opens.
                        if (bCarEquipChageAy[iIndex])
                        {
                            TClientSendCommand.Self.Send_CarSetAvatarData(TPlayerData.Self.mCarList[iIndex]);
                        }

                        TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.SellCar, eSuggestionFunction.SellCar, eSuggestionFunction.Cancle, TLanguageMgr.GetString(eStrEnum.Sug_Check_CarSell));
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 分頁按鈕
    /// </summary>
    private void OnTabBtnClick(GameObject iObj)
    {
        if (TSuggestionWindow.Self.GetWindowActice())
            return;

        int aTabID = iObj.GetComponent<MBasicData>().ID;
        // Clicking the current tab does nothing on its first page, but from a later page it
        // returns to page 0.
        if ((mNowTabBtnIndex == aTabID) && mNowItemIndex == 0)
        {
            return;
        }

        if (mLockBtn.gameObject.activeSelf)
        {
            mLockBtn.gameObject.SetActive(false);
        }

        // ChangeBtnSprite updates mNowTabBtnIndex, which OrderItme then reads as the filter type.
        ChangeBtnSprite((byte)iObj.GetComponent<MBasicData>().ID);
        OrderItme((eAvatarType)mNowTabBtnIndex);

        if (mNowTabBtnIndex != 0)
        {
            if (mOrderItemIndexAy.Length > cItemCount)
            {
                mLeftBtn.gameObject.SetActive(false);
                mRightBtn.gameObject.SetActive(true);
            }
            else
            {
                mLeftBtn.gameObject.SetActive(false);
                mRightBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            // On tab 0 the lock and right-arrow reset is deferred to the next Update through
            // bUpdateBagCount.
            bUpdateBagCount = true;
        }

    }

    /// <summary>
    /// 道具點擊
    /// </summary>
    private void OnItemBtnClick(GameObject iObj)
    {
        MBasicData iName = iObj.GetComponent<MBasicData>();
        // ID 0 marks a blank slot from SetBagItem; a filled one opens the attach or sell dialog
        // keyed by item index and shows that item's info.
        if (iName.ID != 0)
        {
            TSuggestionWindow.Self.mUI.mClickType = eBtnClickType.Item;
            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Bag, iName.Index, eSuggestionFunction.AttachEquip, eSuggestionFunction.SellEquip);
            TCarInfo.Self.mInfo.EquipItemInfo(iName.Index);
        }
    }

    /// <summary>
    /// 裝備欄位
    /// </summary>
    private void OnEquipBtnClick(GameObject iObj)
    {
        if (TSuggestionWindow.Self.GetWindowActice())
            return;

        MBasicData iName = iObj.GetComponent<MBasicData>();
        // A filled slot opens the unload dialog keyed by the slot's item index.
        if (iName.ID != 0)
        {
            TSuggestionWindow.Self.mUI.mClickType = eBtnClickType.Equip;
            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Equip, iObj.GetComponent<MBasicData>().Index,
                eSuggestionFunction.UnloadEquip, eSuggestionFunction.EquipCancle);
            TCarInfo.Self.mInfo.UnEquipIteminfo(iName.Index);
        }
    }

    /// <summary>
    /// 換按鈕圖
    /// </summary>
    private void ChangeBtnSprite(byte iIndex)
    {
        // 原先按鈕恢復亮色
        byte iTempIndex = mNowTabBtnIndex;
        // Reads the old tab before overwriting it: the old tab gets its -2 sprite and, for tabs 1
        // to 5, its equip slot (tab minus one) goes back to box_up; the new tab gets -1 and its
        // slot box_up2. Example: moving from tab 2 to tab 4 resets slot 1 and highlights slot 3.
        UISprite iBackground = mTabBtns[iTempIndex].gameObject.GetChildGameObject("Background").GetComponent<UISprite>();
        iBackground.spriteName = "btn_c" + mNowTabBtnIndex.ToString() + "-2";

        // 亮光的反向處理
        if (iTempIndex > 0)
        {
            UISprite iShine = mEquipBtns[iTempIndex - 1].gameObject.GetChildGameObject("Shine").GetComponent<UISprite>();
            iShine.spriteName = "box_up";
        }

        // 按鈕改為暗色
        mNowTabBtnIndex = iIndex;
        UISprite iBgTemp = mTabBtns[mNowTabBtnIndex].gameObject.GetChildGameObject("Background").GetComponent<UISprite>();
        iBgTemp.spriteName = "btn_c" + mNowTabBtnIndex.ToString() + "-1";

        if (mNowTabBtnIndex > 0)
        {
            UISprite iShine = mEquipBtns[mNowTabBtnIndex - 1].gameObject.GetChildGameObject("Shine").GetComponent<UISprite>();
            iShine.spriteName = "box_up2";
        }
    }

    /// <summary>
    /// 替換選車按鈕圖
    /// </summary>
    public void SetRaceBtnSprite()
    {
        // Leaves the sprite unchanged while the game is in the store state.
        if (MGameSystem.Self.mGameState == eGameState.GS_STORE)
            return;

        // 改圖
        if (TCarAssembler.Self.mCarCenter.ChangeRaceBtn())
        {
            UISprite iBackground = mSetRaceBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>();
            iBackground.spriteName = "btn_Asigned-1";
        }
        else
        {
            UISprite iBackground = mSetRaceBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>();
            iBackground.spriteName = "btn_Asigned-2";
        }
    }

    /// <summary>
    /// 背包擴充後設置面板
    /// </summary>
    public void UpdateBagCount()
    {
        mLockBtn.gameObject.SetActive(false);
        mRightBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 車子更動名單陣列
    /// </summary>
    public void ReCarEquipChageAy()
    {
        // Sized to the current car count with every flag false; TBag.SetActive(true) and
        // UpdateEquip rebuild it, which also clears all pending flags.
        bCarEquipChageAy = null;
        bCarEquipChageAy = new bool[TPlayerData.Self.mCarList.Count];
    }

    /// <summary>
    /// 重新整理背包
    /// </summary>
    public void ReBag()
    {
        // Returns to tab 0, reloads and sorts the bag from player data, refilters, and defers the
        // lock and right-arrow reset to the next Update.
        ChangeBtnSprite(0);
        UpdateItem();
        OrderItme(eAvatarType.BodyGround);
        bUpdateBagCount = true;
    }

    /// <summary>
    /// 設置面板是否為Active
    /// </summary>
    public void BlockActive(bool ibool)
    {
        mBlockObj.SetActive(ibool);
    }

    /// <summary>
    /// pixel化
    /// </summary>
    public void MakePixelPerfect()
    {
        // Resizes all nine slot icons (four item, five equip) to their sprite's native size;
        // TBag.SetActive calls this on every show and hide.
        for (int i = 0; i < cItemCount; i++)
        {
            mItemBtns[i].gameObject.GetChildGameObject("Icon").GetComponent<UISprite>().MakePixelPerfect();
        }

        for (int i = 0; i < cEquipCount; i++)
        {
            mEquipBtns[i].gameObject.GetChildGameObject("Icon").GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    private void SendChangeAvatar()
    {
        // Sends every car marked dirty; the flags are not cleared here, so they stay set until
        // ReCarEquipChageAy rebuilds the array.
        for (byte i = 0; i < TPlayerData.Self.mCarList.Count; i++)
        {
            if (bCarEquipChageAy[i])
            {
                TClientSendCommand.Self.Send_CarSetAvatarData(TPlayerData.Self.mCarList[i]);
            }
        }
    }

    #endregion

    /// <summary>
    /// 截圖按鈕
    /// </summary>
    private void OnShotBtnClick(GameObject iObj)
    {
        // Hides this panel directly rather than through TBag.SetActive, hides the car info, then
        // shows the screenshot view.
        gameObject.SetActive(false);
        TScreenShot.Self.SetActive(true);
        TCarInfo.Self.SetActive(false);
    }

    /// <summary>
    /// 開關背包檢查截圖相關
    /// </summary>
    public void CheckScrenShot()
    {
    }


}
