/*
 * Owns the VS race UI as a singleton: Init builds the RaceVSUI prefab under the anchor at z -650,
 * attaches MRaceVSUI and initializes it right away, with no bundle load. Repeated Init calls do
 * nothing until Free destroys the object and clears Self.
 */
using System.Collections;
using UnityEngine;

public class TRaceVSUI
{
	public static TRaceVSUI Self = null;

	// Control
	public MRaceVSUI mVSUI;
	
	public TRaceVSUI ()
	{
	}
	
	public static IEnumerator Init ()
	{
		if (Self != null)
			yield break;
		
		yield return true; // null 체크 후 반드시 필요.
		
		Self = new TRaceVSUI ();

		GameObject aVSObj = GBuild.BuildPrefab ("UI/RaceVSUI");
		aVSObj.name = "VSUI";
		MGameSystem.Self.GetAnchorObj ().AddChild (aVSObj);
		aVSObj.transform.localPosition = new Vector3 (0.0f, 0.0f, -650f);
		aVSObj.transform.localScale = Vector3.one;
		
		Self.mVSUI = aVSObj.AddComponent<MRaceVSUI> ();
		Self.mVSUI.Init ();
	}
	
	public static IEnumerator Free()
	{
		if (Self == null)
			yield break;

		yield return true;

		GameObject.DestroyObject (Self.mVSUI.gameObject);

		Self = null;
	}
}
