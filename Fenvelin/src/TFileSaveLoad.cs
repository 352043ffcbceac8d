/*
 * Saves one string to a file under the persistent data path and reads it back, using
 * length-prefixed binary strings so FileLoad reads exactly what FileSave wrote.
 */
using UnityEngine;
using System.IO;

//以二進位寫檔
public class TFileSaveLoad {

	/// <summary>
	/// Returns null when the file does not exist.
	/// </summary>
	public static string FileLoad( string iFileName ){
		string aStr = null;
		string dataPath = Application.persistentDataPath + "/" + iFileName;
		if( File.Exists( dataPath ) ){
			FileStream fs = new FileStream( (Application.persistentDataPath + "/" + iFileName) , FileMode.Open );
			BinaryReader br = new BinaryReader(fs);
			aStr = br.ReadString();
			br.Close();
			fs.Close();
		}
		return aStr;
	}

	/// <summary>
	/// FileMode.Create replaces any earlier content of the file.
	/// </summary>
	public static void FileSave( string iFileName, string iStr ){
		FileStream fs = new FileStream( (Application.persistentDataPath + "/" + iFileName), FileMode.Create );
		BinaryWriter bw = new BinaryWriter(fs);
		bw.Write( iStr );
		bw.Close();
		fs.Close();
	}
}
