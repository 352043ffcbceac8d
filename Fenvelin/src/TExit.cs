/*
 * Keeps one exit dialog in the static Self. Init builds it from the UI/Exit prefab under the UI
 * anchor and loads the ExitLA bundle for its atlas. Once MExit.Init has run, the dialog is shown.
 * Free destroys the dialog and clears Self, so the next Init builds a fresh one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TExit
{
    public static TExit Self;
    public MExit mUI;

    public static IEnumerator Init()
    {
        if (Self != null) yield break;
        yield return true;

        Self = new TExit();

        GameObject aObj = GBuild.BuildPrefab("UI/Exit");
        aObj.name = "Exit";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -800);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MExit>();
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("ExitLA", new GLoadBundle.OnLoadBundleFinish(Self.FinishAtlasBundle)));
    }

    void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aObj = Extension.Load(iBundle, "ExitLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = aObj.GetComponent<UIAtlas>();
        Self.mUI.Init();
        // Showing the dialog here means every Init opens it as soon as the atlas is ready.
        Self.SetActive(true);
    }

    public static IEnumerator Free()
    {
        if (Self == null) yield break;
        yield return true;
        GameObject.DestroyObject(Self.mUI.gameObject);
        Self = null;
    }

    public void SetActive(bool iActive)
    {
        mUI.gameObject.SetActive(iActive);
    }
}
