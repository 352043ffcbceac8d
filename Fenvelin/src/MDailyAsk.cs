/*
 * Runs the two-step confirmation dialog for the daily panel. Init must run after mAtlas is set. It
 * attaches click handlers to four buttons, applies sprites from that atlas, fills both prompts
 * with localized text, and then hides the dialog. Btn_Right replaces the first prompt and its two
 * buttons with CheckWindow. Btn_Yes there sends a resign request for mDay, which MDaily sets
 * before showing the dialog. Every other button and path closes through CloseUI, which restores
 * the first step for the next opening.
 */
using UnityEngine;

public class MDailyAsk : MonoBehaviour
{
    public UIAtlas mAtlas;
    private UIButtonMessage mRightBtn;
    private UIButtonMessage mLeftBtn;
    private UIButtonMessage mYesBtn;
    private UIButtonMessage mNoBtn;
    /// <summary>
    /// Slot index, 0 to 6, of the day to resign. MDaily.OnItemBtnClick writes it, and it is read
    /// only when Btn_Yes is clicked.
    /// </summary>
    public byte mDay;

    public void Init()
    {
        GameObject vRightBtnObj = Extension.GetChildGameObject(gameObject, "Btn_Right");
        // All four buttons send to the same OnBtnClick, which tells them apart by GameObject name.
        // The child names here must therefore match its case labels.
        mRightBtn = vRightBtnObj.AddComponent<UIButtonMessage>();
        mRightBtn.functionName = "OnBtnClick";
        mRightBtn.target = gameObject;
        mRightBtn.trigger = UIButtonMessage.Trigger.OnClick;
        UISprite aSprite = Extension.GetChildGameObject(mRightBtn.gameObject, "Background").GetComponent<UISprite>();
        aSprite.atlas = mAtlas;
        aSprite.MakePixelPerfect();
        aSprite.spriteName = "btn_done";

        GameObject vLeftBtnObj = Extension.GetChildGameObject(gameObject, "Btn_Left");
        mLeftBtn = vLeftBtnObj.AddComponent<UIButtonMessage>();
        mLeftBtn.functionName = "OnBtnClick";
        mLeftBtn.target = gameObject;
        mLeftBtn.trigger = UIButtonMessage.Trigger.OnClick;
        aSprite = Extension.GetChildGameObject(mLeftBtn.gameObject, "Background").GetComponent<UISprite>();
        aSprite.atlas = mAtlas;
        aSprite.MakePixelPerfect();
        aSprite.spriteName = "btn_cancel";

        GameObject vYesObj = Extension.GetChildGameObject(gameObject, "CheckWindow/Btn_Yes");
        mYesBtn = vYesObj.AddComponent<UIButtonMessage>();
        mYesBtn.functionName = "OnBtnClick";
        mYesBtn.target = gameObject;
        mYesBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mYesBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);
        aSprite = Extension.GetChildGameObject(mYesBtn.gameObject, "Background").GetComponent<UISprite>();
        aSprite.atlas = mAtlas;
        aSprite.MakePixelPerfect();
        aSprite.spriteName = "btn_yes";

        GameObject vNoObj = Extension.GetChildGameObject(gameObject, "CheckWindow/Btn_No");
        mNoBtn = vNoObj.AddComponent<UIButtonMessage>();
        mNoBtn.functionName = "OnBtnClick";
        mNoBtn.target = gameObject;
        mNoBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mNoBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);
        aSprite = Extension.GetChildGameObject(mNoBtn.gameObject, "Background").GetComponent<UISprite>();
        aSprite.atlas = mAtlas;
        aSprite.MakePixelPerfect();
        aSprite.spriteName = "btn_no";

        UILabel aLabel = Extension.GetChildGameObject(gameObject, "SellMessage/Text").GetComponent<UILabel>();
        // The first step asks whether to resign; CheckWindow holds the second, confirming
        // question.
        aLabel.text = TLanguageMgr.GetString(eStrEnum.Ask_Resign);

        aLabel = Extension.GetChildGameObject(gameObject, "CheckWindow/Text").GetComponent<UILabel>();
        aLabel.text = TLanguageMgr.GetString(eStrEnum.Check_Resign);

        // Stays hidden until MDaily shows it for a chosen slot. CheckWindow keeps its prefab
        // visibility until CloseToCheck or CloseUI sets it.
        SetActive(false);


    }

    /// <summary>
    /// Clicks from objects with any other name are ignored.
    /// </summary>
    void OnBtnClick(GameObject go)
    {
        switch (go.name)
        {
            case "Btn_Right":
                {
                    CloseToCheck();
                }
                break;
            case "Btn_Left":
                {
                    CloseUI();
                }
                break;
            case "Btn_Yes":
                {
                    // The request is sent without waiting for a reply, and then the dialog closes.
                    TClientSendCommand.Self.Send_ResignLogin(mDay);
                    CloseUI();
                }
                break;
            case "Btn_No":
                {
                    CloseUI();
                }
                break;
        }
    }

    /// <summary>
    /// Switches to the confirm step by showing CheckWindow and hiding the first step's text and
    /// buttons; the dialog itself stays active.
    /// </summary>
    void CloseToCheck()
    {
        GameObject aCheckWindow = Extension.GetChildGameObject(gameObject, "CheckWindow");
        aCheckWindow.SetActive(true);
        GameObject vBtnLeftObj = Extension.GetChildGameObject(gameObject, "Btn_Left");
        vBtnLeftObj.SetActive(false);
        GameObject vBtnRightObj = Extension.GetChildGameObject(gameObject, "Btn_Right");
        vBtnRightObj.SetActive(false);
        GameObject vSellMessage = Extension.GetChildGameObject(gameObject, "SellMessage");
        vSellMessage.SetActive(false);
    }

    /// <summary>
    /// Restores the first-step layout before hiding the whole dialog, so reopening always starts at
    /// the first question, whichever button closed it.
    /// </summary>
    void CloseUI()
    {
        GameObject aCheckWindow = Extension.GetChildGameObject(gameObject, "CheckWindow");
        aCheckWindow.SetActive(false);
        GameObject vBtnLeftObj = Extension.GetChildGameObject(gameObject, "Btn_Left");
        vBtnLeftObj.SetActive(true);
        GameObject vBtnRightObj = Extension.GetChildGameObject(gameObject, "Btn_Right");
        vBtnRightObj.SetActive(true);
        GameObject vSellMessage = Extension.GetChildGameObject(gameObject, "SellMessage");
        vSellMessage.SetActive(true);
        SetActive(false);
    }

    public void SetActive(bool iActive)
    {
        gameObject.SetActive(iActive);
    }
}
