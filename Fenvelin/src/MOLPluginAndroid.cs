/*
 * Bridges Unity to Java MOL plugin classes on Android through JNI calls. The instance methods
 * open, close, resetSetting, setCheckCycle and setTimeout use the classes cached by initialize, so
 * initialize must run first on that component. The static openEx and getSaleItems build their own
 * class handles and need no setup. openEx also makes sure one component exists on a GameObject
 * named MOLPluginAndroid2. PurchaseResultEx passes a result string on to subscribers of the static
 * purchaseResultEx event.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenvelin.Network;

public class MOLPluginAndroid : MonoBehaviour {
	private AndroidJavaClass jc;
	private AndroidJavaClass webview;
	private static MOLPluginAndroid instance;
	private static GameObject mol = null;

	public delegate void PurchaseResultEx_ (string result);
	/// <summary>
	/// Static, so one subscription receives results whichever component gets PurchaseResultEx.
	/// </summary>
	public static event PurchaseResultEx_ purchaseResultEx;

	public void initialize() {
       jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
       webview = new AndroidJavaClass("com.fenvelin.plugin.mol.MOLWebView");

       AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	 public static void openEx(string address, string uid, int channelId, string productName, int productPrice) {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] open() called from Unity");

        // Created only on the first call and reused afterwards, so there is one MOLPluginAndroid2
        // object with one component.
        if (mol == null) {
            mol = new GameObject("MOLPluginAndroid2");
        }
        if (instance == null) {
            instance = mol.AddComponent<MOLPluginAndroid>();
        }

       AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
       // The activity reference is disposed when the using block ends, right after the Java open
       // call returns.
       using(AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
       {
		 AndroidJavaClass webview = new AndroidJavaClass("com.fenvelin.plugin.mol.MOLAgent");
		 webview.CallStatic("open",currentActivity,address,uid,channelId,productName,productPrice);
       }
	
    }
			
	/// <summary>
	/// Unlike openEx, passes a position and size along with the product data, and goes to
	/// MOLWebView instead of MOLAgent.
	/// </summary>
	public void open(string address,int x,int y,int width,int height, string uid, int channelId, string productName, int productPrice) {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] open() called from Unity");   
       using(AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
       {
		webview.CallStatic ("open", currentActivity, address, x, y, width, height, uid, channelId, productName, productPrice);
       }

	}
	public void close() {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] close() called from Unity");
		webview.CallStatic ("close");
	}
	
	/// <summary>
	/// Returns an empty array when the Java side gives a null array, detected as a null wrapper
	/// or a zero raw pointer.
	/// </summary>
	public static string[] getSaleItems(string address) {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] getSaleItems() called from Unity");
       List<string> itemList = new List<string> ();
       AndroidJavaClass webview = new AndroidJavaClass("com.fenvelin.plugin.mol.MOLWebView");
       AndroidJavaObject list = webview.CallStatic <AndroidJavaObject>("getSaleItems",address);
       if (list == null) return itemList.ToArray();
       
       // ConvertFromJNIArray turns the Java array into a C# string[], whose items are copied into
       // itemList.
       if (list.GetRawObject().ToInt32() != 0){
             string[] tmp= AndroidJNIHelper.ConvertFromJNIArray<string[]>(list.GetRawObject());                           
             for (int i = 0; i < tmp.Length; i++) {
                 itemList.Add(tmp[i]);
             }        
        }
       
       // The Java reference is released before returning; the early return on a null wrapper skips
       // this because there is nothing to release.
       list.Dispose();               
       return itemList.ToArray();
	}
    public  void resetSetting() {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] resetSetting() called from Unity");
		webview.CallStatic ("resetSetting");
	}
	
	public void setCheckCycle(int cycle) {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] setCheckCycle() called from Unity");
		webview.CallStatic ("setCheckCycle", cycle);
	}
	
	public void setTimeout(int timeout) {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] setTimeout() called from Unity");
		webview.CallStatic ("setTimeout", timeout);
	}
	
	/// <summary>
	/// Only logs the result; no event is raised.
	/// </summary>
	public void PurchaseResult(string result) {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] PurchaseResult("+result+")");
	}
	
   
	public void PurchaseResultEx(string result) {
       Fenvelin.Network.TSDebug.info ("[MOLPluginAndroid] PurchaseResultEx("+result+")");
    	// With no subscribers the result is only logged.
    	if( purchaseResultEx != null ){ 
            purchaseResultEx(result);
        }
	}
}
