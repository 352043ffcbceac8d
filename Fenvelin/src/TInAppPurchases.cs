/*
 * Singleton wrapper that opens the in-app purchase shop and keeps it for reuse. The first Init
 * builds the IAP prefab, attaches MInAppPurchases and loads the IAPLA bundle, whose callback sets
 * the shop's atlas, runs its Init and shows it. Later Init calls only show it again. SetActive
 * redraws page 1 before showing, and Free destroys the view and clears Self.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 複寫了 Init() ，因為此物件會重複開啟關閉
// 找方法檢查該物件是否已存在，存在就直接取出，就不需重引數了。	
public class TInAppPurchases
{
    public static TInAppPurchases Self;
    public MInAppPurchases mUI;
    public static IEnumerator Init()
    {
   
        if (Self != null)
        {
            Self.SetActive(true);
            yield break;
        }
        yield return true;
        Self = new TInAppPurchases();
       
        // 開 UI
        GameObject aObj = GBuild.BuildPrefab("UI/IAP");
        aObj.name = "IAP";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -175);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MInAppPurchases>();
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("IAPLA", Self.FinishAtlasBundle));
    }
      private void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aObj = Extension.Load(iBundle, "IAPLA", typeof(GameObject)) as GameObject;
        Self.mUI.mAtlas = aObj.GetComponent<UIAtlas>();

        Self.mUI.Init();
        Self.SetActive(true);
    }

         
    /// <summary>
    /// 顯示隱藏
    /// </summary>
    /// <param name="iActive">是否顯示</param>
    public void SetActive(bool iActive)
    {
        if (iActive)
        {
            this.mUI.ShowPurchaseItem(1);
        }
        this.mUI.gameObject.SetActive(iActive);
        // Page 1 is redrawn whether showing or hiding, so the shop reopens at its first page.
        this.mUI.ShowPurchaseItem(1);
   
    }

    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }

        yield return true;
        GameObject.DestroyObject(Self.mUI.gameObject);
        Self = null;
    }



       
}
