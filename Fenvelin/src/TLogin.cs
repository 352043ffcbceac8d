/*
 * Owns the single login screen. Init builds the LoginUI prefab under the UI anchor, attaches and
 * initialises MLogin, and leaves it hidden; Free destroys it and clears Self so that Init can
 * build it again. Both return at once if Self is already in the wanted state.
 */
using System;
using System.Collections;
using UnityEngine;

public class TLogin
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public static IEnumerator Init()
	{
		if (TLogin.Self != null)
		{
			yield break;
		}
		yield return true;
		TLogin.Self = new TLogin();
		GameObject gameObject = GBuild.BuildPrefab("UI/LoginUI");
		gameObject.name = "Login";
		TLogin.Self.mLogin = gameObject.AddComponent<MLogin>();
		MGameSystem.Self.GetAnchorObj().AddChild(gameObject);
		gameObject.transform.localPosition = new Vector3(0f, 0f, -25f);
		gameObject.transform.localScale = Vector3.one;
		TLogin.Self.mLogin.Init();
		TLogin.Self.SetActive(false);
		yield break;
	}

	public static IEnumerator Free()
	{
		if (TLogin.Self == null)
		{
			yield break;
		}
		yield return true;
		UnityEngine.Object.DestroyObject(TLogin.Self.mLogin.gameObject);
		TLogin.Self = null;
		yield break;
	}

	public void SetActive(bool iActive)
	{
		this.mLogin.gameObject.SetActive(iActive);
	}

	public static TLogin Self;

	public MLogin mLogin;
}
