/*
 * Coroutines that fetch files through Unity's WWW class and pass the result to a delegate the
 * caller supplies. Three of them load a .unity3d asset bundle, take every asset out with LoadAll,
 * unload the bundle while keeping those assets, and pass the array on. The fourth passes on a
 * downloaded texture. When a request fails, each of them calls its delegate with null, so handlers
 * must accept null. Callers run them with StartCoroutine and can yield on that call to wait until
 * the delegate has run.
 */
using UnityEngine;
using System.Collections;
using System;

public static class GLoadBundle
{
    public delegate void OnLoadBundleFinish(UnityEngine.Object[] iBundleAy);

    public static IEnumerator LoadAssetBundle(string iBundleName, OnLoadBundleFinish iOnLoadFin)
    {
        // With no delegate there is nowhere to deliver the assets, so no request is started.
        if (iOnLoadFin == null)
            yield break;

        UnityEngine.Object[] aBundleAy = null;
        String path = "file:///" + Application.persistentDataPath + "/" + iBundleName + ".unity3d";
        WWW www = new WWW(path);
        // Yielding the WWW suspends the coroutine until the download completes or fails.
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            www.Dispose();
            iOnLoadFin(null);
            yield break;
        }
        // www is never null here; on an error the callback has already received null above.
        if (www != null)
        {
            aBundleAy = www.assetBundle.LoadAll();
            // Unload(false) frees the bundle's own data but keeps the objects returned by LoadAll
            // usable, so the array passed to the delegate stays valid.
            www.assetBundle.Unload(false);
            www.Dispose();
            www = null;
            iOnLoadFin(aBundleAy);
        }
    }

    public delegate void OnLoadBundleFinishPassID(UnityEngine.Object[] iBundleAy, Byte _id);
    /// <summary>
    /// Works like the two-argument overload, but passes _id unchanged to the delegate in both the
    /// success call and the error call. One handler can then tell several bundle loads apart.
    /// </summary>
    public static IEnumerator LoadAssetBundle(string iBundleName, OnLoadBundleFinishPassID iOnLoadFin, Byte _id)
    {
        if (iOnLoadFin == null)
            yield break;

        UnityEngine.Object[] aBundleAy = null;
        String path = "file:///" + Application.persistentDataPath + "/" + iBundleName + ".unity3d";
        WWW www = new WWW(path);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            www.Dispose();
            iOnLoadFin(null, _id);
            yield break;
        }
        if (www != null)
        {
            aBundleAy = www.assetBundle.LoadAll();
            www.assetBundle.Unload(false);
            www.Dispose();
            www = null;
            iOnLoadFin(aBundleAy, _id);
        }
    }

    public static IEnumerator LoadServerAssetBundle(String iPath, string iBundleName, OnLoadBundleFinish iOnLoadFin)
    {
        if (iOnLoadFin == null)
            yield break;

        UnityEngine.Object[] aBundleAy = null;
        String path = iPath + "/" + iBundleName + ".unity3d";
        WWW www = new WWW(path);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            www.Dispose();
            iOnLoadFin(null);
            yield break;
        }
        if (www != null)
        {
            aBundleAy = www.assetBundle.LoadAll();
            www.assetBundle.Unload(false);
            www.Dispose();
            www = null;
            iOnLoadFin(aBundleAy);
        }
    }

    public delegate void OnLoadTextureFinish(Texture2D iTexture);

    /// <summary>
    /// A URL shorter than 4 characters ends the coroutine without calling the delegate, so the
    /// caller gets no callback at all in that case.
    /// </summary>
    public static IEnumerator DownLoadPic(String iURL, OnLoadTextureFinish iOnLoadTextureFin)
    {
        // Waits one frame before logging and starting the request.
        yield return true;
        Debug.Log("URL =" + iURL);
        if (iURL.Length < 4)
            yield break;

        WWW mWWW = new WWW(iURL);
        yield return mWWW;

        if (mWWW.error != null)
        {
            Fenvelin.Network.TSDebug.info(mWWW.error);
            iOnLoadTextureFin(null);
            yield break;
        }

        if (mWWW != null)
        {
            iOnLoadTextureFin(mWWW.texture);
            yield break;
        }
    }
}
