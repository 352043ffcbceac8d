/*
 * Wraps an Android Java plugin class so Unity code can ask for the device's external storage and
 * picture directory paths. initialize must run before either getter, because both call static
 * methods through the class handle it creates. Each getter logs its call and returns the string
 * the Java side gives back.
 */
using UnityEngine;

using Fenvelin.Network;


public class FenvelinMagicPluginAndroid : MonoBehaviour
{
	private AndroidJavaClass jc;
	private AndroidJavaClass tronpymagic;
	
	public void initialize() 
	{
		// Find class from Unity jar 
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		// Find class from Fenvelin plug-in jar
		tronpymagic = new AndroidJavaClass("com.fenvelin.plugin.tronpymagic.FenvelinMagic");
	}
	
	public string GetExternalStorageDirectory()
	{
		TSDebug.info("[FenvelinMagicPluginAndroid] GetExternalStorageDirectory() called from Unity");
		return tronpymagic.CallStatic<string>("getExternalStorageDirectory");
	}
	
	public string GetPictureDirectory()
	{
		TSDebug.info("[FenvelinMagicPluginAndroid] GetPictureDirectory() called from Unity");
		return tronpymagic.CallStatic<string>("getPictureDirectory");	
	}
	
	/// <summary>
	/// Only logs the result string it receives; nothing else reads it here.
	/// </summary>
	public void FenvelinMagicResult(string result)
	{
		TSDebug.info("[FenvelinMagicPluginAndroid] FenvelinMagicResult(" + result + ")");	
	}
}
