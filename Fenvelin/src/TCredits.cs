/*
 * Builds the credits panel: Init places the Credits prefab under the UI anchor, adds MCredits and
 * loads the CreditLA bundle. Its callback sets the atlas, runs MCredits.Init and leaves the panel
 * hidden until SetActive(true).
 */
using UnityEngine;
using System.Collections;

/// <summary>
///	Credits flow Mechine
/// </summary>
public class TCredits
{
    public static TCredits Self = null;
    public MCredits mUI;
    
    public static IEnumerator Init()
    {
        #region init mMainMenu
        if (Self != null)
            yield break;
        yield return true;
        Self = new TCredits();

        GameObject aObj = GBuild.BuildPrefab("UI/Credits");
        aObj.name = "Credits";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -175);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MCredits>();
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("CreditLA", new GLoadBundle.OnLoadBundleFinish(Self.FinishAtlasBundle)));
        #endregion
    }

    void FinishAtlasBundle(Object[] iBundle)
    {
        GameObject aObj = Extension.Load(iBundle, "CreditLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = aObj.GetComponent<UIAtlas>();

        Self.mUI.Init();
        Self.SetActive(false);
    }

    public void SetActive(bool iActive)
    {
        mUI.gameObject.SetActive(iActive);
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        yield return true;
        // Destroying the panel GameObject removes the MCredits component with it.
        GameObject.DestroyObject(Self.mUI.gameObject);
        Self = null;
    }

}
