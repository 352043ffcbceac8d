/*
 * Owns the world map, main mission, secondary mission and race message panels as a singleton. Each
 * Init coroutine builds its prefab under the anchor object the first time, attaches the panel
 * component, and loads an atlas bundle whose callback sets mAtlas and calls the panel's Init.
 * Later calls only reactivate and, for mission panels, refresh. InitMainMission loads no atlas;
 * FinishMissionAtlasBundle, started by InitSecMission, initializes both mission panels, so
 * InitMainMission must run first. Free clears rank data, destroys all four panels and clears Self.
 */
using System;
using System.Collections;
using UnityEngine;

public class TMissionFlow
{
	public static TMissionFlow Self = null;
	public MWorldMap mWorldMap;
	public MMainMission mMainMission;
	public MSecMission mSecMission;
	public MRaceMessage mRaceMessage;

	public TMissionFlow() {
	}
	
	public static IEnumerator Init () {

		if (Self != null) {
			yield break;
		}
		yield return true; // null 체크 후 반드시 필요.
		Self = new TMissionFlow ();
	}

	public static IEnumerator InitWorldMap()
	{
		// Already built: show it again instead of rebuilding.
		if (Self.mWorldMap != null) {
			Self.SetWorldActive (true);
			yield break;
		}

		yield return true;

		GameObject aObj = GBuild.BuildPrefab ("UI/WorldMapUI");
		aObj.name = "WorldMap";
		MGameSystem.Self.GetAnchorObj ().AddChild (aObj);
		aObj.transform.localPosition = new Vector3 (0.0f, 0.0f, -5.0f);
		aObj.transform.localScale = Vector3.one;
		Self.mWorldMap = aObj.AddComponent<MWorldMap> ();

		yield return MGameSystem.Self.StartCoroutine (GLoadBundle.LoadAssetBundle ("WorldMapLA", Self.FinishWorldMapAtlasBundle));
	}

	void FinishWorldMapAtlasBundle (UnityEngine.Object[] iBundle)
	{
		GameObject aAtlas = Extension.Load (iBundle, "WorldMapLA", typeof(GameObject)) as GameObject;
		mWorldMap.mAtlas = aAtlas.GetComponent<UIAtlas> ();

		Self.mWorldMap.Init ();
		// The world map stays hidden after setup until something shows it.
		Self.SetWorldActive (false);
	}

	public static IEnumerator InitMainMission()
	{
		// 가운데 놈 부활..
		if (Self.mMainMission != null) {
			Self.SetMainMissionActive (true);
			Self.mMainMission.UpdateMission();
			yield break;
		}

		yield return true; // null 체크 후 반드시 필요.

		GameObject aMainMissionObj = GBuild.BuildPrefab ("UI/MainMissionUI");
		aMainMissionObj.name = "MissionSelect";
		MGameSystem.Self.GetAnchorObj ().AddChild (aMainMissionObj);
		aMainMissionObj.transform.localPosition = new Vector3 (0.0f, 0.0f, -5.0f);
		aMainMissionObj.transform.localScale = Vector3.one;

		// Starts hidden; its atlas and Init come from FinishMissionAtlasBundle.
		aMainMissionObj.SetActive(false);
		Self.mMainMission = aMainMissionObj.AddComponent<MMainMission> ();
	}

	public static IEnumerator InitSecMission()
	{
		// 가운데 놈 부활..
		if (Self.mSecMission != null) {
			Self.SetSecMissionActive (true);
			Self.mSecMission.UpdateMission();
			yield break;
		}

		yield return true; // null 체크 후 반드시 필요.

		// Uses the same prefab as the main mission panel, with MSecMission attached instead.
		GameObject aObj = GBuild.BuildPrefab ("UI/MainMissionUI");
		aObj.name = "SecMissionSelect";
		MGameSystem.Self.GetAnchorObj ().AddChild (aObj);
		aObj.transform.localPosition = new Vector3 (0.0f, 0.0f, -5.0f);
		aObj.transform.localScale = Vector3.one;
		aObj.SetActive(false);
		Self.mSecMission = aObj.AddComponent<MSecMission> ();

		yield return MGameSystem.Self.StartCoroutine (GLoadBundle.LoadAssetBundle ("MissionLA", Self.FinishMissionAtlasBundle));
	}

	void FinishMissionAtlasBundle (UnityEngine.Object[] iBundle)
	{
		GameObject aAtlas = Extension.Load (iBundle, "MissionLA", typeof(GameObject)) as GameObject;
		UIAtlas aAtlasAy = aAtlas.GetComponent<UIAtlas> ();

		// One atlas is shared by both mission panels.
		mMainMission.mAtlas = aAtlasAy;
		mSecMission.mAtlas = aAtlasAy;

		Self.mMainMission.Init ();
		Self.mSecMission.Init ();
	}

	public static IEnumerator InitRaceMessage()
	{
		if (Self.mRaceMessage != null) {
			Self.SetRaceMessageActive(true);
			yield break;
		}

		yield return true;

		GameObject aRaceMessageObj = GBuild.BuildPrefab ("UI/RaceMessageUI");
		aRaceMessageObj.name = "RaceMessage";
		aRaceMessageObj.SetActive(false);
		MGameSystem.Self.GetAnchorObj ().AddChild (aRaceMessageObj);
		aRaceMessageObj.transform.localPosition = new Vector3 (0.0f, 0.0f, -25f);
		aRaceMessageObj.transform.localScale = Vector3.one;
		Self.mRaceMessage = aRaceMessageObj.AddComponent<MRaceMessage> ();

		yield return MGameSystem.Self.StartCoroutine (GLoadBundle.LoadAssetBundle ("RaceMessageLA", Self.FinishRaceMessageAtlasBundle));
	}

	void FinishRaceMessageAtlasBundle (UnityEngine.Object[] iBundle)
	{
		GameObject aAtlas = Extension.Load (iBundle, "RaceMessageLA", typeof(GameObject)) as GameObject;
		UIAtlas aAtlasAy = aAtlas.GetComponent<UIAtlas> ();

		mRaceMessage.mAtlas = aAtlasAy;

		Self.mRaceMessage.Init ();
	}


	public static IEnumerator Free() {
		if (Self == null)
			yield break;
		
		yield return true;

		// Free expects all four panels to exist.
		Self.mRaceMessage.ClearRankData();

		GameObject.DestroyObject (Self.mWorldMap.gameObject);
		GameObject.DestroyObject (Self.mMainMission.gameObject);
		GameObject.DestroyObject (Self.mSecMission.gameObject);
		GameObject.DestroyObject (Self.mRaceMessage.gameObject);
		
		Self = null;
	}

	public void SetWorldActive(bool iActive)
	{
		// Only this setter tolerates a missing panel.
		if (mWorldMap == null)
			return;

		mWorldMap.gameObject.SetActive (iActive);
	}

	public void SetMainMissionActive(bool iActive)
	{
		mMainMission.gameObject.SetActive (iActive);
	}

	public void SetSecMissionActive(bool iActive)
	{
		mSecMission.gameObject.SetActive (iActive);
	}

	public void SetRaceMessageActive(bool iActive)
	{
		mRaceMessage.gameObject.SetActive (iActive);

		if (iActive) 
		{
			//미션 인덱스가 다르면
			if (TPlayerData.Self.mRaceData.mMissionIndex != mRaceMessage.mPreMissionIndex) 
			{
				mRaceMessage.ClearRankData();
				TClientSendCommand.Self.Send_GetMissionRank();
			}
			mRaceMessage.mPreMissionIndex = TPlayerData.Self.mRaceData.mMissionIndex;
		}
	}
}
