/*
 * Drives the scrolling race map and the chase bar between the player car and an NPC rival, using
 * NGUI widgets and Unity coroutines. Init is an IEnumerator that reads the mission, loads the map
 * atlas, the road texture and the obstacle atlases, stacks three map panels with coins and road
 * meshes, and wires the pause, timer and item widgets. InitPauseUI must run first, because it
 * supplies the mission labels that Init fills at its end. While play is not stopped, each
 * FixedUpdate scrolls the panels down and advances both mileages along the chase bar. It also
 * recycles the lowest panel to the top with a new road, new obstacles and new coins, randomly
 * slows or speeds up the NPC, and periodically speeds up the player. mMapSpeed and mNPCMoveSpeed
 * are shared by FixedUpdate and the public speed methods, and the race ends as a loss once the NPC
 * mileage reaches 520.
 */
using UnityEngine;
using System.Collections;
using System;




/// <summary>
/// Map控制
/// </summary>
public class MMapManage : MonoBehaviour
{

    #region 常數區
    /// <summary>
    /// 追逐條總値
    /// </summary>
    const int cChaseBarVaule = 520;

    /// <summary>
    /// 追逐條百分比
    /// </summary>
    const float cChasePerCent = 0.2f;

    /// <summary>
    /// 地圖寬
    /// </summary>
    const float cMapWidth = 640;

    /// <summary>
    /// 地圖高
    /// </summary>
    const float cMapHeight = 960;

    /// <summary>
    /// NPC移動値
    /// </summary>
    const float cNPCMoveValue = 0.3f;

    /// <summary>
    /// 移動加減速基礎値
    /// </summary>
    const float cSpeedWaterBasic = 0.3f;

    /// <summary>
    /// 加減速基礎値
    /// </summary>
    const float cPowerBase = 0.1f;

    /// <summary>
    /// 地圖最大速度百分比
    /// </summary>
    const float cMapSpeedMaxPerCent = 1.5f;

    /// <summary>
    /// 地圖最小速度百分比
    /// </summary>
    const float cMapSpeedMinPerCent = 0.5f;

    /// <summary>
    /// 每場地圖障礙物數量
    /// </summary>
    const byte cObsInMapCount = 4;

    /// <summary>
    /// 每場地圖金幣數量
    /// </summary>
    const byte cCoinCount = 10;
    #endregion

    #region 參數區

    /// <summary>
    /// 地圖物件數量
    /// </summary>
    byte mMapPanelObjCount = 3;

    /// <summary>
    /// 地圖組數量
    /// </summary>
    byte mMapLevelCount = 3;

    /// <summary>
    /// 地圖速度
    /// </summary>
    public float mMapSpeed;

    /// <summary>
    /// 地圖轉向差値
    /// </summary>
    public float mRotateGap;

    /// <summary>
    /// 地圖ObjAy指標
    /// </summary>
    byte mNowIndex;

    /// <summary>
    /// 地圖換置高度
    /// </summary>
    float mScreenHeight;

    /// <summary>
    /// 地圖Panel物件
    /// </summary>
    GameObject mMapPanelObj;

    /// <summary>
    /// 地圖物件陣列
    /// </summary>
    public GameObject[] mMapObjAy;

    /// <summary>
    /// NGUI地圖物件陣列
    /// </summary>
    GameObject[] mBundleMapObjAy;

    /// <summary>
    /// 天氣物件
    /// </summary>
    GameObject mWeatherObj;

    /// <summary>
    /// 地圖集
    /// </summary>
    UIAtlas mMapAtlas;

    /// <summary>
    /// 地圖任務
    /// </summary>
    public TMapMissionData mMapMission;

    /// <summary>
    /// 地圖是否結束
    /// </summary>
    bool bWillEnd = false;

    /// <summary>
    /// 追逐物件
    /// </summary>
    public GameObject mChaseObj;

    /// <summary>
    /// 比賽暫停物件
    /// </summary>
    public GameObject mRacePauseObj;

    /// <summary>
    /// 角色
    /// </summary>
    GameObject mCar;

    /// <summary>
    /// NPC
    /// </summary>
    GameObject mNpc;

    /// <summary>
    /// 暫停按鈕
    /// </summary>
    UIButtonMessage mPauseBtn;

    /// <summary>
    /// 離開
    /// </summary>
    UIButtonMessage mQuitBtn;

    /// <summary>
    /// 回復
    /// </summary>
    UIButtonMessage mResumeBtn;

    /// <summary>
    /// 時間
    /// </summary>
    UILabel mTimerStr;

    /// <summary>
    /// 任務標題
    /// </summary>
    UILabel mMissionTitle;

    /// <summary>
    /// 任務內容
    /// </summary>
    UILabel mMissionContent;

    /// <summary>
    /// 里程總數
    /// </summary>
    public float mMileageCount;

    /// <summary>
    /// 里程
    /// </summary>
    public float mMileage;

    /// <summary>
    /// Npc里程
    /// </summary>
    public float mNPCMileage;

    /// <summary>
    /// 計時器
    /// </summary>
    float mTimer;

    /// <summary>
    /// 追逐移動範圍
    /// </summary>
    public float mChaseMoveRange;

    /// <summary>
    /// NPC追逐移動範圍
    /// </summary>
    public float mNPCChaseMoveRange;

    /// <summary>
    /// NPC移動速度
    /// </summary>
    public float mNPCMoveSpeed;

    /// <summary>
    /// NPC機率
    /// </summary>
    public float mNPCChance;

    /// <summary>
    /// Hit
    /// </summary>
    RaycastHit mHit;

    /// <summary>
    /// 碰到的網格名稱
    /// </summary>
    string mPreMeshName;

    /// <summary>
    /// 物件値
    /// </summary>
    public sbyte mIconValue;

    /// <summary>
    /// 物件圖示
    /// </summary>
    UISprite mIcon;

    /// <summary>
    /// 物件值
    /// </summary>
    UILabel mIconLabel;

    /// <summary>
    /// 障礙物模板
    /// </summary>
    UISprite mObstacleTmp;

    /// <summary>
    /// 地圖移動狀態
    /// </summary>
    eMapMoveState mMapMoveState;

    /// <summary>
    /// 包指標
    /// </summary>
    byte mBundleIndex;

    /// <summary>
    /// 載入地圖圖片完成
    /// </summary>
    bool b2DMapAtlasFinish;

    /// <summary>
    /// 載入地圖頭像完成
    /// </summary>
    bool b2DMapAvatarFinish;

    /// <summary>
    /// 地圖模型包完成
    /// </summary>
    bool bMapGroupFinish;

    /// <summary>
    /// 地圖集
    /// </summary>
    UIAtlas m2DMapAtlas;

    /// <summary>
    /// 道路頭像
    /// </summary>
    Texture mRoadAvatar;

    /// <summary>
    /// 加速時間
    /// </summary>
    float mSpeedUpTimer;

    /// <summary>
    /// NPC加速時間
    /// </summary>
    float mNPCSpeedUpTimer;

    /// <summary>
    /// 深度
    /// </summary>
    int mDepth;

    /// <summary>
    /// 追逐條値
    /// </summary>
    public float mChaseBarVaule;

    /// <summary>
    /// NPC追逐條値
    /// </summary>
    public float mNPCChaseBarVaule;

    /// <summary>
    /// 公里標籤
    /// </summary>
    UILabel mKmLabel;

    /// <summary>
    /// 公里計時器
    /// </summary>
    float mKmTimer;

    /// <summary>
    /// 道路網格大小
    /// </summary>
    Vector3 cRoadMeshSize = new Vector3(2570, 1650, 1);

    /// <summary>
    /// 是否顯示起點
    /// </summary>
    bool bStarSprite = true;

    /// <summary>
    /// 是否為起始地圖
    /// </summary>
    bool bStartMap = true;
    #endregion

    #region 碰撞與模型類別

    /// <summary>
    /// 障礙物區域
    /// </summary>
    Rect[] mObsRects;

    /// <summary>
    /// 金幣指標
    /// </summary>
    byte mCoinIndex;

    /// <summary>
    /// 金幣模板
    /// </summary>
    GameObject mCoinTmp;

    /// <summary>
    /// 金幣陣列
    /// </summary>
    GameObject[,] mCoinAy;

    /// <summary>
    /// 賽道上的道具按鈕
    /// </summary>
    UIButtonMessage mRaceItemBtn;

    /// <summary>
    /// 賽道上的道具使用次數
    /// </summary>
    byte mRaceItemCount;
    #endregion

    #region 字串ByteKey
    /// <summary>
    /// Built in Load2DMapBundle from the mission's exterior index. It is used both as the bundle to
    /// load and as the asset name that Finish2DMapBundleData looks up inside that bundle.
    /// </summary>
    string m2DMapAtlasBundleName;

    /// <summary>
    /// Follows the same pattern for the road texture. It is set in Load2DMapBundle and used as the
    /// asset name in FinishRoadpAvatarBundleData, and the loaded texture goes onto every road mesh
    /// placed by SetRoadMesh.
    /// </summary>
    string mRoadAvatarName;

    #endregion

    #region 地圖加減速參數區
    /// <summary>
    /// 加速前速度
    /// </summary>
    float mBeforeSpeedUp;

    /// <summary>
    /// 減速前速度
    /// </summary>
    float mBeforeSpeedDown;

    /// <summary>
    /// 是否加速中
    /// </summary>
    bool bSpeedUp = false;

    /// <summary>
    /// 是否減速中
    /// </summary>
    bool bSpeedDown = false;
    #endregion

    /// <summary>
    /// Assigned from outside this class; InitPauseUI applies it to the Background sprite of both
    /// the quit and the resume buttons.
    /// </summary>
    public UIAtlas mAtlas;

    #region SystemFunction
    void Start()
    {

    }

    /// <summary>
    /// All work here is skipped while MGameSystem.Self.bGamePlayStop is set, so pausing, the end of
    /// a race or a loss freeze scrolling, mileage, the timer and the speed rolls together. Inside
    /// FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so the timers advance by
    /// that step on each call. The panel scroll, however, moves a flat mMapSpeed units per call and
    /// is not scaled by time.
    /// </summary>
    void FixedUpdate()
    {
        if (!MGameSystem.Self.bGamePlayStop)
        {
            //地圖往下
            for (int i = 0; i < mMapPanelObjCount; i++)
            {
                // Every panel moves down by the same amount, so the gaps set when they were
                // stacked never change between recycles.
                mMapObjAy[i].SetLocalPostion(new Vector3(mMapObjAy[i].transform.localPosition.x, mMapObjAy[i].transform.localPosition.y - mMapSpeed, mMapObjAy[i].transform.localPosition.z));
            }

            #region 地圖移動
            //玩家移動距離 = 追逐條值/((地圖高*任務數+864)/地圖速度)
            mChaseMoveRange = mChaseBarVaule / ((cMapHeight * mMapMission.mCount + 864) / mMapSpeed);

            //玩家里程數加
            mMileage += mChaseMoveRange;

            //玩家物件位移
            mCar.SetLocalPostion(new Vector3(mCar.transform.localPosition.x + mChaseMoveRange,
                                                mCar.transform.localPosition.y,
                                                mCar.transform.localPosition.z));


            //NPC移動距離 = 追逐條值/((地圖高*任務數+864)/NPC移動速度)
            mNPCChaseMoveRange = mNPCChaseBarVaule / ((cMapHeight * mMapMission.mCount + 864) / mNPCMoveSpeed);

            //NPC里程數加
            mNPCMileage += mNPCChaseMoveRange;

            //NPC物件位移
            mNpc.SetLocalPostion(new Vector3(mNpc.transform.localPosition.x + mNPCChaseMoveRange,
                                                mNpc.transform.localPosition.y,
                                                mNpc.transform.localPosition.z));


            // SetKm refreshes the speed label at most twice a second, while SetTimer updates the
            // race clock on every step.
            SetKm(Time.deltaTime);

            SetTimer(Time.deltaTime);
            #endregion

            #region 地圖換置
            // mNowIndex always points at the lowest panel, because panels are recycled in the same
            // order Init stacked them. Once that panel's y drops below mScreenHeight, it is moved
            // above the panel placed most recently. For a y scale of 1, the threshold is -(960 +
            // 300) = -1260.
            if (mMapObjAy[mNowIndex].transform.localPosition.y < mScreenHeight)
            {
                // The start marker exists only on Map1. It is hidden the first time any panel
                // recycles, and bStarSprite keeps this block from running again.
                if (bStarSprite)
                {
                    bStarSprite = false;
                    Extension.GetChildGameObject(mMapObjAy[mNowIndex], "Start").SetActive(false);
                }

                // mNowIndex - 1 is evaluated as an int, so at index 0 it becomes -1 and wraps to
                // the last panel. With three panels, index 0 gives previous index 2, and index 2
                // gives previous index 1.
                byte aPreIndex = (mNowIndex - 1) < 0 ? (byte)(mMapPanelObjCount - 1) : (byte)(mNowIndex - 1);
                // Stacks the panel one map height above the previous panel, overlapping it by one
                // unit; this is the same rule Init uses. Example: a previous panel at y 1000 with
                // a y scale of 1 puts this panel at 1000 + 960 - 1 = 1959.
                mMapObjAy[mNowIndex].transform.localPosition = new Vector3(mMapObjAy[aPreIndex].transform.localPosition.x,
                                                                           mMapObjAy[aPreIndex].transform.localPosition.y + (mMapObjAy[mNowIndex].transform.localScale.y * cMapHeight) - 1,
                                                                            0);
                // Removes the obstacles AddObstacle created for the old road. Destroy takes effect
                // at the end of the frame, so childCount and the child indices stay stable while
                // this loop walks them. Obstacles with Action 8 were moved under the car
                // controller and are not found here.
                for (int i = 0; i < mMapObjAy[mNowIndex].transform.childCount; i++)
                {
                    Transform aObsObj = mMapObjAy[mNowIndex].transform.GetChild(i);

                    if (aObsObj.name == "Obstacle")
                    {
                        Destroy(aObsObj.gameObject);
                    }
                }

                #region 網格
                // SetRoadMesh gives the panel the same name as its mesh (or names both "End"), so
                // looking up the child by the panel's own name finds the old road mesh to destroy.
                GameObject aMesh = mMapObjAy[mNowIndex].transform.FindChild(mMapObjAy[mNowIndex].name).gameObject;

                Destroy(aMesh);

                // The new road brings its own coin layout and obstacles. Once the mission's mesh
                // groups are used up, GetRoadMesh returns null and this becomes the End road.
                SetRoadMesh(mNowIndex, mMapObjAy[mNowIndex]);
                #endregion 網格

                // Each placement takes the next depth value. NGUI draws higher depth on top, so
                // the panel just moved to the top draws over earlier ones.
                mMapObjAy[mNowIndex].GetChildGameObject("BG").GetComponent<UISprite>().depth = mDepth;

                mDepth++;
    
                // Advances cyclically to the panel that is now lowest.
                mNowIndex++;

                if (mNowIndex >= mMapPanelObjCount)
                {
                    mNowIndex = 0;
                }
            }
            #endregion

            #region NPC移動
            // The NPC rolls once per interval, with the interval given by CarRaceSpeedMath of its
            // Speed stat. Random.Range(0, 100) returns 0..99, so a roll at or below mNPCChance
            // slows the NPC and plays a skid or shock animation; any other roll speeds it up.
            // Example: mNPCChance 30 slows it on 31 of every 100 rolls.
            if ((mNPCSpeedUpTimer += Time.deltaTime) >= TGameSetting.Self.CarRaceSpeedMath(mMapMission.mNPCData.Speed))
            {
                mNPCSpeedUpTimer = 0;

                //機率
                if (UnityEngine.Random.Range(0, 100) <= mNPCChance)
                {
                    //隨機
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        TActManage.Self.mActController.mNPCObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Skid);
                    }
                    else
                    {
                        TActManage.Self.mActController.mNPCObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Shock);
                    }
                    NPCMapSpeedDown();
                }
                else
                {
                    NPCMapSpeedUp();
                }

            }

            #region 地圖加速
            // The player gets one MapSpeedUp every mSpeedUpSec seconds; ReSpeedUpTimer lets other
            // code restart this wait.
            if ((mSpeedUpTimer += Time.deltaTime) >= TPlayerData.Self.mBasciData.mSpeedUpSec)
            {
                mSpeedUpTimer = 0;

                MapSpeedUp();
            }
            #endregion

            #endregion

            //NPC里程第一 跳回
            if (mNPCMileage >= cChaseBarVaule)
            {
                // The NPC covering the full 520 of the chase bar counts as a loss. Setting the
                // stop flag first makes the next FixedUpdate skip all of its work.
                MGameSystem.Self.bGamePlayStop = true;
                
                TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Lose);
            }
        }
    }


    void Update()
    {

    }
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    /// <returns></returns>
    public IEnumerator Init()
    {
        // Yields once before any setup, so the work starts on a later frame than the call that
        // started this coroutine.
        yield return true;
        // The arrays are sized by mMapPanelObjCount (3); mCoinAy holds ten coins per panel,
        // indexed first by panel and then by coin.
        mMapObjAy = new GameObject[mMapPanelObjCount];

        mMapPanelObj = GameObject.Find("UIRoot/Camera/Anchor/MapPanel");

        mCoinTmp = this.gameObject.GetChildGameObject("Coin");

        mCoinAy = new GameObject[mMapPanelObjCount, cCoinCount];

        // GetMapData must come first, because it builds mMapMission and the starting speeds that
        // everything below reads.
        GetMapData();

        // SetObsRects reads the car's side values, so TCarManage's car controller must already
        // exist at this point.
        SetObsRects();

        // Shifts the panel container down by a quarter of the screen height; Screen.height / 4
        // uses integer division.
        mMapPanelObj.transform.localPosition = new Vector3(
            mMapPanelObj.transform.localPosition.x,
            -(Screen.height / 4),
            0
            );

        mObstacleTmp = this.gameObject.GetChildGameObject("ObstacleTmp").GetComponent<UISprite>();

        mChaseObj = MGameSystem.Self.GetAnchorObj().GetChildGameObject("ChasePanel");

        mCar = mChaseObj.GetChildGameObject("Chase/Car");

        mNpc = mChaseObj.GetChildGameObject("Chase/Npc");

        mKmLabel = mChaseObj.GetChildGameObject("Km").GetComponent<UILabel>();

        // Shows the starting speed times ten, truncated; SetKm keeps refreshing it during play.
        mKmLabel.text = ((int)(mMapSpeed * 10)).ToString();
        #region 載入地圖包
        // Waits for every bundle load to finish. Their callbacks fill m2DMapAtlas and mRoadAvatar,
        // which the panel loop below and SetRoadMesh need.
        yield return MGameSystem.Self.StartCoroutine(Load2DMapBundle());

        Fenvelin.Network.TSDebug.info("Load Bundle Finish");

        UISprite aTmpSprite = null;

        #region 載入初始地圖
        // Finds Map1 to Map3 under the panel container. Map1 sits at y 0 with its start marker
        // shown, and each later panel is stacked one map height above the previous one, minus one
        // unit.
        for (int i = 0; i < mMapPanelObjCount; i++)
        {
            string aChildName = "Map" + (i + 1);

            mMapObjAy[i] = mMapPanelObj.transform.FindChild(aChildName).gameObject;
            if (i == 0)
            {
                mMapObjAy[i].transform.localPosition = new Vector3(mMapObjAy[i].transform.localPosition.x,
                                                                    0,
                                                                    0);

                mMapObjAy[i].GetChildGameObject("Start").SetActive(true);
            }
            else if (i > 0)
            {
                mMapObjAy[i].transform.localPosition = new Vector3(mMapObjAy[i - 1].transform.localPosition.x,
                                                                   mMapObjAy[i - 1].transform.localPosition.y + mMapObjAy[i].transform.localScale.y * cMapHeight - 1,
                                                                    0);
            }

            // AddCoin must run before SetRoadMesh, because SetRoadMesh positions and shows or
            // hides this panel's coins in mCoinAy. The first SetRoadMesh call builds the start
            // road, since bStartMap is still true then.
            AddCoin(i, mMapObjAy[i]);

            SetRoadMesh(i, mMapObjAy[i]);

            GameObject aObj = mMapObjAy[i].GetChildGameObject("BG");

            aTmpSprite = aObj.GetComponent<UISprite>();

            aTmpSprite.depth = mDepth;

            mDepth++;

            // Every panel background uses the loaded map atlas, with the sprite named by the
            // exterior index, scaled to 640 x 960.
            aTmpSprite.atlas = m2DMapAtlas;

            aTmpSprite.spriteName = mMapMission.mMapExteriorIndex.ToString();

            aObj.SetLocalScale(new Vector3(cMapWidth, cMapHeight, 1));

        }
        #endregion 載入初始地圖

        Fenvelin.Network.TSDebug.info("Map Finish");


        #endregion 載入地圖包

        // Sets the recycle threshold to one map height plus 300 below zero, using panel 0's scale;
        // mNowIndex is still 0 at this point.
        mScreenHeight = -((mMapObjAy[mNowIndex].transform.localScale.y * cMapHeight) + 300);

        #region 追逐條
        mChaseObj = MGameSystem.Self.GetAnchorObj().GetChildGameObject("ChasePanel");

        mCar = mChaseObj.GetChildGameObject("Chase/Car");
        mNpc = mChaseObj.GetChildGameObject("Chase/Npc");
        #endregion 追逐條

        #region 暫停按鈕
        mPauseBtn = mChaseObj.GetChildGameObject("Btn_Pause").AddComponent<UIButtonMessage>();

        mPauseBtn.functionName = "OnPauseBtnClick";
        mPauseBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mPauseBtn.target = gameObject;

        //如果是新手關卡則關閉暫停按鈕
        if (TNoviceTuitional.Self != null)
        {
            mPauseBtn.gameObject.SetActive(false);
        }
        #endregion

        #region 計時器
        mTimerStr = mChaseObj.GetChildGameObject("Timer").GetComponent<UILabel>();
        // The timer label starts in the same minutes'seconds'hundredths format that SetTimer
        // writes.
        mTimerStr.text = "00'00'00";
        mTimer = 0;
        #endregion


        //全部里程 總地圖數*地圖做高+864
        mMileageCount = (mMapMission.mCount) * cMapHeight + 864;
        // Both mileages start at zero. SetMissionModeData, which runs at the end of Init, may give
        // one side a head start.
        mMileage = 0;
        mNPCMileage = 0;



        // A higher NPC Lucky stat or mission miss base raises mNPCChance, and with it how often
        // the NPC slows down in FixedUpdate.
        mNPCChance = TGameSetting.Self.CarRaceMissMath(mMapMission.mNPCData.Lucky) + mMapMission.mMissBaseValue;

        #region Rival Math
            // In PVP, the level gap is added to the chance. Rival level 7 against player level 4
            // adds 3 percentage points, and a higher-level player lowers it.
            if (TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVP)
            {
                int aUserLV = TPlayerData.Self.GetBattleCarData().Level;
                int aRivalLV = TPlayerData.Self.mRaceData.mRivalCarData.Level;

                int aDisLv = aRivalLV - aUserLV;

                if (aRivalLV > 5)
                {
                    aRivalLV = 5;
                    
                }

                mNPCChance += aDisLv;
            }
        #endregion



        #region 道具
        mIcon = mChaseObj.GetChildGameObject("Icon").GetComponent<UISprite>();

        mIcon.gameObject.SetActive(false);

        mIconLabel = mChaseObj.GetChildGameObject("IconValue").GetComponent<UILabel>();

        mIconLabel.gameObject.SetActive(false);

        TActManage.Self.mActController.ReCarPos();
        #endregion

        #region 設定玩家比賽數據腰到的東西
        // Resets the race counters for this run; the gather target comes from the mission.
        TPlayerData.Self.mRaceData.mCoinCount = 0;
        TPlayerData.Self.mRaceData.mGatherCount = 0;
        TPlayerData.Self.mRaceData.mGatherGetCount = mMapMission.mGatherItemCount;
        
        // The item button is set up only when an item was bought. Its number of uses comes from
        // the shop item's UseCount, and its picture comes from the shop atlas.
        if (TPlayerData.Self.mRaceData.bBuyRaceItem)
        {
            mRaceItemBtn = mChaseObj.GetChildGameObject("RaceItem").AddComponent<UIButtonMessage>();
            mRaceItemBtn.functionName = "OnRaceItemBtnClick";
            mRaceItemBtn.trigger = UIButtonMessage.Trigger.OnClick;
            mRaceItemBtn.target = gameObject;

            mRaceItemBtn.gameObject.SetActive(true);

            RaceShopItem aItem = TRaceShopData.Self.GetRaceShopItemByID(TPlayerData.Self.mRaceData.mRaceShopItemID);

            mRaceItemCount = aItem.UseCount;

            UISprite aSprtite = mRaceItemBtn.gameObject.GetChildGameObject("Background").GetComponent<UISprite>();

            aSprtite.atlas = TRaceShopData.Self.mRaceShopItemAtlas;

            aSprtite.spriteName = aItem.ObsPic;

            aSprtite.MakePixelPerfect();
        }
        #endregion
        // SetMissionModeData writes mMissionTitle and mMissionContent, which only InitPauseUI
        // assigns, so InitPauseUI must already have run. It also sets the chase bars and head
        // starts, so it has to come after the mileage reset above.
        SetMissionModeData();

        Fenvelin.Network.TSDebug.info("Finish");
    }

    /// <summary>
    /// 初始化暫停介面
    /// </summary>
    /// <param name="iObj">i obj.</param>
    public void InitPauseUI(GameObject iObj)
    {

        // Both pause-page buttons send their clicks to OnRacePauseBtnClick, which tells them apart
        // by object name. The page itself is shown by OnPauseBtnClick.
        mRacePauseObj = iObj;

        #region 離開按鈕
        mQuitBtn = mRacePauseObj.GetChildGameObject("PausePage/Btn_Quit").AddComponent<UIButtonMessage>();

        mQuitBtn.functionName = "OnRacePauseBtnClick";
        mQuitBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mQuitBtn.target = gameObject;

        mQuitBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);
        #endregion

        #region 恢復按鈕
        mResumeBtn = mRacePauseObj.GetChildGameObject("PausePage/Btn_Resume").AddComponent<UIButtonMessage>();

        mResumeBtn.functionName = "OnRacePauseBtnClick";
        mResumeBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mResumeBtn.target = gameObject;

        mResumeBtn.gameObject.SetChildSrpiteAtlas("Background", mAtlas);

        #endregion
        Fenvelin.Network.TSDebug.info("Pause Finish");

        #region 任務標籤
        mMissionTitle = mRacePauseObj.GetChildGameObject("PausePage/Label_MissionTitle").GetComponent<UILabel>();

        mMissionContent = mRacePauseObj.GetChildGameObject("PausePage/Label_MissionContent").GetComponent<UILabel>();
        #endregion
    }

    /// <summary>
    /// 添加金幣
    /// </summary>
    /// <param name="iIndex">i index.</param>
    /// <param name="iParent">i parent.</param>
    public void AddCoin(int iIndex, GameObject iParent)
    {
        // Creates ten inactive coin copies at the panel's origin, each with a rotating MObsAction,
        // and records them so SetRoadMesh can place and show them later. The coins stay under this
        // panel and are reused every time it is recycled.
        GameObject aTmp = null;

        for (byte i = 0; i < MMapManage.cCoinCount; i++)
        {
            aTmp = Instantiate(mCoinTmp) as GameObject;

            aTmp.SetActive(false);

            iParent.AddChild(aTmp);

            aTmp.SetLocalPostion(Vector3.zero);

            aTmp.GetComponent<UISprite>().MakePixelPerfect();

            aTmp.name = "Coin";

            aTmp.AddComponent<MObsAction>().Init(eObsActionType.Rotate, 0, string.Empty);

            mCoinAy[iIndex, i] = aTmp;
        }
    }

    /// <summary>
    /// 依任務數據設定地形
    /// </summary>
    /// <param name="iIndex">i index.</param>
    /// <param name="iParent">i parent.</param>
    public void SetRoadMesh(int iIndex, GameObject iParent)
    {
        // Has three outcomes. The very first call builds the start road; later calls take a random
        // mesh from the mission's groups. Once GetRoadMesh returns null, the panel becomes the End
        // road, with its Final child shown and its coins hidden. Only the middle case adds a
        // trigger collider, coin placement and obstacles.
        GameObject aMeshObj;

        if (bStartMap)
        {
            bStartMap = false;

            aMeshObj = GBuild.BuildPrefab("Mesh/StartRoad");

            iParent.AddChild(aMeshObj);
            // In all three branches, road meshes sit at z -1 and are scaled to cRoadMeshSize.
            aMeshObj.SetLocalPostion(new Vector3(0, 0, -1));
            aMeshObj.transform.localScale = cRoadMeshSize;

            iParent.name = aMeshObj.name;

            aMeshObj.transform.renderer.materials[0].mainTexture = mRoadAvatar;

            return;
        }

        // The random mode is read from TMapManage.Self.mUI.mMapMission.
        aMeshObj = GetRoadMesh(TMapManage.Self.mUI.mMapMission.mRandomMode);

        #region 結束
        if (aMeshObj == null)
        {
            aMeshObj = GBuild.BuildPrefab("Mesh/StartRoad");

            iParent.AddChild(aMeshObj);
            aMeshObj.SetLocalPostion(new Vector3(0, 0, -1));
            aMeshObj.transform.localScale = cRoadMeshSize;

            iParent.name = "End";

            aMeshObj.name = "End";

            // Turns on the panel's Final child for the finishing road.
            GameObject aFinalObj = iParent.GetChildGameObject("Final");

            aFinalObj.SetActive(true);

            aMeshObj.transform.renderer.materials[0].mainTexture = mRoadAvatar;

            for (byte i = 0; i < cCoinCount; i++)
            {
                mCoinAy[iIndex, i].SetActive(false);
            }
            return;
        }
        #endregion 結束

        // isTrigger makes the mesh collider report overlaps without blocking movement.
        aMeshObj.AddComponent<MeshCollider>().isTrigger = true;

        iParent.AddChild(aMeshObj);


        aMeshObj.SetLocalPostion(new Vector3(0, 0, -1));
        aMeshObj.transform.localScale = cRoadMeshSize;

        // Instantiate appends "(Clone)" to the name. Stripping it lets the name match the
        // TCoinPath entries and become the panel name that FixedUpdate searches for.
        aMeshObj.name = aMeshObj.name.Replace("(Clone)", string.Empty);

        iParent.name = aMeshObj.name;

        aMeshObj.transform.renderer.materials[0].mainTexture = mRoadAvatar;

        #region 金幣
        // Coin positions are looked up by road mesh name, and bCoinAy holds one show/hide flag per
        // road placed. mCoinIndex advances for every start-less, non-end road even when no coin
        // path exists, which keeps the flags aligned with road order. If no path is found or the
        // flags run out, the coins keep the state and positions the panel's previous road gave
        // them.
        TCoinsPos aCoinPath = TCoinPath.Self.SearchDataByName(aMeshObj.name);

        if (aCoinPath != null)
        {
            if (mCoinIndex < mMapMission.bCoinAy.Length)
            {
                for (byte i = 0; i < cCoinCount; i++)
                {
                    mCoinAy[iIndex, i].SetActive(mMapMission.bCoinAy[mCoinIndex]);

                    // Only the x and y of each path point are used; z is fixed at -10, and the
                    // rotation is reset to zero on the next line.
                    mCoinAy[iIndex, i].SetLocalPostion(new Vector3(aCoinPath.CoinPosAy[i].x,
                                                                   aCoinPath.CoinPosAy[i].y,
                                                                   -10));

                    mCoinAy[iIndex, i].SetLocalEulerAngles(Vector3.zero);
                }
            }
        }
        mCoinIndex++;
        #endregion 金幣

        // Fills four obstacle slots, one per entry in mObsRects. That array has exactly four
        // entries, so cObsInMapCount must stay at 4 or less. Each slot may stay empty, depending
        // on AddObstacle's roll.
        for (byte i = 0; i < cObsInMapCount; i++)
        {
            AddObstacle(iParent, i);
        }
    }

    /// <summary>
    /// 地圖加減速
    /// </summary>
    /// <param name="iSpeedType">i speed type.</param>
    public void SetMapSpeed(byte iSpeedType)
    {

        // Ignored while play is stopped. Type 1 adds one unit and type 2 subtracts one; any other
        // value only applies the 0..50 clamp. Example: a speed of 50 with type 1 becomes 51 and is
        // clamped back to 50.
        if (MGameSystem.Self.bGamePlayStop) { return; }
        //加速
        if (iSpeedType == 1)
        {
            mMapSpeed++;
        }
        //減速
        else if (iSpeedType == 2)
        {
            mMapSpeed--;
        }

        if (mMapSpeed < 0)
        {
            mMapSpeed = 0;
        }
        else if (mMapSpeed > 50)
        {
            mMapSpeed = 50;
        }
    }

    /// <summary>
    /// 取得地圖速度
    /// </summary>
    /// <returns>The map speed.</returns>
    public float GetMapSpeed()
    {
        return mMapSpeed;
    }

    /// <summary>
    /// 載入2D道地圖包
    /// </summary>
    /// <returns>The map bundle.</returns>
    IEnumerator Load2DMapBundle()
    {
        yield return true;

        // Builds MapGroup1 to MapGroup3 as inactive children. GetRoadMesh indexes this array by
        // group index and instantiates meshes from each group's TMap.
        mBundleMapObjAy = new GameObject[mMapLevelCount];

        for (int i = 0; i < mMapLevelCount; i++)
        {
            mBundleMapObjAy[i] = GBuild.BuildPrefab("Mesh/MapGroup" + (i + 1));

            this.gameObject.AddChild(mBundleMapObjAy[i]);

            mBundleMapObjAy[i].SetActive(false);
        }

        // Exterior indexes above mSceneCount fall back to the _1 bundles. Example: index 4 with 3
        // scenes loads 2DMapAtlas_1 and RoadAvatar_1.
        if (mMapMission.mMapExteriorIndex <= mMapMission.mSceneCount)
        {
            m2DMapAtlasBundleName = "2DMapAtlas_" + mMapMission.mMapExteriorIndex;

            mRoadAvatarName = "RoadAvatar_" + mMapMission.mMapExteriorIndex;
        }
        else
        {
            m2DMapAtlasBundleName = "2DMapAtlas_1";

            mRoadAvatarName = "RoadAvatar_1";
        }
 
        // The loads run one after another, because each yield waits for the previous coroutine to
        // finish.
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(m2DMapAtlasBundleName, Finish2DMapBundleData));

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(mRoadAvatarName, FinishRoadpAvatarBundleData));
        #region 障礙物

        // Only obstacles with a non-empty ObsPic load an atlas, from the bundle named ObsPic plus
        // "Atlas". The ID is cast to byte for the callback, so IDs above 255 wrap.
        foreach (ObsData aObsData in mMapMission.mObsGroup)
        {
            if (aObsData.ObsPic != null && aObsData.ObsPic != string.Empty)
            {
                UnityEngine.Debug.Log("I got obs name " + aObsData.ObsPic);
                yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(aObsData.ObsPic + "Atlas", ObsBundleData, (byte)aObsData.ID));
            }
        }
        #endregion
    }

    /// <summary>
    /// Finishs the roadp avatar bundle data.
    /// </summary>
    /// <param name="iBundle">i bundle.</param>
    void FinishRoadpAvatarBundleData(UnityEngine.Object[] iBundle)
    {
        // Reads the texture whose name matches the bundle name; b2DMapAvatarFinish records that
        // this load completed, for CheckBundle.
        mRoadAvatar = Extension.Load(iBundle, mRoadAvatarName) as Texture;

        b2DMapAvatarFinish = true;
    }
    /// <summary>
    /// Finish2s the dmap bundle data.
    /// </summary>
    /// <param name="iBundle">i bundle.</param>
    void Finish2DMapBundleData(UnityEngine.Object[] iBundle)
    {
        // The atlas arrives as a prefab in the bundle, and only its UIAtlas component is kept.
        GameObject aObj = Extension.Load(iBundle, m2DMapAtlasBundleName, typeof(GameObject)) as GameObject;

        m2DMapAtlas = aObj.GetComponent<UIAtlas>();

        b2DMapAtlasFinish = true;
    }

    void ObsBundleData(UnityEngine.Object[] iBundle, byte _id)
    {
        // Looks the obstacle up again by the byte ID to get its ObsPic name. An atlas is stored
        // once per ObsPic; a later obstacle with the same picture, or a missing object or atlas,
        // leaves the dictionary unchanged.
        ObsData aTmpObsData = TObsData.Self.SearchObsDataByID(_id);

        GameObject aObj = Extension.Load(iBundle, aTmpObsData.ObsPic + "Atlas", typeof(GameObject)) as GameObject;

        if (aObj != null)
        {
            UIAtlas aObsAtlas = aObj.GetComponent<UIAtlas>();

            if (aObsAtlas != null)
            {
                if (!TObsData.Self.mObsAtlasList.ContainsKey(aTmpObsData.ObsPic))
                {
                    TObsData.Self.mObsAtlasList.Add(aTmpObsData.ObsPic, aObsAtlas);
                    UnityEngine.Debug.Log("Add Obs Atlas " + aTmpObsData.ObsPic + " OK");
                }
            }

        }
    }

    /// <summary>
    /// 載入地圖填充數據
    /// </summary>
    void GetMapData()
    {
        // The mission is chosen by the player's mMissionIndex; mMapSpeed and mNPCMoveSpeed both
        // start at its MapSpeed.
        MissionData aMissonData = TMissionData.Self.mMissionList[TPlayerData.Self.mRaceData.mMissionIndex];

        mMapMission = new TMapMissionData(aMissonData);

        mMapSpeed = aMissonData.MapSpeed;

        // Random.Range(0, 100) returns 0..99. A roll above the player's miss percent plus the
        // mission's miss base gives one MapSpeedUp step at the start. Example: 20 + 10 = 30 grants
        // the boost on 69 of every 100 rolls.
        if (UnityEngine.Random.Range(0, 100) > (TPlayerData.Self.mBasciData.mMissPerCent + mMapMission.mMissBaseValue))
        {
            MapSpeedUp();
        }

        mNPCMoveSpeed = aMissonData.MapSpeed;

        // The NPC gets the same single-step roll, against mNPCChance plus the mission's miss base.
        if (UnityEngine.Random.Range(0, 100) > (mNPCChance + mMapMission.mMissBaseValue))
        {
            NPCMapSpeedUp();
        }
    }

    /// <summary>
    /// 根據隨機模式取得路網
    /// </summary>
    /// <returns>The road mesh.</returns>
    /// <param name="iRandommode">i randommode.</param>
    GameObject GetRoadMesh(eMapRandomMode iRandommode)
    {
        // Picks a group index, uses up one entry of that group's count, and instantiates a random
        // entry from that group's TMap. An empty mGroupIndexAy sets bWillEnd and returns null,
        // which SetRoadMesh turns into the End road. bWillEnd is not reset anywhere in this class,
        // so every later call also returns null. Any pass that gets past the end check returns, so
        // the loop body runs at most once.
        bool aChkLink = false;

        //網格組索引
        int aMeshGroupIndex = 0;

        TMap aTmpMap;

        while (!aChkLink)
        {
            #region 結束
            if (mMapMission.mGroupIndexAy.Length == 0)
            {
                bWillEnd = true;
                aChkLink = true;
                break;
            }
            #endregion 結束

            #region 根據模式Set網格組索引
            // EASYMODE always takes the first remaining group, while ALLRONDOM picks any
            // remaining one.
            if (iRandommode == eMapRandomMode.EASYMODE)
            {
                aMeshGroupIndex = TMapManage.Self.mUI.mMapMission.mGroupIndexAy[0];
            }
            else if (iRandommode == eMapRandomMode.ALLRONDOM)
            {
                aMeshGroupIndex = mMapMission.mGroupIndexAy[UnityEngine.Random.Range(0, mMapMission.mGroupIndexAy.Length)];
            }
            #endregion 根據模式Set網格組索引

            // With any mode other than the two above, aMeshGroupIndex stays at 0.
            if (mMapMission.mGroupCountAy[aMeshGroupIndex] > 0)
            {
                aChkLink = true;

                mMapMission.mGroupCountAy[aMeshGroupIndex]--;

                if (mMapMission.mGroupCountAy[aMeshGroupIndex] == 0)
                {
                    // ReSetGroupIndex is called on the mission data when a group's count reaches
                    // zero.
                    mMapMission.ReSetGroupIndex();
                }
            }


            if (bWillEnd)
            {
                return null;
            }

            aTmpMap = mBundleMapObjAy[aMeshGroupIndex].GetComponent<TMap>();

            // Random.Range(int, int) excludes its upper bound, so every entry of mMapDataAy can be
            // chosen and none is out of range.
            int aIndex = UnityEngine.Random.Range(0, aTmpMap.mMapDataAy.Length);

            GameObject aGetMesh = Instantiate(aTmpMap.mMapDataAy[aIndex].mMapPanelObj) as GameObject;

            if (aGetMesh == null)
            {
                UnityEngine.Debug.Log("GetRoadMesh False");
            }
            return aGetMesh;
        }

        return null;
    }
    /// <summary>
    /// 取得距離差
    /// </summary>
    /// <returns>The distance.</returns>
    public float GetDistance()
    {
        // Positive while the player leads on the chase bar, negative while the NPC leads.
        return mMileage - mNPCMileage;
    }

    /// <summary>
    /// 重設追逐移動位置
    /// </summary>
    public void ResetChasePos()
    {
        // Places the chase panel at a height derived from the 3D camera's viewport y. Example:
        // rect.y 0.2, screen height 960 and anchor size 1 give |(0.2 - 0.5) × 960| = 288.
        float aAnchderScale = MGameSystem.Self.GetAnchorObj().GetComponent<UIAnchorScale>().mSize;

        float aYPos = Mathf.Abs((float)((MGameSystem.Self.m3DCamera.rect.y - 0.5) * (Screen.height / aAnchderScale)));

        mChaseObj.SetLocalPostion(new Vector3(
            0,
            aYPos,
            mChaseObj.transform.localPosition.z
            ));
    }

    #region 暫停按鈕
    /// <summary>
    /// 暫停按鈕
    /// </summary>
    /// <param name="iObj">i obj.</param>
    private void OnPauseBtnClick(GameObject iObj)
    {
        // Stops play and clears the inverse UI's start flag, then shows the pause page that
        // InitPauseUI set up.
        MGameSystem.Self.bGamePlayStop = true;

        TInverse.Self.mInverseUI.bStartInverse = false;

        mRacePauseObj.SetActive(true);
    }
    #endregion

    #region 比賽暫停按鈕
    /// <summary>
    /// 比賽暫停按鈕
    /// </summary>
    /// <param name="iObj">i obj.</param>
    private void OnRacePauseBtnClick(GameObject iObj)
    {

        // The two buttons are told apart by their object names from the pause page.
        switch (iObj.name)
        {
            case "Btn_Quit":
                
                MGameSystem.Self.bGamePlayStop = true;

                // Quitting from the pause page counts as a loss, the same as the NPC finishing
                // first.
                TInverse.Self.mInverseUI.RaceEnd(eRaceState.RS_Lose);
                break;

            case "Btn_Resume":

                // If the inverse UI is showing, resuming re-enables it instead of clearing
                // bGamePlayStop directly; otherwise play resumes at once.
                if (TInverse.Self.mInverseUI.gameObject.activeSelf)
                {
                    TInverse.Self.mInverseUI.bStartInverse = true;
                }
                else
                {
                    MGameSystem.Self.bGamePlayStop = false;
                }
                break;
        }

        // Every click on this page hides it, including clicks from objects whose name matches
        // neither case.
        mRacePauseObj.SetActive(false);

    }
    #endregion

    #region 新增障礙物
    void AddObstacle(GameObject iObj, byte iIndex)
    {
        // Makes a weighted pick: it rolls 1..1000 and subtracts each mObsChance weight until the
        // remainder drops below zero. Example with weights 300 and 200: a roll of 450 goes to 150
        // and then -50, picking index 1; a roll of 300 goes to 0 (not below zero) and then -200,
        // also picking index 1. Any roll at or above the sum of all weights leaves the slot
        // without an obstacle.
        int aObsChance = UnityEngine.Random.Range(1, 1001);

        byte aObsIndex = 0;
        bool aChkObs = false;

        for (int i = 0; i < mMapMission.mObsChance.Length; i++)
        {
            aObsChance -= mMapMission.mObsChance[i];
            if (aObsChance < 0)
            {
                aObsIndex = (byte)i;
                aChkObs = true;
                break;
            }
        }

        if (!aChkObs)
        {
            return;
        }

        #region 物件建立
        // The obstacle is copied from the hidden template. The index found above is used in
        // mObsGroup, so mObsGroup needs at least as many entries as mObsChance.
        GameObject aObsTmp = Instantiate(mObstacleTmp.gameObject) as GameObject;

        iObj.AddChild(aObsTmp);

        aObsTmp.name = "Obstacle";

        aObsTmp.SetActive(true);

        ObsData aObsData = mMapMission.mObsGroup[aObsIndex];

        // ColliderType 1 gives a sphere trigger; 0 and any other value give a box trigger.
        switch (aObsData.ColliderType)
        {
            case 0:
                aObsTmp.AddComponent<BoxCollider>().isTrigger = true;
                break;

            case 1:
                aObsTmp.AddComponent<SphereCollider>().isTrigger = true;
                break;

            default:
                aObsTmp.AddComponent<BoxCollider>().isTrigger = true;
                break;
        }

        // Action 8 obstacles are moved under the car controller's object, so they follow the car
        // instead of scrolling with the map. The panel cleanup in FixedUpdate never removes them.
        if (aObsData.Action == 8)
        {
            aObsTmp.transform.parent = null;

            TCarManage.Self.mCarController.gameObject.AddChild(aObsTmp);

            aObsTmp.GetComponent<UISprite>().MakePixelPerfect();
        }


        #endregion

        #region 位置

        // Random.Range(float, float) treats each rect's width and height as the upper x and y
        // bounds, not as sizes; SetObsRects sets them that way.
        float aXPos = UnityEngine.Random.Range(mObsRects[iIndex].x, mObsRects[iIndex].width);
        float aZPos = UnityEngine.Random.Range(mObsRects[iIndex].y, mObsRects[iIndex].height);


        // The position is set after any reparenting, so for Action 8 obstacles it is relative to
        // the car controller.
        aObsTmp.SetLocalPostion(new Vector3(aXPos,
                                            aZPos,
                                            -3));

        #endregion
        // MObstacle is added last, once the collider and position are in place, and is configured
        // from the chosen ObsData.
        MObstacle aObstacle = aObsTmp.AddComponent<MObstacle>();

        aObstacle.InitObstacle(aObsData);
    }

    /// <summary>
    /// 自動加速
    /// </summary>
    public void SetMoveSpeedUp(bool iActive)
    {
        // The boost and the brake each change speed by 30% of a remembered base speed, and both
        // can be held at once. Trace starting from 10: brake on stores 10 and gives 7; boost on,
        // while braking, reuses 10 as its base and gives 7 + 3 = 10; boost off subtracts 3, back
        // to 7; brake off restores the stored 10. Calling with true while the effect is already
        // active does nothing.
        if (iActive)
        {
            if (!bSpeedUp)
            {
                mMapMoveState = eMapMoveState.SpeedUp;
                bSpeedUp = true;

                
                Debug.Log(bSpeedDown);
                Debug.Log("mMapSpeed = " + mMapSpeed);
                if (bSpeedDown)
                {

                    mBeforeSpeedUp = mBeforeSpeedDown;
                    mMapSpeed = mMapSpeed + (mBeforeSpeedUp * 0.3f);
                }
                else
                {
                    mBeforeSpeedUp = mMapSpeed;
                    mMapSpeed = mMapSpeed + (mMapSpeed * 0.3f);
                }
            }
        }
        else
        {
                bSpeedUp = false;
            if (bSpeedDown)
            {
                mMapSpeed = mMapSpeed - (mBeforeSpeedUp * 0.3f);
            }
            else
            {
                
                // With no brake held, releasing the boost restores the stored base speed and
                // clears the move state.
                mMapSpeed = mBeforeSpeedUp;

                mMapMoveState = eMapMoveState.Null;
            }
        }
    }

    /// <summary>
    /// Works like SetMoveSpeedUp but with a 30% cut. Alone, the brake turns 10 into 7, and
    /// releasing it restores 10. If the boost is active, its base is reused, so the cut equals the
    /// boost amount.
    /// </summary>
    public void SetMoveSpeedDown(bool iActive)
    {
        if (iActive)
        {
            if (!bSpeedDown)
            {
                mMapMoveState = eMapMoveState.SpeedUp;
                bSpeedDown = true;

                Debug.Log(bSpeedUp);

                if (bSpeedUp)
                {

                    mBeforeSpeedDown = mBeforeSpeedUp;
                    mMapSpeed = mMapSpeed - (mBeforeSpeedDown * 0.3f);
                }
                else
                {
                    mBeforeSpeedDown = mMapSpeed;
                    mMapSpeed = mMapSpeed * 0.7f;
                }
            }
        }
        else
        {


            bSpeedDown = false;
            if (bSpeedUp)
            {
                mMapSpeed = mMapSpeed + (mBeforeSpeedDown * 0.3f);
            }
            else
            {

                mMapSpeed = mBeforeSpeedDown;
                mMapMoveState = eMapMoveState.Null;
            }
        }

    }
    #endregion 
  
    /// <summary>
    /// Res the speed up timer.
    /// </summary>
    public void ReSpeedUpTimer()
    {
        // Restarts the wait before FixedUpdate's next automatic MapSpeedUp.
        mSpeedUpTimer = 0;
    }



    /// <summary>
    /// 減速
    /// </summary>
    public void MapSpeedDown()
    {
        // Cuts speed by the player's mPowerPerCent of the mission speed, never going below half of
        // it. Example: a mission speed of 10 and a factor of 0.2 take 2 off per call, with a floor
        // of 5.
        mMapSpeed -= mMapMission.mMapSpeed * TPlayerData.Self.mBasciData.mPowerPerCent;

        if (mMapSpeed <= mMapMission.mMapSpeed * cMapSpeedMinPerCent)
        {
            mMapSpeed = mMapMission.mMapSpeed * cMapSpeedMinPerCent;
        }
    }
    /// <summary>
    /// 加速
    /// </summary>
    public void MapSpeedUp()
    {
        // Adds 10% of the mission speed, capped at 150% of it. Example: with a mission speed of
        // 10, going from 14.5 gives 15.5, which is clamped to 15.
        mMapSpeed += mMapMission.mMapSpeed * MMapManage.cPowerBase;

        if (mMapSpeed >= mMapMission.mMapSpeed * cMapSpeedMaxPerCent)
        {
            mMapSpeed = mMapMission.mMapSpeed * cMapSpeedMaxPerCent;
        }
    }

    /// <summary>
    /// Npcs the map speed down.
    /// </summary>
    public void NPCMapSpeedDown()
    {
        // The NPC's cut scales with CarRacePowerMath of its Power stat and has the same floor of
        // half the mission speed.
        mNPCMoveSpeed -= mMapMission.mMapSpeed * TGameSetting.Self.CarRacePowerMath(mMapMission.mNPCData.Power);

        if (mNPCMoveSpeed <= mMapMission.mMapSpeed * cMapSpeedMinPerCent)
        {
            mNPCMoveSpeed = mMapMission.mMapSpeed * cMapSpeedMinPerCent;
        }
    }
    /// <summary>
    /// Npcs the map speed up.
    /// </summary>
    public void NPCMapSpeedUp()
    {
        // Uses the same 10% step and 150% cap as the player's MapSpeedUp.
        mNPCMoveSpeed += mMapMission.mMapSpeed * MMapManage.cPowerBase;

        if (mNPCMoveSpeed >= mMapMission.mMapSpeed * cMapSpeedMaxPerCent)
        {
            mNPCMoveSpeed = mMapMission.mMapSpeed * cMapSpeedMaxPerCent;
        }
    }
    /// <summary>
    /// 生命減少
    /// </summary>
    /// <param name="iLessVaule">i less vaule.</param>
    public void LifeDown(int iLessVaule)
    {
        // mIconValue is an sbyte, so the cast keeps only the low byte of iLessVaule. The count is
        // then clamped at zero and shown as "x" followed by the count.
        mIconValue -= (sbyte)iLessVaule;
        if (mIconValue <= 0)
        {
            mIconValue = 0;
        }

        mIconLabel.text = "x" + mIconValue;
    }

    public bool CheckLimittimesResult()
    {
        // Returns true once the elapsed race time reaches the mission's time limit.
        if (mTimer >= mMapMission.mMapTimer)
        {
            return true;
        }

        return false;
    }
    public bool CheckEscapeMode()
    {
        // Returns true when the NPC has caught up; a tie counts as caught.
        if (mNPCMileage >= mMileage)
        {
            return true;
        }

        return false;
    }

    public bool CheckPursueMode()
    {
        // Returns true when the player is level with or ahead of the NPC, so a tie makes both this
        // method and CheckEscapeMode return true.
        if (mMileage >= mNPCMileage)
        {

            return true;
        }

        return false;
    }

    #region 任務介面

    /// <summary>
    /// 取得時間
    /// </summary>
    /// <returns>The mission time.</returns>
    public float GetMissionTime()
    {
        return mTimer;
    }

    /// <summary>
    /// 設定比賽任務數據
    /// </summary>
    public void SetMissionModeData()
    {
        // Fills the pause-page labels from localized strings for each mode, shows the life or item
        // icon for MISS, HIT and GATHER, and then sets the chase bars and head starts. Modes not
        // listed here leave the labels unchanged but still get the default bar values.
        string aMissionContext = null;

        switch (mMapMission.mMissionMode)
        {
            #region 任務介紹
            case eMissionMode.NORMAL:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Normal);
                mMissionContent.text = TLanguageMgr.GetString(eStrEnum.Mission_Normal_Content);
                break;

            case eMissionMode.MISS:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Miss);
                aMissionContext = string.Format(TLanguageMgr.GetString(eStrEnum.Mission_Miss_Content), mMapMission.mLifeCount.ToString());
                mMissionContent.text = aMissionContext;

                #region 獲取物件圖
                // Lives start at the mission's mLifeCount, and LifeDown counts them down.
                mIconValue = (sbyte)mMapMission.mLifeCount;
                mIconLabel.text = "x" + mIconValue;
                mIconLabel.gameObject.SetActive(true);

                mIcon.spriteName = "Life";

                mIcon.gameObject.SetActive(true);

                mIcon.MakePixelPerfect();
                #endregion
                break;

            case eMissionMode.LIMITTIMES:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_LimitTimes);
                aMissionContext = string.Format(TLanguageMgr.GetString(eStrEnum.Mission_LimitTimes_Content), 
                    mMapMission.mMapTimer.ToString());
                mMissionContent.text = aMissionContext;
                break;
            case eMissionMode.DEADMODE:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Dead);
                mMissionContent.text = TLanguageMgr.GetString(eStrEnum.Mission_Dead_Content);
                break;
            case eMissionMode.HIT:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Hit);
                aMissionContext = string.Format(TLanguageMgr.GetString(eStrEnum.Mission_Hit_Content), mMapMission.mGatherItemName, mMapMission.mGatherItemCount);

                mMissionContent.text = aMissionContext;

                #region 獲取物件圖
                // HIT and GATHER start the counter at zero. SetIconValueUp raises it and copies it
                // into mGatherCount, and the icon is the gather item's picture from the obstacle
                // atlas.
                mIconValue = 0;
                mIconLabel.text = "x0";
                mIconLabel.gameObject.SetActive(true);

                mIcon.atlas = TObsData.Self.mObsAtlas;
                mIcon.spriteName = TObsData.Self.SearchObsDataByID(mMapMission.mGatherItemID).ObsPic;

                mIcon.gameObject.SetActive(true);

                mIcon.MakePixelPerfect();
                #endregion
                break;
            case eMissionMode.GATHER:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Gather);
                aMissionContext = string.Format(TLanguageMgr.GetString(eStrEnum.Mission_Gather_Content), mMapMission.mGatherItemName, mMapMission.mGatherItemCount);

                mMissionContent.text = aMissionContext;

                #region 獲取物件圖
                mIconValue = 0;
                mIconLabel.text = "x0";
                mIconLabel.gameObject.SetActive(true);

                mIcon.atlas = TObsData.Self.mObsAtlas;
                mIcon.spriteName = TObsData.Self.SearchObsDataByID(mMapMission.mGatherItemID).ObsPic;

                mIcon.gameObject.SetActive(true);

                mIcon.MakePixelPerfect();
                #endregion
                break;
            case eMissionMode.ABLEPSIA:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Ablepsia);
                mMissionContent.text = TLanguageMgr.GetString(eStrEnum.Mission_Ablepsia_Content);
                break;
            case eMissionMode.PURSUE:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Pursue);
                mMissionContent.text = TLanguageMgr.GetString(eStrEnum.Mission_Pursue_Content);
                break;
            case eMissionMode.ESCAPE:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Escape);
                mMissionContent.text = TLanguageMgr.GetString(eStrEnum.Mission_Escape_Content);
                break;
            case eMissionMode.ACT:
                mMissionTitle.text = TLanguageMgr.GetString(eStrEnum.Mission_Act);
                mMissionContent.text = TLanguageMgr.GetString(eStrEnum.Mission_Act_Content);
                break;
            #endregion
        }

        #region 初始化里程數
        // By default both bars are 520, and both sides start from zero mileage.
        mChaseBarVaule = cChaseBarVaule;

        mNPCChaseBarVaule = cChaseBarVaule;


        if (mMapMission.mMissionMode == eMissionMode.ABLEPSIA)
        {
            // ABLEPSIA only switches on the car controller's ablepsia setting; the bars keep their
            // defaults.
            TCarManage.Self.mCarController.SetAblepsia(true);
        }
        else if (mMapMission.mMissionMode == eMissionMode.PURSUE)
        {
            mChaseBarVaule = cChaseBarVaule;

            // In PURSUE, the NPC starts 20% ahead (mNPCMileage = 520 - 416 = 104) and has only 416
            // left to cover. At equal speeds, both sides therefore reach 520 together. The NPC
            // icon is shifted by the same 104 units.
            mNPCChaseBarVaule = cChaseBarVaule - (cChaseBarVaule * MMapManage.cChasePerCent);

            // FixedUpdate recomputes these move ranges on its first step, and there it uses
            // mNPCMoveSpeed for the NPC.
            mChaseMoveRange = mChaseBarVaule / ((cMapHeight * mMapMission.mCount + 864) / mMapSpeed);


            mNPCChaseMoveRange = mNPCChaseBarVaule / ((cMapHeight * mMapMission.mCount + 864) / mMapSpeed);

            mMileage = 0;

            mNPCMileage = cChaseBarVaule - mNPCChaseBarVaule;

            //NPC物件位移
            mNpc.SetLocalPostion(new Vector3(mNpc.transform.localPosition.x + (cChaseBarVaule * MMapManage.cChasePerCent),
                                                mNpc.transform.localPosition.y,
                                                mNpc.transform.localPosition.z));
        }
        else if (mMapMission.mMissionMode == eMissionMode.ESCAPE)
        {
            // ESCAPE mirrors PURSUE: the player starts 104 ahead with a 416 bar, and the player's
            // icon is shifted by 104.
            mChaseBarVaule = cChaseBarVaule - (cChaseBarVaule * MMapManage.cChasePerCent);

            mNPCChaseBarVaule = cChaseBarVaule;

            mChaseMoveRange = mChaseBarVaule / ((cMapHeight * mMapMission.mCount + 864) / mMapSpeed);

            mNPCChaseMoveRange = mNPCChaseBarVaule / ((cMapHeight * mMapMission.mCount + 864) / mMapSpeed);

            mMileage = cChaseBarVaule - mChaseBarVaule;

            mNPCMileage = 0;

            mCar.SetLocalPostion(new Vector3(mCar.transform.localPosition.x + (cChaseBarVaule * MMapManage.cChasePerCent),
                                                mCar.transform.localPosition.y,
                                                mCar.transform.localPosition.z));
        }

        #endregion 初始化里程數
    }

    public void SetIconValueUp(int iValue)
    {
        // The sum wraps beyond the sbyte maximum of 127. The new count is also copied into the
        // race data's mGatherCount.
        mIconValue += (sbyte)iValue;

        TPlayerData.Self.mRaceData.mGatherCount = mIconValue;

        mIconLabel.text = "x" + mIconValue;
    }

    /// <summary>
    /// 設定障礙物區域
    /// </summary>
    public void SetObsRects()
    {
        // Builds the four obstacle slots from the car's side values. All four share the x bounds
        // aSides[0] to aSides[2]. Their y bounds, used as Random.Range ends, are aSides[3]/2 to
        // aSides[3], 0 to aSides[3]/2, aSides[1]/2 to 0, and aSides[1] to aSides[1]/2. Example
        // with aSides[3] = 400 and aSides[1] = -400: the slots span 200..400, 0..200, -200..0 and
        // -400..-200.
        float[] aSides = TCarManage.Self.mCarController.GetSide();

        mObsRects = new Rect[4];

        for (byte i = 0; i < 4; i++)
        {
            mObsRects[i].x = aSides[0];
            mObsRects[i].width = aSides[2];
        }
        mObsRects[0].y = aSides[3] / 2;
        mObsRects[0].height = aSides[3];

        mObsRects[1].y = 0;
        mObsRects[1].height = aSides[3] / 2;

        mObsRects[2].y = aSides[1] / 2;
        mObsRects[2].height = 0;

        mObsRects[3].y = aSides[1];
        mObsRects[3].height = aSides[1] / 2;
    }

    /// <summary>
    /// 設定暫停按鈕是否顯示
    /// </summary>
    /// <param name="iActive">If set to <c>true</c> i active.</param>
    public void PauseBtnActive(bool iActive)
    {
        // Lets other code show or hide the pause button during the race.
        mPauseBtn.gameObject.SetActive(iActive);
    }

    /// <summary>
    /// 比賽道具按鈕
    /// </summary>
    /// <param name="iObj">i obj.</param>
    void OnRaceItemBtnClick(GameObject iObj)
    {
        // Ignored while play is stopped or when no uses remain. Each click spends one use, updates
        // the button label and triggers the item's effect. It also plays the item's 3D and 2D
        // effects when their ids are non-zero, and hides the button after the last use.
        if (MGameSystem.Self.bGamePlayStop) { return; }

        if (mRaceItemCount > 0)
        {
            mRaceItemCount--;

            iObj.GetChildGameObject("Label").GetComponent<UILabel>().text = "x" + mRaceItemCount;

            RaceShopItem aItem =  TRaceShopData.Self.GetRaceShopItemByID(TPlayerData.Self.mRaceData.mRaceShopItemID);

            if (aItem != null)
            {
                #region 效果
                TObsEffectManage.Self.TriggerEffect((eEffectType)aItem.EffectType, aItem.EffectValue);
                #endregion

                #region 3D動畫
                if(aItem.Ani3d != 0)
                {
                    TSpAni3dData.Self.mScreenFXManager.AddItemFX(aItem.EffectValue, aItem.Ani3d);
                }
                #endregion

                #region 2D道具
                if(aItem.Ani2d != 0)
                {
                        TCarManage.Self.mCarController.SetFX2D(aItem.Ani2d, aItem.EffectValue);
                }
                #endregion

            }
            

            if (mRaceItemCount == 0)
            {
                mRaceItemBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 地圖包是否完整
    /// </summary>
    /// <returns><c>true</c>, if bundle was checked, <c>false</c> otherwise.</returns>
    bool CheckBundle()
    {
        // Returns true only when all three load flags are set.
        if (b2DMapAtlasFinish && b2DMapAvatarFinish && bMapGroupFinish)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 設定計時器
    /// </summary>
    /// <param name="iTimer">i timer.</param>
    private void SetTimer(float iTimer)
    {
        // Formats the elapsed seconds as minutes'seconds'hundredths, each padded to two digits.
        // Example: 75.437 is 1 minute, 15 seconds and 43 hundredths, shown as 01'15'43. Minutes of
        // 100 or more simply print more digits.
        mTimer += iTimer;

        string aMin;

        string aSec;

        string aMlsec;

        if ((int)mTimer / 60 >= 10)
        {
            aMin = ((int)mTimer / 60).ToString();
        }
        else
        {
            aMin = "0" + ((int)mTimer / 60);
        }

        if ((int)mTimer % 60 >= 10)
        {
            aSec = ((int)mTimer % 60).ToString();
        }
        else
        {
            aSec = "0" + ((int)mTimer % 60);
        }

        if ((int)(mTimer * 100) % 100 >= 10)
        {
            aMlsec = ((int)(mTimer * 100) % 100).ToString();
        }
        else
        {
            aMlsec = "0" + ((int)(mTimer * 100) % 100);
        }

        mTimerStr.text = aMin + "'" + aSec + "'" + aMlsec;
    }

    /// <summary>
    /// 設定公里數顯示
    /// </summary>
    /// <param name="iTimer">i timer.</param>
    private void SetKm(float iTimer)
    {
        // Refreshes at most twice a second. The shown value is the speed times ten, truncated,
        // plus 0, 1 or 2 at random, since the int Random.Range excludes its upper bound. Example:
        // a speed of 12.35 shows a value from 123 to 125.
        mKmTimer += iTimer;

        if (mKmTimer >= 0.5f)
        {
            mKmTimer = 0;

            mKmLabel.text = ((int)(mMapSpeed * 10) + UnityEngine.Random.Range(0, 3)).ToString();

        }
    }
    #endregion
}
