/*
 * Creates and tears down the daily reward panel and its ask dialog through a single static
 * instance. Init builds both prefabs under the UI anchor, adds MDaily and MDailyAsk, and then
 * loads the DailyLA and SuggestionLA bundles one after the other. Each bundle's callback gives its
 * atlas to the matching component and calls that component's Init. Free destroys both objects and
 * clears Self, so Init can build them again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TDaily
{
    public static TDaily Self;

    public MDaily mUI;
    public MDailyAsk mAsk;

    public static IEnumerator Init()
    {
        // Any Init that starts after Self is set returns at once. Self is assigned only after the
        // one-frame wait below.
        if (Self != null) yield break;
        yield return true;
        Self = new TDaily();

        GameObject aObj = GBuild.BuildPrefab("UI/Daily");
        aObj.name = "Daily";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -310);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MDaily>();
        aObj = GBuild.BuildPrefab("UI/DailyAsk");
        aObj.name = "DailyAsk";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -350);
        aObj.transform.localScale = Vector3.one;
        Self.mAsk = aObj.AddComponent<MDailyAsk>();
        // Yielding on each nested coroutine makes SuggestionLA start only after DailyLA's callback
        // has run, and Init finishes only after both.
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("DailyLA", new GLoadBundle.OnLoadBundleFinish(Self.FinishUIBundle)));
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("SuggestionLA", new GLoadBundle.OnLoadBundleFinish(Self.FinishAskBundle)));
    }

    void FinishUIBundle(UnityEngine.Object[] iBundle)
    {
        // Expects the bundle to hold a GameObject named DailyLA that carries the panel's UIAtlas.
        GameObject aObj = Extension.Load(iBundle, "DailyLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = aObj.GetComponent<UIAtlas>();
        mUI.Init();
    }

    void FinishAskBundle(UnityEngine.Object[] iBundle)
    {
        // Same pattern for the dialog: SuggestionLA must hold a GameObject of that name carrying
        // the atlas.
        GameObject aObj = Extension.Load(iBundle, "SuggestionLA", typeof(GameObject)) as GameObject;
        mAsk.mAtlas = aObj.GetComponent<UIAtlas>();
        mAsk.Init();
    }

    public static IEnumerator Free()
    {
        if (Self == null) yield break;
        yield return true;
        // Both the calendar object and the dialog object are destroyed here.
        GameObject.DestroyObject(Self.mUI.gameObject);
        GameObject.DestroyObject(Self.mAsk.gameObject);
        Self = null;
    }
}
