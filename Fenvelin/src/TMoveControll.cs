/*
 * Owns the single move-control panel. Init builds the prefab under the anchor, attaches
 * MMoveControll and loads the atlas bundle. FinishAtlasBundle then gives the panel its atlas,
 * initializes it and hides it. SetActive re-places the bar from the current speed before showing
 * or hiding, and Free destroys the panel and clears Self.
 */
using Prime31;
using UnityEngine;
using System.Collections;

public class TMoveControll 
{
    public static TMoveControll Self;
    public MMoveControll mUI;

    public static IEnumerator Init()
    {
        if (Self != null)
        {
            yield break;
        }
        yield return true;
        Self = new TMoveControll();
        GameObject aObj = GBuild.BuildPrefab("UI/MoveControll");
        aObj.name = "MoveControllUI";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        aObj.transform.localPosition = new Vector3(0f, 0f, -5f);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MMoveControll>();
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("MoveControllLA", Self.FinishAtlasBundle));
    }

    private void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aActObject = iBundle.Load("MoveControllLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = aActObject.GetComponent<UIAtlas>();
        // Must follow the atlas assignment. The following SetActive calls SetBarPos, which needs
        // the bar that Init finds.
        Self.mUI.Init();
        Self.SetActive(false);
    }

    public void SetActive(bool iActive)
    {
        mUI.SetBarPos();
        mUI.gameObject.SetActive(iActive);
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
