/*
 * Owns the single screenshot screen. Init does nothing if Self exists; otherwise it builds the
 * prefab, attaches MScreenShot, then loads two atlas bundles one after the other. The button atlas
 * arrives first, and the second bundle's callback sets the screen atlas and only then runs
 * MScreenShot.Init, which needs both, before hiding the screen.
 */
using UnityEngine;
using System.Collections;
using System;


public class TScreenShot 
{

	public 		static 		TScreenShot 	Self 		= null;
	public	 	MScreenShot	mUI 		= null;  

	public static	IEnumerator	Init()
	{
		if(Self != null)
		{
			yield break;	
		}
		yield return 0;
		
		Self							= new TScreenShot();
		GameObject aObj					= GBuild.BuildPrefab("UI/ScreenShotUI");
		aObj.name						= "ScreenShotUI";
		MGameSystem.Self.GetAnchorObj().AddChild(aObj);
		aObj.transform.localPosition	= new Vector3(0, 0, -20);
		aObj.transform.localScale		= Vector3.one;
		Self.mUI						= aObj.AddComponent<MScreenShot>();

		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("ScreenShotLA", Self.FinishBtnAtlasBundle));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("ScreenAtlas", Self.FinishScreenAtlasBundle));
	}
	void FinishBtnAtlasBundle(UnityEngine.Object[] iBundle)
	{
		GameObject aObj	= Extension.Load(iBundle, "ScreenShotLA", typeof(GameObject)) as GameObject;
		mUI.mBtnAtlas	= aObj.GetComponent<UIAtlas>();
	}
	void FinishScreenAtlasBundle(UnityEngine.Object[] iBundle)
	{
		GameObject aObj 	= Extension.Load(iBundle, "ScreenAtlas", typeof(GameObject)) as GameObject;
		mUI.mScreenAtlas	= aObj.GetComponent<UIAtlas>();
		Self.mUI.Init();
		Self.SetActive(false);
	}
	/// <summary>
	/// Showing the screen also refreshes the Next button for the current car count.
	/// </summary>
	public	void SetActive(bool iActive)
	{
		mUI.gameObject.SetActive(iActive);
		if(iActive)
		{
			mUI.SetNextBtnActive();
		}
	}
	
	public	static	IEnumerator	Free()
	{
		yield return 0;
		if(Self == null)
			yield break;
		yield return 0;
		UnityEngine.Object.DestroyObject(Self.mUI.gameObject);
		Self = null;
	}
}
