/*
 * Owns the tutorial's prefab instance. Init builds it under the UI root, attaches MNoviceTuitional
 * and hides it, then loads the atlas bundle; the bundle's callback hands the atlas over and calls
 * MNoviceTuitional.Init. Free destroys the instance and fades the screen back in.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Description      : 新手教學攝影機
/// </summary>
public class TNoviceTuitional
{
    /*=========================================================
	// Public Param
	========================================================*/
    public static TNoviceTuitional Self;
    public MNoviceTuitional mUI;
    public GameObject mNoviceObj;
    public TNoviceTuitional()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        yield return true;

        Self = new TNoviceTuitional();

        //建立新手教學攝影機
        GameObject aObj = GBuild.BuildPrefab("UI/NoviceCarama");
        aObj.name = "NoviceCarama";
        MGameSystem.Self.GetUIRootObj().AddChild(aObj);
        aObj.transform.localPosition = new Vector3(0, 0, 0);
        aObj.transform.localScale = Vector3.one;
        Self.mNoviceObj = aObj;
        Self.mUI = aObj.GetChildGameObject("Anchor/NoviceTuitional").AddComponent<MNoviceTuitional>();
        Self.SetActive(false);

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("NoviceTuitionalLA", Self.FinishAtlasBundle));
    }

    private void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aAtlasObj = iBundle.Load("NoviceTuitionalLA", typeof(GameObject)) as GameObject;

        mUI.mAtlas = aAtlasObj.GetComponent<UIAtlas>();
        // mAtlas must be set before Init, because Init applies it to the buttons.
        Self.mUI.Init();
    }

    /// <summary>
    /// 攝影機開關
    /// </summary>
    public void SetActive(bool iActive)
    {
        mUI.gameObject.SetActive(iActive);
    }

    /// <summary>
    /// 釋放新手教學
    /// </summary>
    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;

        yield return true;

        UnityEngine.Object.DestroyObject(Self.mNoviceObj);
        UnityEngine.Object.DestroyObject(Self.mUI.gameObject);
        // Self is cleared so that a later Init builds a fresh instance.
        Self = null;

        TFadeBlack.Self.mUI.StartFadeIn();
    }

    /// <summary>
    /// 設定攝影機位置
    /// </summary>
    public void SetNoviceObjPos(UnityEngine.Vector3 iVector)
    {
        mNoviceObj.SetLocalPostion(iVector);
    }
}
