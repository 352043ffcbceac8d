/*
 * Holds the single main menu. Init builds the menu prefab under the game anchor, attaches
 * MMainMenu, then loads the banner atlas and the main menu atlas one after the other. Free
 * destroys the menu so Init can build it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class TMainMenu
 {
    public static TMainMenu Self = null;
    public MMainMenu mUI;

    public static IEnumerator Init()
    {
        // A second Init while the menu exists does nothing.
        if (Self != null)
        {
            yield break;
        }
        yield return true;
        Self = new TMainMenu();

        #region UI
        GameObject aMainMenuObj = GBuild.BuildPrefab("UI/MainMenuUI");// 建立MainMenu
        aMainMenuObj.name = "MainMenu";
        MGameSystem.Self.GetAnchorObj().AddChild(aMainMenuObj);
        aMainMenuObj.transform.localPosition = new Vector3(0, 0, -20);
        aMainMenuObj.transform.localScale = Vector3.one;

        Self.mUI = aMainMenuObj.AddComponent<MMainMenu>();
        // Both loads are awaited in order, so the second callback runs with the banner atlas
        // already set and can safely start mUI.Init.
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("MainMenuBanner", Self.FinishBannerAtlasBundle));

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("MainMenuLA", Self.FinishMainmenuAtlasBundle));
        #endregion
    }
    void FinishBannerAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aBanner = Extension.Load(iBundle, "MainMenuBanner", typeof(GameObject)) as GameObject;
        mUI.mBannerAltas = aBanner.GetComponent<UIAtlas>();
    }
    void FinishMainmenuAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aMainMenuAtlas = Extension.Load(iBundle, "MainMenuLA", typeof(GameObject)) as GameObject;
        mUI.mMainMenuAltas = aMainMenuAtlas.GetComponent<UIAtlas>();
        Self.mUI.Init();
    }
    public void SetActive(bool iActive)
    {
        Self.mUI.gameObject.SetActive(iActive);
    }
    public GameObject GetMainMenuObj()
    {
        return Self.mUI.gameObject;
    }
    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }
        yield return true;
        // Clearing Self afterwards lets Init pass its guard again.
        GameObject.DestroyObject(Self.mUI.gameObject);
        Self = null;
    }




}
