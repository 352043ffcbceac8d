/*
 * Singleton that sets up the screen-effect UI and holds the animation data and atlases. Init
 * builds the FXUIRoot prefab, starts the MSpAni3d on its Panel, then loads the SpAni3dData XML
 * list. LoadAtlasBundle loads the atlas bundles for the player's race shop item and the map's
 * obstacle groups. Obs3DBundleData files each atlas in mAtlasList under its id, and MSpAni3d
 * checks that before showing anything. Init must finish before LoadAtlasBundle, because lookups
 * read mSpAni3dList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TSpAni3dData
{
	public static TSpAni3dData Self;
	
	public GameObject mFXUIRoot;
	public MSpAni3d mScreenFXManager;
	public List<SpAni3dData> mSpAni3dList;
	public GameObject mFXUIAnchor;
    public Dictionary<byte, UIAtlas> mAtlasList = new Dictionary<byte, UIAtlas>();

	public static IEnumerator  Init ()
	{
		// A second Init is a no-op while Self exists; Free clears Self so Init can run again.
		if (Self != null)
		{
			yield break;
		}
		yield return true;
		Self = new TSpAni3dData();
		
		Self.mFXUIRoot = GBuild.BuildPrefab("UI/FXUIRoot");
		Self.mFXUIRoot.name = "FXUIRoot";
		Self.mFXUIAnchor = Self.mFXUIRoot.GetChildGameObject("Camera/Anchor");
		Self.mScreenFXManager = Self.mFXUIAnchor.GetChildGameObject("Panel").GetComponent<MSpAni3d>();
		Self.mScreenFXManager.Init();
		
		yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("SpAni3dData",Self.FinishBundleData));
	}

    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }
        yield return true;

        // Destroying the root also removes the MSpAni3d panel under it.
        UnityEngine.Object.DestroyObject(Self.mFXUIRoot);

        Self = null;
    }
		
	void FinishBundleData(UnityEngine.Object[] iBundle)
	{	
		mSpAni3dList = iBundle.XmlToData<List<SpAni3dData>>("SpAni3dData");
	}
	
	/// <summary>
	/// Returns an empty record (ID 0, Name null) when no entry matches; callers test Name for that
	/// case.
	/// </summary>
	public SpAni3dData SearchSpAni3dDataByID (byte iID)
	{
		SpAni3dData tSpAni3dData = new SpAni3dData();
		for (int i = 0; i < mSpAni3dList.Count; i++)
		{
			if (mSpAni3dList[i].ID == iID)
			{
				return mSpAni3dList[i];
			}
		}
		return tSpAni3dData;
	}
	
	/// <summary>
	/// The first atlas stored for an id wins, and later ones are ignored.
	/// </summary>
	public void addAtlasList(byte _id,UIAtlas _atlas)
	{
		if(!mAtlasList.ContainsKey(_id))
			mAtlasList.Add(_id, _atlas);
	}	
	
	public IEnumerator  LoadAtlasBundle ()
	{
		RaceShopItem tRaceShopItem = TRaceShopData.Self.GetRaceShopItemByID(TPlayerData.Self.mRaceData.mRaceShopItemID);
		// An Ani3d of 0 skips loading for the race item.
		if(tRaceShopItem.Ani3d != 0)
		{
			SpAni3dData tSpAni3dData = SearchSpAni3dDataByID(tRaceShopItem.Ani3d);
			Debug.Log("itemSpAni3dData = "+tRaceShopItem.Ani3d+",name = "+tSpAni3dData.Name);
			yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(tSpAni3dData.Name + "Atlas", Obs3DBundleData,tRaceShopItem.Ani3d));
		}
			
		foreach (var v in TMapManage.Self.mUI.mMapMission.mObsGroup)
		{
			SpAni3dData tSpAni3dData = SearchSpAni3dDataByID(v.Ani3d);
			// Skips ids with no record and ids already loaded, so obstacle groups that share an id
			// load its bundle once.
			if (tSpAni3dData.Name != null && tSpAni3dData.Name != string.Empty && !TSpAni3dData.Self.mAtlasList.ContainsKey(v.Ani3d))
			{
				Debug.Log("I got ani3D name "+tSpAni3dData.Name);
				yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(tSpAni3dData.Name + "Atlas", Obs3DBundleData,v.Ani3d));
			}
		}
		
	}
	
		private void  Obs3DBundleData (UnityEngine.Object[] iBundle,byte _id)
	{
		SpAni3dData tSpAni3dData = SearchSpAni3dDataByID(_id);
		// The asset inside the bundle has the same name as the bundle. If the object or its
		// UIAtlas is missing, nothing is stored, and AddFX later ignores that id.
		GameObject tData = Extension.Load(iBundle, tSpAni3dData.Name + "Atlas", typeof(GameObject)) as GameObject;
		
		if(tData != null){
			UIAtlas tEntity = tData.GetComponent<UIAtlas>();
			if (tEntity != null)
			{
				Self.addAtlasList(_id,tEntity);
			}
		}
	}	
	
}
