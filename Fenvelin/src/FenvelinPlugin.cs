/*
 * Keeps one shared instance that owns a GameObject named Fenvelin carrying the Android plugin
 * component. The Init coroutine creates it and Free destroys it. The path getters forward to that
 * component, log the returned string and hand it back, so Init must have finished before they are
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Fenvelin.Network;

public class FenvelinPlugin {
    static public FenvelinPlugin Self;
	FenvelinMagicPluginAndroid mPlugin;
	
	
	static public IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}
		
		yield return true; 
		
		
		Self = new FenvelinPlugin();
		GameObject aObj = new GameObject("Fenvelin");
		Self.mPlugin = aObj.AddComponent<FenvelinMagicPluginAndroid>();
		Self.mPlugin.initialize();

		yield break;
	}

	
	static public  IEnumerator Free()
	{
		if(Self == null)
		{
			yield break;
		}
		
		yield return true; 
		
		
		Object.DestroyObject(Self.mPlugin.gameObject);
		// Clearing Self lets a later Init build a fresh instance, and Free on a null Self returns
		// at once.
		Self = null;

		yield break;
	}

	public string GetAndroidSDCardPath()
	{
		string aString = null;
		
		aString = mPlugin.GetExternalStorageDirectory();
		TSDebug.info(aString);
		return aString;
	}
	
	public string GetPhotoAlbumPath()
	{
		string aString = null;
		
		aString = mPlugin.GetPictureDirectory();
		TSDebug.info(aString);
		return aString;		
	}
	
}
