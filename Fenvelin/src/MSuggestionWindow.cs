/*
 * Runs one prompt panel that the game reuses for selling and buying items, gashapon plays, bag
 * expansion, car selling, mail claims, friend requests and login questions. Each Open method fills
 * the shared labels, sprites and left/right or center buttons, and records mWindowType,
 * mNowItemIndex or mNowItemID for later steps. Each button's functionName is set from an
 * eSuggestionFunction name, so NGUI sends the click to the private method of that name in this
 * class. A handler either acts at once and hides the panel, or shows the CheckWindow confirmation.
 * Its Yes and No buttons both reach OnBtnClick, which picks the action from mWindowType and the
 * store state. Init must run before any Open method, and each Open method returns early while the
 * panel is already active.
 */
using UnityEngine;
using Fenvelin.Network;
using Fenvelin.Network.Client;
using Define;
using System;
using com.signalr;
using Assets.Scripts.RestKitCore.Models;

/// <summary> 提示視窗腳本。負責提供 玩家 詢問的視窗功能。</summary>
public class MSuggestionWindow : MonoBehaviour
{
    /// <summary> 儲值幣對遊戲幣的比例 </summary>
    const int cCashCoinToGameCoinRatio = 50;
    /// <summary> 購買背包格的花費 </summary>
    const int cBagCost = 4;

    /// <summary> 背景圖的圖集參考 </summary>
    public UIAtlas mAtlas;

    // ==============================================================================================

    /// <summary> 返回按鈕 </summary>
    UIButtonMessage mBackBtn;
    /// <summary> 賣出按鈕 </summary>
    UIButtonMessage mSellBtn;
    /// <summary> Left按鈕 </summary>
    UIButtonMessage mLeftBtn;
    /// <summary> Right按鈕 </summary>
    UIButtonMessage mRightBtn;
    /// <summary> Center按鈕 </summary>
    UIButtonMessage mCenterBtn;

    /// <summary> Icon </summary>
    UISprite mIcon;
    /// <summary> 牌子 販賣用的購買提示牌子 </summary>
    GameObject mSellMessageObj;
    /// <summary> 通用售價底圖 </summary>
    GameObject mCostLabelBGObj;
    /// <summary> 錢的圖片底圖 </summary>
    GameObject mCostSpiritBGObj;

    /// <summary> 二次確認視窗物件 </summary>
    GameObject mCheckWindows;
    /// <summary> 二次確認視窗內的肯定按鈕 </summary>
    UIButtonMessage mYesBtn;
    /// <summary> 二次確認視窗內的否定按鈕 </summary>
    UIButtonMessage mNoBtn;

    /// <summary> 當前參考資料用的ItemID </summary>
    int mNowItemID;
    /// <summary> 當前參考資料用的ItemIndex </summary>
    int mNowItemIndex;
    /// <summary> 現在的視窗類型。表示現在元件上是哪一種顯示要求。 </summary>
    eWindowType mWindowType;

    /// <summary> 確認版字串 總表 key為語系字串 </summary>
    UILabel mCheckText;
    /// <summary> 目前要花錢的物品所擁有的錢文字 </summary>
    UILabel mHaveText;
    /// <summary> 目前要花錢的物品所需的價值文字 </summary>
    UILabel mCostText;
    /// <summary> 目前要花錢的物品數量 </summary>
    UILabel mCountText;

    /// <summary> 通用金錢圖示 </summary>
    UISprite mCoinSprite;
    /// <summary> 提示販賣的物品所需的金錢圖示 </summary>
    UISprite mCoinTypeSprite;
    /// <summary> 下方提示字串 </summary>
    UILabel mSellText;
    /// <summary> 最上方的提示字串 //先預留 之後需要此功能可以改變行為 </summary>
    UILabel mWindlowText;

    /// <summary> 按下按鈕的類型 </summary>
    public eBtnClickType mClickType;

    /// <summary> 按鈕的底圖名字 </summary>
    readonly string[] cBtnSpriteName =
    {
        "btn_put-on", // 穿上
        "btn_remove", // 卸下
        "btn_yn_sell", // 販賣
        "btn_buy", // 購買
        "btn_cancel", // 取消
        "btn_buy", // 購買
        "btn_cancel",  // 取消
        "btn_done",  // 好
        "btn_done",  // 好
        "btn_buy", // 購買
        "Delete", // 刪除
        "btn_done",  // 好
        "btn_cancel", // 取消
        "btn_done",  // 好
        "btn_yn_sell",  // 販賣
        "btn_done",  // 好
        "btn_buy", // 購買
        "btn_done", // 好
        "btn_yes", // 是
        "btn_no", // 否
        "btn_buy", // 購買
        "btn_buy", // 購買
        "btn_visit", // 造訪
        "btn_login", // 登入
        "btn_done", // 好
        "btn_done", // 好
        "btn_done", // 好
        "btn_yes", // 是
        "btn_no", // 否
        "btn_done", // 好
        "btn_cancel", // 取消
        "btn_done", // 好
        "btn_cancel", // 取消
        "btn_done", // 好
        "btn_yes", // 是
        "btn_yes", // 是
        "btn_yes"  // 是
    };


    // ==================================================================================================

    void Start()
    {
    }
    /// <summary> 更新循環 </summary>
    void Update()
    {
    }
    /// <summary>初始化</summary>
    public void Init()
    {

        // 初始化上下物件
        mBackBtn = gameObject.GetChildGameObject("Btn_Back").AddComponent<UIButtonMessage>();
        // The back button starts out routed to EquipCancle; the Open methods repoint it for each
        // window type before showing it.
        mBackBtn.functionName = eSuggestionFunction.EquipCancle.ToString();
        // Every button targets this object, so a click only has an effect if its functionName
        // matches a method declared in this class.
        mBackBtn.target = gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mLeftBtn = gameObject.GetChildGameObject("Btn_Left").AddComponent<UIButtonMessage>();
        mLeftBtn.target = gameObject;
        mLeftBtn.trigger = UIButtonMessage.Trigger.OnClick;
        // mAtlas is passed to each button's Background child here, so it must be assigned in the
        // inspector before Init runs.
        mLeftBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        mRightBtn = gameObject.GetChildGameObject("Btn_Right").AddComponent<UIButtonMessage>();
        mRightBtn.target = gameObject;
        mRightBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mRightBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        mCenterBtn = gameObject.GetChildGameObject("Btn_Center").AddComponent<UIButtonMessage>();
        mCenterBtn.target = gameObject;
        mCenterBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mCenterBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);
        // Hidden by default; only the single-button openers (time-out, bag full, skip tip and the
        // center-button OpenWindows overload) turn it on.
        mCenterBtn.gameObject.SetActive(false);

        // 物品販賣提示物件
        mIcon = gameObject.GetChildGameObject("SellMessage/Icon").GetComponent<UISprite>();

        

        // 二次確認視窗設定
        mCheckWindows = gameObject.GetChildGameObject("CheckWindow");

        // Yes and No both call OnBtnClick, which tells them apart only by iObj.name ("Btn_Yes" or
        // "Btn_No"), so these child names must stay as they are in the prefab.
        mYesBtn = mCheckWindows.GetChildGameObject("Btn_Yes").AddComponent<UIButtonMessage>();
        mYesBtn.functionName = "OnBtnClick";
        mYesBtn.target = gameObject;
        mYesBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mYesBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        mNoBtn = mCheckWindows.GetChildGameObject("Btn_No").AddComponent<UIButtonMessage>();
        mNoBtn.functionName = "OnBtnClick";
        mNoBtn.target = gameObject;
        mNoBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mNoBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        // This must come after both confirmation buttons are assigned, because besides hiding
        // CheckWindow it reads and re-enables their UIButton components.
        CheckWindowsSetActive(false);

        mCheckText = mCheckWindows.GetChildGameObject("Text").GetComponent<UILabel>();


        // 通用販賣提示視窗設定
        mSellMessageObj = gameObject.GetChildGameObject("SellMessage");
        // The item view stays hidden until an opener that shows an item or price turns it on.
        mSellMessageObj.SetActive(false);
        mCostLabelBGObj = gameObject.GetChildGameObject("SellMessage/Label_Cost");
        // The cost label and coin sprite objects are kept separately so each window type can show
        // or hide the price.
        mCostSpiritBGObj = gameObject.GetChildGameObject("SellMessage/Spirit_Coin");


        
        
        // 花費文字訊息初始化
        mCostText = mCheckWindows.GetChildGameObject("CostText").GetComponent<UILabel>();
        // mCostText and mCoinSprite belong to CheckWindow and show the price on the confirmation;
        // the SellMessage objects show it on the main panel.
        mCoinSprite = mCheckWindows.GetChildGameObject("Coin").GetComponent<UISprite>();
        mCostText.text = string.Empty;

        mHaveText = gameObject.GetChildGameObject("SellMessage/HaveText").GetComponent<UILabel>();

        // Same child path as mCostSpiritBGObj, so mCoinTypeSprite and mCostSpiritBGObj reach the
        // same sprite.
        mCoinTypeSprite = gameObject.GetChildGameObject("SellMessage/Spirit_Coin").GetComponent<UISprite>();
        mCountText = gameObject.GetChildGameObject("SellMessage/CountText").GetComponent<UILabel>();
        mCountText.text = string.Empty;

        mSellText = mSellMessageObj.GetChildGameObject("Text").GetComponent<UILabel>();
        // The lower prompt text is hidden until an item or series opener turns it on.
        mSellText.gameObject.SetActive(false);

        // The icon background is set once here through TItemData with a fixed name, not for each
        // item.
        TItemData.Self.ChangeIconAtals(gameObject.GetChildGameObject("SellMessage/IconBG").GetComponent<UISprite>(), "e_blue");
        
        mWindlowText = gameObject.GetChildGameObject("WindlowText").GetComponent<UILabel>();

    }
    /// <summary>
    /// 開啟販賣時的購買視窗
    /// </summary>
    /// <param name="iType">UI 類型</param>
    /// <param name="iItemIndex">物品索引</param>
    /// <param name="iLeftFunction">左按鈕功能</param>
    /// <param name="iRightFunction">右按鈕功能</param>
    public void OpenWindows(eWindowType iType, int iItemIndex, eSuggestionFunction iLeftFunction, eSuggestionFunction iRightFunction)
    {
        // A second open request while the panel is showing is dropped instead of replacing the
        // current content, so callers have to wait until it closes.
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        mCenterBtn.gameObject.SetActive(false);
        mSellMessageObj.SetActive(true);

        mSellText.gameObject.SetActive(true);
        mWindlowText.gameObject.SetActive(false);
        
        mWindowType = iType;
        // Hides the car-selection buttons while the prompt is up; AttachEquip, UnloadEquip,
        // EquipCancle and Cancle decide whether to show them again.
        TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
        // The looked-up item data is only read in the Store case below.
        ItemData lItemData = TItemData.Self.SearchItemByIndex(iItemIndex);

        switch (iType)
        {
            case eWindowType.Bag:
                mBackBtn.gameObject.SetActive(true);
                mBackBtn.functionName = eSuggestionFunction.EquipCancle.ToString();
                // Bag shows the selling price of the item at this index, with the coin sprite.
                mCostLabelBGObj.GetComponent<UILabel>().text = TItemData.Self.GetItemSellingPriceByIndex(iItemIndex).ToString();
                mCostLabelBGObj.SetActive(true);
                mCostSpiritBGObj.GetComponent<UISprite>().spriteName = "coin";
                mCostSpiritBGObj.SetActive(true);
                mSellText.text = TLanguageMgr.GetString(eStrEnum.Sug_ItemMessage);
                break;
            case eWindowType.Equip:
                mBackBtn.gameObject.SetActive(true);
                mBackBtn.functionName = eSuggestionFunction.EquipCancle.ToString();

                mCostLabelBGObj.SetActive(false);
                mCostSpiritBGObj.SetActive(false);
                // Equip shows no price at all, so the confirmation cost text is hidden as well.
                mCostText.gameObject.SetActive(false);
                mSellText.text = TLanguageMgr.GetString(eStrEnum.Sug_ItemMessage);
                break;
            case eWindowType.Store:
                mBackBtn.gameObject.SetActive(false);
                mSellText.text = TLanguageMgr.GetString(eStrEnum.Sug_BuyItem);
                mCostLabelBGObj.SetActive(true);
                mCostLabelBGObj.GetComponent<UILabel>().text = lItemData.Cost.ToString();
                // CostType 1 shows the coin sprite and 2 shows the oil sprite; any other value
                // keeps whichever sprite name was left from the previous use.
                if (lItemData.CostType == 1)
                    mCostSpiritBGObj.GetComponent<UISprite>().spriteName = "coin";
                else if (lItemData.CostType == 2)
                    mCostSpiritBGObj.GetComponent<UISprite>().spriteName = "oil";
                mCostSpiritBGObj.SetActive(true);
                // Copied into the confirmation cost text now, because BuyEquip and ClearEquip only
                // show mCostText and do not set it again.
                mCostText.text = lItemData.Cost.ToString();

                // For this item ID the prompt text changes and the right button is forced to
                // ClearEquip, whatever iRightFunction the caller passed.
                if (lItemData.ID == 60000)
                {
                    mSellText.text = TLanguageMgr.GetString(eStrEnum.Sug_Check_Clear);
                    iRightFunction = eSuggestionFunction.ClearEquip;
                }


                break;
        }

        mNowItemIndex = iItemIndex;
        // In the store's NewCar state the icon comes from the player's mNewCarIconID instead of
        // the item index.
        if (iType == eWindowType.Store && TStore.Self.mUI.GetStoreState() == eStoreState.NewCar) 
        {
            TItemData.Self.ChangeIconAtals(mIcon, TPlayerData.Self.mNewCarIconID);
        }
        else
        {
            TItemData.Self.ChangeIconAtals(mIcon, TItemData.Self.SearchItemIDByIndex(mNowItemIndex));
        }

        // 設定 Left 按鈕
        mLeftBtn.gameObject.SetActive(true);
        mLeftBtn.functionName = iLeftFunction.ToString();
        // The sprite is picked by the enum's integer value, so cBtnSpriteName needs one entry for
        // each eSuggestionFunction value in declaration order; a value past the array's end throws
        // IndexOutOfRangeException.
        mLeftBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[(int)iLeftFunction];

        // 設定 Right 按鈕
        mRightBtn.gameObject.SetActive(true);
        mRightBtn.functionName = iRightFunction.ToString();
        mRightBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[(int)iRightFunction];
        // The count shown is how many of this item index the bag holds.
        mCountText.text = TBag.Self.mUI.SearchItemCountInBag(iItemIndex).ToString();

        // Bag and Store items preview on the car; Equip does not.
        if (iType == eWindowType.Bag || iType == eWindowType.Store)
        {
            eAvatarType lType = TItemData.Self.GetTypeByIndex(mNowItemIndex);
            // eAvatarType.Count is skipped; any other type puts the item on the current car as a
            // preview, which EquipCancle or the Btn_No path undo by applying the car's own item ID
            // for that type again.
            if (lType != eAvatarType.Count)
            {
                // 開啟視窗時，暫時更換車子裝飾
                int lAvatarItemID = TItemData.Self.SearchItemIDByIndex(mNowItemIndex);
                TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), lType, lAvatarItemID);
            }
        }
    }
    /// <summary>
    /// Opens the gashapon question with Cancel and Play buttons; the play type itself is read from
    /// TGashapon.Self.mPlayType.
    /// </summary>
    public void OpenGashaponWindows()
    {
        if (gameObject.activeSelf)
            return;

        // With this window type, Yes in OnBtnClick checks the player's coin or oil before opening
        // TGashapon's wait UI.
        mWindowType = eWindowType.Gashapon;

        gameObject.SetActive(true);

        mSellMessageObj.SetActive(false);

        mBackBtn.gameObject.SetActive(false);
        //中間按鈕取消
        mCenterBtn.gameObject.SetActive(false);
        // The cost text is turned on but not filled, so it shows whatever text it last held.
        mCostText.gameObject.SetActive(true);

        mCoinSprite.gameObject.SetActive(false);

        mCheckWindows.SetActive(false);
        mWindlowText.gameObject.gameObject.SetActive(true);

        // Play types 0 to 3 each pick their own question text; any other value leaves the previous
        // text showing.
        if (TGashapon.Self.mPlayType == 0)
            mWindlowText.text = TLanguageMgr.GetString(eStrEnum.Ask_PlayGashapon1);
        else if (TGashapon.Self.mPlayType == 1)
            mWindlowText.text = TLanguageMgr.GetString(eStrEnum.Ask_PlayGashapon2);
        else if (TGashapon.Self.mPlayType == 2)
            mWindlowText.text = TLanguageMgr.GetString(eStrEnum.Ask_PlayGashapon3);
        else if (TGashapon.Self.mPlayType == 3)
            mWindlowText.text = TLanguageMgr.GetString(eStrEnum.Ask_PlayGashapon4);


        //// 設定 Left 按鈕
        mLeftBtn.gameObject.SetActive(true);
        mLeftBtn.functionName = eSuggestionFunction.Cancle.ToString();
        // Fixed index 6 is "btn_cancel" in cBtnSpriteName.
        mLeftBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[6];

        //// 設定 Right 按鈕
        mRightBtn.gameObject.SetActive(true);
        mRightBtn.functionName = eSuggestionFunction.PlayGashapon.ToString();
        // Fixed index 3 is "btn_buy"; PlayGashapon then opens the confirmation.
        mRightBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[3];
    }

    /// <summary>
    /// Shows a one-button gashapon time-out notice whose center button only closes the panel
    /// through Cancle.
    /// </summary>
    public void OpenGashaponTimeOut()
    {
        if (gameObject.activeSelf)
            return;

        mWindowType = eWindowType.Gashapon;

        gameObject.SetActive(true);

        mSellMessageObj.SetActive(false);

        mBackBtn.gameObject.SetActive(false);
        mRightBtn.gameObject.SetActive(false);
        mLeftBtn.gameObject.SetActive(false);

        mCheckWindows.SetActive(false);
        mWindlowText.gameObject.gameObject.SetActive(true);

        mWindlowText.text = TLanguageMgr.GetString(eStrEnum.GashaponTimeOut);

        //// 設定 Center 按鈕
        mCenterBtn.gameObject.SetActive(true);
        mCenterBtn.functionName = eSuggestionFunction.Cancle.ToString();
        // Fixed index 17 is "btn_done".
        mCenterBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[17];
    }


    public void OpenResignWindows()
    {
        if (gameObject.activeSelf)
            return;
    }

    /// <summary>
    /// Right-button handler for the gashapon question: it opens the confirmation with no cost or
    /// coin shown and hides both back buttons; OnBtnClick shows the store back button again.
    /// </summary>
    void PlayGashapon(GameObject iObj)
    {
        ChangeBtnSE(iObj);
        CheckWindowsSetActive(true);

        mCostText.gameObject.SetActive(false);

        mBackBtn.gameObject.SetActive(false);
        // Restored by the SetBackBtnActive(true) at the end of OnBtnClick.
        TStore.Self.mUI.SetBackBtnActive(false);

        mCoinSprite.gameObject.SetActive(false);
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.Check_PlayGashapon);
    }



    /// <summary>
    /// 開啟打開車行 套組商品的時候
    /// </summary>
    /// <param name="_type">主要貨幣類型</param>
    /// <param name="_id">套組 ItemID</param>
    /// <param name="_cost">套組 花費</param>
    public void OpenSeriesWindows(byte _type, int _id, int _cost)
    {
        // 需求反回到販賣物品視窗
        mWindowType = eWindowType.Store;
        // mWindowType is assigned above this check, so it becomes Store even when the call returns
        // early because the panel is open.
        if (gameObject.activeSelf)
            return;

        TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
       
        gameObject.SetActive(true);

        mCenterBtn.gameObject.SetActive(false);
        mSellMessageObj.SetActive(true);

        mSellText.gameObject.SetActive(true);
        mWindlowText.gameObject.SetActive(false);

        // The series icon comes from the series atlas, with the numeric Icon field converted to
        // the sprite name.
        SeriesData iItemData = TSeriesData.Self.SearchSeriesDataByID(_id);

        mIcon.atlas = TSeriesData.Self.mSeriesAtlas;
        mIcon.spriteName = iItemData.Icon.ToString();

        mSellText.text = TLanguageMgr.GetString(eStrEnum.Sug_BuySeries);

        // _type 1 shows the coin sprite and 2 the oil sprite; other values keep the previous
        // sprite name.
        if (_type == 1)
            mCostSpiritBGObj.GetComponent<UISprite>().spriteName = "coin";
        else if (_type == 2)
            mCostSpiritBGObj.GetComponent<UISprite>().spriteName = "oil";
        mCostSpiritBGObj.SetActive(true);
        mCostLabelBGObj.SetActive(true);
        mCostLabelBGObj.GetComponent<UILabel>().text = _cost.ToString();
        // Stored in the confirmation text now so BuyEquip only has to show it.
        mCostText.text = _cost.ToString();

        mBackBtn.gameObject.SetActive(false);

        // 設定 Left 按鈕
        mLeftBtn.gameObject.SetActive(true);
        mLeftBtn.functionName = eSuggestionFunction.Cancle.ToString();
        mLeftBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[6];

        // 設定 Right 按鈕
        mRightBtn.gameObject.SetActive(true);
        // BuyEquip then opens the confirmation; in the store's Series state it picks the sprite
        // from GetCostType, and OnBtnClick buys the series when mBtnState is Series.
        mRightBtn.functionName = eSuggestionFunction.BuyEquip.ToString();
        mRightBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[3];
    }

    /// <summary>
    /// Shows a one-button bag-full notice; mWindowType is not changed, so it keeps its value from
    /// the previous window.
    /// </summary>
    public void OpenBagOverCountWindows()
    {
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        mSellMessageObj.SetActive(false);

        mBackBtn.gameObject.SetActive(false);
        mRightBtn.gameObject.SetActive(false);
        mLeftBtn.gameObject.SetActive(false);

        mCheckWindows.SetActive(false);
        mWindlowText.gameObject.gameObject.SetActive(true);

        mWindlowText.text = TLanguageMgr.GetString(eStrEnum.OverBagSpace);

        //// 設定 Center 按鈕
        mCenterBtn.gameObject.SetActive(true);
        mCenterBtn.functionName = eSuggestionFunction.Cancle.ToString();
        mCenterBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[17];
    }

    /// <summary>
    /// Shows a one-button skip tip; like the bag-full notice it leaves mWindowType unchanged.
    /// </summary>
    public void OpenSkipTip()
    {
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        mSellMessageObj.SetActive(false);

        mBackBtn.gameObject.SetActive(false);
        mRightBtn.gameObject.SetActive(false);
        mLeftBtn.gameObject.SetActive(false);

        mCheckWindows.SetActive(false);
        mWindlowText.gameObject.gameObject.SetActive(true);

        mWindlowText.text = TLanguageMgr.GetString(eStrEnum.SkipTip);

        //// 設定 Center 按鈕
        mCenterBtn.gameObject.SetActive(true);
        mCenterBtn.functionName = eSuggestionFunction.Cancle.ToString();
        mCenterBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[17];
    }

    /// <summary>
    /// 購買 物品
    /// </summary>
    /// <param name="_id"></param>
    public void OpenRaceShopItemWindowByID(int _id)
    {
        if (gameObject.activeSelf)
            return;

        // 販賣道具
        RaceShopItem tItemData = TRaceShopData.Self.GetRaceShopItemByID(_id);

        // 需求反回到販賣物品視窗
        mWindowType = eWindowType.BuyRaceShopItem;
        gameObject.SetActive(true);

        mCenterBtn.gameObject.SetActive(false);
        mSellMessageObj.SetActive(true);

        mSellText.gameObject.SetActive(true);
        mSellText.text = TLanguageMgr.GetString(eStrEnum.Sug_BuyItem);

        mBackBtn.gameObject.SetActive(false);
        mWindlowText.gameObject.SetActive(false);

        mCostLabelBGObj.SetActive(true);
        mCostLabelBGObj.GetComponent<UILabel>().text = tItemData.Cost.ToString();
        mCostSpiritBGObj.SetActive(true);
        Debug.Log("aItemData.CostType = " + tItemData.CostType.ToString());
        // mCoinTypeSprite is the same sprite as mCostSpiritBGObj, so this sets the price sprite
        // shown on the main panel.
        if (tItemData.CostType == 1)
            mCoinTypeSprite.spriteName = "coin";
        else if (tItemData.CostType == 2)
            mCoinTypeSprite.spriteName = "oil";
        mCostLabelBGObj.GetComponent<UILabel>().text = tItemData.Cost.ToString();

        // The race-shop ID is kept so that RaceShopItemBuy and OnBtnClick can look the item up
        // again.
        mNowItemID = _id;

        // 圖示
        mIcon.atlas = TRaceShopData.Self.mRaceShopItemAtlas;
        mIcon.spriteName = tItemData.ObsPic;
        // MakePixelPerfect resizes the icon to its sprite's native size, since race-shop pictures
        // come from a different atlas from the item icons.
        mIcon.MakePixelPerfect();

        mCenterBtn.gameObject.SetActive(false);
        mLeftBtn.gameObject.SetActive(true);
        mRightBtn.gameObject.SetActive(true);

        // 設定 Left 按鈕
        mLeftBtn.gameObject.SetActive(true);
        mLeftBtn.functionName = eSuggestionFunction.Cancle.ToString();
        mLeftBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[6];

        // 設定 Right 按鈕
        mRightBtn.gameObject.SetActive(true);
        mRightBtn.functionName = eSuggestionFunction.RaceShopItemBuy.ToString();
        // Fixed index 16 is "btn_buy".
        mRightBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[16];
    }

    /// <summary>
    /// 開啟視窗
    /// </summary>
    /// <param name="iType">視窗類型</param>
    /// <param name="iLeftFunction">左按鈕功能</param>
    /// <param name="iRightFunction">右按鈕功能</param>
    /// <param name="iShowStr">主要顯示文字</param>
    public void OpenWindows(eWindowType iType, eSuggestionFunction iLeftFunction, eSuggestionFunction iRightFunction, string iShowStr)
    {
        if (gameObject.activeSelf)
            return;

        // Only these five types show anything; any other type returns with the panel still hidden.
        if (iType == eWindowType.Message || iType == eWindowType.YNBox || iType == eWindowType.AddFriendYNBox || iType == eWindowType.SellCar|| iType == eWindowType.SocialLoginInGame)
        {
            gameObject.SetActive(true);

            mCenterBtn.gameObject.SetActive(false);
            mBackBtn.gameObject.SetActive(true);
            mBackBtn.functionName = eSuggestionFunction.Cancle.ToString();
            mSellMessageObj.SetActive(false);

            mWindlowText.gameObject.SetActive(true);
            // For a friend request, dismissing with the back button goes to AddFriendCancle so
            // TFriend can cancel the request.
            if (iType == eWindowType.AddFriendYNBox)
                mBackBtn.functionName = eSuggestionFunction.AddFriendCancle.ToString();
            else
                mBackBtn.functionName = eSuggestionFunction.Cancle.ToString();


            mWindlowText.text = iShowStr;
            mWindowType = iType;

            // TMainMenu.Self can be null here, so the call is guarded.
            if(TMainMenu.Self != null)
            TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);

            // 設定 Left 按鈕
            mLeftBtn.gameObject.SetActive(true);
            mLeftBtn.functionName = iLeftFunction.ToString();
            mLeftBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[(int)iLeftFunction];

            // 設定 Right 按鈕
            mRightBtn.gameObject.SetActive(true);
            mRightBtn.functionName = iRightFunction.ToString();
            mRightBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>().spriteName = cBtnSpriteName[(int)iRightFunction];
        }
    }
    /// <summary>
    /// 開啟視窗
    /// </summary>
    /// <param name="iType">視窗類型</param>
    /// <param name="iCenterFunction">中間按鈕功能</param>
    /// <param name="iShowStr">主要顯示文字</param>
    public void OpenWindows(eWindowType iType, eSuggestionFunction iCenterFunction, string iShowStr)
    {
        if (gameObject.activeSelf)
            return;

        // This single-button overload accepts only Message, YNBox and AddFriendYNBox; other types
        // return without showing the panel.
        if (iType == eWindowType.Message || iType == eWindowType.YNBox || iType == eWindowType.AddFriendYNBox)
        {
            gameObject.SetActive(true);

            mBackBtn.gameObject.SetActive(true);
            mBackBtn.functionName = eSuggestionFunction.Cancle.ToString();
            mSellMessageObj.SetActive(false);

            mWindlowText.gameObject.SetActive(true);
            mCenterBtn.gameObject.SetActive(true);

            mLeftBtn.gameObject.SetActive(false);
            mRightBtn.gameObject.SetActive(false);
            if (iType == eWindowType.AddFriendYNBox)
                mBackBtn.functionName = eSuggestionFunction.AddFriendCancle.ToString();
            else
                mBackBtn.functionName = eSuggestionFunction.Cancle.ToString();
            mWindlowText.text = iShowStr;
            mWindowType = iType;

            // 設定 Center 按鈕
            mCenterBtn.functionName = iCenterFunction.ToString();
            // This takes the first UISprite under the center button, while the other paths look up
            // the "Background" child by name.
            mCenterBtn.gameObject.GetComponentInChildren<UISprite>().spriteName = cBtnSpriteName[(int)iCenterFunction];

            if (TMainMenu.Self != null)
                TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
        }
    }

    /// <summary>
    /// Equips the previewed item through the bag UI, closes the panel, shows the store back and
    /// car-select buttons again and refreshes the car info.
    /// </summary>
    void AttachEquip(GameObject iObj)
    {
        eAvatarType lType = TItemData.Self.GetTypeByIndex(mNowItemIndex);

        TBag.Self.mUI.AttachEquip(lType, mNowItemIndex);
        gameObject.SetActive(false);
        TStore.Self.mUI.SetBackBtnActive(true);
        TMainMenu.Self.mUI.CarSelectBtnsSetActive(true);

        TCarInfo.Self.mInfo.ShowMyInfo();
    }
    /// <summary>
    /// Unequips the item at mNowItemIndex: the mesh is taken off the shown car, then the bag UI
    /// records the change.
    /// </summary>
    void UnloadEquip(GameObject iObj)
    {
        eAvatarType lType = TItemData.Self.GetTypeByIndex(mNowItemIndex);

        TCarAssembler.Self.mCarAssembler.RemoveAvatarMesh(TCarAssembler.Self.mCarCenter.GetNowCarObj(), lType);
        TBag.Self.mUI.UnloadEquip(lType);
        // The panel is hidden before the bag-full check below, so if TSuggestionWindow.Self.mUI is
        // this component, the follow-up prompt is not dropped by its active check.
        gameObject.SetActive(false);
        TStore.Self.mUI.SetBackBtnActive(true);
        TMainMenu.Self.mUI.CarSelectBtnsSetActive(true);

        TCarInfo.Self.mInfo.ShowMyInfo();

        // When the bag array length equals mMaxCount (for example 20 and 20), the player is
        // offered BuyBag or Cancel.
        if (TBag.Self.mUI.mItemIndexAy.Length == TPlayerData.Self.mBag.mMaxCount)
        {
            TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.Message, eSuggestionFunction.BuyBag, eSuggestionFunction.Cancle, TLanguageMgr.GetString(eStrEnum.Bag_FullBuy));
        }

    }
    /// <summary>
    /// Opens the sell confirmation with the item's selling price and the coin sprite; the sale
    /// itself happens in OnBtnClick's Yes path for the Bag window type.
    /// </summary>
    void SellEquip(GameObject iObj)
    {
        ChangeBtnSE(iObj);
        CheckWindowsSetActive(true);

        mBackBtn.gameObject.SetActive(false);
        TStore.Self.mUI.SetBackBtnActive(true);
        // The car-select buttons come back while the confirmation is still open.
        TMainMenu.Self.mUI.CarSelectBtnsSetActive(true);

        mCoinSprite.spriteName = "coin";
        mCostText.text = TItemData.Self.GetItemSellingPriceByIndex(mNowItemIndex).ToString();
        mCostText.gameObject.SetActive(true);
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.Sug_Check_Sell);

        TCarInfo.Self.mInfo.ShowMyInfo();
    }
    /// <summary>
    /// Opens the buy confirmation; the cost text was already filled by OpenWindows (Store) or
    /// OpenSeriesWindows, so this only shows it and picks the sprite.
    /// </summary>
    void BuyEquip(GameObject iObj)
    {
        ChangeBtnSE(iObj);
        CheckWindowsSetActive(true);
        mCostText.gameObject.SetActive(true);
        mBackBtn.gameObject.SetActive(false);
        TStore.Self.mUI.SetBackBtnActive(true);

        // The sprite comes from the item's CostType; in the store's Series state it is then
        // replaced by the store's GetCostType, where 2 gives oil and anything else gives coin.
        if (TItemData.Self.SearchItemByIndex(mNowItemIndex).CostType == 1)
            mCoinSprite.spriteName = "coin";
        else if (TItemData.Self.SearchItemByIndex(mNowItemIndex).CostType == 2)
            mCoinSprite.spriteName = "oil";

        if (TStore.Self.mUI.GetStoreState() == eStoreState.Series) 
        {

            if (TStore.Self.mUI.GetCostType() == 2)
                mCoinSprite.spriteName = "oil";
            else
                mCoinSprite.spriteName = "coin";
        }

        mCheckText.text = TLanguageMgr.GetString(eStrEnum.Sug_Check_Buy);
    }

    /// <summary>
    /// Opens the confirmation for clearing equipment; Yes then follows OnBtnClick's Store path
    /// according to the store state.
    /// </summary>
    void ClearEquip(GameObject iObj)
    {
        ChangeBtnSE(iObj);
        CheckWindowsSetActive(true);

        mBackBtn.gameObject.SetActive(false);
        TStore.Self.mUI.SetBackBtnActive(true);

        if (TItemData.Self.SearchItemByIndex(mNowItemIndex).CostType == 1)
            mCoinSprite.spriteName = "coin";
        else if (TItemData.Self.SearchItemByIndex(mNowItemIndex).CostType == 2)
            mCoinSprite.spriteName = "oil";
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.Sug_Check_Clear);
    }
    /// <summary>
    /// Undoes the preview by applying the car's own item ID for this avatar type again, then closes
    /// the panel.
    /// </summary>
    void EquipCancle(GameObject iObj)
    {
        eAvatarType lType = TItemData.Self.GetTypeByIndex(mNowItemIndex);
        TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), lType, 
            TCarAssembler.Self.mCarCenter.GetItmeIDByType(lType));

        gameObject.SetActive(false);
        TStore.Self.mUI.SetBackBtnActive(true);
        // Car selection stays hidden in the NewCar and Ticket store states; otherwise it appears
        // only with more than one car, so two cars shows it and one car hides it.
        if (TStore.Self.mUI.GetStoreState() == eStoreState.NewCar || TStore.Self.mUI.GetStoreState() == eStoreState.Ticket)
            TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
        else if (TPlayerData.Self.mCarList.Count > 1)
            TMainMenu.Self.mUI.CarSelectBtnsSetActive(true);
        else
            TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);
        TCarInfo.Self.mInfo.ReCarAbility(mNowItemIndex);
        TCarInfo.Self.mInfo.ShowMyInfo();

        // Resets the store's item/series choice so the next Series confirmation does not act on
        // it.
        TStore.Self.mUI.mBtnState = eBtnState.Nothing;
    }
    /// <summary>
    /// Sets mWindowType to BuyBag so Yes sends Send_BagBuyGrid; the confirmation shows cBagCost
    /// with the oil sprite, though the request carries no amount.
    /// </summary>
    void BuyBag(GameObject iObj)
    {
        ChangeBtnSE(iObj);
        mWindowType = eWindowType.BuyBag;
        CheckWindowsSetActive(true);

        mCoinSprite.spriteName = "oil";
        mCostText.text = cBagCost.ToString();
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.Sug_Check_Buy);
    }

    /// <summary>
    /// Generic close: each manager is null-checked because this handler is reached from screens
    /// where some of them do not exist.
    /// </summary>
    void Cancle(GameObject iObj)
    {
        gameObject.SetActive(false);
        if (TStore.Self != null)
            TStore.Self.mUI.SetBackBtnActive(true);




        if (TCarInfo.Self != null)
            TCarInfo.Self.mInfo.ShowMyInfo();
        if (TBag.Self != null)
            TBag.Self.mUI.mBackBtn.gameObject.SetActive(true);
        // Car selection is turned on first, and the two checks below turn it off again if the
        // store or race shop UI is showing, so their order decides the result.
        if (TMainMenu.Self != null)
            TMainMenu.Self.mUI.CarSelectBtnsSetActive(true);

        if (TStore.Self != null && TStore.Self.mUI.gameObject.activeSelf)
            TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);

        if (TRaceShop.Self != null && TRaceShop.Self.mUI.gameObject.activeSelf)
            TMainMenu.Self.mUI.CarSelectBtnsSetActive(false);

        // bDeleteMail is reset whenever a TRaceShop instance exists, whether or not its UI is
        // showing.
        if (TRaceShop.Self != null)
            TMail.Self.mUI.bDeleteMail = false;
    }
    /// <summary>
    /// Closes the panel and refreshes the store back button and car info, without any other action.
    /// </summary>
    private void Check(GameObject iObj)
    {
        gameObject.SetActive(false);
        if (TStore.Self != null)
            TStore.Self.mUI.SetBackBtnActive(true);
        if (TCarInfo.Self != null)
            TCarInfo.Self.mInfo.ShowMyInfo();
    }

    /// <summary>
    /// Confirms the car name: the garage scroll comes back, the creation flow moves on, and the
    /// novice tutorial is turned on if it exists.
    /// </summary>
    void CarNameOK(GameObject iObj)
    {
        gameObject.SetActive(false);

        TGarage.Self.mGarage.SetScrollActive(true);
        TCreateFlow.Self.mUI.ToCreatCar();

		if(TNoviceTuitional.Self != null)		//車子取名、開始幫忙
			TNoviceTuitional.Self.SetActive(true);
    }
    /// <summary>
    /// Confirms the first car: it fades out, sends novice status 1, then sends Send_CarCreate with
    /// 0 and the two item IDs chosen in the creation flow, and saves the account XML.
    /// </summary>
    void SelectCarOK(GameObject iObj)
    {
        gameObject.SetActive(false);

        if (TStore.Self != null)
            TStore.Self.mUI.SetBackBtnActive(true);
        TFadeBlack.Self.mUI.StartFadeOut();
        TClientSendCommand.Self.Send_NoviceStatus(1);
        int tCarglassID = TCreateFlow.Self.mUI.GetSelectCarGroupItemID();
        int tCarbodygroundID = TCreateFlow.Self.mUI.GetSelectCarBodyGroundItemID();
        TClientSendCommand.Self.Send_CarCreate(0, tCarglassID, tCarbodygroundID);
        TPlayerData.Self.SetPlayerAccountXml();
    }
    // 購買新車
    void BuyNewCar(GameObject iObj)
    {
        // Sets the Yes button's sound before the confirmation opens.
        ChangeBtnSE(iObj);
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.Sug_Check_Buy);
        if (TItemData.Self.SearchItemByIndex(mNowItemIndex).CostType == 1)
            mCoinSprite.spriteName = "coin";
        else if (TItemData.Self.SearchItemByIndex(mNowItemIndex).CostType == 2)
            mCoinSprite.spriteName = "oil";

        // Yes then goes through OnBtnClick's Store path, which calls BuyNewCar in the NewCar store
        // state.
        CheckWindowsSetActive(true);
    }

    /// <summary>同意刪除郵件</summary>
    void MailDelete(GameObject iObj)
    {
        // The mail UI deletes its current mail before the panel closes.
        TMail.Self.mUI.DeleteMail();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Both friend answers only close the panel.
    /// </summary>
    void AddFriendYes(GameObject iObj)
    {
        gameObject.SetActive(false);
    }


    void AddFriendNo(GameObject iObj)
    {
        gameObject.SetActive(false);
    }

    void AddFriendCancle(GameObject iObj)
    {
        // Unlike the Yes/No answers, the back-button route tells TFriend to cancel the pending
        // request.
        TFriend.Self.mUI.AddFriendCancle();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the sell-car confirmation with a price summed from the current car's parts; the sale
    /// is sent from OnBtnClick.
    /// </summary>
    void SellCar(GameObject iObj)
    {
        ChangeBtnSE(iObj);
        CheckWindowsSetActive(true);

        mBackBtn.gameObject.SetActive(false);

        mCoinSprite.spriteName = "coin";
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.Sug_Check_Sell);

        int tSellPrice = 0;
        int tItemIndex = 0;
        // The current car index is used directly as a position in mCarList.
        sbyte tNowCarIndex = TCarAssembler.Self.mCarCenter.GetNowCarIndex();
        CarData tCarData = TPlayerData.Self.mCarList[tNowCarIndex];
        tItemIndex = TItemData.Self.SearchItemIndex(tCarData.WishID);
        // Each part's item ID becomes an index and then a selling price; for example wish 100,
        // roof 50, tail 0, side 0, tire 30 and chassis 500 show 680.
        tSellPrice += TItemData.Self.GetItemSellingPriceByIndex(tItemIndex);

        tItemIndex = TItemData.Self.SearchItemIndex(tCarData.RoofID);
        tSellPrice += TItemData.Self.GetItemSellingPriceByIndex(tItemIndex);

        tItemIndex = TItemData.Self.SearchItemIndex(tCarData.TailID);
        tSellPrice += TItemData.Self.GetItemSellingPriceByIndex(tItemIndex);

        tItemIndex = TItemData.Self.SearchItemIndex(tCarData.SideID);
        tSellPrice += TItemData.Self.GetItemSellingPriceByIndex(tItemIndex);

        tItemIndex = TItemData.Self.SearchItemIndex(tCarData.TireID);
        tSellPrice += TItemData.Self.GetItemSellingPriceByIndex(tItemIndex);

        // 底盤
        int tCarItemID = TCarMeshAvatatData.Self.GetCarItemID(tCarData.BodyGroundID);
        tItemIndex = TItemData.Self.SearchItemIndex(tCarItemID);
        tSellPrice += TItemData.Self.GetItemSellingPriceByIndex(tItemIndex);

        mCostText.gameObject.SetActive(true);
        mCostText.text = tSellPrice.ToString();
    }

    /// <summary>
    /// Closes the sell-car prompt and shows the bag back button again if the bag exists.
    /// </summary>
    void SellCarCancle(GameObject iObj)
    {
        // 取消賣車
        gameObject.SetActive(false);
        if (TBag.Self != null)
            TBag.Self.mUI.mBackBtn.gameObject.SetActive(true);
    }

    /// <summary>郵件領取票券</summary>
    void MailGetTicket(GameObject iObj)
    {
        // Each mail handler hides the panel and then asks the mail UI to send the matching claim.
        gameObject.SetActive(false);
        TMail.Self.mUI.SendGetTicketMail();
    }
    /// <summary>郵件領取金幣</summary>
    void MailGetCoin(GameObject iObj)
    {
        gameObject.SetActive(false);
        TMail.Self.mUI.SendGetCoinMail();
    }
    /// <summary>郵件領取油料</summary>
    void MailGetOil(GameObject iObj)
    {
        gameObject.SetActive(false);
        TMail.Self.mUI.SendGetOilMail();
    }
    /// <summary>郵件領取道具</summary>
    void MailGetItem(GameObject iObj)
    {
        gameObject.SetActive(false);
        TMail.Self.mUI.SendGetItemMail();
    }
    /// <summary>郵件不同意</summary>
    void MailNo(GameObject iObj)
    {
        gameObject.SetActive(false);
    }
    /// <summary>關閉郵件</summary>
    void MailDone(GameObject iObj)
    {
        gameObject.SetActive(false);
    }
    /// <summary>郵件領取挑戰</summary>
    void MailChallenge(GameObject iObj)
    {
        gameObject.SetActive(false);
        TMail.Self.mUI.SendChallengeMail();
    }
    /// <summary>開啟儲值視窗</summary>
    void IAPUIOpen(GameObject iObj)
    {
        // Opens the in-app purchase flow; the store back button is only shown again if the store
        // UI is active.
        gameObject.SetActive(false);
        if (TStore.Self.mUI.gameObject.activeSelf)
            TStore.Self.mUI.SetBackBtnActive(true);

        // This object has just been deactivated, and Unity cannot start a coroutine on an inactive
        // GameObject, so the coroutine runs on MGameSystem.Self.
        MGameSystem.Self.StartCoroutine(TInAppPurchases.Init());
    }

    /// <summary>
    /// Buy Ticket
    /// </summary>
    /// <param name="iObj"></param>
    void BuyTicket(GameObject iObj)
    {
        // Leaves the race shop for the store's ticket page: race-shop data is cleared, the car is
        // shown, and the main menu goes to Shop.
        MGameSystem.Self.StartCoroutine(TPVPList.Self.mUI.RaceShopClearData());
        gameObject.SetActive(false);
        TRaceShop.Self.SetActive(false);
        TCarAssembler.Self.mCarCenter.SetMyCarShow();
        TMainMenu.Self.mUI.SetState(eMainMenuState.Shop);
        TStore.Self.mUI.SetToBuyTicket();
        TGarage.Self.mGarage.CloseGround();
    }

    /// <summary>
    /// Ask Ticket
    /// </summary>
    /// <param name="iObj"></param>
    void AskTicket(GameObject iObj)
    {
        // Leaves the race shop for the friend screen, with the 3D camera and car mode turned off.
        MGameSystem.Self.StartCoroutine(TPVPList.Self.mUI.RaceShopClearData());
        gameObject.SetActive(false);
		TRaceShop.Self.SetActive(false);
        MGameSystem.Self.Set3DCameraActive(false);
        TCarAssembler.Self.mCarCenter.SetMyCarShow();
		TCarAssembler.Self.mCarCenter.SetModeActive(false);
        TGarage.Self.mGarage.LobbyScreen();
        TGarage.Self.mGarage.CloseGround();
        TFriend.Self.SetActive(true);
    }
    void BindSocial(GameObject iObj)
    {
        // Leaves the race shop for the main menu's Setting state.
        MGameSystem.Self.StartCoroutine(TPVPList.Self.mUI.RaceShopClearData());
        gameObject.SetActive(false);
        TRaceShop.Self.SetActive(false);
        TCarAssembler.Self.mCarCenter.SetMyCarShow();
        TMainMenu.Self.mUI.SetState(eMainMenuState.Setting);
        TGarage.Self.mGarage.LobbyScreen();
        TGarage.Self.mGarage.CloseGround();
    }

    /// <summary>
    /// Opens the race-shop purchase confirmation; CostType 2 shows oil and any other value shows
    /// coin.
    /// </summary>
    void RaceShopItemBuy(GameObject iObj)
    {
        RaceShopItem lItemData = TRaceShopData.Self.GetRaceShopItemByID(mNowItemID);

        CheckWindowsSetActive(true);
        mCoinSprite.gameObject.SetActive(true);

        if (lItemData.CostType == 2)
            mCoinSprite.spriteName = "oil";
        else
            mCoinSprite.spriteName = "coin";

        // Two localized strings are joined with a newline into one confirmation text.
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.RaceShop_BuyTip) + "\n" + TLanguageMgr.GetString(eStrEnum.Sug_Check_Buy);

        mCostText.text = lItemData.Cost.ToString();
    }

    /// <summary>
    /// Opens the confirmation with no coin shown; Yes then returns to the title screen for the
    /// SocialLoginInGame window type.
    /// </summary>
    void SocialLoginYes(GameObject iObj)
    {
        TSDebug.info("SocialLoginYes");
        mCheckText.text = TLanguageMgr.GetString(eStrEnum.SureLogin);
        mCoinSprite.gameObject.SetActive(false);
        CheckWindowsSetActive(true);
    }

    void SocialLoginNo(GameObject iObj)
    {
        TSDebug.info("SocialLoginNo");
        gameObject.SetActive(false);
    }
    void ShotSocialBind(GameObject iObj)
    {
        // Calls TFBLogin.Self.FBLink, then closes the panel.
        TFBLogin.Self.FBLink();
        gameObject.SetActive(false);
    }

    void ShotCancle(GameObject iObj)
    {
        gameObject.SetActive(false);
    }


    void KakaoLogoutCheck(GameObject iObj)
    {
        
    }

    void KakaoLogoutCancel(GameObject iObj)
    {
    }
    /// <summary>
    /// 按鈕行為。用程式判定要跑原物件的哪個程式碼片段
    /// </summary>
    /// <param name="iObj">按鈕原始物件</param>
    void OnBtnClick(GameObject iObj)
    {
        // The whole panel is hidden first, so the confirmation and prompt disappear together
        // whichever branch runs.
        gameObject.SetActive(false);

        switch (iObj.name)
        {
            case "Btn_Yes":
                // Disables Yes, so a repeated click cannot act again until the next
                // CheckWindowsSetActive call enables it.
                mYesBtn.gameObject.GetComponent<UIButton>().isEnabled = false;
                if (mWindowType == eWindowType.Bag)
                {
                    // 賣掉裝備 背包中使用
                    TBag.Self.mUI.SellEquip(mNowItemIndex);
                }
                else if (mWindowType == eWindowType.Store)
                {
                    // Store purchases branch on the store state; states other than NewCar, Parts,
                    // Series and Ticket do nothing here.
                    if (TStore.Self.mUI.GetStoreState() == eStoreState.NewCar)
                    {
                        // 購買新車
                        TStore.Self.mUI.BuyNewCar();
                    }
                    else if (TStore.Self.mUI.GetStoreState() == eStoreState.Parts)
                    {
                        TStore.Self.mUI.BuyEquip(mNowItemIndex);
                        TCarInfo.Self.mInfo.ShowMyInfo();

                    }
                    else if(TStore.Self.mUI.GetStoreState() == eStoreState.Series)
                    {
                        // In Series state, mBtnState Item buys the single item and Series buys the
                        // set; either way it is reset to Nothing.
                        if (TStore.Self.mUI.mBtnState == eBtnState.Item)
                        {
                            //購買單品
                            TStore.Self.mUI.BuyEquip(mNowItemIndex);
                        }
                        else if (TStore.Self.mUI.mBtnState == eBtnState.Series)
                        { 
                            //購買套組
                            TStore.Self.mUI.BuySeries();
                        }

                        TStore.Self.mUI.mBtnState = eBtnState.Nothing;
                    }
                    else if(TStore.Self.mUI.GetStoreState() == eStoreState.Ticket)
                    {
                        TStore.Self.mUI.BuyTicket(mNowItemIndex);
                    }
                }
                else if (mWindowType == eWindowType.BuyBag)
                {
                    // The bag purchase is sent with no arguments, so its cost is not set here.
                    TClientSendCommand.Self.Send_BagBuyGrid();
                }
                else if (mWindowType == eWindowType.SellCar)
                {
                    TBag.Self.mUI.mBackBtn.gameObject.SetActive(true);

                    // 將操作中的車子 ID
                    byte tNowCarID = (byte)TCarAssembler.Self.mCarCenter.GetNowCarIndex();
                    // GetCarID turns the list position into the ID passed to Send_CarSell, and the
                    // sold item ID is mapped from the car's BodyGroundID.
                    byte tSellCarID = TPlayerData.Self.GetCarID(tNowCarID);

                    int tBodyItemID = TPlayerData.Self.mCarList[(int)tNowCarID].BodyGroundID;
                    int tCarSellItemID = TCarMeshAvatatData.Self.GetCarItemID(tBodyItemID);
                    
                    TClientSendCommand.Self.Send_CarSell(tSellCarID, tCarSellItemID);

                    // After the request the bag back button stays hidden and car selection is on.
                    TBag.Self.mUI.mBackBtn.gameObject.SetActive(false);
                    TMainMenu.Self.mUI.CarSelectBtnsSetActive(true);
                }
                else if (mWindowType == eWindowType.BuyRaceShopItem)
                {
                    RaceShopItem lItemData = TRaceShopData.Self.GetRaceShopItemByID(mNowItemID);

                    // A race start is sent only if the player can pay the item's cost.
                    if (TPlayerData.Self.CheckCoinAndOil(lItemData.CostType, lItemData.Cost))
                    {

                        TSDebug.info("Click ItemBtn Yes");
                        TSDebug.info("Item ID = "+ lItemData.ID.ToString() );
                        TSDebug.info("Race Mode = "+ TPlayerData.Self.mRaceData.mRaceType.ToString() );
                        TSDebug.info("Social ID = "+ TPlayerData.Self.mRaceData.mRivalUID );

                        // PVE sends the mission Index and item ID; PVP sends the rival UID, item
                        // ID and mission Index; any other race type sends nothing.
                        if (TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVE)
                        {
                            TClientSendCommand.Self.Send_GameStart((int)(TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex).Index), lItemData.ID);
                        }
                        else if (TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVP)
                        {
                            MissionData lMissionData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
                            TClientSendCommand.Self.Send_PvpGameStart(
                                TPlayerData.Self.mRaceData.mRivalUID,
                                lItemData.ID,
                                lMissionData.Index);
                        }
                    }
                    else
                    {
                        // When funds are short, this branch only resets bDeleteMail if the race
                        // shop UI is showing.
                        if (TRaceShop.Self != null && TRaceShop.Self.mUI.gameObject.activeSelf)
                            TMail.Self.mUI.bDeleteMail = false;
                    }
                }
                else if (mWindowType == eWindowType.SocialLoginInGame)
                {
                    // Runs on MGameSystem because this object is already inactive.
                    MGameSystem.Self.StartCoroutine(MGameSystem.Self.MainMenuToTitle());
                }
                else if (mWindowType == eWindowType.Gashapon)
                {
                    // tSend only decides whether TGashapon's wait UI opens; play type 0 needs 200
                    // of cost type 1, type 1 needs 2000 of type 1, type 2 needs 1 of type 2 and
                    // type 3 needs 10 of type 2.
                    bool tSend=false;

                    if (TGashapon.Self.mPlayType == 0 &&
                        TPlayerData.Self.CheckCoinAndOil(1, 200))
                    {
                        tSend = true;

                    }
                    else if (TGashapon.Self.mPlayType == 1 &&
                        TPlayerData.Self.CheckCoinAndOil(1, 2000))
                    {
                        tSend = true;
                    }
                    else if (TGashapon.Self.mPlayType == 2 &&
                        TPlayerData.Self.CheckCoinAndOil(2, 1))
                    {
                        tSend = true;
                    }
                    else if (TGashapon.Self.mPlayType == 3 &&
                        TPlayerData.Self.CheckCoinAndOil(2, 10))
                    {
                        tSend = true;
                    }

                    if (tSend == true)
                        TGashapon.Self.mWaitUI.OpenUI();
                }
                break;
            case "Btn_No":
                // Disables No for the same reason as Yes.
                mNoBtn.gameObject.GetComponent<UIButton>().isEnabled = false;
                // Store and Bag undo the car preview; SellCar restores the bag back button and car
                // selection.
                if (mWindowType == eWindowType.Store)
                {
                    eAvatarType lType = TItemData.Self.GetTypeByIndex(mNowItemIndex);
                    TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), lType,
                        TCarAssembler.Self.mCarCenter.GetItmeIDByType(lType));
                }
                else if (mWindowType == eWindowType.SellCar)
                {
                    if (TBag.Self != null)
                        TBag.Self.mUI.mBackBtn.gameObject.SetActive(true);
                    if (TMainMenu.Self != null)
                        TMainMenu.Self.mUI.CarSelectBtnsSetActive(true);
                }
                else if (mWindowType == eWindowType.Bag)
                {
                    eAvatarType lType = TItemData.Self.GetTypeByIndex(mNowItemIndex);
                    TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), lType,
                        TCarAssembler.Self.mCarCenter.GetItmeIDByType(lType));
                }
                break;
        }

        // Runs after either button.
        if (TRaceShop.Self != null && TRaceShop.Self.mUI.gameObject.activeSelf)
            TMail.Self.mUI.bDeleteMail = false;

        // Re-enables Yes and No for the next confirmation.
        CheckWindowsSetActive(false);
        // Shows the store back button that the confirmation handlers hid, including
        // PlayGashapon's.
        TStore.Self.mUI.SetBackBtnActive(true);
    }
    /// <summary>
    /// 換物件內的按鈕Button聲音元件的音訊
    /// </summary>
    /// <param name="iObj">按鈕物件</param>
    void ChangeBtnSE(GameObject iObj)
    {
        // The sound depends on which prompt button opened the confirmation and is given to the Yes
        // button, so confirming plays a sound that matches the action.
        AudioClip tAudioID = null;

        UIButtonMessage lBtnMessage = iObj.GetComponent<UIButtonMessage>();
        switch (lBtnMessage.functionName)
        {
            case "AttachEquip":
                // Resources.Load reads a clip from a Resources folder on each call; the as-cast
                // yields null if the asset is missing or is not an AudioClip.
                tAudioID = Resources.Load("Audio/SoundEffects/btn_eq01") as AudioClip;
                break;
            case "UnloadEquip":
                tAudioID = Resources.Load("Audio/SoundEffects/btn_remove01") as AudioClip;
                break;
            // Empty case labels stack in C#, so SellEquip, BuyEquip, BuyBag, BuyNewCar and SellCar
            // all share the buy sound below.
            case "SellEquip":
                
            case "BuyEquip":
                
            case "BuyBag":
               
            case "BuyNewCar":
                
            case "SellCar":
				tAudioID = Resources.Load("Audio/SoundEffects/btn_buy01") as AudioClip;
                break;
            default:
				// Every other functionName, for example ClearEquip or PlayGashapon, gets the next
				// sound.
				tAudioID = Resources.Load("Audio/SoundEffects/btn_next01") as AudioClip;
                break;
        }
        // The Yes button needs a UIButtonSound component for this to work.
        mYesBtn.gameObject.GetComponent<UIButtonSound>().audioClip = tAudioID;
    }
    void CheckWindowsSetActive(bool iActive)
    {
        mCheckWindows.SetActive(iActive);

        // Both buttons are re-enabled whether the confirmation is being shown or hidden, which
        // undoes the disabling that OnBtnClick does.
        if (mYesBtn.gameObject.GetComponent<UIButton>().isEnabled == false)
            mYesBtn.gameObject.GetComponent<UIButton>().isEnabled = true;
        if (mNoBtn.gameObject.GetComponent<UIButton>().isEnabled == false)
            mNoBtn.gameObject.GetComponent<UIButton>().isEnabled = true;

    }
}
