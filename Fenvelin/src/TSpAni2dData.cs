/*
 * Holds the 2D effect table loaded from the "SpAni2dData" bundle and a cache of atlases keyed by
 * effect ID. LoadAtlasBundle loads, one bundle at a time, the atlas for the player's race shop
 * item and for each obstacle in the current map mission. Obs2DBundleData stores each atlas it
 * finds through addAtlasList, which keeps the first atlas for an ID. MSpAni2d.init reads both the
 * table and the cache.
 */
using Fenvelin.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class SpAni2dData
{
    //預設2D Ani ID=0為不放2D Ani
    public byte ID;
    public string Name;   //Ani 2D prefab name     
}


public class TSpAni2dData
{
    public static TSpAni2dData Self;
    public List<SpAni2dData> mSpAni2dList;

    //利用ID找到2D Atlas
    public Dictionary<byte, UIAtlas> mAtlasList = new Dictionary<byte, UIAtlas>();


    public static IEnumerator Init()
    {
        if (Self != null)
        {
            yield break;
        }
        yield return true;
        Self = new TSpAni2dData();
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("SpAni2dData", Self.FinishBundleData));
    }

    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }
        yield return true;
        Self = null;
    }

    private void FinishBundleData(UnityEngine.Object[] iBundle)
    {
        // The table is filled when the bundle arrives; SearchSpAni2dDataByID needs this to have
        // run first.
        mSpAni2dList = Extension.XmlToData<List<SpAni2dData>>(iBundle, "SpAni2dData");
    }

    //透過ID尋找動畫資料
    public SpAni2dData SearchSpAni2dDataByID(byte iID)
    {
        SpAni2dData aSpAni2dData = new SpAni2dData();
        for (int i = 0; i < mSpAni2dList.Count; i++)
        {
            if (mSpAni2dList[i].ID == iID)
            {
                return mSpAni2dList[i];
            }
        }
        return aSpAni2dData;
    }

    //add Ani2dAtlasList
    public void addAtlasList(byte _id , UIAtlas _atlas)
    {
        // A repeated ID is ignored, so the first atlas stored for an ID stays.
        if(!mAtlasList.ContainsKey(_id))
        {
            mAtlasList.Add(_id , _atlas);
        }
    }

    //Load atlas by itemSpAni2dID
    public IEnumerator LoadAtlasBundle()
    {
        RaceShopItem aItem = TRaceShopData.Self.GetRaceShopItemByID(TPlayerData.Self.mRaceData.mRaceShopItemID);

        //load Player Ani 2D atlas
        if (aItem.Ani2d != 0)            //if have idle animation
        {
            SpAni2dData itemSpAni2dData = Self.SearchSpAni2dDataByID(aItem.Ani2d);
            Debug.Log("itemSpAni2dData = " + aItem.Ani2d + ",name = " + itemSpAni2dData.Name);
            // The player's item atlas is requested even when already cached; addAtlasList then
            // keeps the earlier one.
            yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(itemSpAni2dData.Name + "Atlas", Obs2DBundleData , aItem.Ani2d));
        }
  
        //load Obs Ani 2D atlas
        foreach (ObsData aObsData in TMapManage.Self.mUI.mMapMission.mObsGroup)
        {
            SpAni2dData aSpAni2dData = Self.SearchSpAni2dDataByID(aObsData.Ani2d);

            // Obstacles with no matching effect have a null Name and are skipped. Because each
            // load is awaited before the next check, obstacles sharing an effect ID load its
            // bundle only once.
            if (aSpAni2dData.Name != null && aSpAni2dData.Name != string.Empty )
            {
                if(!Self.mAtlasList.ContainsKey(aObsData.Ani2d))
                {
                    Debug.Log("I got ani2D name " + aSpAni2dData.Name);
                    yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(aSpAni2dData.Name + "Atlas", Obs2DBundleData , aObsData.Ani2d));
                }
            }
        }

    }

        private void Obs2DBundleData(UnityEngine.Object[] iBundle,byte _id )
        {
                    SpAni2dData aSpAni2dData = Self.SearchSpAni2dDataByID(_id);
                    // The asset inside the bundle has the same Name + "Atlas" name as the bundle.
                    // If it or its UIAtlas is missing, nothing is cached, and MSpAni2d.init later
                    // disables that effect's sprite.
                    GameObject aGameObject = iBundle.Load(aSpAni2dData.Name  + "Atlas", typeof(GameObject)) as GameObject;
                    if (aGameObject != null)
                    {
                        UIAtlas aAtlas = aGameObject.GetComponent<UIAtlas>();
                        if (aAtlas != null)
                        {
                            Self.addAtlasList(_id, aAtlas);
                        }
                    }
        }
}
