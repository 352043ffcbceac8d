/*
 * Shows the player's name, coin, oil and ticket counts in a title bar and runs a countdown for
 * ticket refills. TMenuTitle.Init builds the MenuTitleUI prefab, attaches MMenuTitle and calls its
 * Init before anything reads the labels, then creates a separate TicketTimer object whose
 * MTicketTimer finds the countdown label through TMenuTitle.Self. Other code refreshes labels by
 * setting MMenuTitle's public flags, which Update clears and acts on once each. The timer counts
 * elapsed seconds toward a 120 second period while tickets are under 15, pausing during races, and
 * hides the countdown once the cap is reached.
 */
using UnityEngine;
using System.Collections;

public class MMenuTitle : MonoBehaviour {
    public bool bUpdateALL = true;
    public bool bUpdateName;
    public bool bUpdateCoin;
    public bool bUpdateOil;
    public bool bUpdateTicket;
    private GameObject mTitleBar;
    private UILabel mName;
    private UILabel mCoinText;
    private UILabel mOilText;
    private UILabel mTicketText;
    private UIButtonMessage mCoinBtn;
    private UIButtonMessage mOilBtn;
    private UIButtonMessage mTicketBtn;
    private GameObject mCountDownObj;

    void Start() {
    }

    /// <summary>
    /// Each flag is a one-shot request that is reset before its refresh runs, so setting it several
    /// times in one frame still gives one refresh. bUpdateALL starts true, so the first frame
    /// repeats the full refresh.
    /// </summary>
    void Update() {
        if (bUpdateALL) {
            bUpdateALL = false;
            UpdatePlayerData();
        }
        if (bUpdateName) {
            bUpdateName = false;
            UpdatePlayerName();
        }
        if (bUpdateCoin) {
            bUpdateCoin = false;
            UpdatePlayerCoin();
        }
        if (bUpdateOil) {
            bUpdateOil = false;
            UpdatePlayerOil();
        }
        if (bUpdateTicket) {
            bUpdateTicket = false;
            UpdatePlayerTicket();
        }
    }

    /// <summary>
    /// Must run before the first Update because the refresh methods use the labels cached here.
    /// Each add button gets a UIButtonMessage that sends OnBtnClick to this object on click.
    /// </summary>
    public void Init() {
        mTitleBar = this.gameObject.GetChildGameObject("BG_TitleBar");

        mName = this.gameObject.GetChildGameObject("Label_PlayerName").GetComponent<UILabel>();

        mCoinText = this.gameObject.GetChildGameObject("Label_Coin").GetComponent<UILabel>();

        mOilText = this.gameObject.GetChildGameObject("Label_Oil").GetComponent<UILabel>();

        mTicketText = this.gameObject.GetChildGameObject("Label_Ticket").GetComponent<UILabel>();

        mCountDownObj = this.gameObject.GetChildGameObject("CountDown");

        mName.text = TPlayerData.Self.mBasciData.mPlayerName;
        mCoinText.text = TPlayerData.Self.mBasciData.mCoin.ToString();
        mOilText.text = TPlayerData.Self.mBasciData.mOil.ToString();
        mTicketText.text = TPlayerData.Self.mBasciData.mTicket.ToString();

        mCoinBtn = this.gameObject.GetChildGameObject("Btn_CoinAdd").AddComponent<UIButtonMessage>();
        mCoinBtn.functionName = "OnBtnClick";
        mCoinBtn.target = gameObject;
        mCoinBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mOilBtn = this.gameObject.GetChildGameObject("Btn_OilAdd").AddComponent<UIButtonMessage>();
        mOilBtn.functionName = "OnBtnClick";
        mOilBtn.target = gameObject;
        mOilBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mTicketBtn = this.gameObject.GetChildGameObject("Btn_TicketAdd").AddComponent<UIButtonMessage>();
        mTicketBtn.functionName = "OnBtnClick";
        mTicketBtn.target = gameObject;
        mTicketBtn.trigger = UIButtonMessage.Trigger.OnClick;
    }

    /// <summary>
    /// The clicked object's name picks the action: only Btn_OilAdd starts TInAppPurchases.Init,
    /// Btn_TicketAdd does nothing, and other names such as Btn_CoinAdd match no case.
    /// </summary>
    void OnBtnClick(GameObject iObj) {
        switch (iObj.name) {
            case "Btn_OilAdd":
                MGameSystem.Self.StartCoroutine(TInAppPurchases.Init());
                break;
            case "Btn_TicketAdd":
                break;
        }
    }

    public void SetActiveTitleBar(bool iActive) {
        mTitleBar.SetActive(iActive);
    }

    public void UpdatePlayerData() {
        mName.text = TPlayerData.Self.mBasciData.mPlayerName;
        mCoinText.text = TPlayerData.Self.mBasciData.mCoin.ToString();
        mOilText.text = TPlayerData.Self.mBasciData.mOil.ToString();
        mTicketText.text = TPlayerData.Self.mBasciData.mTicket.ToString();
    }
    public void UpdatePlayerName() {
        mName.text = TPlayerData.Self.mBasciData.mPlayerName;
    }
    public void UpdatePlayerCoin() {
        mCoinText.text = TPlayerData.Self.mBasciData.mCoin.ToString();
    }
    public void UpdatePlayerOil() {
        mOilText.text = TPlayerData.Self.mBasciData.mOil.ToString();
    }
    public void UpdatePlayerTicket() {
        mTicketText.text = TPlayerData.Self.mBasciData.mTicket.ToString();
    }

    /// <summary>
    /// Reuses the bar for another player's profile: the name comes from the friend UI's selection,
    /// and every count label, add button and the countdown are hidden.
    /// </summary>
    public void SetToFriendScreen() {
        mName.text = TFriend.Self.mUI.GetSelectName();

        mCoinText.gameObject.SetActive(false);
        mOilText.gameObject.SetActive(false);
        mTicketText.gameObject.SetActive(false);
        SetCountDownObj(false);

        mCoinBtn.gameObject.SetActive(false);
        mOilBtn.gameObject.SetActive(false);
        mTicketBtn.gameObject.SetActive(false);

        mTitleBar.GetComponent<UISprite>().spriteName = "bg_up-plane";
    }

    /// <summary>
    /// Restores labels, buttons and sprite but leaves the countdown as it is, since MTicketTimer
    /// sets its visibility through SetCountDownObj.
    /// </summary>
    public void SetToMainScreen() {
        mName.text = TPlayerData.Self.mBasciData.mPlayerName;

        mCoinText.gameObject.SetActive(true);
        mOilText.gameObject.SetActive(true);
        mTicketText.gameObject.SetActive(true);

        mCoinBtn.gameObject.SetActive(true);
        mOilBtn.gameObject.SetActive(true);
        mTicketBtn.gameObject.SetActive(true);

        mTitleBar.GetComponent<UISprite>().spriteName = "bg_up-plane2";
    }

    public void SetCountDownObj(bool iActive) {
        mCountDownObj.SetActive(iActive);
    }

    public GameObject GetCountDownObj() {
        return mCountDownObj;
    }
}
/// <summary>
/// mTime holds the seconds elapsed in the current period, and the remaining time shown is 120 minus
/// mTime.
/// </summary>
public class MTicketTimer : MonoBehaviour {
    private const byte mTicketCount = 15;
    private const float mCountDownTime = 120.0f;
    private UILabel mCountDown;
    public float mTime;
    public bool bStart;
    public bool bUpdate = true;

    /// <summary>
    /// Runs before this component's first Update, so TMenuTitle.Self.mMenuTitle must already be
    /// initialised, which TMenuTitle.Init does before creating this object.
    /// </summary>
    void Start() {
        mCountDown = TMenuTitle.Self.mMenuTitle.GetCountDownObj().GetChildGameObject("Label_CountDown").GetComponent<UILabel>();
        if (TPlayerData.Self.mBasciData.mTicket >= mTicketCount)
            TMenuTitle.Self.mMenuTitle.SetCountDownObj(false);
    }

    void Update() {
        if (this.gameObject == null)
            return;

        // One-time setup: resumes from the elapsed time saved in TPlayerData.mTicketTimer, or from
        // 120 when that is 0, which leaves nothing remaining, so the first counted frame ends the
        // period.
        if (bUpdate) {
            bUpdate = false;
            if (TPlayerData.Self.mTicketTimer == 0.0f)
                mTime = mCountDownTime;
            else
                mTime = TPlayerData.Self.mTicketTimer;

            if (TPlayerData.Self.mBasciData.mTicket < mTicketCount)
                bStart = true;
        }

        if (bStart) {
            // During a race the early return also skips the cap check at the end of Update.
            if (MGameSystem.Self.mGameState == eGameState.GS_RACE)
                return;

            if (TPlayerData.Self.mBasciData.mTicket < mTicketCount) {
                mTime += Time.deltaTime;
                // Period over: sends the ticket update command, resets mTime and shows "02:00".
                // Because bStart is cleared, counting resumes only if bStart or bUpdate is set
                // again. When tickets are at 14, one below the cap, the countdown is hidden.
                if (mCountDownTime - mTime <= 0.0f) {
                    bStart = false;
                    mTime = 0.0f;
                    TClientSendCommand.Self.Send_PlayerUpdateTicket();
                    UpdateCountDownLabel(mCountDownTime - mTime);
                    if (TPlayerData.Self.mBasciData.mTicket + 1 == mTicketCount)
                        TMenuTitle.Self.mMenuTitle.SetCountDownObj(false);
                } else {
                    UpdateCountDownLabel(mCountDownTime - mTime);
                }
            } else if (TPlayerData.Self.mBasciData.mTicket >= mTicketCount) {
                TMenuTitle.Self.mMenuTitle.SetCountDownObj(false);
            }
        }

        if (TPlayerData.Self.mBasciData.mTicket >= mTicketCount && TMenuTitle.Self != null && TMenuTitle.Self.mMenuTitle.GetCountDownObj().activeSelf)
            TMenuTitle.Self.mMenuTitle.SetCountDownObj(false);
    }

    /// <summary>
    /// Truncates to whole minutes and seconds and pads each to two digits: 95.4 gives minute 1 and
    /// second 35, shown as "01:35", and 120 gives "02:00".
    /// </summary>
    public void UpdateCountDownLabel(float iTime) {
        string lText = string.Empty;
        byte lMinute = (byte)(iTime / 60.0f);
        byte lSecond = (byte)(iTime % 60.0f);

        if (lMinute < 10)
            lText = lText + "0" + lMinute;
        else
            lText += lMinute;

        if (lSecond < 10)
            lText = lText + ":0" + lSecond;
        else
            lText = lText + ":" + lSecond;

        mCountDown.text = lText;
    }
}
public class TMenuTitle {
    public static TMenuTitle Self;
    public MMenuTitle mMenuTitle;
    public MTicketTimer mTicketTimer;
    GameObject mTimerObj;

    public static IEnumerator Init() {
        if (Self != null)
            yield break;
        else
            yield return true;

        Self = new TMenuTitle();

        GameObject MenuTitleObj = GBuild.BuildPrefab("UI/MenuTitleUI");
        MenuTitleObj.name = "MenuTitle";
        MGameSystem.Self.GetAnchorObj().AddChild(MenuTitleObj);
        MenuTitleObj.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
        MenuTitleObj.transform.localScale = Vector3.one;

        Self.mMenuTitle = MenuTitleObj.AddComponent<MMenuTitle>();
        Self.mMenuTitle.Init();
        // SetActive also calls SetToMainScreen, which uses the cached labels, so it must come
        // after mMenuTitle.Init.
        Self.SetActive(false);

        // The timer is a separate root object rather than a child of the bar, so hiding the bar
        // does not stop the countdown, and Free destroys it on its own.
        Self.mTimerObj = new GameObject("TicketTimer");
        Self.mTicketTimer = Self.mTimerObj.AddComponent<MTicketTimer>();
    }

    public static IEnumerator Free() {
        if (Self == null)
            yield break;
        else
            yield return true;

        GameObject.DestroyObject(Self.mTimerObj);
        GameObject.DestroyObject(Self.mMenuTitle.gameObject);
        Self = null;
    }

    /// <summary>
    /// Whatever iActive is, the bar also goes back to the main-screen layout, so hiding it after
    /// SetFriend drops the friend layout.
    /// </summary>
    public void SetActive(bool iActive) {
        this.mMenuTitle.gameObject.SetActive(iActive);
        this.mMenuTitle.SetToMainScreen();
    }

    public void SetFriend() {
        this.mMenuTitle.gameObject.SetActive(true);
        mMenuTitle.SetToFriendScreen();
    }
}
