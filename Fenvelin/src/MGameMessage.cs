/*
 * Runs a one-button message box. Init sets the text and routes the OK button's click to the method
 * whose name equals the chosen eGameMessageFunction value. Most handlers run their own action,
 * hide the box and release it through TGameMessage.Free on MGameSystem. In the version-update
 * state, Update also opens the store page by itself once the timer passes cOpenURLTime.
 */
using UnityEngine;

public class MGameMessage : MonoBehaviour {

    public eGameMessageFunction mState;
    public UIButtonMessage mBtn;

    /// <summary>
    /// This is the number of seconds before the version-update box opens the link by itself.
    /// </summary>
    const float cOpenURLTime = 5f;
    float mTimer = 0f;
    bool bOpenURL = false;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // bOpenURL limits the automatic open to once. After that, clicking OK can still open the
        // link again.
        if (mState == eGameMessageFunction.OnVersionUpdataBtnClick)
        {
            mTimer += Time.deltaTime;
            if (!bOpenURL && mTimer >= cOpenURLTime)
            {
                mTimer = 0f;
                bOpenURL = true;
                OnVersionUpdataBtnClick(mBtn.gameObject);
            }
        }

	}

    /// <summary>
    /// Each enum value's name has to match a handler method on this class, because ToString()
    /// becomes the message function name.
    /// </summary>
    public void Init(string iMessage, eGameMessageFunction iFunction)
    {
        mState = iFunction;
        GameObject aBtn = Extension.GetChildGameObject(gameObject, "Btn_OK");
        mBtn = aBtn.AddComponent<UIButtonMessage>();
        mBtn.functionName = iFunction.ToString();
        mBtn.target = gameObject;
        mBtn.trigger = UIButtonMessage.Trigger.OnClick;

        GameObject aMessageObj = Extension.GetChildGameObject(gameObject, "Message");
        UILabel aMsgLabel = aMessageObj.GetComponent<UILabel>();
        aMsgLabel.text = iMessage;

    }

    void OnBtnClick( GameObject iObj)
    {
        gameObject.SetActive(false);

        // The coroutine is hosted on MGameSystem because this object has just been deactivated.
        MGameSystem.Self.StartCoroutine(TGameMessage.Free());


    }
    void OnPortalBtnClick(GameObject iObj)
    {
        MGameSystem.Self.mPortalState = MGameSystem.PortalConnnect.Connenct;
        gameObject.SetActive(false);

        MGameSystem.Self.StartCoroutine(TGameMessage.Free());
    }
    void OnReLoginBtnClick( GameObject iObj)
    {
        // Disconnects before logging in again, so that Send_Login starts from a fresh connection.
        if( TClientSendCommand.Self.mClient.IsConnected() )
        {
            TClientSendCommand.Self.mClient.Disconnect();
        }
        TClientSendCommand.Self.Send_Login();

        gameObject.SetActive(false);

        MGameSystem.Self.StartCoroutine(TGameMessage.Free());
        Fenvelin.Network.TSDebug.info("OnReLoginBtnClick");
    }
    void OnCheckBundleBtnClick( GameObject iObj)
    { 
        gameObject.SetActive(false);
        MGameSystem.Self.StartCoroutine(TGameMessage.Free());
    }
    void OnChechkConnectBtnClick( GameObject iObj)
    {
        Fenvelin.Network.TSDebug.info("OnChechkConnectBtnClick");
         TClientSendCommand.Self.mCheckConnect.SetState(eConnectState.Connect);
 
         gameObject.SetActive(false);

         MGameSystem.Self.StartCoroutine(TGameMessage.Free());
    }
    void OnStoreBtnClick( GameObject iObj)
    {
        gameObject.SetActive(false);
        TLoading.Self.SetActive(false);
        MGameSystem.Self.StartCoroutine(TGameMessage.Free());

    }
    void OnRetryBtnClick( GameObject iObj )
    {
        gameObject.SetActive(false);
        TRaceBalance.Self.mUI.OnBalanceToMainMenu();

        MGameSystem.Self.StartCoroutine(TGameMessage.Free());
    }
    /// <summary>
    /// This handler neither hides nor frees the box, and TGameMessage.Free also refuses to free it
    /// for this state, so the box stays on screen.
    /// </summary>
    void OnVersionUpdataBtnClick( GameObject iObj)
    {
        string aURL = null;
        aURL = "https://play.google.com/store/apps/details?id=com.Fenvelin.FunkyRacer";

        Application.OpenURL(aURL);
        
    }

    void OnSkipTip(GameObject iObj)
    {
        Debug.Log("DoLobby");
        gameObject.SetActive(false);
        TLogin.Self.mLogin.DoLobby();
        MGameSystem.Self.StartCoroutine(TGameMessage.Free());

    }
}
