/*
 * Creates one shared touch-to-start screen under the UI anchor, attaches and initializes its
 * MTouchToStart component, and leaves it hidden until SetActive(true) is called. Free destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TTouchToStart {
	public static TTouchToStart Self;	
	public MTouchToStart mUI; 
		
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public static IEnumerator Init()
	{	
		// 防止再初始化
		if(Self != null)
		{
			yield break;
		}
	
		yield return true;
	
		Self = new TTouchToStart();      
		GameObject go = GBuild.BuildPrefab("UI/TouchToStart");
		go.name = "TouchToStart";
		MGameSystem.Self.GetAnchorObj().AddChild(go);
		
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale    = Vector3.one;
		Self.mUI = go.AddComponent<MTouchToStart>();
		Self.mUI.Init();
	
		// Hidden right away, so the button's blinking Update does not run until the screen is
		// shown.
		Self.SetActive(false);
	}
	
	public static IEnumerator Free()
	{
		if(Self == null)
		{
			yield break;
		}

		yield return true;
		 
		Object.DestroyObject(Self.mUI.gameObject);
	
		// Clearing Self lets a later Init build the screen again.
		Self = null;
	}
	
	public void SetActive(bool iActive)
	{
		// Acts on the shared instance's UI, whichever instance it is called on.
		Self.mUI.gameObject.SetActive(iActive);
	}
}
