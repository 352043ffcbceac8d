/*
 * Keeps a single friend screen. Init builds the prefab, attaches MFriend and loads the atlas
 * bundle. The bundle callback assigns the atlas and only then runs MFriend.Init. SetActive
 * refreshes the rows whenever the screen is shown, and Free destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TFriend
{
    public static TFriend Self;
    public MFriend mUI;

    /// <summary>
    /// Does nothing if Self already exists, and it waits one frame before building.
    /// </summary>
    public static IEnumerator Init()
    {
      
        if( Self != null )
        {
            yield break;
        }

        yield return true;

        Self = new TFriend();


        GameObject aObj = GBuild.BuildPrefab("UI/FriendUI");
        aObj.name = "Friend";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);
        aObj.transform.localPosition = new Vector3(0f, 0f, -2f);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MFriend>();

        Self.SetActive(false);

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("FriendLA", Self.FinishAtlasBundle));
    }

    void FinishAtlasBundle(Object[] iBundle)
    {
        // The atlas must be in place before mUI.Init, because Init applies it to the template
        // buttons.
        GameObject aAtlasObj = Extension.Load(iBundle, "FriendLA", typeof(GameObject)) as GameObject;
        mUI.mAtlas = aAtlasObj.GetComponent<UIAtlas>();
        Self.mUI.Init();
        Self.SetActive(false);
    }

    /// <summary>
    /// Showing the screen calls CheckIsDrag and SetFriendShow, so the screen should only be shown
    /// after MFriend.Init has run.
    /// </summary>
    public void SetActive(bool iActive)
    {
        mUI.gameObject.SetActive(iActive);
        if (iActive == true) 
        {
            mUI.CheckIsDrag();
            mUI.SetFriendShow();
        }
    }

    /// <summary>
    /// Waits one frame, then destroys the UI object and clears Self so that Init can build a new
    /// one.
    /// </summary>
    public static IEnumerator Free()
    {

        if (Self == null )
        {
            yield break;
        }

        yield return true;

        Object.DestroyObject(Self.mUI.gameObject);  
        Self = null;
    }
}
