/*
 * Loads mission definitions from the "MissionData" asset bundle into a singleton list and answers
 * lookups over it. Index encodes chapter and order: Index/100 is the chapter, multiples of 100 are
 * chapter headers, and an entry with Index 0 turns on bActiceMission. After the bundle loads,
 * InitData counts the headers and GetSceneCount reads the scene count. GetNowTaxFirstIndex and
 * GetNowTaxChildCount give MSecMission a chapter's list position and its number of unlocked
 * missions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


public class MissionData
{
	public  int 	Index;
	public  string 	Name;
	public  byte 	Mode;
	public  int 	Timer;
	public  byte 	Life;
	public  string 	ClearItem;
	
	public  byte 	Ticket;	
	public  string 	ItemCountStr;		
	public  int 	Exp;
	public  int 	Coin;
	public  byte 	SceneCount;
	public  byte	SceneType;
	
	public  byte 	AI;		
	public  float 	MapSpeed;
	public  float	FaultPerCent;		
	public  byte	RandomMode;
	public  byte 	GroupCount;
	public 	string 	GroupCountStr;
	public  byte	CoinCount;		
	public  string	ObsStr;
	public byte  	StarCount;
	public byte 	SceneTime;
	public byte 	ObsAct;
	public byte 	Weather;
	public string 	RaceShopItemStr;
}

public class TMissionData
{
	public static TMissionData Self = null;

	// Control	
	public List<MissionData> mMissionList;
	public bool bActiceMission = false;

	public int mTaxCount = 0;

	public byte mSceneCount = 0;

	public TMissionData ()
	{
	}
	
	public static IEnumerator Init ()
	{
		if (Self != null)
			yield break;

		yield return true;

		Self = new TMissionData ();

		yield return MGameSystem.Self.StartCoroutine (GLoadBundle.LoadAssetBundle ("MissionData", Self.FinishBundleData));

		// Runs only after the bundle coroutine finishes, so mMissionList is filled.
		Self.GetSceneCount();
	}

	private void FinishBundleData (UnityEngine.Object[] iBundle)
	{
		mMissionList = Extension.XmlToData<List<MissionData>> (iBundle, "MissionData");
		Self.InitData();
	}

	/// <summary>
	/// Returns one past the list position of the first entry with Index/100 equal to iMainIndex-1,
	/// or 0 if none matches. For example, if iMainIndex is 2 and the first Index in 100–199 sits at
	/// position 5, it returns 6.
	/// </summary>
	public int SearchDataIndex(int iMainIndex)
	{
		for(int i=0; i<mMissionList.Count; i++)
		{
			if((mMissionList[i].Index / 100) == (iMainIndex - 1))
				return i+1;
		}

		return 0;
	}

	public MissionData GetMissionDataByIndex(int iIndex)
	{
		// Out-of-range only logs; the indexer below still throws.
		if(iIndex >= mMissionList.Count)
		{
			Debug.Log("GetMissionDataByIndex Out Of Range!!");
		}

		return mMissionList[iIndex];
	}

	public MissionData SearchDataByIndex(int iIndex)
	{
		return mMissionList[iIndex];
	}

	/// <summary>
	/// Returns the list position of the matching Index; a miss also returns 0.
	/// </summary>
	public int GetMissionIndexByID(int iID)
	{
		for(int i=0; i<mMissionList.Count; i++)
		{
			if(mMissionList[i].Index == iID)
				return i;
		}

		return 0;
	}

	/// <summary>
	/// ItemCountStr holds comma-separated integers; int.Parse throws on any other text.
	/// </summary>
	public int[] GetMissionDataItemAy(int iIndex)
	{
		string[] aCountStr = mMissionList[iIndex].ItemCountStr.Split(',');
		int[] aItemCount = new int[aCountStr.Length];

		for(int i=0; i<aCountStr.Length; i++)
		{
			aItemCount[i] = int.Parse(aCountStr[i]);
		}
		return aItemCount;
	}

	/// <summary>
	/// Each Index that is a multiple of 100 counts as a chapter, except 0, which only sets
	/// bActiceMission.
	/// </summary>
	void InitData()
	{
		mTaxCount = 0;

		for (int i = 0; i<mMissionList.Count; i++) 
		{
			if(mMissionList[i].Index % 100 == 0)
			{
				if(mMissionList[i].Index == 0)
				{
					bActiceMission = true;
				}
				else
				{
					mTaxCount++;
				}
			}
		}
	}

	/// <summary>
	/// Returns the list position of the header whose Index is iMainIndex*100 (chapter 2 looks for
	/// 200); chapter 0 or no match gives 0.
	/// </summary>
	public int GetNowTaxFirstIndex(byte iMainIndex)
	{
		int aFirstIndex = 0;

		if(iMainIndex == 0)
			return aFirstIndex;

		for (int i = 0; i<mMissionList.Count; i++) 
		{
			if(mMissionList[i].Index - (iMainIndex * 100) == 0)
			{
				aFirstIndex = i;
				break;
			}
		}

		return aFirstIndex;
	}

	/// <summary>
	/// Counts Index values strictly between 100*iMainIndex and 100*iMainIndex+100 that do not
	/// exceed the player's achieved ID. For chapter 1 with achieved ID 103 and entries 101–105, it
	/// returns 3. List position 0 is skipped.
	/// </summary>
	public int GetNowTaxChildCount(byte iMainIndex)
	{
		int aCount = 0;
		for (int i = 1; i<mMissionList.Count; i++) 
		{
			if(mMissionList[i].Index > (100 * iMainIndex) && mMissionList[i].Index - (100 * iMainIndex) < 100 &&
			   mMissionList[i].Index <= TPlayerData.Self.mMissionAchieveID)
			{
				aCount++;
			}
		}
		return aCount;
	}

	/// <summary>
	/// Takes SceneCount from the entry with Index 101; it stays 0 if there is none.
	/// </summary>
	public void GetSceneCount()
	{
		mSceneCount = 0;

		for(int i=0; i<mMissionList.Count; i++)
		{
			if(mMissionList[i].Index == 101)
			{
				mSceneCount = mMissionList[i].SceneCount;
				break;
			}
		}
	}

	/// <summary>
	/// Achieved IDs below 100 give chapter 1; otherwise it is ID/100, e.g. 215 gives 2.
	/// </summary>
	public int GetOpenChapter()
	{
		int aOpenChapter = 0;

		if(TPlayerData.Self.mMissionAchieveID < 100)
		{
			return 1;
		}

		aOpenChapter = TPlayerData.Self.mMissionAchieveID / 100;

		return aOpenChapter;
	}
}
