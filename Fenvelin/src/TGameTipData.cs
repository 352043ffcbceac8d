/*
 * Loads tip text from an XML bundle. Init creates the singleton, and LoadBundle starts the load.
 * FinishBundleData fills the list and sets bInit, and until then the getters return 0 or an empty
 * string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTipData
{
    public string Content;

    public GameTipData()
    {

    }

}

public class TGameTipData
{
    public static TGameTipData Self;
    public List<GameTipData> mGameTipDataList;

    public bool bInit;

    public TGameTipData()
    {

    }

    public static IEnumerator Init()
    {

        if( Self != null)
        {
            yield break;
        }

        yield return true;

        Self = new TGameTipData();
    }

    public void LoadBundle()
    {
        MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("GameTipData", Self.FinishBundleData));
    }

    void FinishBundleData(Object[] iBundle)
    {
        // Parses the XML asset named GameTipData into a list of GameTipData entries.
        mGameTipDataList = Extension.XmlToData<List<GameTipData>>(iBundle, "GameTipData", new System.Type[0]);
        bInit = true;
    }

    public byte GetGameTipCount()
    {
        if (bInit )
        {
            return ((byte)mGameTipDataList.Count);  
        }

        return 0;

    }

    /// <summary>
    /// iIndex must be below GetGameTipCount(), because it indexes the list directly.
    /// </summary>
    public string GetgameTipContent( byte iIndex )
    {

        if (bInit)
        {
            return mGameTipDataList[iIndex].Content; 
        }

        return string.Empty;
    }
  
}
