/*
 * Login screen behaviour: Init must run before clicks work, because it attaches UIButtonMessage
 * components so both child buttons call OnBtnClick on this object, which branches on the clicked
 * object's name. DoLobby registers a fresh random GUID as the mobile ID under social type 0.
 */
using System;
using UnityEngine;

public class MLogin : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Init()
	{
		this.mLoginBtn = base.gameObject.GetChildGameObject("Btn_Login").AddComponent<UIButtonMessage>();
		this.mLoginBtn.functionName = "OnBtnClick";
		this.mLoginBtn.target = base.gameObject;
		this.mLoginBtn.trigger = UIButtonMessage.Trigger.OnClick;
		this.mLobbyBtn = base.gameObject.GetChildGameObject("Btn_Lobby").AddComponent<UIButtonMessage>();
		this.mLobbyBtn.functionName = "OnBtnClick";
		this.mLobbyBtn.target = base.gameObject;
		this.mLobbyBtn.trigger = UIButtonMessage.Trigger.OnClick;
	}

	/// <summary>
	/// Only Btn_Login and Btn_Lobby act; any other object name does nothing.
	/// </summary>
	private void OnBtnClick(GameObject iObj)
	{
		string name = iObj.name;
		if (name != null)
		{
			if (!(name == "Btn_Login"))
			{
				if (name == "Btn_Lobby")
				{
					Debug.Log("GameMessage.Init()");
					MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.SkipTip), eGameMessageFunction.OnSkipTip));
				}
			}
			else if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				// Reached only when the device reports some reachability, and the loading overlay
				// is shown before TFBLogin.Self.FBLogin starts.
				TLoading.Self.SetActive(true);
				TFBLogin.Self.FBLogin();
			}
			else
			{
				// With no network the disconnect error message is shown instead of logging in.
				MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.ERROR_DISCONNECT), eGameMessageFunction.OnBtnClick));
			}
		}
	}

	public void DoLobby()
	{
		// A new GUID is made on every call, so each DoLobby sends a different ID.
		string iMobileID = Guid.NewGuid().ToString();
		TPlayerData.Self.mPlayerAccountData.mSocialType = 0;
		TPlayerData.Self.mPlayerAccountData.mMobileID = iMobileID;
		TClientSendCommand.Self.Send_UserID(TPlayerData.Self.mPlayerAccountData.mSocialType, TPlayerData.Self.mPlayerAccountData.mMobileID);
	}

	private UIButtonMessage mLoginBtn;

	private UIButtonMessage mLobbyBtn;
}
