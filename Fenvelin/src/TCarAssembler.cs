/*
 * Singleton wrapper around the car assembly UI and the car model center. The Init coroutine builds
 * both objects, then waits for MCarAssembler.Init to finish before it runs MCarCenter.LoadModels.
 * Free destroys both objects and clears Self, so Init can build them again.
 */
using UnityEngine;
using System.Collections;

public class TCarAssembler  {
	public static TCarAssembler Self;
	public MCarCenter mCarCenter;
	public MCarAssembler mCarAssembler;
	void Start () {
		
	}
	void Update () {
		
	}
	public static IEnumerator Init() {
		// A repeat Init returns at once. Otherwise it yields one step before building.
		if(Self != null) yield break;  yield return true;
		Self = new TCarAssembler ();

		GameObject aCarAssembler = GBuild.BuildPrefab("UI/GarageBase");
		aCarAssembler.name = "CarAssembler";
		aCarAssembler.SetLocalPostion(Vector3.zero);
		Self.mCarAssembler = aCarAssembler.AddComponent<MCarAssembler>();
		GameObject aCarMgr = new GameObject("CarMgr");
		Self.mCarCenter = aCarMgr.AddComponent<MCarCenter>();

		yield return MGameSystem.Self.StartCoroutine(Self.mCarAssembler.Init());
		yield return MGameSystem.Self.StartCoroutine(Self.mCarCenter.LoadModels());
	}
	public static IEnumerator Free() {
		if(Self == null) yield break;  yield return true;
		
		GameObject.DestroyObject(Self.mCarCenter.gameObject);
		GameObject.DestroyObject(Self.mCarAssembler.gameObject);
		
		Self = null;
	}
	
	/// <summary>
	/// Acts on the static Self, not on this instance.
	/// </summary>
	public void SetActive(bool iActive) {
		Self.mCarAssembler.gameObject.SetActive(iActive);
	}
}
