/*
 * Builds the shared suggestion window under the UI anchor, then loads its atlas bundle. The
 * callback gives the window its atlas, initializes it and hides it until SetActive(true) is
 * called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TSuggestionWindow {
	static public TSuggestionWindow Self;
	public MSuggestionWindow mUI;
	
	public TSuggestionWindow() 
	{
	}
	
	static public IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		
		yield return true;
		
		Self = new TSuggestionWindow();      
		
        GameObject aObj = GBuild.BuildPrefab("UI/SuggestionWindowUI");
        aObj.name = "SuggestionWindow";
        MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        // The negative z offset places the window at -150 relative to the anchor.
        aObj.transform.localPosition = new Vector3(0,0,-150.0f);
        aObj.transform.localScale = Vector3.one;
        Self.mUI = aObj.AddComponent<MSuggestionWindow>();
		
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("SuggestionLA", Self.FinishAtlasBundle));
	}
	
	void FinishAtlasBundle(Object[] iBundle)
	{
		GameObject aTable = iBundle.Load("SuggestionLA", typeof(GameObject)) as GameObject;
		// The atlas is assigned before the window's Init runs on the next line.
		mUI.mAtlas = aTable.GetComponent<UIAtlas>();
		Self.mUI.Init();
		Self.SetActive(false);
	}
	
	public void SetActive(bool iActive)
	{
		mUI.gameObject.SetActive(iActive);
	}
	
	public bool GetWindowActice()
	{
		// activeSelf reflects only this object's own flag, not whether its parents are active.
		return mUI.gameObject.activeSelf;
	}
}
