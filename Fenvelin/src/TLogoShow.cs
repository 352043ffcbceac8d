/*
 * Owns the single logo screen. Init builds the LogoShowUI prefab under the UI anchor and calls
 * MLogoShow.Init, leaving the screen visible; Free destroys the object and clears Self so it can
 * be rebuilt. The logo sequence itself waits for MLogoShow.EndLoadingFadeOut.
 */
using System;
using System.Collections;
using UnityEngine;

public class TLogoShow
{
	public static TLogoShow Self;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public static IEnumerator Init()
	{
		if (TLogoShow.Self != null)
		{
			yield break;
		}
		yield return true;
		TLogoShow.Self = new TLogoShow();
		GameObject gameObject = GBuild.BuildPrefab("UI/LogoShowUI");
		gameObject.name = "LogoShowUI";
		TLogoShow.Self.mLogoShowUI = gameObject.AddComponent<MLogoShow>();
		MGameSystem.Self.GetAnchorObj().AddChild(gameObject);
		gameObject.transform.localPosition = new Vector3(0f, 0f, -15f);
		gameObject.transform.localScale = Vector3.one;
		TLogoShow.Self.mLogoShowUI.Init();
		yield break;
	}

	public static IEnumerator Free()
	{
		if (TLogoShow.Self == null)
		{
			yield break;
		}
		yield return true;
		UnityEngine.Object.DestroyObject(TLogoShow.Self.mLogoShowUI.gameObject);
		TLogoShow.Self = null;
		yield break;
	}

	public void SetActive(bool iActive)
	{
		this.mLogoShowUI.gameObject.SetActive(iActive);
	}

	public MLogoShow mLogoShowUI;
}
