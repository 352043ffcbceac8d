/*
 * Holds one shared store UI: Init builds the StoreUI prefab under the game system's anchor,
 * attaches MStore, then waits for the StoreLA bundle, whose callback sets the atlas, initializes
 * the UI and hides it. Free destroys that object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TStore 
{
    public static TStore Self = null;
    public MStore mUI = null;

    public TStore()
    {
    }
    public static IEnumerator Init()
    {
        // Returns early when already built, so repeated Init calls build nothing.
        if (Self != null)
            yield break;
        yield return true;

        Self = new TStore();
        GameObject aObj = GBuild.BuildPrefab("UI/StoreUI");
        aObj.name = "Store";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
		aObj.transform.localPosition = new Vector3(0, 0, -5);
		aObj.transform.localScale = Vector3.one;

        Self.mUI = aObj.AddComponent<MStore>();

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("StoreLA", Self.FinishAtlasBundle));
    }  
    void FinishAtlasBundle(UnityEngine.Object[] iBundle)
    {
        GameObject aAtlasObj = iBundle.Load("StoreLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = aAtlasObj.GetComponent<UIAtlas>();
        Self.mUI.Init();
        // The store starts hidden until SetActive(true).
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
        GameObject.DestroyObject(Self.mUI.gameObject);
        // Clearing Self lets a later Init rebuild the store.
        Self = null;
    }
}
