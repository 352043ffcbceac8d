/*
 * Swaps the texture on the car's eye mesh to show an expression, and later puts back a stored
 * original. SetPreEyes supplies that original and also acts as the enable switch. Until it is
 * called, Update and the public methods other than Init and SetPreEyes return early. They also
 * return early when the current car's WishID is 0 or cInitCarNo. Init must run before any change,
 * because ChangeEyes looks textures up on the CarEyes avatar prefab that Init loads. In auto mode
 * Update picks a random expression every cChangeTime seconds and restores the original cKeepTime
 * seconds later; otherwise it only restores changes that were not marked to be kept.
 */
using System;
using UnityEngine;

public class MCarEyes : MonoBehaviour
{
    //==============================================
    //
    // -- 時間值 --
    //
    //==============================================
    private const Single cKeepTime = 2;      // 貼圖不回復的時間
    private const Single cChangeTime = 10;     // 自動換貼圖的時間
    /// <summary>
    /// A current car whose WishID equals this value, or 0, disables every expression change and
    /// restore.
    /// </summary>
    private const Int32 cInitCarNo = 19999;    // 初始車子編號
    //----------------------------------------------

    //==============================================
    //
    // -- 變數值 --
    //
    //==============================================
    public Boolean bStart = true;                   // 是否要開始
    public Boolean bAuto = true;                   // 是否自動更新
    private TAvatar mEyesAvatarData;         // 眼睛 Avatar
    private GameObject mEyesObj;             // 眼睛物件
    private Texture mPreEyes;               // 原本的眼睛
    private Texture mEyes;                  // 皆數的眼睛
    //----------------------------------------------
    public Boolean bKeep;                          // 是否永遠記憶
    /// <summary>
    /// Set by ChangeEyes and cleared when Update restores the original. While it is true, Update
    /// counts mKeepTimer instead of mTimer.
    /// </summary>
    public Boolean bChange;                        // 臨時的貼圖
    public Single mTimer;                           // 換下一個貼圖時間
    public Single mKeepTimer;                       // 貼圖繼續下去時間
    //--------------------
    #region 開發環境
    /// <summary> 開始 </summary>
    void Start()
    {
    }
    /// <summary> 每一幀更新 </summary> 
    void Update()
    {
        if (!bStart)
            return;

        if (mPreEyes == null)
            return;

        // Unlike the public methods, this check also guards against having no current car data at
        // all.
        if (TCarAssembler.Self.mCarCenter.GetNowCarData() == null || TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == cInitCarNo || TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == 0)
            return;

        if (bAuto)
        {
            if (bChange)
            {
                mKeepTimer += Time.deltaTime;
                if (mKeepTimer >= cKeepTime)
                {
                    bChange = false;          // 換成原本的貼圖
                    mKeepTimer = 0;            // 重製時間
                    ReEyes();
                }
            }
            else
            {
                // mTimer pauses while a change is showing, so auto mode runs a 12-second cycle: 10
                // s of the original, then 2 s of a random expression.
                mTimer += Time.deltaTime;

                if (mTimer >= cChangeTime)
                {
                    mTimer = 0;
                    // 取得類型長度
                    Int32 aRandomLength = Enum.GetValues(typeof(eEyesType)).Length;
                    // 隨機類型
                    Int32 aRandom = UnityEngine.Random.Range(0, aRandomLength);
                    // 依類型切換貼圖
                    ChangeEyes((eEyesType)aRandom, false);
                }
            }
        }
        else
        {
            if (bChange)
            {
                // With bKeep set, the keep timer never runs, so the expression stays.
                if (!bKeep)
                {
                    mKeepTimer += Time.deltaTime;
                    if (mKeepTimer >= cKeepTime)
                    {
                        bChange = false;          // 換成原本的貼圖
                        mKeepTimer = 0;            // 重製時間
                        ReEyes();
                    }
                }
            }
        }
    }
    #endregion

    #region 自定義 Funciton
    /// <summary> 初始化 </summary>
    public void Init()
    {
        // The avatar's mAvatarDataAy holds the candidate textures; ChangeEyes matches them by
        // name.
        mEyesAvatarData = GBuild.LoadPrefab("Avatar/CarEyes/CarEyes").GetComponent<TAvatar>();
        mEyesObj = Extension.GetChildGameObject(gameObject, "Eyes/eyes");
        mEyes = null;
    }
    /// <summary> 改變貼圖 </summary>
    public void ChangeEyes(eEyesType iType, Boolean iKeep)
    {
        if (mPreEyes == null)
            return;

        if (TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == cInitCarNo || TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == 0)
            return;

        Boolean aOK = false;
        // A texture matches when its name equals the enum member's name; the first match wins.
        for (Int32 i = 0; i < mEyesAvatarData.mAvatarDataAy.Length; i++)
        {
            if (mEyesAvatarData.mAvatarDataAy[i].name == iType.ToString())
            {
                aOK = true;
                mEyes = mEyesAvatarData.mAvatarDataAy[i];
                break;
            }
        }

        if (!aOK)
        {
            // With no match, bChange and the current texture are left as they were.
            Debug.Log("MCarEyes EyesName Error!! Eyes = " + iType.ToString());
            return;
        }

        bChange = true;
        // Writes to the main texture of the mesh's first material.
        mEyesObj.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", mEyes);
    }
    /// <summary> 敵人撞到換成悲歡或怒 </summary>
    public void RandomSadOrAngry(Boolean iKeep)
    {
        if (mPreEyes == null)
            return;
        if (TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == cInitCarNo || TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == 0)
            return;
        bKeep = iKeep;
        // The integer overload returns only 0 or 1, so Sad and Angry are equally likely.
        Int32 aRandom = UnityEngine.Random.Range(0, 2);
        if (aRandom == 0)
        {
            ChangeEyes(eEyesType.Sad, bKeep);
        }
        else if (aRandom == 1)
        {
            ChangeEyes(eEyesType.Angry, bKeep);
        }
    }
    /// <summary> 恢復到原來貼圖 </summary>
    public void ReEyes()
    {
        if (mPreEyes == null)
            return;
        if (TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == cInitCarNo || TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == 0)
            return;
        mEyesObj.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", mPreEyes);
        // Starts MGameSystem's SysFree coroutine on MGameSystem's own behaviour, so it is not tied
        // to this component's lifetime.
        MGameSystem.Self.StartCoroutine(MGameSystem.Self.SysFree());
    }
    /// <summary> 幫眼睛初始化 </summary>
    public void SetPreEyes(Texture aTexture)
    {
        // A non-null texture here enables every other method of this component.
        mPreEyes = aTexture;
    }
    /// <summary> 設定是否開始能做功能 </summary>
    public void SetActive(Boolean iActive)
    {
        if (mPreEyes == null)
            return;
        if (TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == cInitCarNo || TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == 0)
            return;
        bStart = iActive;
    }

    /// <summary> 設定是否自動換貼圖 </summary>
    public void SetAuto(Boolean iActive)
    {
        if (mPreEyes == null)
            return;
        if (TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == cInitCarNo || TCarAssembler.Self.mCarCenter.GetNowCarData().WishID == 0)
            return;
        bAuto = iActive;
    }
    #endregion
}
