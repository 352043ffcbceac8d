/*
 * Singleton that builds the garage scene. It creates a "Garage" root and a "GarageBody" child,
 * parents them under MGameSystem's 3D act object, then attaches and initialises MGarage. Free
 * destroys that tree and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TGarage
{
	public static TGarage Self;
	public MGarage mGarage;
	byte mAtlasIndex;
	void Start ()
	{
	
	}
	void Update ()
	{
	
	}
	public static IEnumerator Init ()
	{
		if (Self != null)
						yield break;
		yield return true;
		Self = new TGarage ();
		GameObject go = GBuild.BuildPrefab ("UI/GarageBase");
		go.name = "Garage";
		GameObject go2 = GBuild.BuildPrefab ("UI/Garage");
		go2.transform.position = MGameSystem.Self.Get3DActObj ().transform.position;
		// Must be named "GarageBody", because MGarage.Init finds its parts under "GarageBody/...".
		go2.name = "GarageBody";
		go.AddChild (go2);
		// After parenting, the body is set to a fixed offset below the root, replacing the world
		// position set above.
		go2.transform.localPosition = new Vector3 (0.0f, -0.5f, 0.0f);
		
		go.transform.position = MGameSystem.Self.Get3DActObj ().transform.position;
		MGameSystem.Self.Get3DActObj ().AddChild (go);
		Self.mGarage = go.AddComponent<MGarage> ();
		Self.mGarage.Init ();


		
		// The 3D camera is set to the main-menu layout once the garage exists.
		MGameSystem.Self.Set3DCameraRect (eGameState.GS_MAINMENU);
	}
	
	public static IEnumerator Free ()
	{
		if (Self == null)
						yield break;
		yield return true;
		GameObject.DestroyObject (Self.mGarage.gameObject);
		Self = null;
	}
	
	public void SetActive (bool iActive)
	{
		Self.mGarage.gameObject.SetActive (iActive);
	}
}
