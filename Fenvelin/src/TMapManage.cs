/*
 * Builds the 2D map UI once: a ChasePanel prefab and a MapPanel prefab under the game anchor, with
 * MMapManage attached to the map panel and kept in Self.mUI. Init then waits for the RacePauseLA
 * bundle load, whose callback prepares the pause screen, and after that waits for mUI.Init. Free
 * destroys the chase and pause objects that mUI refers to and the map panel itself, then clears
 * Self so Init can build again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Velrarix.Helpers;

public class TMapManage {
    public static TMapManage Self;
    public MMapManage mUI;

    void Start() {
    }

    void Update() {
    }

    public static IEnumerator Init() {
        if (Self != null)
            yield break;
        else
            yield return true;

        Self = new TMapManage();

        GameObject Obj = GBuild.BuildPrefab("UI/ChasePanel");
        Obj.name = "ChasePanel";
        MGameSystem.Self.GetAnchorObj().AddChild(Obj);
        Obj.transform.localPosition = new Vector3(0.0f, 0.0f, -200.0f);
        Obj.transform.localScale = Vector3.one;

        GameObject MapObj = GBuild.BuildPrefab("UI/2DMapPanel");
        MapObj.name = "MapPanel";
        MGameSystem.Self.GetAnchorObj().AddChild(MapObj);
        MapObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        MapObj.transform.localScale = Vector3.one;
        Self.mUI = MapObj.AddComponent<MMapManage>();

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("RacePauseLA", new GLoadBundle.OnLoadBundleFinish(Self.FinishAtlasBundle)));
        yield return MGameSystem.Self.StartCoroutine(Self.mUI.Init());
    }

    /// <summary>
    /// Bundle callback: builds the RacePause prefab hidden under the FX anchor at z -150, takes the
    /// UIAtlas from the bundle's RacePauseLA object and hands the pause object to InitPauseUI. mUI
    /// must already be assigned, which Init does before starting the load.
    /// </summary>
    private void FinishAtlasBundle(Object[] iBundle) {
        GameObject pauseObj = GBuild.BuildPrefab("UI/RacePause");
        pauseObj.name = "RacePause";
        TSpAni3dData.Self.mFXUIAnchor.AddChild(pauseObj);
        pauseObj.transform.localPosition = new Vector3(0.0f, 0.0f, -150f);
        pauseObj.transform.localScale = Vector3.one;
        pauseObj.SetActive(false);

        GameObject aAtlasObj = iBundle.Load("RacePauseLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = aAtlasObj.GetComponent<UIAtlas>();
        Self.mUI.InitPauseUI(pauseObj);
    }

    public static IEnumerator Free() {
        if (Self == null)
            yield break;
        else
            yield return true;

        GameObject.DestroyObject(Self.mUI.mChaseObj);
        GameObject.DestroyObject(Self.mUI.mRacePauseObj);

        GameObject.DestroyObject(Self.mUI.gameObject);
        Self = null;
    }
}
