/*
 * Owns the single rank screen. Init does nothing if Self exists; otherwise it builds the RankUI
 * prefab under the UI anchor, attaches MRank and loads the RankLA bundle. The bundle's callback
 * sets the atlas before running MRank.Init, which uses it, and then hides the screen. Free
 * destroys the UI and clears Self so Init can rebuild it.
 */
using UnityEngine;
using System.Collections;

public class TRank 
{
	public 		static 	TRank 	    Self = null;
	public 		MRank 				mUI = null;

	public static	IEnumerator	Init()
	{
		if(Self != null)
		{
			yield break;
		}
		yield return 0;
		Self							= new TRank();

		GameObject aObj					= GBuild.BuildPrefab("UI/RankUI");
		aObj.name						= "RankUI";
		MGameSystem.Self.GetAnchorObj().AddChild(aObj);
		aObj.transform.localPosition	= new Vector3(0, 0, -2);
		aObj.transform.localScale		= Vector3.one;
		Self.mUI						= aObj.AddComponent<MRank>();
		
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("RankLA", Self.FinishAtlasBundle));
	}

	void FinishAtlasBundle(UnityEngine.Object[] iBundle)
	{
		GameObject aObj	= Extension.Load(iBundle, "RankLA", typeof(GameObject)) as GameObject;
		mUI.mAtlas		= aObj.GetComponent<UIAtlas>();
		
		Self.mUI.Init();
		Self.SetActive(false);
	}
	public void SetActive(bool iActive)
	{
		mUI.gameObject.SetActive(iActive);	
	}
	public	static	IEnumerator	Free()
	{
		if(Self == null)
			yield break;
		
		yield return 0;
		
		UnityEngine.Object.DestroyObject(Self.mUI.gameObject);
		Self = null;
	}
}
