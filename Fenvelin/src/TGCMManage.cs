using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

using Fenvelin.Network;

public class TGCMManage  
{
	public static TGCMManage Self;
	private static string cFileName = "Reg.sav";
	private static string cSendID = "YOUR_GCM_SENDER_ID";
	
	///Send Web URL
	private static string cServerURL = "http://websystem.example:1234/www/FunkyRacerWebSystem/showExt/savepush.php";
	
	///regID
	private string mRegID;
	
	private static System.Action<bool,string> hr;
	
	/// <summary>
	/// A second call returns at once while Self is set. Listeners are attached before register() so
	/// the registration result reaches the handlers below.
	/// </summary>
	public static IEnumerator Init()
	{
        if (Self != null)
            yield break;

        yield return true;

        Self = new TGCMManage();

        new GameObject("GCM Listener").AddComponent<MGCMManage>();

        Self.AddListen();
        Self.Register();
	}
	
	///Regist
	public void Register()
	{
		GoogleCloudMessaging.register(cSendID);
	}
	
	///Send to WebServer
	///<param name="iFinish">Send Finish</param>
	public IEnumerator RegisterDeviceWithServer( System.Action<bool,string> iFinish )
	{
		string aURL = cServerURL + "?regid=" + mRegID + "&device=Android";
		TSDebug.info("URL = " + aURL);
		
		using (WWW www = new WWW(aURL))
		{
	        // wait until the request has finished
	        yield return www;

	        // if there was a callback, send the error as the 2nd param. will be null on success
	        if(iFinish != null)
			{
				if (www.text.StartsWith("ok"))
				{
					iFinish(true,null);
				}
				else
				{
					iFinish(false,www.error);
				}
			}
		}
	}
	
	///Add Listen
	public void AddListen()
	{
		GoogleCloudMessagingManager.notificationReceivedEvent += NotificationReceivedEvent;
		GoogleCloudMessagingManager.registrationSucceededEvent += RegistrationSucceededEvent;
		GoogleCloudMessagingManager.registrationFailedEvent += RegistrationFailedEvent;
		GoogleCloudMessagingManager.unregistrationSucceededEvent += UnRegistrationSucceededEvent;
		GoogleCloudMessagingManager.unregistrationFailedEvent += UnRegistrationFailedEvent;
	}
	
	///Received
	void NotificationReceivedEvent( Dictionary<string,object> dict )
	{
		TSDebug.info("NotificationReceivedEvent");
		Utils.logObject( dict );
	}
	
	///RegistSuccess
	void RegistrationSucceededEvent( string registrationId )
	{
        // The ID is sent only when it differs from the saved one. The file is written after a
        // successful upload, so a failed upload is repeated on a later launch.
        if (TFileSaveLoad.FileLoad(cFileName) == registrationId)
        {
            TSDebug.info("RegID is Same");
            return;
        }
        

		mRegID = registrationId;

		// This class is not a MonoBehaviour, so the coroutine runs on MGameSystem.Self.
		MGameSystem.Self.StartCoroutine(RegisterDeviceWithServer( (bool didSucceed, string error) =>
		{
			if( didSucceed )
			{
				TFileSaveLoad.FileSave(cFileName, registrationId);
				TSDebug.info("Fenvelin Server registration successful");
			}
			else
				TSDebug.info("Fenvelin Server registration failed: " + error);
				
		}));	
	}
	
	///RegistFail
	void RegistrationFailedEvent( string error )
	{
		TSDebug.info("RegistrationFailedEvent: " + error);
	}
	
	///Unregist
	void UnRegistrationSucceededEvent()
	{
		TSDebug.info("UnRegistrationSucceededEvent");
	}
	
	/// unregist error
	void UnRegistrationFailedEvent( string error )
	{
		TSDebug.info("UnRegistrationFailedEvent: " + error);
	}
}
