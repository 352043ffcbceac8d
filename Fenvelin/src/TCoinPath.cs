/*
 * Loads the coin placement list from the CoinPath bundle into the TCoinPath singleton and looks
 * entries up by mesh name; each TCoinsPos pairs a mesh with an array of coin positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TCoinsPos
{
    public byte MeshIndex;
    public string MeshName;
    public Vector3[] CoinPosAy;

    public TCoinsPos()
    {
    }
}


public class TCoinPath
{
    public static TCoinPath Self = null;
    public List<TCoinsPos> mCoinPathList;
    public int mTaxCount = 0;

    public TCoinPath()
    {
    }

    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;
        yield return true;
        Self = new TCoinPath();

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("CoinPath", new GLoadBundle.OnLoadBundleFinish(Self.FinishBundleData)));

    }

    void FinishBundleData(Object[] iBundle)
    {
        mCoinPathList = Extension.XmlToData<List<TCoinsPos>>(iBundle, "CoinPath");
    }

    /// <summary>
    /// Linear search that returns the first entry whose MeshName equals iName, or null when none
    /// does; mCoinPathList must already be filled by Init.
    /// </summary>
    public TCoinsPos SearchDataByName(string iName)
    {
        TCoinsPos aCoin = null;
        for (int i = 0; i < mCoinPathList.Count; i++)
        {
            if (mCoinPathList[i].MeshName == iName)
            {
                aCoin = mCoinPathList[i];
                return aCoin;
            }
        }
        return aCoin;
    }


}
