/*
 * Builds and frees the single result screen. Init loads the UI prefab under the anchor with its
 * local position set, attaches MRaceBalance and calls its Init, then loads the atlas bundle. The
 * atlas callback assigns the atlas and calls InitSprite, so the buttons are only set up after
 * Init. Free destroys the UI object and clears Self, which lets Init run again.
 */
using UnityEngine;
using System.Collections;

public class TRaceBalance 
{
	public static TRaceBalance Self;
	
	///RaceBalance
	public MRaceBalance mUI;
	
	/// <summary>
	/// Init
	/// </summary>
	public static IEnumerator Init(eRaceState iState)
	{
        // A second Init while a screen exists does nothing.
        if (Self != null)
            yield break;

		yield return true;
		
		Self = new TRaceBalance();
		
		GameObject aObj = GBuild.BuildPrefab("UI/RaceBalanceUI");
		aObj.name = "RaceBalance";
		
		MGameSystem.Self.GetAnchorObj().AddChild( aObj );

        aObj.transform.localPosition = new Vector3(0,0, -20);
        aObj.transform.localScale = Vector3.one;

		Self.mUI = aObj.AddComponent<MRaceBalance>();
		Self.mUI.Init(iState);

        // Waits for the bundle; FinishAtlasBundle runs when it has loaded.
        yield return MGameSystem.Self.StartCoroutine( GLoadBundle.LoadAssetBundle( "RaceBalanceLA" , Self.FinishAtlasBundle) );
	}
	
	///bundle finish;
	private void FinishAtlasBundle( Object[] iBundle )
	{
		// The atlas is a component on the bundle's prefab object.
		GameObject aObject = Extension.Load(iBundle , "RaceBalanceLA" , typeof(GameObject)) as GameObject;
		Self.mUI.mAtlas = aObject.GetComponent<UIAtlas>();

		Self.mUI.InitSprite();
	}

    /// <summary>
    /// Free
    /// </summary>
    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        
        yield return true;

        // Destroying the object also removes MRaceBalance.
        Object.DestroyObject(Self.mUI.gameObject);

        Self = null;
    }

    /// <summary>
    /// Set Active
    /// </summary>
    public void SetActive(bool iActive)
    {
        mUI.gameObject.SetActive(iActive);
    }
}
