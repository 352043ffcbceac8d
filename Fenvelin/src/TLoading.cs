/*
 * Lazily creates one Loading overlay under the UI anchor, starting hidden. SetActive toggles it,
 * and MLoading can also hide it through bClose.
 */
using System.Collections;
using UnityEngine;

public class TLoading
{
	public static IEnumerator Init()
	{
		if (TLoading.Self != null)
		{
			yield break;
		}
		yield return true;
		TLoading.Self = new TLoading();
		GameObject gameObject = GBuild.BuildPrefab("UI/Loading");
		gameObject.name = "Loading";
		MGameSystem.Self.GetAnchorObj().AddChild(gameObject);
		gameObject.transform.localPosition = new Vector3(0f, 0f, -580f);
		gameObject.transform.localScale = Vector3.one;
		TLoading.Self.mLoading = gameObject.AddComponent<MLoading>();
		// Stays hidden until a caller such as the login button shows it.
		TLoading.Self.SetActive(false);
		yield break;
	}

	public void SetActive(bool iActive)
	{
		this.mLoading.gameObject.SetActive(iActive);
	}

	public static TLoading Self;

	public MLoading mLoading;
}
