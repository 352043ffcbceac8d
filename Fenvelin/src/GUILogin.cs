/*
 * Builds and drives a server-error popup. The TServerErrorMessage.Init coroutine loads the
 * "UI/ServerErrorMessage" prefab under the game system's anchor, adds MServerErrorMessage to it,
 * wires the OK button and hides the popup. SetActive writes the type and text into the popup, then
 * shows or hides it. Clicking OK hides the popup, and also hides the loading screen if it is
 * showing. Free destroys the popup and clears the singleton so Init can build it again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fenvelin.Network;
using Fenvelin.Network.PortalServer;
using Fenvelin.Network.FunkyRacer;
using Fenvelin;


public class MServerErrorMessage : MonoBehaviour
{
	
	byte mErrorType=0;
	UIButtonMessage mConfirmBtn;
	UILabel mErrorMessage;	

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Must run before SetErrorMessage, which writes into the label found here. The added button
	/// sends OnBtnClick to this same object.
	/// </summary>
	public void Init()
	{				
		mConfirmBtn=Extension.GetChildGameObject(gameObject, "Btn_OK").AddComponent<UIButtonMessage>();
		mConfirmBtn.functionName="OnBtnClick";
		mConfirmBtn.target=gameObject;
		mConfirmBtn.trigger = UIButtonMessage.Trigger.OnClick;	
		mErrorMessage=Extension.GetChildGameObject(gameObject, "Label_ErrorMessage").GetComponent<UILabel>();		
	}	
	
	void OnBtnClick(GameObject iObj)
	{
		gameObject.SetActive(false);
		
		// Checks the loading object's own active flag, so the loading screen is hidden only when
		// it is up.
		if(TLoading.Self.mLoading.gameObject.activeSelf)
		{
			TLoading.Self.SetActive(false);
		}
	}
	
	public void SetErrorMessage(byte iType,string iStr)
	{
		mErrorType=iType;
		mErrorMessage.text=iStr;		
		TSDebug.info("Error Type = "+iType+"  ErrorMessage = "+iStr);
		Debug.Log("Error Type = "+iType+"  ErrorMessage = "+iStr);
	}
	
}

public class TServerErrorMessage
{
	public static TServerErrorMessage Self;

	public MServerErrorMessage mUI;
	
	public TServerErrorMessage ()
	{		
	}	
						
	static public IEnumerator Init()	
	{
		// Repeated Init calls do nothing while the singleton exists. Otherwise the coroutine waits
		// one frame before building the popup.
		if(Self != null)
			yield break;		
		
		yield return true;
		Self = new TServerErrorMessage();

		GameObject aObj = GBuild.BuildPrefab("UI/ServerErrorMessage");
		aObj.name = "ServerErrorMessage";
    	Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);
    	aObj.transform.localPosition = new Vector3(0,0,-800);
    	aObj.transform.localScale = Vector3.one;									
    	Self.mUI = aObj.AddComponent<MServerErrorMessage>();
    	Self.mUI.Init();
    	// Starts hidden; SetActive(true, ...) is what shows it.
    	Self.mUI.gameObject.SetActive(false);									
	}		
	
	/// <summary>
	/// The message is stored even when hiding, so the label always holds the last text passed in.
	/// </summary>
	public void SetActive(bool iActive,byte iType,string iStr)
	{
		mUI.SetErrorMessage(iType,iStr);
		mUI.gameObject.SetActive(iActive);	
	}		
	
	static public IEnumerator Free()
	{	
		if(Self == null)
			yield break;				
		yield return true;
		GameObject.DestroyObject(Self.mUI.gameObject);		
		Self = null;				
	}
}
