/*
 * Defines the item record and the car mesh avatar record, and loads the list of avatar records
 * from the "CarMeshAvatatData" asset bundle. Lookups work only after the Init coroutine has
 * finished, because FinishBundletData fills the list. Lookup by ID searches the records in order
 * and returns the first match, and GetCarItemID does the reverse lookup from an avatar ID across
 * four avatar slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SMS.MissionData;

public class ItemData
{
    public int ID ; 
	public string TypeName;
	public int MeshID;
	public int AvatarID;
	public string ItemName;
	public byte CostType;
	public int Cost;
	public byte NeedLV;
	public int Power;
	public int Speed;
	public int Lucky;
	public bool Sell;
}

public class CarMeshAvatatData
{
	public int ItemID ; 
	public int MeshID ; 
	public int AvatarID1 ; 
	public string UseColor1 ; 
	public int AvatarID2 ; 
	public string UseColor2 ; 
	public int AvatarID3 ; 
	public string UseColor3 ; 
	public int AvatarID4 ; 
	public string UseColor4 ; 
}

public class TCarMeshAvatatData
{
	private List<CarMeshAvatatData> mCarMeshAvatatDataList;

	public static TCarMeshAvatatData Self = null;

	public TCarMeshAvatatData()
	{}
	
	public static IEnumerator Init()
	{
		if (Self != null) yield break; yield return true;
		Self = new TCarMeshAvatatData();

		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("CarMeshAvatatData", Self.FinishBundletData));
	}

	private void FinishBundletData(UnityEngine.Object[] iBundle)
	{
		// Called by GLoadBundle with the loaded assets; it converts the XML asset of the same name
		// into the list.
		mCarMeshAvatatDataList = iBundle.XmlToData<List<CarMeshAvatatData>>("CarMeshAvatatData");
	}

	public CarMeshAvatatData GetCarAvatarDataByIndex(int iIndex)
	{
		return mCarMeshAvatatDataList[iIndex];
	}

	public CarMeshAvatatData GetCarAvatarDataByID(int iID)
	{
		CarMeshAvatatData aCarAvatarData = null;
		// Linear search; when no record matches, it logs the miss and returns null.
		for (int i = 0; i < mCarMeshAvatatDataList.Count; ++i)
		{
			if (mCarMeshAvatatDataList[i].ItemID == iID)
			{
				return mCarMeshAvatatDataList[i];
			}
		}
		Debug.Log("CarAvatarData Not Found!");
		return aCarAvatarData;
	}

	public int GetCarItemID(int iAvatarID)
	{
		int aItemID = 0;
		for (int i = 0; i < mCarMeshAvatatDataList.Count; ++i)
		{
			// An avatar ID matches if it appears in any of the four avatar slots; when nothing
			// matches, 0 is returned.
			if (mCarMeshAvatatDataList[i].AvatarID1 == iAvatarID 
			    || mCarMeshAvatatDataList[i].AvatarID2 == iAvatarID 
			    || mCarMeshAvatatDataList[i].AvatarID3 == iAvatarID 
			    || mCarMeshAvatatDataList[i].AvatarID4 == iAvatarID)
			{
				return mCarMeshAvatatDataList[i].ItemID;
			}
		}
		Debug.Log("CarAvatarData Not Found!");
		return aItemID;
	}
}
