/*
 * Applies timed and one-shot gameplay effects from obstacles and items to the car, coins, lives
 * and screen. TObsEffectManage is a singleton that puts effect components on one shared object.
 * Its TriggerEffect either extends an existing component through AddDuration and Trigger, or adds
 * and starts a new one. Each MObsEffectBasic subclass turns its state on or off in TriggerEvent,
 * while the base Update counts mTimer up to mVaule and then calls TriggerEvent(false). Link data
 * loaded from an asset bundle maps obstacle pictures to the effects that grant immunity to them,
 * and maps each effect to the effects it closes when it starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum eEffectType
{
    Null = 0,               //不產生效果用
    SpeedUp,                //說明: 在一定的時間內加速
    SpeedDown,              //說明: 在一定的時間內減速
    DeathLess,              //說明: 在一定的時間內達成無敵狀態
    Paralysis,              //說明: 在一定的時間內達成麻痺狀態
    Ablepsia,               //說明: 在一定的時間內達成失明狀態
    AddCoin,                //說明: 不會有時間限制的效果持續，視面快速發動
    LoseCoin,               //說明: 不會有時間限制的持續效果，快速發動
    LifeLess,               //說明: 不會有時間限制的持續效果，快速發動
    AddGather,              //說明: 不會有時間限制的持續效果，快速發動
    GetSpring,              //說明: 除了效果Spring發動（SpeedUp + DeathLess + Paralysis 三者同時發動）獲得彈簧的時候，上視圖會開始顯示，偶爾會真正Spring發動
    GetFlares,              //說明: 得到照明彈，在照明彈有效時間內顯示上視圖，其餘沒用
    GetCross,               //說明: 上視圖顯示，和有阻礙時或是暫時無法前進時會和阻礙物啞一個交叉的圖片DOWN上去，要用阻礙物的上視圖是馬賽克的圖和螢幕狀態同時做處理
    GetFigure,              //說明: 只有上視圖，和阻礙物一樣，但是顯示的方式不同，顯示一張圖然後迅速消去，要和阻礙物的上視圖以馬賽克的圖和螢幕狀態做處理
    GetNailWheel,           //說明: 只有上視圖，和阻礙物一樣，但是顯示的方式不同，顯示一張圖然後迅速消去，要和阻礙物的上視圖以馬賽克的圖和螢幕狀態做處理
    GetWipers,              //說明: 上視圖顯示，和有阻礙時或是暫時無法前進時會和阻礙物啞一個交叉的圖片DOWN上去，要用阻礙物的上視圖是馬賽克的圖和螢幕狀態同時做處理
    GetSunGlasses,          //說明: 上視圖顯示，和有阻礙時或是暫時無法前進時會和阻礙物啞一個交叉的圖片DOWN上去，要用阻礙物的上視圖是馬賽克的圖和螢幕狀態同時做處理
    GetSpading,             //說明: 上視圖顯示，和有阻礙時或是暫時無法前進時會和阻礙物啞一個交叉的圖片DOWN上去，要用阻礙物的上視圖是馬賽克的圖和螢幕狀態同時做處理
};

//特效資料
public abstract class MObsEffectBasic : MonoBehaviour
{
    /// <summary>
    /// Effect kind of this component; SearchEffect matches on it, so a type's component is reused
    /// for repeat hits.
    /// </summary>
    public eEffectType mType;

    /// <summary>
    /// True while the effect runs; Update only counts time while it is set.
    /// </summary>
    private bool bTrigger = false;
    /// <summary>
    /// Seconds for timed effects, or an amount for coin, life and gather effects; Update counts
    /// against it as seconds in both cases.
    /// </summary>
    public float mVaule = 0f;
    public float mTimer = 0f;

    /// <summary>
    /// Example: with mVaule 3, TriggerEvent(false) runs after about 3 seconds of unpaused play.
    /// </summary>
    void Update()
    {
        if (bTrigger && !MGameSystem.Self.bGamePlayStop)
        {
            mTimer += Time.deltaTime;
            if (mTimer >= mVaule)
            {
                // State is cleared before TriggerEvent(false), so amount-based subclasses see
                // mVaule 0 on the closing call; LifeLess and AddGather return on that, and AddCoin
                // adds zero.
                bTrigger = false;
                mTimer = 0f;
                mVaule = 0f;
                TriggerEvent(bTrigger);
            }
        }
    }

    /// <summary>
    /// Sets type and value without starting; AddEffect calls Trigger right after.
    /// </summary>
    public void InitEffect(eEffectType iType, float iEffectVaule)
    {
        bTrigger = false;
        mType = iType;
        mVaule = iEffectVaule;
    }

    /// <summary>
    /// mTimer is not reset, so a retriggered effect keeps its elapsed time and runs until the
    /// raised mVaule is reached; TriggerEvent(true) is applied again each time.
    /// </summary>
    public void Trigger()
    {
        bTrigger = true;
        TriggerEvent(bTrigger);
    }
    
    //增加效果時間
    public void AddDuration(float iAddTime)
    {
        // For coins, lives and gather, a repeat hit replaces the value instead of adding to it, because
        // the value is an amount rather than a time.
        if (mType == eEffectType.LifeLess || mType == eEffectType.AddGather || mType == eEffectType.AddCoin || mType == eEffectType.LoseCoin)
        {
            mVaule = iAddTime;
        }
        else 
        {
            // Timed effects stack: mVaule 5 with mTimer 2, hit again for 3, gives mVaule 8, ending
            // about 6 seconds later.
            mVaule += iAddTime;
        }
        
    }

    /// <summary>
    /// Ends the effect at once whatever time is left; RemoveEffect uses this. The component stays
    /// in the manager's list and can be triggered again.
    /// </summary>
    public void CloseEffect()
    {
        bTrigger = false;
        mTimer = 0f;
        mVaule = 0f;
        TriggerEvent(bTrigger);
    }   

    /// <summary>
    /// Receives true on Trigger and false when the timer runs out or CloseEffect runs; subclasses
    /// apply or undo their effect here.
    /// </summary>
    public abstract void TriggerEvent(bool iActive);
}

public class ObsEffSpeedUp : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        TMapManage.Self.mUI.SetMoveSpeedUp(iActive);
		TCarAssembler.Self.mCarCenter.mEyes.ChangeEyes(eEyesType.Happy,false );
    }
}


public class ObsEffSpeedDown : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        // During invincibility a new slow is ignored, but the false call still gets through, so an
        // ending slow is undone.
        if (iActive && TCarManage.Self.mCarController.CheckDeathLess())
            return;

        TMapManage.Self.mUI.SetMoveSpeedDown(iActive);

        TCarAssembler.Self.mCarCenter.mEyes.RandomSadOrAngry(false);
        // Random.Range with ints 0 and 2 returns 0 or 1, so Skid and Shock are equally likely.
        if (Random.Range(0, 2) == 0)
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Skid);
        else
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Shock);
    }
}


public class ObsEffDeathLess : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        TCarManage.Self.mCarController.SetDeathLess(iActive);
		TCarAssembler.Self.mCarCenter.mEyes.ChangeEyes(eEyesType.Happy,false );
    }
}


public class ObsEffParalysis : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        if (iActive && TCarManage.Self.mCarController.CheckDeathLess())
            return;

        TCarManage.Self.mCarController.SetParalysis(iActive);

		TCarAssembler.Self.mCarCenter.mEyes.RandomSadOrAngry(false );
        if (Random.Range(0, 2) == 0)
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Skid);
        else
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Shock);
    }
}


public class ObsEffAblepsia : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        if (iActive && TCarManage.Self.mCarController.CheckDeathLess())
            return;

        TCarManage.Self.mCarController.SetAblepsia(iActive);
		TCarAssembler.Self.mCarCenter.mEyes.RandomSadOrAngry(false );
        if (Random.Range(0, 2) == 0)
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Skid);
        else
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Shock);
    }
}


public class ObsEffAddCoin : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        // Ignores iActive: it adds the amount when triggered and zero on the closing call. On a
        // repeat hit AddDuration has replaced mVaule, so the new amount is added.
        TPlayerData.Self.mRaceData.mCoinCount += (int)mVaule;
    }
}


public class ObsEffLoseCoin : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {	
		// Invincibility is checked on every call. Coins stop at zero: 3 coins minus 5 leaves 0.
		if (TCarManage.Self.mCarController.CheckDeathLess())
            return;
		
		TPlayerData.Self.mRaceData.mCoinCount -= (int)mVaule;
		if(TPlayerData.Self.mRaceData.mCoinCount < 0)
			TPlayerData.Self.mRaceData.mCoinCount = 0;
	
        TCarAssembler.Self.mCarCenter.mEyes.RandomSadOrAngry(false );
        if (Random.Range(0, 2) == 0)
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Skid);
        else
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Shock);
    }
}


public class ObsEffLifeLess : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
		// mVaule 0 marks the closing call, so lives are only taken when the effect is triggered.
		if (mVaule == 0f)
            return;
		
		if (TCarManage.Self.mCarController.CheckDeathLess())
            return;

        // In MISS missions the value comes off lives; in any other mode the map slows down
        // instead.
        if (TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.MISS)
        {
            TMapManage.Self.mUI.LifeDown((int)mVaule);
        }
        else
            TMapManage.Self.mUI.MapSpeedDown();

        TCarAssembler.Self.mCarCenter.mEyes.RandomSadOrAngry(false );
        if (Random.Range(0, 2) == 0)
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Skid);
        else
            TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Shock);
    }
}


public class ObsEffAddGather : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
		if (mVaule == 0f)
            return;
		
        // The gather count rises only in HIT or GATHER missions; elsewhere the hit changes
        // nothing.
        if (TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.HIT || TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.GATHER)
        {
            TMapManage.Self.mUI.SetIconValueUp((int)mVaule);
			TCarAssembler.Self.mCarCenter.mEyes.ChangeEyes(eEyesType.Happy,false );
        }
    }
}

public class ObsEffSpring : MObsEffectBasic
{
    /// <summary>
    /// Invincibility, paralysis and spring are switched on and off together, with no invincibility
    /// check first.
    /// </summary>
    public override void TriggerEvent(bool iActive)
    {
        TCarManage.Self.mCarController.SetDeathLess(iActive);
        TCarManage.Self.mCarController.SetParalysis(iActive);
        TCarManage.Self.mCarController.SetSpring(iActive);
    }
}

public class ObsEffFlares : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        // Acts only in ABLEPSIA missions, for both the on and the off call.
        if (TMapManage.Self.mUI.mMapMission.mMissionMode != eMissionMode.ABLEPSIA)
            return;

        TCarManage.Self.mCarController.SetFlares(iActive);
    }
}

public class ObsEffCross : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        // Sets the screen fade, records the active flag that CheckObsImmunity reads, and on
        // activation closes the effects linked to this type.
        TSpAni3dData.Self.mScreenFXManager.setFadeOut(iActive);
        TObsEffectManage.Self.SetEffFlag((byte)mType, iActive);
        TObsEffectManage.Self.RemoveEffect((byte)mType, iActive);
    }
}

public class ObsEffFigure : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        // Same as the other item effects but without the screen fade.
        TObsEffectManage.Self.SetEffFlag((byte)mType, iActive);
        TObsEffectManage.Self.RemoveEffect((byte)mType, iActive);
    }
}

public class ObsEffNailWheel : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        TObsEffectManage.Self.SetEffFlag((byte)mType, iActive);
        TObsEffectManage.Self.RemoveEffect((byte)mType, iActive);
    }
}

public class ObsEffWipers : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        TSpAni3dData.Self.mScreenFXManager.setFadeOut(iActive);
        TObsEffectManage.Self.SetEffFlag((byte)mType, iActive);
        TObsEffectManage.Self.RemoveEffect((byte)mType, iActive);
    }
}

public class ObsEffSunGlasses : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        TSpAni3dData.Self.mScreenFXManager.setFadeOut(iActive);
        TObsEffectManage.Self.SetEffFlag((byte)mType, iActive);
        TObsEffectManage.Self.RemoveEffect((byte)mType, iActive);
    }
}

public class ObsEffSpading : MObsEffectBasic
{
    public override void TriggerEvent(bool iActive)
    {
        TSpAni3dData.Self.mScreenFXManager.setFadeOut(iActive);
        TObsEffectManage.Self.SetEffFlag((byte)mType, iActive);
        TObsEffectManage.Self.RemoveEffect((byte)mType, iActive);
    }
}

//效果連結資料
public class EffectLinkData
{
    /// <summary>
    /// Compared with effect types cast to byte, so it uses the same numbering as eEffectType.
    /// </summary>
    public byte ID;
    /// <summary>
    /// Comma-separated obstacle picture names that this effect protects against.
    /// </summary>
    public string ImmObs;
    /// <summary>
    /// Comma-separated effect numbers closed when this effect starts; each must parse as a byte.
    /// </summary>
    public string RemoveEff;
}

//特效管理
public class TObsEffectManage
{
    /// <summary>
    /// Set by Init and cleared by Free.
    /// </summary>
    public static TObsEffectManage Self;

    /// <summary>
    /// Every effect component created so far; entries are not removed, and TriggerEffect adds at
    /// most one per type.
    /// </summary>
    public List<MObsEffectBasic> mEffects;
    /// <summary>
    /// Holds all effect components; destroying it in Free removes them together.
    /// </summary>
    private GameObject mEffectObj;

    private List<EffectLinkData> mEffectLinkList;
    /// <summary>
    /// Obstacle picture name to the effect types that each give immunity to it.
    /// </summary>
    private Dictionary<string, List<byte>> mImmunityList = new Dictionary<string, List<byte>>();
    /// <summary>
    /// Effect type to whether it is active, written by SetEffFlag.
    /// </summary>
    private Dictionary<byte, bool> mEffectFlag = new Dictionary<byte, bool>();
    /// <summary>
    /// Effect type to the effect types it closes when activated.
    /// </summary>
    private Dictionary<byte, List<byte>> mRemoveList = new Dictionary<byte, List<byte>>();

    /// <summary>
    /// Returns at once if already set up. Otherwise it waits one frame, builds the manager and its
    /// holder object, then waits on the link bundle. Until the bundle's callback runs, the tables
    /// are empty, so no immunity or removal applies.
    /// </summary>
    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        yield return true;

        Self = new TObsEffectManage();
        Self.mEffects = new List<MObsEffectBasic>();
        Self.mEffectObj = new GameObject("EffectManage");

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("EffectLinkData", Self.FinishBundleData));
    }

    /// <summary>
    /// Example row: ID 13, ImmObs "a,b", RemoveEff "5,6" adds 13 under a and b and maps 13 to [5,
    /// 6]. Empty items, as from "" or a trailing comma, are skipped. A repeated row adds the type
    /// twice, which lookups tolerate.
    /// </summary>
    void FinishBundleData(UnityEngine.Object[] iBundle)
    {
        mEffectLinkList = Extension.XmlToData<List<EffectLinkData>>(iBundle, "EffectLinkData");

        for (int i = 0; i < mEffectLinkList.Count; i++)
        {
            EffectLinkData data = mEffectLinkList[i];
            byte mType = data.ID;

            string[] immObsAry = data.ImmObs.Split(',');
            for (int j = 0; j < immObsAry.Length; j++)
            {
                if (immObsAry[j] != string.Empty && immObsAry[j] != null)
                {
                    string mPic = immObsAry[j];

                    if (mImmunityList.ContainsKey(mPic))
                    {
                        mImmunityList[mPic].Add(mType);
                    }
                    else
                    {
                        List<byte> mList = new List<byte>();
                        mList.Add(mType);
                        mImmunityList.Add(mPic, mList);
                    }
                }
            }

            string[] immEffAry = data.RemoveEff.Split(',');
            for (int j = 0; j < immEffAry.Length; j++)
            {
                if (immEffAry[j] != string.Empty && immEffAry[j] != null)
                {
                    // byte.Parse throws on text that is not a number from 0 to 255, which stops
                    // the rest of the table from loading.
                    byte mRemove = byte.Parse(immEffAry[j]);

                    if (mRemoveList.ContainsKey(mType))
                    {
                        mRemoveList[mType].Add(mRemove);
                    }
                    else
                    {
                        List<byte> mList = new List<byte>();
                        mList.Add(mRemove);
                        mRemoveList.Add(mType, mList);
                    }
                }
            }
			
		}
    }

    /// <summary>
    /// True when any effect linked to the picture is flagged active. Unknown pictures, and types
    /// never passed to SetEffFlag, give false.
    /// </summary>
    public bool CheckObsImmunity(string _obsPic)
    {
        if (mImmunityList.ContainsKey(_obsPic))
        {
            List<byte> mEffType = mImmunityList[_obsPic];
            for (int i = 0; i < mEffType.Count; i++)
            {
                byte mType = mEffType[i];

                if (mEffectFlag.ContainsKey(mType) && mEffectFlag[mType])
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Acts only on activation. Each linked type that already has a component is closed, and types
    /// never added are skipped.
    /// </summary>
    public void RemoveEffect(byte _eff, bool iActive)
    {
        if (iActive && mRemoveList.ContainsKey(_eff))
        {
            List<byte> mList = mRemoveList[_eff];
            for (int i = 0; i < mList.Count; i++)
            {
                MObsEffectBasic mEffect = SearchEffect((eEffectType)mList[i]);

                if (mEffect != null)
                    mEffect.CloseEffect();
            }
        }
    }

    public void SetEffFlag(byte _type, bool iActive)
    {
        if (mEffectFlag.ContainsKey(_type))
            mEffectFlag[_type] = iActive;
        else
            mEffectFlag.Add(_type, iActive);
    }

    /// <summary>
    /// Destroying the holder also destroys every effect component on it; clearing Self lets Init
    /// run again.
    /// </summary>
    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;

        yield return true;

        GameObject.Destroy(Self.mEffectObj);

        Self = null;
    }

    //加入新效果
    public void AddEffect(eEffectType iEffectType, float iEffectVaule)
    {        
        // Null and any unlisted value add nothing. A direct call for a type that already has a
        // component adds a second one, and SearchEffect then returns only the first.
        MObsEffectBasic mEff = null;
        switch (iEffectType)
        {
            case eEffectType.Null:
                break;
            
            #region Continued
            case eEffectType.SpeedUp:
                mEff = mEffectObj.AddComponent<ObsEffSpeedUp>();
                break;
            case eEffectType.SpeedDown:
                mEff = mEffectObj.AddComponent<ObsEffSpeedDown>();
                break;
            case eEffectType.DeathLess:
                mEff = mEffectObj.AddComponent<ObsEffDeathLess>();
                break;
            case eEffectType.Paralysis:
                mEff = mEffectObj.AddComponent<ObsEffParalysis>();
                break;
            case eEffectType.Ablepsia:
                mEff = mEffectObj.AddComponent<ObsEffAblepsia>();
                break;
            #endregion

            #region Into
            case eEffectType.AddCoin:
                mEff = mEffectObj.AddComponent<ObsEffAddCoin>();
                break;
            case eEffectType.LoseCoin:
                mEff = mEffectObj.AddComponent<ObsEffLoseCoin>();
                break;
            case eEffectType.LifeLess:
                mEff = mEffectObj.AddComponent<ObsEffLifeLess>();
                break;
            case eEffectType.AddGather:
                mEff = mEffectObj.AddComponent<ObsEffAddGather>();
                break;
            #endregion Into

            #region Item
            case eEffectType.GetSpring:                
                mEff = mEffectObj.AddComponent<ObsEffSpring>();
                break;
            case eEffectType.GetFlares:
                mEff = mEffectObj.AddComponent<ObsEffFlares>();
                break;
            case eEffectType.GetCross:
                mEff = mEffectObj.AddComponent<ObsEffCross>();
                break;
            case eEffectType.GetFigure:
                mEff = mEffectObj.AddComponent<ObsEffFigure>();
                break;
            case eEffectType.GetNailWheel:
                mEff = mEffectObj.AddComponent<ObsEffNailWheel>();
                break;
            case eEffectType.GetWipers:
                mEff = mEffectObj.AddComponent<ObsEffWipers>();
                break;
            case eEffectType.GetSunGlasses:
                mEff = mEffectObj.AddComponent<ObsEffSunGlasses>();
                break;
            case eEffectType.GetSpading:
                mEff = mEffectObj.AddComponent<ObsEffSpading>();
                break;
            #endregion Item
        }

        // The value is set before Trigger, so TriggerEvent(true) sees the amount or duration.
        if (mEff != null)
        {
            mEff.InitEffect(iEffectType, iEffectVaule);
            mEffects.Add(mEff);
            mEff.Trigger();
        }
    }

    //查詢特效
    public MObsEffectBasic SearchEffect(eEffectType iEffectType)
    {
        // Linear search returning the first component of the type, or null if none exists.
        for (int i = 0; i < mEffects.Count; i++)
        {
            if (mEffects[i].mType == iEffectType)
            {
                return mEffects[i];
            }
        }
        return null;
    }

    //觸發效果,已存在則增加效果時間,否則加入新效果
    public void TriggerEffect(eEffectType iEffectType, float iEffectVaule)
    {
        // Example: a SpeedUp of 3 while one of 5 runs raises it to 8 and triggers again. A
        // LoseCoin hit reuses its component, replaces the amount and removes it at once.
        MObsEffectBasic mEffect;
        mEffect = SearchEffect(iEffectType);

        if (mEffect != null)
        {
            mEffect.AddDuration(iEffectVaule);
            mEffect.Trigger();
        }
        else
            AddEffect(iEffectType, iEffectVaule);
    }    
}
