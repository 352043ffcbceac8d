/*
 * A settings panel where a draggable bar sets the tilt-control speed and a mini car previews it.
 * Update tracks a touch drag that starts when a raycast hits the object named "Bar", and moves the
 * bar horizontally within ±175. FixedUpdate turns the bar's x into mMoveSpeed and moves the car by
 * accelerometer tilt times that speed, clamped to a rectangle. Nothing runs until Init sets bInit.
 * SetBarPos maps a speed back to a bar position, and the back button saves a changed speed and
 * hides the panel.
 */
using UnityEngine;

public class MMoveControll : MonoBehaviour
{
    /// <summary>
    /// The bar x range is ±175. With cAddSpeedValue the speed spans 5 at x = -175 to 5 + 350 ×
    /// 0.12857144 ≈ 50 at x = 175.
    /// </summary>
    private const float cMaxValue = 175;
    private const float cMinValue = -175;
    private const float cAddSpeedValue = 0.12857144f;

    private GameObject mMiniCar;
    private GameObject mBar;

    public UIAtlas mAtlas;

    private UIButtonMessage mBackBtn;

    /// <summary>
    /// Drag direction of the last moved frame: 1 right, 2 left, 0 no change.
    /// </summary>
    private byte mSide;

    private float mMouseX;
    private float mPreMouseX;
    /// <summary>
    /// Never assigned in this class, so Init places the bar at x 0 until SetBarPos moves it.
    /// </summary>
    private float mNowX;
    private RaycastHit mHit;

    /// <summary>
    /// True while a drag that began on the bar is in progress.
    /// </summary>
    private bool bClick;

    /// <summary>
    /// Bounds, in local units, that the mini car is clamped to.
    /// </summary>
    private float mTop = 480.0f;
    private float mBottom = -150.0f;
    private float mLeft = -320.0f;
    private float mRight = 320.0f;

    public float mMoveSpeed;

    private bool bInit;

    void Start()
    {

    }

    void FixedUpdate()
    {
        if (!bInit)
        {
            return;
        }
        // Speed is recomputed from the bar every physics step. Bar x 0 gives 5 + 175 × 0.12857144
        // ≈ 27.5.
        mMoveSpeed = 5.0f + (mBar.transform.localPosition.x + cMaxValue) * cAddSpeedValue;
        // The car moves by tilt times speed each fixed step. Acceleration x 0.2 at speed 27.5
        // moves it 5.5 units right.
        float x = Input.acceleration.x * mMoveSpeed;
        float y = Input.acceleration.y * mMoveSpeed;
        mMiniCar.transform.localPosition = new Vector3(mMiniCar.transform.localPosition.x + x, mMiniCar.transform.localPosition.y + y, mMiniCar.transform.localPosition.z);

        // Each axis is clamped separately, so the car slides along an edge instead of stopping.
        if (mMiniCar.transform.localPosition.x > mRight)
        {
            mMiniCar.transform.localPosition = new Vector3(mRight, mMiniCar.transform.localPosition.y, mMiniCar.transform.localPosition.z);
        }
        else if (mMiniCar.transform.localPosition.x < mLeft)
        {
            mMiniCar.transform.localPosition = new Vector3(mLeft, mMiniCar.transform.localPosition.y, mMiniCar.transform.localPosition.z);
        }
        if (mMiniCar.transform.localPosition.y > mTop)
        {
            mMiniCar.transform.localPosition = new Vector3(mMiniCar.transform.localPosition.x, mTop, mMiniCar.transform.localPosition.z);
        }
        else if (mMiniCar.transform.localPosition.y < mBottom)
        {
            mMiniCar.transform.localPosition = new Vector3(mMiniCar.transform.localPosition.x, mBottom, mMiniCar.transform.localPosition.z);
        }
    }

    void Update()
    {
        if (!bInit)
        {
            return;
        }
        // Only a touch in the Moved phase continues a drag; any other frame clears bClick and ends
        // it.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            if (bClick)
            {
                mPreMouseX = mMouseX;
                mMouseX = Input.mousePosition.x;
                float aValue = mMouseX - mPreMouseX;
                if (mMouseX > mPreMouseX)
                {
                    mSide = 1;
                }
                else if (mMouseX < mPreMouseX)
                {
                    mSide = 2;
                }
                else
                {
                    mSide = 0;
                }

                // Both branches add the same signed delta; they differ only in which end they
                // clamp (175 going right, -175 going left).
                if (mSide == 1)
                {
                    mBar.SetLocalPostion(new Vector3(mBar.transform.localPosition.x + aValue, mBar.transform.localPosition.y, mBar.transform.localPosition.z));
                    if (mBar.transform.localPosition.x > cMaxValue)
                    {
                        mBar.SetLocalPostion(new Vector3(cMaxValue, mBar.transform.localPosition.y, mBar.transform.localPosition.z));
                    }
                }
                else if (mSide == 2)
                {
                    mBar.SetLocalPostion(new Vector3(mBar.transform.localPosition.x + aValue, mBar.transform.localPosition.y, mBar.transform.localPosition.z));
                    if (mBar.transform.localPosition.x < cMinValue)
                    {
                        mBar.SetLocalPostion(new Vector3(cMinValue, mBar.transform.localPosition.y, mBar.transform.localPosition.z));
                    }
                }
            }
        }
        else
        {
            bClick = false;
        }
        // Checked after the drag code, so a drag that ended this frame can be picked up again at
        // once. A hit sets both previous and current x to the pointer, making the first delta
        // zero.
        if (!bClick)
        {
            Ray ray = MGameSystem.Self.m2DCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out mHit, 10000f))
            {
                if (mHit.collider.gameObject.name == "Bar")
                {
                    bClick = true;
                    mPreMouseX = Input.mousePosition.x;
                    mMouseX = mPreMouseX;

                }
            }
        }

    }

    /// <summary>
    /// mAtlas has to be assigned before this call, since it is applied to the two sprites here.
    /// FixedUpdate derives the speed from the bar, so the bar must be moved with SetBarPos
    /// afterwards, or the loaded speed is replaced by the x 0 value of 27.5.
    /// </summary>
    public void Init()
    {
        mMoveSpeed = TPlayerData.Self.mBasciData.mMoveSpeed;
        mMiniCar = gameObject.GetChildGameObject("MiniCar");
        mBar = gameObject.GetChildGameObject("Bar");
        mBar.SetLocalPostion(new Vector3(mNowX, mBar.transform.localPosition.y, mBar.transform.localPosition.z));
        // The back button sends OnBtnClick to this object on click.
        mBackBtn = gameObject.GetChildGameObject("Btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBtnClick";
        mBackBtn.target = gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;
        gameObject.SetChildSrpiteAtlas("Sprite_High", mAtlas);
        gameObject.SetChildSrpiteAtlas("Sprite_Low", mAtlas);
        Debug.Log("MoveSpeed:" + mMoveSpeed.ToString());
        bInit = true;
    }

    private void OnBtnPress(GameObject iObj)
    {
    }

    /// <summary>
    /// Player data is written and the account XML saved only when the speed differs from the stored
    /// one. The panel is hidden either way, and the main menu returns to its Other state.
    /// </summary>
    private void OnBtnClick(GameObject iObj)
    {
        if (TPlayerData.Self.mBasciData.mMoveSpeed != mMoveSpeed)
        {
            TPlayerData.Self.mBasciData.mMoveSpeed = mMoveSpeed;
            TPlayerData.Self.mPlayerAccountData.mMoveSpeed = mMoveSpeed;
            TPlayerData.Self.SetPlayerAccountXml();
        }
        gameObject.SetActive(false);
        TMainMenu.Self.mUI.SetState(eMainMenuState.Other);
    }

    public void SetBarPos()
    {
        // Inverse of the FixedUpdate formula: speed 27.5 gives (22.5 / 0.12857144) - 175 ≈ 0, and
        // speed 50 gives 175. No clamp is applied, so a speed outside 5 to 50 places the bar
        // beyond ±175.
        float aX = (mMoveSpeed - 5.0f) / cAddSpeedValue - cMaxValue;
        mBar.SetLocalPostion(new Vector3(aX, mBar.transform.localPosition.y, mBar.transform.localPosition.z));
    }
}
