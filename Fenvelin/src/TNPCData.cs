/*
 * Loads NPC definitions from the "NPCData" bundle into a singleton list. SearchNPCDataByID does a
 * linear search by ID. Init does nothing once loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCData
{
	public int 		ID;
	public string 	Name;
	public byte 	LV;
	public int 		Power;
	public int 		Speed;
	public int 		Lucky;
	public int 		CarMesh;
	public int 		Colo;
	public int 		Wish;
	public int 		Roof;
	public int 		Tail;
	public int 		Side;
	public int 		Tire;
	public int 		Body;
}

public class TNPCData
{
	// Static	
	public static TNPCData Self = null;
	
	// Control
	List<NPCData> mNPCDataList;
	
	public TNPCData ()
	{

	}
	
	public static IEnumerator Init ()
	{
		if (Self != null)
			yield break;

		yield return true;

		Self = new TNPCData ();
		
		yield return MGameSystem.Self.StartCoroutine (GLoadBundle.LoadAssetBundle ("NPCData", Self.FinishBundleData));
	}

	void FinishBundleData (UnityEngine.Object[] iBundle)
	{
		// The list stays null until this callback runs, so SearchNPCDataByID must not be called
		// earlier.
		mNPCDataList = Extension.XmlToData<List<NPCData>> (iBundle, "NPCData");
	}

	public NPCData SearchNPCDataByID (int iID)
	{
		// Returned when no ID matches, so callers get a default-filled NPCData rather than null.
		NPCData aData = new NPCData();
		for (int i = 0; i < mNPCDataList.Count; i++) {

			if (mNPCDataList[i].ID == iID)
				return mNPCDataList [i];
		}
		
		return aData;
	}
}
