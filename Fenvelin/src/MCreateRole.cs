/*
 * Drives the car-selection screen shown while creating a role. Init finds the SelectCar child and
 * wires the Next, three car and four color buttons to this component through UIButtonMessage. It
 * tags each button with an MBasicData Index and applies the first car's default body color before
 * hiding the panel. Picking a car refreshes the color buttons from that car's CarMeshAvatatData
 * and resets the color, picking a color changes the BodyGround avatar, and Next opens a yes/no
 * confirmation. After SetToNext, the next Update runs ToMainMenu, which stores the chosen color
 * and starts the menu transition.
 */
using UnityEngine;

public enum eCreateState
{
    ToName,
    CreateCar,
    ToIntroduce
}

public class MCreateRole:MonoBehaviour
{
    public UIAtlas mAtlas;
    private GameObject mSelectCarObj = null;
    private UIButtonMessage mOKBtn;

    /// <summary>
    /// Array sizes come from the constants below; C# lets instance initializers use those consts
    /// regardless of declaration order.
    /// </summary>
    private UIButtonMessage[] mCarBtn = new UIButtonMessage[cSelectCarCount];
    private UIButtonMessage[] mColorBtn = new UIButtonMessage[cColorCount];
    private UIButtonMessage mNextBtn = null;
    /// <summary>
    /// Entry i holds the color sprite names and avatar IDs for car button i, filled in Init.
    /// </summary>
    private CarMeshAvatatData[] mCarAvatarData = new CarMeshAvatatData[cSelectCarCount];

    // State
    public eCreateState mState = eCreateState.ToName;

    private const byte cColorCount = 4;
    private const byte cSelectCarCount = 3;
    /// <summary>
    /// Selected car, 0 to 2; it picks both the highlighted car button and the color set.
    /// </summary>
    private byte mNowIndex = 0;

    // Item ID
    private int mColorItemID = 0;

    //wait server check
    eWaitServerResult mWaitServerState = eWaitServerResult.Null;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (mWaitServerState == eWaitServerResult.Complete)
        {
            // Resetting to Null first stops ToMainMenu from running again on later frames.
            mWaitServerState = eWaitServerResult.Null;
            ToMainMenu();
        }
    }

    public void Init()
    {
        mSelectCarObj = Extension.GetChildGameObject(gameObject, "SelectCar");
        Extension.SetChildSrpiteAtlas(mSelectCarObj, "Title1", mAtlas);
        Extension.SetLocalPostion(Extension.GetChildGameObject(mSelectCarObj, "Title1"), new Vector3(0.2f, -77, -10));
        Extension.SetChildSrpiteAtlas(mSelectCarObj, "Title2", mAtlas);

        mNextBtn = Extension.GetChildGameObject(mSelectCarObj, "Btn_Next").AddComponent<UIButtonMessage>();
        mNextBtn.functionName = "OnBtnClick";
        mNextBtn.target = gameObject;
        mNextBtn.trigger = UIButtonMessage.Trigger.OnClick;

        // Init Car Btn
        for (int i = 0; i < cSelectCarCount; i++)
        {
            // Queried with indices 0, 1 and 2, matching the three car buttons.
            mCarAvatarData[i] = TCarMeshAvatatData.Self.GetCarAvatarDataByIndex(i);

            mCarBtn[i] = Extension.GetChildGameObject(mSelectCarObj, "Btn_Car" + (i + 1)).AddComponent<UIButtonMessage>();
            mCarBtn[i].functionName = "OnSelectCarBtnClick";
            mCarBtn[i].target = gameObject;
            mCarBtn[i].trigger = UIButtonMessage.Trigger.OnClick;
            // The Index lets OnSelectCarBtnClick tell which car button was pressed.
            mCarBtn[i].gameObject.AddComponent<MBasicData>().Index = i;

            UISprite aCar = Extension.GetChildGameObject(mCarBtn[i].gameObject, "Icon").GetComponent<UISprite>();
            // Car IDs are fixed by position: indices 0, 1 and 2 get 120001, 120002 and 120003, and
            // the same number is used as the icon sprite name.
            if (i == 0)
            {
                mCarBtn[i].gameObject.GetComponent<MBasicData>().ID = 120001;
                Debug.Log(mCarBtn[i].gameObject.GetComponent<MBasicData>().ID.ToString());
                aCar.spriteName = "120001";
            }
            else if (i == 1)
            {
                mCarBtn[i].gameObject.GetComponent<MBasicData>().ID = 120002;
                Debug.Log(mCarBtn[i].gameObject.GetComponent<MBasicData>().ID.ToString());
                aCar.spriteName = "120002";
            }
            else if (i == 2)
            {
                mCarBtn[i].gameObject.GetComponent<MBasicData>().ID = 120003;
                Debug.Log(mCarBtn[i].gameObject.GetComponent<MBasicData>().ID.ToString());
                aCar.spriteName = "120003";
            }
        }

        // Init Color Btn
        for (int i = 0; i < cColorCount; i++)
        {
            mColorBtn[i] = Extension.GetChildGameObject(mSelectCarObj, "Btn_Color" + (i + 1)).AddComponent<UIButtonMessage>();
            mColorBtn[i].functionName = "OnColorBtnClick";
            mColorBtn[i].target = gameObject;
            mColorBtn[i].trigger = UIButtonMessage.Trigger.OnClick;
            // Color buttons get only an Index here; SetBtnSprite fills their ID from the selected
            // car's data.
            mColorBtn[i].gameObject.AddComponent<MBasicData>().Index = i;
        }

        mState = eCreateState.ToName;
        // mNowIndex is still 0 here, so SetBtnSprite and the default avatar both use the first
        // car's data.
        mColorItemID = mCarAvatarData[0].AvatarID1;
        SetBtnSprite();
        TCarAssembler.Self.mCarAssembler.SetBodyDefault(TCarAssembler.Self.mCarCenter.GetNowCarObj());
        TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), eAvatarType.BodyGround, mCarAvatarData[0].AvatarID1);
        // The panel starts hidden; ToCreatCar shows it.
        mSelectCarObj.SetActive(false);
    }

    void OnBtnClick(GameObject iObj)
    {
        switch (iObj.name)
        {
            case "Btn_Next":
                // Only opens the confirmation; accepting it runs the window's SelectCarOK
                // function.
                TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.YNBox, eSuggestionFunction.Cancle,
                                                       eSuggestionFunction.SelectCarOK,
                                                       TLanguageMgr.GetString(eStrEnum.Create_SelectCarCheck));
                break;
        }
    }

    void OnSelectCarBtnClick(GameObject iObj)
    {
        // Clicks are ignored while the suggestion window is open, so the selection cannot change
        // under a pending confirmation.
        if (TSuggestionWindow.Self.GetWindowActice())
        {
            return;
        }

        // Example: pressing Btn_Car2 gives Index 1, so mNowIndex becomes 1 and the color resets to
        // mCarAvatarData[1].AvatarID1.
        mNowIndex = (byte)iObj.GetComponent<MBasicData>().Index;
        mColorItemID = mCarAvatarData[mNowIndex].AvatarID1;
        ChangeCarBtnSprite();
        // SetBodyDefault comes before ChangeAvatar on every path in this class that changes the
        // color.
        TCarAssembler.Self.mCarAssembler.SetBodyDefault(TCarAssembler.Self.mCarCenter.GetNowCarObj());
        TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), eAvatarType.BodyGround, mCarAvatarData[mNowIndex].AvatarID1);
        SetBtnSprite();
    }

    void OnColorBtnClick(GameObject iObj)
    {
        if (TSuggestionWindow.Self.GetWindowActice())
        {
            return;
        }

        // SetBtnSprite gave this ID from the selected car's data, so a color button only yields
        // colors of the current car.
        mColorItemID = iObj.GetComponent<MBasicData>().ID;
        TCarAssembler.Self.mCarAssembler.SetBodyDefault(TCarAssembler.Self.mCarCenter.GetNowCarObj());
        TCarAssembler.Self.mCarAssembler.ChangeAvatar(TCarAssembler.Self.mCarCenter.GetNowCarObj(), eAvatarType.BodyGround, mColorItemID);
    }

    public void ToCreatCar()
    {
        mState = eCreateState.CreateCar;
        mSelectCarObj.SetActive(true);
        TGarage.Self.mGarage.SetScrollActive(true);
        // Only the highlight resets to the first car; mColorItemID and the color buttons keep
        // their earlier values.
        mNowIndex = 0;
        ChangeCarBtnSprite();
    }

    public void ToMainMenu()
    {
        // Hides this screen and tells TLoading to close, then stores mColorItemID as the car's
        // BodyGround item before starting CreatToMenu.
        TLoading.Self.mLoading.bClose = true;
        gameObject.SetActive(false);

        TCarAssembler.Self.mCarCenter.SetItmeIDByType(eAvatarType.BodyGround, mColorItemID);
        MGameSystem.Self.StartCoroutine(MGameSystem.Self.CreatToMenu());
    }

    /// <summary>
    /// Button i shows UseColor(i+1) as its Background sprite and carries AvatarID(i+1) as its ID;
    /// e.g. with mNowIndex 2 the third button gets mCarAvatarData[2].UseColor3 and AvatarID3.
    /// </summary>
    void SetBtnSprite()
    {
        UISprite aObj;

        for (int i = 0; i < cColorCount; i++)
        {
            if (i == 0)
            {
                aObj = Extension.GetChildGameObject(mColorBtn[i].gameObject, "Background").GetComponent<UISprite>();
                aObj.spriteName = mCarAvatarData[mNowIndex].UseColor1;
                mColorBtn[i].gameObject.GetComponent<MBasicData>().ID = mCarAvatarData[mNowIndex].AvatarID1;
            }
            else if (i == 1)
            {
                aObj = Extension.GetChildGameObject(mColorBtn[i].gameObject, "Background").GetComponent<UISprite>();
                aObj.spriteName = mCarAvatarData[mNowIndex].UseColor2;
                mColorBtn[i].gameObject.GetComponent<MBasicData>().ID = mCarAvatarData[mNowIndex].AvatarID2;
            }
            else if (i == 2)
            {
                aObj = Extension.GetChildGameObject(mColorBtn[i].gameObject, "Background").GetComponent<UISprite>();
                aObj.spriteName = mCarAvatarData[mNowIndex].UseColor3;
                mColorBtn[i].gameObject.GetComponent<MBasicData>().ID = mCarAvatarData[mNowIndex].AvatarID3;
            }
            else if (i == 3)
            {
                aObj = Extension.GetChildGameObject(mColorBtn[i].gameObject, "Background").GetComponent<UISprite>();
                aObj.spriteName = mCarAvatarData[mNowIndex].UseColor4;
                mColorBtn[i].gameObject.GetComponent<MBasicData>().ID = mCarAvatarData[mNowIndex].AvatarID4;
            }
        }
    }

    /// <summary>
    /// Gives the button at mNowIndex the box_up2 sprite with a small offset and returns the others
    /// to box_up at the origin, touching only each button's "box glass-1" child.
    /// </summary>
    void ChangeCarBtnSprite()
    {
        for (int i = 0; i < cSelectCarCount; i++)
        {
            UISprite aObj;
            if (i == mNowIndex)
            {
                aObj = Extension.GetChildGameObject(mCarBtn[i].gameObject, "box glass-1").GetComponent<UISprite>();
                aObj.spriteName = "box_up2";
                aObj.transform.localPosition = new Vector3(-1.7f, 0.5f, 0);
            }
            else
            {
                aObj = Extension.GetChildGameObject(mCarBtn[i].gameObject, "box glass-1").GetComponent<UISprite>();
                aObj.spriteName = "box_up";
                aObj.transform.localPosition = Vector3.zero;
            }
        }

    }

    /// <summary>
    /// Returns the fixed ID Init gave the selected car button, not the color ID.
    /// </summary>
    public int GetSelectCarGroupItemID()
    {
        return mCarBtn[mNowIndex].gameObject.GetComponent<MBasicData>().ID;
    }

    public int GetSelectCarBodyGroundItemID()
    {
        return mColorItemID;
    }

    public void SetSelectCarActive(bool iActive)
    {
        mSelectCarObj.SetActive(iActive);
    }

    public void SetToNext()
    {
        // Defers ToMainMenu to the next Update instead of running it inside the caller.
        mWaitServerState = eWaitServerResult.Complete;
    }

}
