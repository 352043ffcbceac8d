/*
 * Owns the news panel as a singleton: Init builds the NewsUI prefab under the anchor at z -300,
 * attaches MNews and loads the "NewsLA" atlas bundle. Its callback assigns the atlas, builds the
 * list through MNews.Init and hides the panel until SetActive(true). Free destroys the panel and
 * clears Self so a later Init can rebuild it.
 */
using UnityEngine;
using System.Collections;

public class TNews
{
	public static TNews Self = null;
	public MNews mUI = null;

	public TNews()
	{

	}

	public static IEnumerator Init()
	{
		if (Self != null)
		{
			yield break;
		}

		yield return true;

		Self = new TNews();

		GameObject aObj = GBuild.BuildPrefab("UI/NewsUI");
		aObj.name = "NewsUI";

		MGameSystem.Self.GetAnchorObj().AddChild(aObj);
		aObj.transform.localPosition = new Vector3(0.0f, 0.0f, -300f);
		aObj.transform.localScale = Vector3.one;

		Self.mUI = aObj.AddComponent<MNews>();

		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("NewsLA", Self.FinishAtlasBundle));
	}

	void FinishAtlasBundle(Object[] iBundle)
	{
		GameObject aAtlas = Extension.Load(iBundle, "NewsLA", typeof(GameObject)) as GameObject;
		// Set before Init, which applies the atlas to the title.
		mUI.mAtlas = aAtlas.GetComponent<UIAtlas>();

		Self.mUI.Init();
		Self.SetActive(false);
	}

	public void SetActive(bool iActive)
	{
		mUI.gameObject.SetActive(iActive);
	}

	public static IEnumerator Free()
	{
		if(Self == null)
			yield break;

		yield return true;

		GameObject.DestroyObject(Self.mUI.gameObject);

		Self = null;
	}
}
