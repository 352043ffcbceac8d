/*
 * Sets up obstacle sprites from loaded data and reacts when they are touched or broken. TObsData
 * is a singleton that loads the obstacle atlas and the obstacle table from asset bundles.
 * InitObstacle picks the picture's atlas, shows its first frame, adds and starts an MObsAction,
 * and scales some effect values by the player's luck multiplier. TouchObs passes the effect to
 * TObsEffectManage.TriggerEffect and queues the obstacle's sound. BreakObs switches the sprite
 * animation to its break frames and turns off the collider.
 */
using UnityEngine;
using System.Collections;

//障礙物
public class MObstacle : MonoBehaviour
{
    private string ObsPic;
    private byte loop;
    private UISprite mSprite;
    public int mID;
    public eEffectType mEffectType;
    private float mEffectVaule;
    private string mSEName;

    //障礙物破壞,播放破壞動畫
    public void BreakObs()
    {
        UISprite mSp = gameObject.GetComponent<UISprite>();
        // Break frames are named picture + "_ani_" + number and idle frames picture + "_pic_" +
        // number, so the atlas must use these names.
        mSp.spriteName = ObsPic + "_ani_01";

        UISpriteAnimation mAni = gameObject.GetComponent<UISpriteAnimation>();
        mAni.namePrefix = ObsPic + "_ani_";

        if (loop == 1)
            mAni.loop = true;
        else
            mAni.loop = false;

        // With the collider off, a broken obstacle takes no further collisions.
        gameObject.collider.enabled = false;
    }

    //碰觸障礙物,觸發效果
    public void TouchObs()
    {
        TObsEffectManage.Self.TriggerEffect(mEffectType, mEffectVaule);

        // A missing sound name only logs the obstacle ID; the effect has already fired.
        if (mSEName != null)
            MGameSystem.Self.mMusic.AddObsSE(mSEName);
        else
            UnityEngine.Debug.Log("Obs SE ERROR!! Obs ID = " + mID.ToString());
    }

    //初始化障礙物
    public void InitObstacle(ObsData iData)
    {
        mID = iData.ID;
        ObsPic = iData.ObsPic;
        loop = iData.Loop;

        UISprite mSp = gameObject.GetComponent<UISprite>();
        // Indexed by picture name; a picture absent from the dictionary throws
        // KeyNotFoundException.
        mSp.atlas = TObsData.Self.mObsAtlasList[ObsPic];
        mSp.spriteName = ObsPic + "_pic_01";
        mSp.MakePixelPerfect();

        UISpriteAnimation mAni = gameObject.GetComponent<UISpriteAnimation>();
        mAni.namePrefix = ObsPic + "_pic_";

        mEffectVaule = iData.EffectValue;

        // MObsAction.Init reads the current local position as the orbit centre, so the object
        // should already be placed.
        MObsAction mAction = gameObject.AddComponent<MObsAction>();
        mAction.Init((eObsActionType)iData.Action, iData.Speed, iData.SEName);

        mEffectType = (eEffectType)iData.EffectType;
        // Only invincibility and speed-up durations scale: value 4 with a multiplier of 1.5 gives
        // 6 seconds.
        if (mEffectType == eEffectType.DeathLess || mEffectType == eEffectType.SpeedUp)
            mEffectVaule *= TPlayerData.Self.mBasciData.mLuckyFold;

        mSEName = iData.SEName;
    }
}

//障礙資料
public class ObsData
{
    public int ID;                  //流水號
    public string Name;             //名稱
    public string ObsPic;           //圖檔名稱
    public byte EffectType;         //效果類型
    public int EffectValue;         //效果值
    public byte Action;             //動態類型
    public float Speed;             //動態速度
    public string SEName;           //動態音效
    public byte ColliderType;       //碰撞體類型
    public byte PlayAni;            //播放動畫
    public byte Loop;               //動畫是否循環
    public byte Ani2d;              //上視圖動畫
    public byte Ani3d;              //立體動畫
}

public class TObsData
{
    public static TObsData Self;
    public System.Collections.Generic.List<ObsData> mObsList;
    public UIAtlas mObsAtlas;
    public System.Collections.Generic.Dictionary<string, UIAtlas> mObsAtlasList = new System.Collections.Generic.Dictionary<string, UIAtlas>();

    #region 開放障礙物的靜態存取

    /// <summary>
    /// The atlas bundle loads first and the data bundle second, each waited on before the next
    /// starts.
    /// </summary>
    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        yield return true;

        Self = new TObsData();
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("ObsAtlas", Self.FinishBundle));
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("ObsData", Self.FinishBundleData));
    }

    void FinishBundleData(UnityEngine.Object[] iBundle)
    {
        mObsList = Extension.XmlToData<System.Collections.Generic.List<ObsData>>(iBundle, "ObsData");
    }

    void FinishBundle(UnityEngine.Object[] iBundle)
    {
        GameObject mPrefabObj = (iBundle.Load("ObsAtlas", typeof(GameObject)) as GameObject);
        Self.mObsAtlas = mPrefabObj.GetComponent<UIAtlas>();
    }

    #endregion


    //使用ID搜尋障礙資料
    public ObsData SearchObsDataByID(int iID)
    {
        // Returns the first row with the ID. An unknown ID gives a new blank ObsData rather than
        // null, with zero and null fields.
        ObsData mData = new ObsData();
        for (int i = 0; i < mObsList.Count; i++)
        {            
            if (mObsList[i].ID == iID)
            {
                return mObsList[i];
            }            
        }
        return mData;
    }
}
