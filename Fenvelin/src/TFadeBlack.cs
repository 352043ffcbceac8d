/*
 * Owns the single fade overlay. The Init coroutine exits at once if Self already exists. Otherwise
 * it builds the "UI/FadeBlack" prefab, attaches MFadeBlack, parents it under the game anchor at z
 * -600 and calls MFadeBlack.Init. LoadBundle then fetches the "GameTipLA" bundle and gives its
 * UIAtlas to the overlay, so Init must have completed first.
 */
using UnityEngine;
using System;
using System.Collections;

public class TFadeBlack
{
	public static TFadeBlack	Self;
	public	MFadeBlack	mUI;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	public	static	IEnumerator	Init()
	{
		if(Self != null)
			yield break;
		// Yields one step before building the overlay.
		yield return true;
		
		Self = new TFadeBlack();
		
		GameObject mgo = GBuild.BuildPrefab("UI/FadeBlack");
		mgo.name = "FadeBlack";
		Self.mUI = mgo.AddComponent<MFadeBlack>();
		
		MGameSystem.Self.GetAnchorObj().AddChild(mgo);
		mgo.transform.localPosition = new Vector3(0,0,-600);
		mgo.transform.localScale = new Vector3(1,1,1);
		
		Self.mUI.Init();
	}

	public	void	LoadBundle()
	{
		MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("GameTipLA",new GLoadBundle.OnLoadBundleFinish(Self.FinishAtlasBundle)));
	}
	
	private	void	FinishAtlasBundle(UnityEngine.Object[] iBundle)
	{
		// Takes the GameObject named "GameTipLA" from the loaded objects and reads its UIAtlas
		// component.
		GameObject mgo = iBundle.Load("GameTipLA",typeof(GameObject)) as GameObject;
		Self.mUI.mAtlas = mgo.GetComponent<UIAtlas>();
		mUI.SetAtlas();
	}
}
