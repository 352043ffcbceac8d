/*
 * Singleton holder for the bag UI: Init creates the BagUI prefab under the UI anchor, adds MBag,
 * then loads the BagLA atlas bundle. The bundle's callback assigns the atlas, runs MBag.Init and
 * hides the panel. Free destroys the panel.
 */
using System.Collections;
using UnityEngine;

public class TBag
{
    public static TBag Self;
    public MBag mUI;

    public static IEnumerator Init()
    {
        // A second Init while Self exists does nothing.
        if (Self != null)
            yield break;

        yield return true;
        Self = new TBag();

        // 載入Prefab
        GameObject aBagObj = GBuild.BuildPrefab("UI/BagUI");
        aBagObj.name = "BagUI";
        MGameSystem.Self.GetAnchorObj().AddChild(aBagObj);
        aBagObj.transform.localPosition = new Vector3(0, 0, -25);
        aBagObj.transform.localScale = Vector3.one;
        Self.mUI = aBagObj.AddComponent<MBag>();

        // 下載圖集
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("BagLA", Self.FinishAtlasBundle));
    }

    private void FinishAtlasBundle(Object[] iBundle)
    {
        // 設置圖集
        GameObject aBagAtlas = Extension.Load(iBundle, "BagLA", typeof(GameObject)) as GameObject;
        // The atlas is set before mUI.Init, which applies it to the sell button.
        mUI.mAtlas = aBagAtlas.GetComponent<UIAtlas>();
        Self.mUI.Init();
        Self.SetActive(false);
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        yield return true;
        Object.DestroyObject(Self.mUI.gameObject);
        Self = null;
    }

    public void SetActive(bool iActive)
    {
        // Opening resets the per-car change flags.
        if (iActive)
        {
            mUI.ReCarEquipChageAy();
            mUI.CheckScrenShot();
        }

        mUI.MakePixelPerfect();
        mUI.gameObject.SetActive(iActive);

    }

}
