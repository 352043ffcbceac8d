/*
 * Wires an exit confirmation dialog. Init attaches click handlers to Btn_Exit and Btn_Cancel,
 * applies mAtlas to their Background children, and sets the localized prompt. Btn_Exit quits the
 * application. Btn_Cancel hides the dialog and starts TExit.Free, which destroys it.
 */
using UnityEngine;
using Fenvelin.Network;

public class MExit : MonoBehaviour
{
    public UIAtlas mAtlas;
    private UIButtonMessage mExitBtn;
    private UIButtonMessage mCancelBtn;

    void Start()
    {

    }

    void Update()
    {

    }


    /// <summary>
    /// mAtlas must be assigned before this runs; TExit sets it from the ExitLA bundle first.
    /// </summary>
    public void Init()
    {
        TSDebug.info("Exit Init");
        GameObject vExitObj = Extension.GetChildGameObject(gameObject, "Btn_Exit");
        mExitBtn = vExitObj.AddComponent<UIButtonMessage>();
        mExitBtn.functionName = "OnBtnClick";
        mExitBtn.target = gameObject;
        mExitBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mExitBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);
        GameObject vCancelObj = Extension.GetChildGameObject(gameObject, "Btn_Cancel");
        mCancelBtn = vCancelObj.AddComponent<UIButtonMessage>();
        mCancelBtn.functionName = "OnBtnClick";
        mCancelBtn.target = gameObject;
        mCancelBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mCancelBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        Extension.GetChildGameObject(gameObject, "WindowText").GetComponent<UILabel>().text = TLanguageMgr.GetString(eStrEnum.Exit_Check_Exit);
    }
    void OnBtnClick(GameObject go)
    {
        switch (go.name)
        {
            case "Btn_Exit":
                Application.Quit();
                break;
            case "Btn_Cancel":
                TSDebug.info("Btn_Cancel Click");
                gameObject.SetActive(false);
                // Free runs through MGameSystem rather than this component: this object has just
                // been deactivated, and Free destroys it, so a coroutine started here would not
                // run.
                MGameSystem.Self.StartCoroutine(TExit.Free());
                TSDebug.info("Btn_Cancel Click Finish");
                break;
        }
    }
}
