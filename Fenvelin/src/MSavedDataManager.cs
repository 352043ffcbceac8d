/*
 * Keeps a list of bundle names and versions and mirrors it in a binary file under the persistent
 * data path, so the app can tell which bundles to download. ReadSavedData is a coroutine that
 * creates the list and either loads it from the file or, on first run, fills it from the server's
 * bundle data and writes the file. Afterwards IsDownloadNeeded, AddSaveData and DownloadCompleted
 * read and change the list in memory. Those changes reach disk only when WriteSavedData is called,
 * and none of these methods can run before ReadSavedData has built the list.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class MSavedDataManager : MonoBehaviour {
	private SavedData savedData;
	public string savedDataFilename = "FR.sav";
	// Use this for initialization
	void Start () {
	
	}

	public IEnumerator ReadSavedData( FunkyRacerVersion iServerData )
	{
		// Yielding a plain value makes Unity wait one frame, so the file work starts a frame after
		// the coroutine is launched.
		yield return true;
		savedData = new SavedData();
		savedData.bundles = new List<BundleData>();
		string dataPath = Application.persistentDataPath + "/" + savedDataFilename;
		if( File.Exists( dataPath ) ){
			Debug.Log( dataPath + " found" );
			FileStream fs = new FileStream( (Application.persistentDataPath + "/" + savedDataFilename) , FileMode.Open );
			BinaryReader br = new BinaryReader(fs);
			// The file layout is an Int32 count followed by that many length-prefixed name and
			// version strings, the same order WriteSavedData writes.
			int bundleCount = br.ReadInt32();
			for( int i=0; i<bundleCount; i++ ){
				BundleData aData = new BundleData();
				aData.name = br.ReadString();
				aData.version = br.ReadString();
				savedData.bundles.Add (aData);
			}
			br.Close();
			fs.Close();
		}
		else{
			Debug.Log( dataPath + " not exist" );
			// A fresh install records the server's current bundle versions and saves them at once,
			// so the file exists on the next launch.
			InitSavedData( iServerData );
			WriteSavedData();
		}
		// Runs after both branches, so the version check is told to finish whether the data was
		// loaded or newly created.
		TCheckVersion.Self.mCheckVersion.InitFinish();
	}

	private void InitSavedData( FunkyRacerVersion iServerData ){
		for( int a=0; a<iServerData.BundleDatas.Length; a++ ){
			savedData.bundles.Add (iServerData.BundleDatas[a]);
		}
	}

	public void WriteSavedData()
	{
		FileStream fs = new FileStream( (Application.persistentDataPath + "/" + savedDataFilename), FileMode.Create );
		BinaryWriter bw = new BinaryWriter(fs);
		bw.Write( savedData.bundles.Count );
		for( int a=0; a<savedData.bundles.Count; a++ ){
			bw.Write( savedData.bundles[a].name );
			bw.Write( savedData.bundles[a].version );
		}
		bw.Close();
		fs.Close();
	}

	public void DeleteSavedData()
	{
		string dataPath = Application.persistentDataPath + "/" + savedDataFilename;
		if( File.Exists( dataPath ) ){
			File.Delete(dataPath);
		}
	}

	/// <summary>
	/// Returns false only when one entry matches both name and version. For example, a saved
	/// ("ui","2") with a query of ("ui","3") returns true.
	/// </summary>
	public bool IsDownloadNeeded( string name, string version )
	{
		for( int a=0; a<savedData.bundles.Count; a++ ){
			if( savedData.bundles[a].name == name && savedData.bundles[a].version == version ){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns early when any entry has the same name, whatever its version, so this never changes
	/// an existing version.
	/// </summary>
	public void AddSaveData( BundleData iData )
	{
		for( int a=0; a<savedData.bundles.Count; a++ ){
			if( savedData.bundles[a].name == iData.name ){
				return;
			}
		}
		BundleData aData = new BundleData();
		aData.name = iData.name;
		aData.version = iData.version;
		savedData.bundles.Add (aData);
		Debug.Log ("Add Bundle Save Data : " + aData.name + " " + aData.version);
	}

	/// <summary>
	/// Sets the version on every entry with this name and appends a new entry when none is found.
	/// </summary>
	public void DownloadCompleted( string name, string version )
	{
		bool bFound = false;
		for( int a=0; a<savedData.bundles.Count; a++ ){
			if( savedData.bundles[a].name == name ){
				savedData.bundles[a].version = version;
				bFound = true;
			}
		}
		
		if( !bFound ){
			BundleData aData = new BundleData();
			aData.name = name;
			aData.version = version;
			savedData.bundles.Add( aData );
		}
	}
}
