/*
 * Sends actions through the game client, queuing them while the link is down and reconnecting from
 * Update through an eConnectState machine. Init must run before CheckClientConnect or any state
 * other than Null, because both use mClient. Queued actions pass through Connect, then
 * SendReLogin, then possibly SendReLoginOK until ReLoginOK is called, then SendAction, which sends
 * them and returns to Null.
 */
using Fenvelin.Network;
using UnityEngine;
using System.Collections.Generic;

public class MClientConnect : MonoBehaviour
{
	/// <summary>
	/// Time the loading UI stays up after a direct send before Update hides it.
	/// </summary>
	private const float cClientWaitTime = 1.5f;

	/// <summary>
	/// Interval between connection checks and between queued sends.
	/// </summary>
	private const float cConnectWaitTime = 3f;

	private TSClientHandlerEx mClient;

	/// <summary>
	/// Opening the loading UI waits in Update until TLoading.Self exists.
	/// </summary>
	private bool bOpenLoadingUI;

	private bool bWait;

	private float mWaitTimer;

	private float mTimer;

	/// <summary>
	/// Counts failed 3-second checks; three of them, about 9 seconds, stop the retries.
	/// </summary>
	private byte mConnectCount;

	private eConnectState mState;

	/// <summary>
	/// Actions waiting for a connection, sent oldest first.
	/// </summary>
	private List<TSActionBase> mActionList = new List<TSActionBase>();

	private void Start()
	{
	}

	private void Update()
	{
		if (this.bOpenLoadingUI && TLoading.Self != null)
		{
			this.bOpenLoadingUI = false;
			TLoading.Self.SetActive(true);
		}
		if (this.bWait)
		{
			this.mWaitTimer += Time.deltaTime;
			if (this.mWaitTimer >= cClientWaitTime)
			{
				this.mWaitTimer = 0f;
				this.bWait = false;
				if (TLoading.Self != null)
				{
					TLoading.Self.SetActive(false);
				}
			}
		}
		// Null and WaitBtnClick leave the connection alone, and WaitBtnClick is left only through
		// SetState.
		if (this.mState == eConnectState.Null)
		{
			return;
		}
		if (this.mState == eConnectState.WaitBtnClick)
		{
			return;
		}
		if (this.mState == eConnectState.Connect)
		{
			// The state moves before Connect, so the call is made once and not every frame.
			this.mState = eConnectState.SendReLogin;
			this.mClient.Connect();
		}
		else if (this.mState == eConnectState.SendReLogin)
		{
			if (this.mClient.IsConnected())
			{
				this.mTimer = 0f;
				this.mConnectCount = 0;
				// After a completed login, the state holds at SendReLoginOK until ReLoginOK
				// switches it to SendAction.
				if (TClientSendCommand.Self.bLoginComplete)
				{
					this.mState = eConnectState.SendReLoginOK;
					TClientSendCommand.Self.Send_LoginReConnected();
				}
				else
				{
					this.mState = eConnectState.SendAction;
				}
			}
			else
			{
				this.mTimer += Time.deltaTime;
				
				if (this.mTimer >= cConnectWaitTime)
				{
					this.mTimer = 0f;
					if (!this.mClient.IsConnected())
					{
						this.mConnectCount += 1;
						TSDebug.info("Dis Connected!");
						Debug.Log("Dis Connected!");
						if (this.mConnectCount >= 3)
						{
							TSDebug.info("Connect Count >= 3");
							Debug.Log("Connect Count >= 3");
							this.mState = eConnectState.WaitBtnClick;
							this.mConnectCount = 0;
							MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.ERROR_DISCONNECT), eGameMessageFunction.OnChechkConnectBtnClick));
						}
					}
				}
			}
		}
		else if (this.mState == eConnectState.SendReLoginOK)
		{
			return;
		}
		else if (this.mState == eConnectState.SendAction)
		{
			// Sends one queued action per 3 seconds. With two queued, they go at about 3 and 6
			// seconds, then loading hides and the state returns to Null.
			if (this.mActionList.Count > 0)
			{
				this.mTimer += Time.deltaTime;
				if (this.mTimer >= cConnectWaitTime)
				{
					this.mTimer = 0f;
					if (this.mClient.IsConnected())
					{
						this.mClient.GetSession().SendAction(this.mActionList[0]);
						this.mActionList.RemoveAt(0);
						if (this.mActionList.Count == 0)
						{
							TLoading.Self.SetActive(false);
							this.mState = eConnectState.Null;
						}
						TSDebug.info("RE Connected!");
						Debug.Log("RE Connected!");
					}
					else
					{
						// A lost link restarts the reconnect and keeps the unsent actions.
						this.mState = eConnectState.Connect;
					}
				}
			}
			else
			{
				this.mState = eConnectState.Null;
			}
		}
	}

	public void Init()
	{
		this.mClient = TClientSendCommand.Self.mClient;
	}

	public void CheckClientConnect(TSActionBase iAction)
	{
		// While a reconnect is in progress, actions are queued even if the link is up.
		if (this.mClient.IsConnected() && this.mState == eConnectState.Null)
		{
			this.bWait = true;
			this.mWaitTimer = 0f;
			
			// Action 11016 never opens the loading UI, whether it is sent here or queued.
			if (iAction.GetAction() != 11016)
			{
				this.bOpenLoadingUI = true;
			}
			
			// These codes clear bWait, so the 1.5-second timer does not hide their loading UI.
			if (iAction.GetAction() == 11080 || 
				iAction.GetAction() == 11085 || 
				iAction.GetAction() == 11005 || 
				iAction.GetAction() == 11026 || 
				iAction.GetAction() == 11060 || 
				iAction.GetAction() == 11122 ||
				iAction.GetAction() == 11230 || 
				iAction.GetAction() == 11001)
			{
				this.bWait = false;
			}
			
			this.mClient.GetSession().SendAction(iAction);
			TSDebug.info("Send = " + iAction);
			Debug.Log("Send = " + iAction);
		}
		else
		{
			if (!this.mClient.IsConnected())
			{
				this.mState = eConnectState.Connect;
			}
			if (iAction.GetAction() != 11016)
			{
				TLoading.Self.SetActive(true);
			}
			this.mActionList.Add(iAction);
			TSDebug.info("DisConnected ---- " + iAction);
			Debug.Log("DisConnected ---- " + iAction);
		}
	}

	public void ReLoginOK()
	{
		TSDebug.info("ConnectState = SendAction");
		Debug.Log("ConnectState = SendAction");
		this.mState = eConnectState.SendAction;
	}

	public void SetState(eConnectState iState)
	{
		this.mState = iState;
	}
}
