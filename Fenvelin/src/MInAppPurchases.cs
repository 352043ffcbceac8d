/*
 * Runs a paged in-app purchase shop. Init finds the first, MOL and item pages, wires the buttons
 * to handler methods by name, counts the purchasable items and shows page 1 of the item page.
 * ShowPurchaseItem clones a hidden template into a two-by-two grid of up to four items per page
 * and records the clones so the next call can destroy them first. Clicking a clone sends its
 * stored product id to TPurchaseItemData.PurchaseProduct. mAtlas must be assigned before Init,
 * since Init applies it to titles and buttons; TInAppPurchases does this when its atlas bundle
 * loads.
 */
using System.Collections.Generic;
using UnityEngine;

using Fenvelin.Network;

public class MInAppPurchases : MonoBehaviour {
    /// <summary>
    /// The grid loop visits mMaxLine × mLineCount = 4 slots, matching mPageNum, which also sizes
    /// mRecordPurchaseItemObj.
    /// </summary>
    private const byte mPageNum = 4;    //一頁+幾個內購物品
    private const byte mMaxLine = 2;    //最大行數
    private const float mLineCount = 2; //一行+幾個內購物品
    private const float mStartPosX = -126.9784f;    // 第一個內購物品起始座標x
    private const float mStartPosY = 126.8568f;     // 第一個內購物品起始座標y
    /// <summary>
    /// The slot at row r, column c sits at (mStartPosX + 250c, mStartPosY - 230r); for example, row
    /// 1, column 1 is at about (123.02, -103.14).
    /// </summary>
    private const float mXDistance = 250;   //內購物品偏移距離 x
    private const float mYdistance = 230;   //內購物品偏移距離 y
    public GameObject mFirstPage;   //第一個內購商城主要購買方式 暫定-MOL點數
    public GameObject mMOLPage;     //MOL商城
    public GameObject mItemPage;    //道具商城
    public GameObject mMOLPointTip; //MOL點數提示
    public UIAtlas mAtlas;          
    private GameObject mInsItemObj; //道具產生實體區

    private GameObject mConfirmObj; //Confirm提示區
    private byte mNowPage;          //現在第幾頁
    private byte mTotalPage;        //物品需要幾頁

    private byte mPurchaseItemCount; //總內購物品數量
    /// <summary>
    /// Holds the clones shown on the current page, indexed by slot; CleanPagePurchaseItem destroys
    /// and clears them before a page is redrawn.
    /// </summary>
    private GameObject[] mRecordPurchaseItemObj = new GameObject[mPageNum];

    private UIButtonMessage mBackBtn;   //返回大廳
    private UIButtonMessage mNextPage;  //下一頁
    private UIButtonMessage mPrePage;   //上一頁
    private UIButtonMessage mConfirm;   
    private UILabel mLabelConfirm;      //提示文字
    private UIButtonMessage mBtn_Google;
    private UIButtonMessage mBtn_MOL;
    private UIButtonMessage mBtn_MOL_Point;
    private UIButtonMessage mBtn_MOL_Wallet;
    private UIButtonMessage mBtn_MOLPoint_Next; //確認按鈕
    

    public eMainMenuState mRecordState;
 
    #region 商城狀態

    private eIAPState mState;
    #endregion

    private bool bGoogle = true;
    #region 初始畫

    void Start()
    {

    }
    public void Init()
    {      
        mFirstPage = gameObject.GetChildGameObject("FirstPage");
        mFirstPage.SetActive(false);
        mFirstPage.SetChildSrpiteAtlas( "Title",mAtlas);
        mMOLPage = gameObject.GetChildGameObject("MOLPage");
        mMOLPage.SetActive(false);
        mMOLPage.SetChildSrpiteAtlas("Title", mAtlas);
        mMOLPointTip = mMOLPage.GetChildGameObject("MOL_Point_Tip");
        mMOLPointTip.SetActive(false);
        
        mItemPage = gameObject.GetChildGameObject("ItemPage");
        mItemPage.SetActive(false);
        mItemPage.SetChildSrpiteAtlas("Title", mAtlas);
        mInsItemObj = mItemPage.GetChildGameObject("Item_tmp");
        // The template stays inactive and is only cloned. The UIButtonMessage added next is copied
        // into every clone, so each shown item calls OnBtnClick here.
        mInsItemObj.SetActive(false);
        UIButtonMessage aButtonMessage = mInsItemObj.AddComponent<UIButtonMessage>();
        aButtonMessage.functionName = "OnBtnClick";
        aButtonMessage.target = this.gameObject;
        aButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;

        mConfirmObj = gameObject.GetChildGameObject("Confirm");
        mLabelConfirm = gameObject.GetChildGameObject("Confirm/ConfirmSug/Label_Content").GetComponent<UILabel>();
        //===== 按鈕初始化 =====
        mBackBtn = gameObject.GetChildGameObject("btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBackBtnClick";
        mBackBtn.target = this.gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mPrePage = mItemPage.GetChildGameObject("btn_next_s_L").AddComponent<UIButtonMessage>();
        mPrePage.functionName = "OnBtnClick";
        mPrePage.target = this.gameObject;
        mPrePage.trigger = UIButtonMessage.Trigger.OnClick;
        
        mNextPage = mItemPage.GetChildGameObject("btn_next_s_R").AddComponent<UIButtonMessage>();
        mNextPage.functionName = "OnBtnClick";
        mNextPage.target = this.gameObject;
        mNextPage.trigger = UIButtonMessage.Trigger.OnClick;

        mConfirm = gameObject.GetChildGameObject("Confirm/ConfirmSug/Btn_Confirm").AddComponent<UIButtonMessage>();
        mConfirm.functionName = "OnBtnClick";
        mConfirm.target = this.gameObject;
        mConfirm.trigger = UIButtonMessage.Trigger.OnClick;
        mConfirm.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        mBtn_Google = mFirstPage.GetChildGameObject("Btn_Google").AddComponent<UIButtonMessage>();
        mBtn_Google.functionName = "OnTopBtnClick";
        mBtn_Google.target = this.gameObject;
        mBtn_Google.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_MOL = mFirstPage.GetChildGameObject("Btn_MOL").AddComponent<UIButtonMessage>();
        mBtn_MOL.functionName = "OnTopBtnClick";
        mBtn_MOL.target = this.gameObject;
        mBtn_MOL.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_MOL.gameObject.SetActive(false);
         
        mBtn_MOL_Point = mMOLPage.GetChildGameObject("Btn_MOL_Point").AddComponent<UIButtonMessage>();
        mBtn_MOL_Point.functionName = "OnTopBtnClick";
        mBtn_MOL_Point.target = this.gameObject;
        mBtn_MOL_Point.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_MOL_Wallet = mMOLPage.GetChildGameObject("Btn_MOL_Wallet").AddComponent<UIButtonMessage>();
        mBtn_MOL_Wallet.functionName = "OnTopBtnClick";
        mBtn_MOL_Wallet.target = this.gameObject;
        mBtn_MOL_Wallet.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_MOLPoint_Next = mMOLPointTip.GetChildGameObject("Btn_MOLPoint_Next").AddComponent<UIButtonMessage>();
        mBtn_MOLPoint_Next.functionName = "OnMOL_NextBtnClick";
        mBtn_MOLPoint_Next.target = this.gameObject;
        mBtn_MOLPoint_Next.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_MOLPoint_Next.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        //===== Item Data初始化 =====
        if (TPurchaseItemData.Self != null)
        {
            // Takes the total count from TPurchaseItemData; without that singleton the shop has
            // zero items and zero pages.
            mPurchaseItemCount = TPurchaseItemData.Self.GetTotalItemCount();
        }
        else 
        {
            mPurchaseItemCount = 0;
        }

        // Pages round up: for example, 10 items / 4 = 2.5 gives 3 pages, and 0 items gives 0
        // pages.
        mTotalPage = (byte)Mathf.Ceil(mPurchaseItemCount / (float)mPageNum);

        // Init opens on the item page at page 1; the first and MOL pages are set up but stay
        // hidden.
        SetStateActive(eIAPState.ItemPage);

        mNowPage = 1;

        ShowPurchaseItem(mNowPage);

    }
    #endregion

    void Update()
    {

    }
    #region 顯示內購物品

    public void ShowPurchaseItem(byte iPage)
    {
        mNowPage = iPage;
        GameObject aTempObj;
        byte aRow, aIndex;
        PurchaseItemData aItemData;
        List<PurchaseItemData> aList =new List<PurchaseItemData> ();

        // Old clones go first so items from the previous page do not stay on screen alongside the
        // new ones.
        CleanPagePurchaseItem();

        if (iPage == mTotalPage)
        {
            // The last page holds the remainder: for example, 10 items on page 3 gives 10 - 4 × 2
            // = 2 slots, while other pages fill all four.
            aIndex = (byte)(mPurchaseItemCount - mPageNum * (iPage - 1));
        }
        else
        {
            aIndex = mPageNum;
        }
        if (TPurchaseItemData.Self != null)
        {

            // While bGoogle is false aList stays empty and no items are drawn.
            if (bGoogle)
            {
                aList = TPurchaseItemData.Self.GetOpenItemList();
            }
        
        
            if (aList != null && aList.Count != 0)
            {
                aRow = 0;

                // cx walks rows and cy walks columns, so slots fill left to right, then top to
                // bottom; aRow counts filled slots across both loops, not rows.
                for (int cx = 0; cx < mMaxLine; cx++)
                {

                    for (float cy = 0; cy < mLineCount; cy++)
                    {

                        if (aRow < aIndex)
                        {
                            // The list index is the page offset plus the slot: for example, page
                            // 3, slot 1 reads aList[4 × 2 + 1] = aList[9].
                            aItemData = aList[mPageNum * (iPage - 1) + aRow];
                            // Each clone is parented under the item page, then given unit scale
                            // and a grid position in local space.
                            aTempObj = Instantiate(mInsItemObj, new Vector2(0, 0), Quaternion.identity) as GameObject;
                            mItemPage.AddChild(aTempObj);

                            aTempObj.transform.localScale = new Vector3(1, 1, 1);
                            aTempObj.transform.localPosition = new Vector3(mStartPosX + mXDistance*cy, mStartPosY - mYdistance * cx, -5);
                            aTempObj.SetActive(true);

                            MBasicData aBasic = aTempObj.AddComponent<MBasicData>();
                            aBasic.ProductID = aItemData.ID;

                            aTempObj.GetChildGameObject("btn_box/Label_Count").GetComponent<UILabel>().text = "x" + aItemData.ItemNum;
                            aTempObj.GetChildGameObject("btn_box/Label_Money").GetComponent<UILabel>().text = aItemData.NTD;
                            // Only the names Oil and Coin change the sprite; any other name keeps
                            // the template's sprite.
                            if (aItemData.Name == "Oil")
                            {
                                aTempObj.GetChildGameObject("btn_box/Sprite_IAP_Oil").GetComponent<UISprite>().spriteName = "iap_oil";
                            }
                            else if (aItemData.Name == "Coin")
                            {
                                aTempObj.GetChildGameObject("btn_box/Sprite_IAP_Oil").GetComponent<UISprite>().spriteName = "iap_coin";
                            }

                            if (aItemData.IsNew == 1)
                            {
                                aTempObj.GetChildGameObject("btn_box/Sprite_New").SetActive(true);
                            }
                            else
                            {
                                aTempObj.GetChildGameObject("btn_box/Sprite_New").SetActive(false);
                            }

                            // OnBtnClick matches this shared name to treat a click as a purchase.
                            aTempObj.name = "Btn_PurchaseItem";


                            mRecordPurchaseItemObj[aRow] = aTempObj;
                            aRow++;
                        }

                    }

                }
            }
        }
    }
    void CleanPagePurchaseItem()
    {
        for (int i = 0; i < mRecordPurchaseItemObj.Length; i++)
        {
            // Each slot is cleared after Destroy so a later cleanup does not touch the same clone
            // again.
            GameObject.Destroy(mRecordPurchaseItemObj[i]);
            mRecordPurchaseItemObj[i] = null;
        }
    }
    #endregion

    #region 按鈕區
    void OnBackBtnClick(GameObject iObj)
    {

        // Closing goes through TInAppPurchases, so its SetActive logic hides the shop rather than
        // a direct deactivate.
        TInAppPurchases.Self.SetActive(false);

    }

    void OnBtnClick(GameObject iObj)
    {
        string aObjname = iObj.name;

        switch (aObjname)
        {
            // previous page 
            case "btn_next_s_L":
                // The page buttons keep mNowPage within 1..mTotalPage; with zero pages the next
                // button never advances.
                if (mNowPage > 1)
                {
                    mNowPage--;
                    ShowPurchaseItem(mNowPage);
                }
                break;
            // next page 
            case "btn_next_s_R":
                if (mNowPage < mTotalPage)
                {
                    mNowPage++;
                    ShowPurchaseItem(mNowPage);
                }
                break;
            case "Btn_PurchaseItem":
                // Reads the product id that ShowPurchaseItem stored on the clone through
                // MBasicData.
                TPurchaseItemData.Self.PurchaseProduct(iObj.GetComponent<MBasicData>().ProductID);
                break;
            case "Btn_Confirm":
                SetConfirmObj(false);
                break;
               

            default:
                break;
        }
    }
    /// <summary>
    /// 商城主要選項
    /// </summary>
    /// <param name="iObj"></param>
    void OnTopBtnClick(GameObject iObj)
    {
    }
    #endregion

    void OnMOL_NextBtnClick(GameObject iObj)
    {
        // Only hides the MOL point tip; the page it sits on stays shown.
        mMOLPointTip.SetActive(false);
    }
 
	/// <summary>
	/// Shows or hides the confirm box; clicking its Btn_Confirm hides it again through OnBtnClick.
	/// </summary>
	public void SetConfirmObj(bool ibool)
	{
		mConfirmObj.SetActive (ibool);
	}
    /// <summary>
    /// Sets the confirm box text only; showing it is a separate call to SetConfirmObj.
    /// </summary>
    public void SetConfirmContent(string iStr)
    {
        mLabelConfirm.text = iStr;
    }
    #region 設定商城狀態
    void SetStateActive(eIAPState iState)
    {
        // For each listed state exactly one of the three pages ends up active, and the chosen
        // state is kept in mState.
        mState = iState;

        switch (mState)
        {
            case eIAPState.FirstPage:
                mFirstPage.SetActive(true);
                mMOLPage.SetActive(false);
                mItemPage.SetActive(false);
                break;

            case eIAPState.MOLPage:
                mFirstPage.SetActive(false);
                mMOLPage.SetActive(true);
                mItemPage.SetActive(false);
                break;
	      case eIAPState.ItemPage:
                mFirstPage.SetActive(false);
                mMOLPage.SetActive(false);
                mItemPage.SetActive(true);
                break;

  
        }

    }
    #endregion
}
