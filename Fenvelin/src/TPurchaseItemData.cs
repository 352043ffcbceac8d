/*
 * Loads the in-app purchase item list and connects it to Google in-app billing. Init registers the
 * billing event handlers, waits half a second and loads the "PurchaseItemData" bundle; when the
 * list arrives, billing is started with mKey. If billing is supported, every listed product ID is
 * queried, and each returned product gets its price copied into NTD and is marked open.
 * PurchaseProduct buys only after that query has set bStartToBuy. A successful purchase sends its
 * token to the server, shows a confirmation and consumes the product.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#region Google
using Fenvelin.Network;
#endregion

using SMS.MissionData;

public class TPurchaseItemData
{
    #region Static data
    public static TPurchaseItemData Self = null;
    #endregion

    public List<PurchaseItemData> mPurchaseItemDataList;

    #region Google
    /// <summary>
    /// The product list from the last successful inventory query, which PurchaseProduct searches.
    /// </summary>
    private static List<GoogleSkuInfo> mProductList;

    /// <summary>
    /// Must be assigned before the bundle finishes loading, because InitGoogleIAB passes it to
    /// GoogleIAB.init.
    /// </summary>
    public static string mKey;

    /// <summary>
    /// True once billing is supported and again after a successful inventory query; purchases are
    /// refused while it is false.
    /// </summary>
    public static bool bStartToBuy = false;

    /// <summary>
    /// Number of products the last inventory query returned.
    /// </summary>
    public static byte mCount = 0;

    public static string mStr;

    public static string mItem;
    #endregion

    public TPurchaseItemData()
    {
    }

    public static IEnumerator Init()
    {
        if (Self != null) 
        {
            yield break;
        }
        yield return true;
        Self = new TPurchaseItemData();

        #region Google
        AddEventListener();
        // Handlers are registered before billing starts, so the billing-supported event cannot
        // arrive unhandled.
        yield return new WaitForSeconds(0.5f);
        #endregion

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("PurchaseItemData", Self.FinishBundleData));
    }

    private void FinishBundleData(UnityEngine.Object[] iBundle)
    {
        mPurchaseItemDataList = iBundle.XmlToData<List<PurchaseItemData>>("PurchaseItemData");
        // Billing starts only after the list exists, because IABSupport goes on to read every item
        // ID from it.
        InitGoogleIAB();
    }

    public byte GetTotalItemCount()
    {
        // This local count is separate from the static mCount and counts only items marked open.
        byte mCount = 0;
        for (int i = 0; i < mPurchaseItemDataList.Count; ++i)
        {
            if (mPurchaseItemDataList[i].IsOpen == true)
            {
                mCount += 1;
            }
        }
        return mCount;
    }

    public List<PurchaseItemData> GetOpenItemList()
    {
        List<PurchaseItemData> mItemInfo = new List<PurchaseItemData>();
        for (int i = 0; i < mPurchaseItemDataList.Count; ++i)
        {
            if (mPurchaseItemDataList[i].IsOpen == true)
            {
                mItemInfo.Add(mPurchaseItemDataList[i]);
            }
        }
        return mItemInfo;
    }

    public PurchaseItemData GetPurchaseItemInfo(byte iIndex)
    {
        // The index refers to the full list, including items that are not open, not to
        // GetOpenItemList's order.
        return mPurchaseItemDataList[iIndex];
    }

    /// <summary>
    /// Get The Item Info By InAppID;
    /// </summary>
    public PurchaseItemData GetPurchaseItemByID(string iID)
    {
        for (int i = 0; i < mPurchaseItemDataList.Count; ++i)
        {
            if (iID == mPurchaseItemDataList[i].ID)
            {
                return mPurchaseItemDataList[i];
            }
        }
        return null;
    }

    #region Google
    private static void AddEventListener()
    {
        TSDebug.info("AddEventListener");
        GoogleIABManager.billingSupportedEvent += IABSupport;
        GoogleIABManager.billingNotSupportedEvent += IABNotSupport;
        GoogleIABManager.queryInventorySucceededEvent += GetProductSuccess;
        GoogleIABManager.queryInventoryFailedEvent += GetProductFail;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent += PurchaseFail;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSuccess;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFail;
    }

    public static void InitGoogleIAB()
    {
        TSDebug.info("InitGoogleIAB");
        TSDebug.info("IAB Key : " + mKey);
        GoogleIAB.init(mKey);
    }

    private static void IABSupport()
    {
        TSDebug.info("++++++++++++++++++++++++++IABSupport++++++++++++++++++++++++");
        // Querying the inventory needs Self.mPurchaseItemDataList, which FinishBundleData has
        // already filled before billing was started.
        bStartToBuy = true;
        GetAllProductInGoogle();
    }

    private static void IABNotSupport(string iStr)
    {
        TSDebug.info("++++++++++++++++++++++++++IABNotSupport++++++++++++++++++++++++++");
        bStartToBuy = false;
    }


    public static void GetAllProductInGoogle()
    {
        Debug.Log("GetAllProductInGoogle");
        TSDebug.info("GetAllProductInGoogle");
        string[] mProductID = new string[Self.mPurchaseItemDataList.Count];
        for (int i = 0; i < Self.mPurchaseItemDataList.Count; ++i)
        {
            TSDebug.info(Self.mPurchaseItemDataList[i].ID);
            mProductID[i] = Self.mPurchaseItemDataList[i].ID;
        }
        GoogleIAB.queryInventory(mProductID);
    }

    private static void GetProductSuccess(List<GooglePurchase> iPurchases, List<GoogleSkuInfo> iSkus)
    {
        Debug.Log("GetProductSuccess");
        TSDebug.info("GetProductSuccess");
        // Stores the product list and then matches each product ID against the item IDs; items
        // that Google does not return stay as loaded.
        mProductList = iSkus;
        foreach (GoogleSkuInfo mSkus in iSkus)
        {
            Debug.Log("mSkus.productId = " + mSkus.productId + ",mSkus.price = " + mSkus.price);
            TSDebug.info("mSkus.productId = " + mSkus.productId + ",mSkus.price = " + mSkus.price);
            for (int i = 0; i < Self.mPurchaseItemDataList.Count; ++i)
            {
                if (mSkus.productId == Self.mPurchaseItemDataList[i].ID)
                {
                    Self.mPurchaseItemDataList[i].NTD = mSkus.price;
                    Self.mPurchaseItemDataList[i].IsOpen = true;
                }
            }
        }
        bStartToBuy = true;
        mCount = (byte)iSkus.Count;
    }

    private static void GetProductFail(string iError)
    {
        TSDebug.info("GetProductFail Error Message = " + iError);
        Debug.Log("GetProductFail Error Message = " + iError);
    }

    /// <summary>
    /// Purchase Product By Product ID
    /// </summary>
    public void PurchaseProduct(string iProductID)
    {
        TSDebug.info("PurchaseProduct = " + iProductID + "StartToBuy = " + bStartToBuy.ToString());
        if (bStartToBuy == true)
        {
            // Searches the products from the last query; an ID that is not among them starts no
            // purchase.
            foreach (GoogleSkuInfo mSkus in mProductList)
            {
                TSDebug.info("product = " + mSkus.productId.ToString() + " :: GameProductID = " + iProductID.ToString());
                if (mSkus.productId == iProductID)
                {
                    TSDebug.info("GoogleIAB Check Finish");
                    // Any earlier purchase of the ID is consumed before the new purchase is
                    // started.
                    GoogleIAB.consumeProduct(iProductID);
                    GoogleIAB.purchaseProduct(iProductID);
                }
            }
        }
        else
        {
            TSDebug.info("bStartToBuy = " + bStartToBuy);
        }
    }

    static void PurchaseSuccess(GooglePurchase iPurchase)
    {
        TLoading.Self.SetActive(false);
        // Sends one purchase record to the server for each item whose ID matches, using the price
        // stored in NTD.
        for (int i = 0; i < Self.mPurchaseItemDataList.Count; ++i)
        {
            if (iPurchase.productId == Self.mPurchaseItemDataList[i].ID)
            {
                Debug.Log(iPurchase.ToString());
                Debug.Log("Get 10 Oil!");

                TClientSendCommand.Self.Send_Purchase(0, iPurchase.purchaseToken,
                iPurchase.productId, Self.mPurchaseItemDataList[i].NTD, iPurchase.purchaseTime.ToString());
            }
        }
        TInAppPurchases.Self.mUI.SetConfirmContent(TLanguageMgr.GetString(eStrEnum.IAP_Buy_Success));
        TInAppPurchases.Self.mUI.SetConfirmObj(true);
        // Consuming after the server call lets the same product be bought again.
        GoogleIAB.consumeProduct(iPurchase.productId);
    }

    static void PurchaseFail(string iError)
    {
        TLoading.Self.SetActive(false);
        TInAppPurchases.Self.mUI.SetConfirmContent(TLanguageMgr.GetString(eStrEnum.IAP_Buy_Fail));
        TInAppPurchases.Self.mUI.SetConfirmObj(true);
    }

    public static void ConsumePurchaseSuccess(GooglePurchase iPurchase)
    {
    }

    public static void ConsumePurchaseFail(string iError)
    {
    }
    #endregion
}
