/*
 * Drives the player's car on a 2D race panel on each physics step. The car is moved by the device
 * accelerometer inside bounds derived from the screen. Five camera raycasts probe what lies under
 * the car, and the code reacts either to what the centre ray hits (finish, items, obstacles,
 * coins) or to the car leaving the track. Flags set from outside through SetParalysis,
 * SetDeathLess, SetSpring and the blind setters change which of those reactions apply. Init must
 * run before the first FixedUpdate, because that step uses the car, camera and probe array Init
 * fills; the movement bounds themselves are computed on that first step. Race results go to the
 * inverse UI, and the play loop stops by setting bGamePlayStop.
 */
using System;
using UnityEngine;

public class MCarManage : MonoBehaviour
{
    //==============================================
    //
    // -- 效果持續時間 --
    //
    //==============================================
    private const Single cBoomTime = 0.5f;          // 撞擊頂置時間
    private const Single cEatTime = 0.5f;          // 吃金幣頂置時間
    private const float cLoseCoinTime = 0.5f;          // 吃金幣頂置時間
    /// <summary>
    /// Evaluated when the component is created. Screen sizes are integers, so on a 720-pixel-high
    /// screen this is -360 + 72 = -288.
    /// </summary>
    private Single mCarHeight = -(Screen.height / 2) + Screen.height / 10;
    private Single mCarWidth = -(Screen.width / 2) + Screen.width / 10;
    //----------------------------------------------

    private const Single cMissTimeCold = 2f;        // 碰撞冷卻時間 

    //==============================================
    //
    // -- 變數值 --
    //
    //==============================================
    private Camera m2DCamera;                       // 2D相機
    private GameObject mCarObj;                     // 玩家車子
    private Vector3 mPreMousePos;                   // 滑鼠點
    private Vector3 mMousePos;                      // 滑鼠點
    private RaycastHit[] mHits;                     // 射線撞擊物
    private GameObject mErrorObj;                   // Error 物件
    //----------------------------------------------
    public Single mMoveSpeed;                          // 移動數值
    //----------------------------------------------
    private Boolean bSetSide;
    private Single mTop;                            // 上方點
    private Single mBottom;                         // 下方點
    private Single mLeft;                           // 左方點
    private Single mRight;                          // 右方點
    private Single mDeltaTime;                      // 時間差
    /// <summary>
    /// True while MISS mode may take a life. It is cleared when a life is taken and restored after
    /// mLifeColdTime seconds, so staying off the track costs one life per cooldown period.
    /// </summary>
    private Boolean bReducee = true;                           // 金幣判斷
    /// <summary>
    /// Screen-space probe points: the four corners of a square of half-size mCollideRange around
    /// the car, then the car's centre at index 4.
    /// </summary>
    private Vector3[] mCollidePos;                  // 碰撞點
    private Single mCollideRange;                      // 碰撞範圍
    private GameObject mFX2D;                       // 2D的效果
    //----------------------------------------------
    private Boolean bParalysis;                     // 麻痺狀態
    /// <summary>
    /// While true, leaving the track has no penalty, and most obstacle effects are skipped.
    /// </summary>
    private Boolean bDeathLess;                     // 無敵狀態
    private Boolean bBadEffect;                     // 不良狀態
    private GameObject mBlindObj;
    /// <summary>
    /// While true, obstacles neither apply effects nor break, vibration is skipped, and coins are
    /// not collected.
    /// </summary>
    private Boolean bSpring;
    //----------------------------------------------
    private Boolean bMiss;                          // 碰撞障礙物
    private Single mMissTimer;                      // 碰撞冷卻時間
    /// <summary>
    /// Set in DEADMODE on the first unprotected off-track step; the mode check below then ends the
    /// race as a loss.
    /// </summary>
    private Boolean bDdad;                          // 死亡冷卻時間
    //----------------------------------------------
    private Boolean bCoinLose;                          // 吃金幣 
    private Single mCoinLoseTimer;                      // 吃金幣冷卻時間
    private GameObject mCoinLoseObj;                // 吃金幣效果
    void FixedUpdate()
    {
        // The bounds are computed here rather than in Init, so the shelter and anchor singletons
        // they read are needed only once play is running.
        if(!bSetSide)
        {
            bSetSide = true;
            SetCarMoveSide();
        }

        // While play is stopped, every timer, movement and collision step below is skipped.
        if (MGameSystem.Self.bGamePlayStop == false)
        {
            // 碰撞冷卻時間
            #region 碰撞冷卻時間
            if (bMiss == true)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. With 0.02 s
                // steps, the 2-second cooldown ends after 100 steps.
                mMissTimer += Time.deltaTime;
                if (mMissTimer >= cMissTimeCold)
                {
                    bMiss = false;
                    mMissTimer = 0;
                }
            }
            #endregion
            #region 扣金幣異常
            if (bReducee == false)
            {
                mDeltaTime += Time.deltaTime;
                if (mDeltaTime >= TMapManage.Self.mUI.mMapMission.mLifeColdTime)
                {
                    bReducee = true;
                    mDeltaTime = 0;
                }
            }
            #endregion
            #region 移動
            if (bParalysis == false)
            {
                // Accelerometer tilt is added to the position on every step. For example, x = 0.2
                // with mMoveSpeed 10 moves the car 2 units right.
                Single posx = Input.acceleration.x * mMoveSpeed;
                Single posy = Input.acceleration.y * mMoveSpeed;
                mCarObj.transform.localPosition = new Vector3(mCarObj.transform.localPosition.x + posx, mCarObj.transform.localPosition.y + posy, mCarObj.transform.localPosition.z);
                // Each axis is clamped on its own. A position of x = 330 against mRight = 320 is
                // set back to 320, while y is left unchanged.
                if (mCarObj.transform.localPosition.x > mRight)
                {
                    mCarObj.transform.localPosition = new Vector3(mRight, mCarObj.transform.localPosition.y, mCarObj.transform.localPosition.z);
                }
                else if (mCarObj.transform.localPosition.x < mLeft)
                {
                    mCarObj.transform.localPosition = new Vector3(mLeft, mCarObj.transform.localPosition.y, mCarObj.transform.localPosition.z);
                }
                if (mCarObj.transform.localPosition.y > mTop)
                {
                    mCarObj.transform.localPosition = new Vector3(mCarObj.transform.localPosition.x, mTop, mCarObj.transform.localPosition.z);
                }
                else if (mCarObj.transform.localPosition.y < mBottom)
                {
                    mCarObj.transform.localPosition = new Vector3(mCarObj.transform.localPosition.x, mBottom, mCarObj.transform.localPosition.z);
                }
            }
            #endregion
            #region 碰撞
            // The car's world position is projected into pixel coordinates of the 2D camera, and
            // mCollideRange is applied as a pixel offset around it.
            Vector3 lineCenter = m2DCamera.WorldToScreenPoint(mCarObj.transform.position);
            mCollidePos[0] = new Vector3(lineCenter.x - mCollideRange, lineCenter.y + mCollideRange, lineCenter.z);
            mCollidePos[1] = new Vector3(lineCenter.x + mCollideRange, lineCenter.y + mCollideRange, lineCenter.z);
            mCollidePos[2] = new Vector3(lineCenter.x - mCollideRange, lineCenter.y - mCollideRange, lineCenter.z);
            mCollidePos[3] = new Vector3(lineCenter.x + mCollideRange, lineCenter.y - mCollideRange, lineCenter.z);
            mCollidePos[4] = lineCenter;
            Boolean[] mCollideState = new Boolean[5];
            Boolean bCollideCheck = false;
            Byte mCollideCount = 0;

            // Each probe casts a ray from the 2D camera through its point for up to 100 units.
            // mHits keeps only the last ray's results, which belong to the centre point.
            for (int i = 0; i < 5; i++)
            {
                Ray mRay;
                mRay = m2DCamera.ScreenPointToRay(mCollidePos[i]);
                mHits = Physics.RaycastAll(mRay, 100);
                if (mHits.Length > 0)
                {
                    mCollideState[i] = true;
                    mCollideCount++;
                }
            }

            // The car counts as on the track only when all five probes hit something; if even one
            // corner misses, the off-track branch runs.
            if (mCollideCount == 5)
            {
                bCollideCheck = true;
            }

            if (bCollideCheck)
            {
                // Objects under the centre point are told apart by GameObject name. The loop does
                // not stop after the finish, so other hits in the same step are still handled.
                for (int i = 0; i < mHits.Length; i++)
                {
                    GameObject hitObj = mHits[i].collider.gameObject;
                    // The car's own collider shows up under the centre ray and is skipped by name.
                    if (hitObj.name == mCarObj.name)
                    {
                        continue;
                    }
                    // 終點
                    if (hitObj.name == "Final")
                    {
                        MGameSystem.Self.mMusic.AddSE("sound_eng03");
                        MGameSystem.Self.bGamePlayStop = true;
                        #region 計算時間 (計算多餘得秒數!)
                        TPlayerData.Self.mRaceData.mTime = TMapManage.Self.mUI.GetMissionTime();
                        #endregion
                        // In HIT and GATHER modes, reaching the finish wins only if the gathered
                        // count is at least mGatherItemCount. For example, 4 of 5 loses. Every
                        // other mode wins on finishing.
                        if (TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.HIT || TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.GATHER)
                        {
                            if (TPlayerData.Self.mRaceData.mGatherCount < TMapManage.Self.mUI.mMapMission.mGatherItemCount)
                            {
                                TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Lose);
                            }
                            else
                            {
                                TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Victory);
                            }
                        }
                        else
                        {
                            TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Victory);
                        }

                    }
                    // 道具
                    else if (hitObj.name == TMapManage.Self.mUI.mMapObjAy[0].name || hitObj.name == TMapManage.Self.mUI.mMapObjAy[1].name || hitObj.name == TMapManage.Self.mUI.mMapObjAy[2].name)
                    {
                        mErrorObj.SetActive(false);
                    }
                    // 障礙物
                    else if (hitObj.name == "Obstacle")
                    {
                        MObsAction aObsAction = hitObj.GetComponent<MObsAction >();
                        MObstacle aObs = hitObj.GetComponent<MObstacle>();
                        // The obstacle's data is looked up by the ID on its MObstacle component,
                        // so every object named Obstacle needs both that component and MObsAction.
                        ObsData aObsData = TObsData.Self.SearchObsDataByID(aObs.mID);

                        #region 震動
                        if (MGameSystem.Self.bShock == true)
                        {
                            Boolean CheckVibrate = true;

                            if (TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.HIT || TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.GATHER)
                            {
                                CheckVibrate = false;
                            }
                            // Water-type and coin obstacles never vibrate. HIT/GATHER modes and
                            // spring state suppress vibration as well.
                            if (aObsData.ObsPic == "SpeedUpWater" || aObsData.ObsPic == "SpeedDownWater" || aObsData.ObsPic == "DeathLessWater" || aObsData.ObsPic == "Coin")
                            {
                                CheckVibrate = false;
                            }
                            if (bSpring == true)
                            {
                                CheckVibrate = false;
                            }

                            if (CheckVibrate)
                            {
                                Handheld.Vibrate();       // 震動
                            }
                        }
                        #endregion
                        // 二次檢查無敵時間
                        #region 障礙物碰撞效果啟動
                        Boolean CheckActiveEffect = true;
                        Boolean CheckActiveBreak = true;
                        if (bDeathLess == true)
                        {
                            CheckActiveEffect = false;
                            if (TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.HIT || TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.GATHER)
                            {
                                if (aObsData.EffectType == 9)
                                {
                                    CheckActiveEffect = true;
                                }
                            }
                        }
                        else if (bSpring == true)
                        {
                            CheckActiveEffect = false;
                            CheckActiveBreak = false;
                        }
                        else
                        {
                            if (TObsEffectManage.Self.CheckObsImmunity(aObsData.ObsPic))
                            {
                                CheckActiveEffect = false;
                            }
                        }

                        if (CheckActiveEffect)
                        {
                            aObs.TouchObs();
                            #region 掉落物碰撞效果(3D)
                            // An Ani3d or Ani2d value of 0 means no animation of that kind; both
                            // use EffectValue.
                            if (aObsData.Ani3d != 0)
                            {
                                TSpAni3dData.Self.mScreenFXManager.AddFX(aObsData.EffectValue, aObsData.Ani3d);
                            }
                            #endregion
                            #region 掉落物碰撞效果(2D)
                            if (aObsData.Ani2d != 0)
                            {
                                SetFX2D(aObsData.Ani2d, aObsData.EffectValue);
                            }
                            #endregion
                        }

                        // The break runs whenever spring is off, even when invincibility or
                        // immunity blocked the effect.
                        if (CheckActiveBreak)
                        {
                            #region Obstacle碰撞效果
                            aObs.BreakObs();
                            aObsAction.StopAction();
                            #endregion
                        }
                        #endregion
                    }
                    // 金幣
                    else if (hitObj.name == "Coin" && bSpring == false)
                    {
                        hitObj.SetActive(false);
                        TPlayerData.Self.mRaceData.mCoinCount++;
                        MGameSystem.Self.mMusic.AddObsSE("sound_gold01");
                    }
                }
            }
            else
            {
                // The off-track branch runs whenever any probe missed. While invincible it does
                // nothing except restart the speed-up timer below.
                if (!bDeathLess)            // 具有無敵時間時可避免
                {
                    #region 碰撞效果
                    // bMiss limits the crash feedback (vibration, shock animation, slowdown,
                    // sound, Sad or Angry eyes) to once per cMissTimeCold seconds.
                    if (bMiss == false)
                    {
                        if (MGameSystem.Self.bShock == true)
                            Handheld.Vibrate();       // 震動

                        TActManage.Self.mActController.mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Shock);

                        bMiss = true;
                        TMapManage.Self.mUI.MapSpeedDown();

                        MGameSystem.Self.mMusic.AddSE("sound_crash01");

                        TCarAssembler.Self.mCarCenter.mEyes.RandomSadOrAngry(false);
                    }

                    // The error indicator stays on for every off-track step. It is hidden again
                    // only when the centre ray hits an item, or when some race-end paths run.
                    mErrorObj.SetActive(true);
                    switch (TMapManage.Self.mUI.mMapMission.mMissionMode)
                    {
                        case eMissionMode.NORMAL:
                            break;
                        case eMissionMode.MISS:
                            // MISS mode loses one life and then waits for the bReducee cooldown
                            // before it can lose another.
                            if(bReducee)
                            {
                                bReducee = false;
                                TMapManage.Self.mUI.LifeDown(1);
                                Debug.Log(TMapManage.Self.mUI.mIconValue);
                            }
                            break;
                        case eMissionMode.LIMITTIMES:
                            break;
                        case eMissionMode.DEADMODE:
                            bDdad = true;
                            break;
                        case eMissionMode.HIT:
                            break;
                        case eMissionMode.GATHER:
                            break;
                        case eMissionMode.ABLEPSIA:
                            break;
                        case eMissionMode.PURSUE:
                            break;
                        case eMissionMode.ESCAPE:
                            break;
                        default:
                            break;
                    }
                    #endregion
                }
                // 碰撞無敵時間再啟動
                TMapManage.Self.mUI.ReSpeedUpTimer();
            }
            // The mode end checks run after collision handling on every step that is not stopped,
            // including a step in which the finish was just reached.
            switch (TMapManage.Self.mUI.mMapMission.mMissionMode)
            {
                case eMissionMode.NORMAL:

                    break;
                case eMissionMode.MISS:
                    // MISS mode ends in a loss once the life counter reaches 0 or below.
                    if (TMapManage.Self.mUI.mIconValue <= 0)
                    {
                        MGameSystem.Self.bGamePlayStop = true;
                        TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Lose);
                    }
                    break;
                case eMissionMode.LIMITTIMES:
                    if (TMapManage.Self.mUI.CheckLimittimesResult())
                    {
                        MGameSystem.Self.bGamePlayStop = true;
                        mErrorObj.SetActive(false);
                        TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Lose);
                    }
                    break;
                case eMissionMode.DEADMODE:
                    if (bDdad)
                    {
                        MGameSystem.Self.bGamePlayStop = true;
                        TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Lose);
                    }
                    break;
                case eMissionMode.HIT:

                    break;
                case eMissionMode.GATHER:
                    break;
                case eMissionMode.ABLEPSIA:
                    break;
                case eMissionMode.PURSUE:
                    // PURSUE is the only mode here whose check ends the race as a victory;
                    // LIMITTIMES, DEADMODE and ESCAPE end in a loss.
                    if (TMapManage.Self.mUI.CheckPursueMode())
                    {
                        MGameSystem.Self.bGamePlayStop = true;
                        mErrorObj.SetActive(false);
                        TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Victory);
                    }
                    break;
                case eMissionMode.ESCAPE:
                    if (TMapManage.Self.mUI.CheckEscapeMode())
                    {
                        MGameSystem.Self.bGamePlayStop = true;
                        mErrorObj.SetActive(false);
                        TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Lose);
                    }
                    break;
                default:
                    break;
            }
            #endregion
        }
    }

    public void Init()
    {
        mMoveSpeed = TPlayerData.Self.mBasciData.mMoveSpeed;
        // 取得相機
        m2DCamera = MGameSystem.Self.m2DCamera;
        // 玩家車子    
        mCarObj = Extension.GetChildGameObject(gameObject, "Car");
        // mBottom is still 0 here unless the bounds were computed earlier; the first FixedUpdate
        // then moves the car to 0.9 of the bottom bound.
        mCarObj.transform.localPosition = new Vector3(0, mBottom, -5); 
        mErrorObj = Extension.GetChildGameObject(gameObject, "Error");
        mErrorObj.SetActive(false);
        // 碰撞
        mCollideRange = Extension.GetChildGameObject(mCarObj, "Car").transform.localScale.x / 8f;
        mCollidePos = new Vector3[5];
        
        // 致盲效果
        mBlindObj = Extension.GetChildGameObject(mCarObj, "Blind");
        mBlindObj.SetActive(false);


        mCoinLoseObj = Extension.GetChildGameObject(mCarObj, "CoinLose");
        mCoinLoseObj.SetActive(false);
        // 2D 效果
        mFX2D = Extension.GetChildGameObject(mCarObj, "FX2D");
        // SetFX2D relies on the MSpAni2d component added here, so it must not be called before
        // Init.
        mFX2D.AddComponent<MSpAni2d>();
        mFX2D.SetActive(false);
    }

    public GameObject GetCarObj()
    {
        return mCarObj;
    }

    #region  碰撞
    /// <summary>
    /// These physics callbacks only log; the game logic uses the raycast probes in FixedUpdate.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        Debug.Log("OnTriggerStay");
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter");
    }
    private void OnTriggerExit(Collider other)
    {
        Debug.Log("OnTriggerExit");
    }
    #endregion
    #region  碰撞效果
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("OnCollisionEnter");
    }
    private void OnCollisionExit(Collision collision)
    {
        Debug.Log("OnCollisionExit");
    }
    private void OnCollisionStay(Collision collision)
    {
        Debug.Log("OnCollisionStay");
    }
    #endregion
    #region 車子操控區域碰撞
    /// <summary>
    /// 左,上,右,下
    /// </summary>
    /// <returns></returns>
    public Single[] GetSide()
    {
        // Index 1 is the absolute value of the bottom bound, not mTop. With bottom -295 and sides
        // ±320, the result is [-320, 295, 320, -295].
        Single[] sides = new Single[4];

        sides[0] = mLeft;
        sides[1] = Mathf.Abs(mBottom);
        sides[2] = mRight;
        sides[3] = mBottom;

        return sides;
    }


    /// <summary>
    /// Bounds are in anchor-scaled UI units. In Width mode, the bottom margin is reduced by the
    /// shelter deviation. In Height mode, the width is reduced by the deviation on both sides. If
    /// the mode is neither, the bounds keep their previous values, which start at 0.
    /// </summary>
    private void SetCarMoveSide()
    {
        Single anchorSize = MGameSystem.Self.GetAnchorObj().GetComponent<UIAnchorScale>().mSize;

        // With a 1280x720 screen and an anchor size of 1, Width mode gives left/right ±320. With a
        // deviation of 40, bottom = -360+40+25 = -295.
        Single aWidth = Screen.width / anchorSize;
        Single aHeight = Screen.height / anchorSize;

        // In Height mode with a 1280x720 screen, an anchor size of 1 and a deviation of 40,
        // left/right are ±(1280-80)/4 = ±300 and bottom is -360+25 = -335.
        Single aDeviation = TShelter.Self.mShelterUI.mDeviation;

        if (MGameSystem.Self.mUIMode == eUIMode.UIMode_Width)
        {
            mTop = -25;                             // 上方
            mBottom = -aHeight / 2 + aDeviation + 25;                          // 下方
            mLeft = -aWidth / 4;                           // 左方
            mRight = aWidth / 4;                           // 右方
        }
        else if (MGameSystem.Self.mUIMode == eUIMode.UIMode_Height)
        {
            mTop = -25;                             // 上方
            mBottom = -aHeight / 2 + 25;                          // 下方
            mLeft = -(aWidth - aDeviation * 2) / 4;                           // 左方
            mRight = (aWidth - aDeviation * 2) / 4;                           // 右方
        }

        Debug.Log("mTop:" + mTop.ToString());
        Debug.Log("mBottom:" + mBottom.ToString());
        Debug.Log("mLeft:" + mLeft.ToString());
        Debug.Log("mRight:" + mRight.ToString());

        // The car starts at 90% of the bottom bound; for example, -295 gives -265.5.
        mCarObj.transform.localPosition = new Vector3(0, mBottom * 0.9f, -5);
    }
    #endregion
    #region  休克狀態
    /// <summary>
    /// 休克狀態
    /// </summary>
    /// <param name="iActive"></param>
    public void SetParalysis(Boolean iActive)
    {
        bParalysis = iActive;
    }
    #endregion
    #region  無敵狀態
    /// <summary>
    /// 無敵狀態
    /// </summary>
    /// <param name="iActive"></param>
    public void SetDeathLess(Boolean iActive)
    {
        bDeathLess = iActive;
    }
    #endregion
    #region  致盲效果
    public void SetAblepsia(Boolean iActive)
    {
        // The blind overlay always resets to the "blind" sprite and is scaled to 1280x1280 so it
        // covers the panel.
        UISprite aSprite = mBlindObj.GetComponent<UISprite>();
        aSprite.spriteName = "blind";
        mBlindObj.SetActive(iActive);
        Extension.SetLocalScale(mBlindObj, new Vector3(1280, 1280, 1));
    }
    /// <summary>
    /// Only swaps the sprite and leaves the overlay's active state alone, so flares show only while
    /// SetAblepsia has the overlay turned on.
    /// </summary>
    public void SetFlares(Boolean iActive)
    {
        UISprite aSprite = mBlindObj.GetComponent<UISprite>();
        if (iActive)
        {
            aSprite.spriteName = "blind02";
        }
        else
        {
            aSprite.spriteName = "blind";
        }
        Extension.SetLocalScale(mBlindObj, new Vector3(1280, 1280, 1));
    }
    #endregion
    #region  彈簧效果
    /// <summary>
    /// 彈簧效果
    /// </summary>
    /// <param name="iActive"></param>
    public void SetSpring(Boolean iActive)
    {
        bSpring = iActive;
    }
    #endregion
    /// <summary>
    /// 無敵檢查
    /// </summary>
    /// <returns></returns>
    public Boolean CheckDeathLess()
    {
        return bDeathLess;
    }
    public void SetFX2D(Byte _id, Single _effValue)
    {
        // The effect object is turned on before init, so MSpAni2d starts on an active object; each
        // call restarts it with the new id and value.
        mFX2D.SetActive(true);
        MSpAni2d aSp2d = mFX2D.GetComponent<MSpAni2d>();
        aSp2d.init(_id, _effValue);
    } 
}
