/*
 * Singleton that builds and tears down the gashapon screens and carries draw results between them.
 * Init creates four prefabs under the main anchor, then loads the banner atlas bundle and the news
 * data bundle in turn. Each bundle's callback runs the Init of the views that need it.
 * ShowOutResult stores a result type and item ids, which MGashapon_Result.SetActive and
 * SetResultIcon later read, so it must run before either. Free destroys all four views and clears
 * Self so that Init can build them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TGashapon
{
    public static TGashapon Self;
    public MGashapon mUI;
    public MGashapon_EX mWaitUI;
    public MGashapon_Result mResultUI;
    public MGashapon_News mRNewsUI;
    public List<NewsData> mNewsDataList;
    
    public byte mPlayType = 0; //播放哪種轉蛋方式 0:轉蛋 1:必抽
    public byte mResultType = 0; //顯示結果類型 1:抽蛋 2:單一結果
    public int[] mItemList; //物件List

    public static IEnumerator Init()
    {
        // Init returns at once while Self is set, leaving the existing views as they are.
        if (Self != null)
        {
            yield break;
        }

        // A non-null yield in a Unity coroutine waits one frame before the build continues.
        yield return true;
        Self = new TGashapon();

        GameObject aObj = GBuild.BuildPrefab("UI/Gashapon");
        aObj.name = "Gashapon";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        // Each view gets its own z: main -100, news -110, waiting -170 and result -180.
        aObj.transform.localPosition = new Vector3(0, 0, -100);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MGashapon>();

        aObj = GBuild.BuildPrefab("UI/Gashapon_EX");
        aObj.name = "Gashapon_EX";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -170);
        aObj.transform.localScale = Vector3.one;
        Self.mWaitUI = aObj.AddComponent<MGashapon_EX>();

        aObj = GBuild.BuildPrefab("UI/Gashapon_Result");
        aObj.name = "Gashapon_Result";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -180);
        aObj.transform.localScale = Vector3.one;
        Self.mResultUI = aObj.AddComponent<MGashapon_Result>();

        aObj = GBuild.BuildPrefab("UI/Gashapon_News");
        aObj.name = "Gashapon_News";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        aObj.transform.localPosition = new Vector3(0, -45, -110); ;
        aObj.transform.localScale = Vector3.one;
        Self.mRNewsUI = aObj.AddComponent<MGashapon_News>();

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("GashaponBannerAtlas", Self.FinishBannerAtlasBundle));
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("GashaponNewsData", Self.FinishNewsDataBundle));
    }
    private void FinishBannerAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aObj = Extension.Load(iBundle, "GashaponBannerAtlas", typeof(GameObject)) as GameObject;
        mUI.mBannerAtlas = aObj.GetComponent<UIAtlas>();

        // The three views are initialised only after mBannerAtlas is set, and only once this
        // bundle has loaded.
        mUI.Init();
        mWaitUI.Init();
        mResultUI.Init();
    }
    private void FinishNewsDataBundle(UnityEngine.Object[] iBundle)
    {
        mNewsDataList = Extension.XmlToData<List<NewsData>>(iBundle, "GashaponNewsData");
        // The news view initialises after mNewsDataList is filled, so its data is in place first.
        mRNewsUI.Init();
    }
    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }

        yield return true;
        GameObject.DestroyObject(Self.mUI.gameObject);
        GameObject.DestroyObject(Self.mWaitUI.gameObject);
        GameObject.DestroyObject(Self.mResultUI.gameObject);
        GameObject.DestroyObject(Self.mRNewsUI.gameObject);
        Self = null;
    }
    
    public void ShowOutResult(int[] _itemList,byte _type)
    {
        mResultType = _type;
        mItemList = _itemList;
        mWaitUI.ShowOutResult();
    }

    public void SetResultIcon()
    {
        mResultUI.SetIconList(mItemList,mResultType);
    }
}
