/*
 * Loads the LevelExp XML bundle once into mList behind a static Self, and GetLevelData looks up a
 * row by its level number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TLevelExpData
{
	public static TLevelExpData Self;

	public List<LevelExp> mList;

	public static IEnumerator Init()
	{
		if (TLevelExpData.Self != null)
		{
			yield break;
		}
		yield return true;
		TLevelExpData.Self = new TLevelExpData();
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("LevelExp", new GLoadBundle.OnLoadBundleFinish(TLevelExpData.Self.FinishBundleData)));
		yield break;
	}

	private void FinishBundleData(UnityEngine.Object[] iBundle)
	{
		this.mList = iBundle.XmlToData<List<LevelExp>>("LevelExp", new Type[0]);
	}

	/// <summary>
	/// Linear search on Level that returns the first matching row, or null when no row has that
	/// level.
	/// </summary>
	public LevelExp GetLevelData(byte iLevel)
	{
		LevelExp result = null;
		for (int i = 0; i < this.mList.Count; i++)
		{
			if (this.mList[i].Level == iLevel)
			{
				return this.mList[i];
			}
		}
		return result;
	}
}
