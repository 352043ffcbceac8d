/*
 * Holds one shared info panel: Init builds the "UI/InfoUI" prefab under the UI anchor, attaches
 * and initialises MCarInfo, and starts it hidden. Free destroys it and clears Self so Init can
 * build it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class TCarInfo
{
	public static TCarInfo Self = null;

	public MCarInfo mInfo;

	public TCarInfo()
	{}
	
	public static IEnumerator Init()
	{
		// A second Init returns at once while Self is set; otherwise the coroutine yields once
		// before building.
		if (Self != null) yield break; yield return true;
		Self = new TCarInfo();

		GameObject aObj = GBuild.BuildPrefab(@"UI/InfoUI");
		aObj.name = "Info";
		MGameSystem.Self.GetAnchorObj().AddChild(aObj);
        aObj.transform.localPosition = new UnityEngine.Vector3(-235.3136f, 269.4761f, -2f);
		aObj.transform.localScale = Vector3.one;
        

		Self.mInfo = aObj.AddComponent<MCarInfo>();
		Self.mInfo.Init();

		Self.SetActive(false);
	}

	public void SetActive(bool iActive)
	{
		mInfo.gameObject.SetActive(iActive);
	}
	
	public static IEnumerator Free()
	{
		if (Self == null) yield break;  yield return true;

		UnityEngine.Object.DestroyObject(Self.mInfo.gameObject);

		Self = null;
	}
}
