/*
 * Singleton series catalogue. Init creates it once, then loads the series list from XML in one
 * asset bundle and the icon atlas from another, each through a coroutine run on MGameSystem.
 * Lookups by ID or index read the loaded list, and addServerData appends server entries.
 * GetSeriesItem reads the player's own server list instead, which SSend_GroupEquipList fills with
 * entries whose flag is 1.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
public class TSeriesData 
{
	public static TSeriesData Self = null;
	
	private List<SeriesData>mSeriesDataList = null;
	public UIAtlas mSeriesAtlas = null;
	public List<SeriesServerData>mSeriesServerDataList = new List<SeriesServerData>();
	public static IEnumerator Init () 
	{
		// A later call returns at once, so the bundles load only on the first call.
		if(Self!=null) yield break;
		yield return true;
		Self = new TSeriesData();
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("SeriesData",Self.FinishBundleData));
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("Icon_SeriesAtlas",Self.LoadAtlasFinish));
	}
	/// <summary>
	/// Until this callback runs, mSeriesDataList is null, and the lookups and count below throw.
	/// </summary>
	void FinishBundleData(Object[] iBundle)
	{
		mSeriesDataList = iBundle.XmlToData<List<SeriesData>>("SeriesData");
	}
	void LoadAtlasFinish(Object[] iBundle)
	{
		GameObject iGameObject = iBundle.Load("Icon_SeriesAtlas",typeof(GameObject)) as GameObject;
		mSeriesAtlas = iGameObject.GetComponent<UIAtlas>();
	}
	public SeriesData SearchSeriesDataByID(int iID)
	{
		// When no ID matches, a fresh default SeriesData is returned rather than null.
		SeriesData iData = new SeriesData();
		for(int i=0;i<mSeriesDataList.Count;i++)
		{
			if(mSeriesDataList[i].ID==iID)
				return mSeriesDataList[i];
		}
		return iData;
	}
	public SeriesServerData SearchServerDataByID(int iID)
	{
		SeriesServerData iData = new SeriesServerData();
		for(int i=0;i<mSeriesServerDataList.Count;i++)
		{
			if(mSeriesServerDataList[i].ID == iID)
				return mSeriesServerDataList[i];
		}
		// Unlike SearchSeriesDataByID, a miss here returns null.
		return null;
	}
	public SeriesData getSeriesDataByIndex(int _index)
	{
		if(mSeriesDataList.Count > _index)
		{
			return mSeriesDataList[_index];
		}
		return null;
	}
	public void addServerData(int _id, byte _pE, byte _pG, byte _open)
	{
		SeriesServerData iData = new SeriesServerData();
		iData.ID = _id;
		iData.percentE = _pE;
		iData.percentG = _pG;
		iData.openFlag = _open;
		// Entries are appended with no duplicate-ID check, so searches return the first match.
		mSeriesServerDataList.Add(iData);
	}
	public int getSeriesDataCount()
	{
		return mSeriesDataList.Count;
	}
	public void GetSeriesItem(ref int[] iSeriesItemList)
	{
		int iNowSeriesItemCount = TPlayerData.Self.mSeriesServerDataList.Count;
		// The ref array is replaced with a new one sized to the player's list; an empty list gives
		// a zero-length array.
		iSeriesItemList = new int[iNowSeriesItemCount];
		for(int i=0; i<iNowSeriesItemCount; i++)
			iSeriesItemList[i] = TPlayerData.Self.mSeriesServerDataList[i].ID;
	}
}
