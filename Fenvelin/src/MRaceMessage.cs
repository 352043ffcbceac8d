/*
 * Shows the pre-race briefing for a mission or a PVP rival, and a leaderboard that is built one
 * row at a time. Init wires four buttons to OnBtnClick, caches the labels, reward slots and rank
 * containers, and starts loading the player's picture. UpDateMessage (NPC mission) or
 * UpDatePVPMessage (rival) then fills in the name, ticket, coin, mode text and reward icons, and
 * repaints the NPC car. Rank entries come in through ClearRankData and AddRankData. Update then
 * runs one UpdateRank coroutine at a time: it downloads the entry's picture when needed and calls
 * CreateRank to add a row. SetMeRank only stores data; the next Update fills the "Me" and "Other"
 * rows.
 */
using System.Collections;
using System.Collections.Generic;
using Fenvelin.Network;
using UnityEngine;

public class MRaceMessage : MonoBehaviour
{
    /// <summary>
    /// Number of reward slots. Mission item arrays are read at indices c * 2, so they must hold at
    /// least five entries (indices 0, 2 and 4).
    /// </summary>
    private const byte cItemCount = 3;

    public UIAtlas mAtlas;
    private UIButtonMessage mBackBtn;
    private UIButtonMessage mNextBtn;
    private UIButtonMessage mBtn_No1;
    private UIButtonMessage mBtn_Me;

    /// <summary>
    /// Decides where Btn_Back returns to. Every non-Normal branch in OnBtnClick resets it to
    /// Normal, so a special return route is used only once.
    /// </summary>
    private eBackType mBackType = eBackType.Normal;
    private GameObject[] mItems;

    private UILabel mName;
    private UILabel mTicket;
    private UILabel mCoin;
    private UILabel mMode;
    private UILabel mModeInfo;

    private GameObject mMeRankDrag;
    private GameObject mAllRankDrag;
    private UIGrid mGril;

    private List<RankTen> mRankList = new List<RankTen>();

    private GameObject mDragTmpItem;

    private Material mPicMaterial;

    /// <summary>
    /// mDataCount counts entries added since the last ClearRankData. It is a byte, so in an
    /// unchecked context the 256th add wraps it to 0, and Update then stops building rows.
    /// </summary>
    private byte mDataCount = 0;
    /// <summary>
    /// Index of the next mRankList entry that CreateRank will turn into a row.
    /// </summary>
    private int mIndex = 0;
    /// <summary>
    /// Next unused texture in mRankPicList. It advances only for entries whose URL is longer than
    /// four characters.
    /// </summary>
    private int mPicIndex = 0;
    /// <summary>
    /// True while an UpdateRank coroutine is working on mIndex. Update will not start another until
    /// CreateRank clears it.
    /// </summary>
    private bool bUpdate = false;
    /// <summary>
    /// Incremented by ClearRankData. Each coroutine compares it with the value it captured, so work
    /// started before a clear is dropped.
    /// </summary>
    private int mRankVersion = 0;

    /// <summary>
    /// Downloaded rank pictures, in the order their downloads finished. CreateRank reads them in
    /// row order through mPicIndex, so it relies on each long-URL entry having added exactly one
    /// texture before its row is built.
    /// </summary>
    public List<Texture2D> mRankPicList = new List<Texture2D>();

    private GameObject mMeItem;
    private GameObject mOtherOneItem;
    /// <summary>
    /// Set by SetMeRank and consumed by Update, so the personal rank rows are written during the
    /// frame loop.
    /// </summary>
    private bool bUpdateMeRank = false;
    private UserRank mUserRank = new UserRank();
    private RankTen mOtherOneRank = new RankTen();

    public int mPreMissionIndex = 0;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Starts a row build only when an added entry is still unbuilt and no build is in
        // progress. Rows are therefore created strictly one after another, in mRankList order.
        if (mDataCount > 0 && mIndex < mDataCount && !bUpdate)
        {
            if (mIndex < mRankList.Count)
            {
                bUpdate = true;
                // The coroutine runs on MGameSystem, not on this component, so hiding this screen
                // does not stop it. The version checks in UpdateRank are what halt stale work.
                MGameSystem.Self.StartCoroutine(UpdateRank());
            }
        }

        if (bUpdateMeRank)
        {
            // The flag is cleared before the update runs, so a SetMeRank call made later still
            // triggers another refresh.
            bUpdateMeRank = false;
            UpdateMeRank();
        }
    }

    /// <summary>
    /// Must run before any other public method, because every other method uses the references
    /// cached here. Each button sends its click to OnBtnClick with its own GameObject, and
    /// OnBtnClick switches on that object's name. The child names below must therefore match the
    /// case labels there.
    /// </summary>
    public void Init()
    {
        mBackBtn = gameObject.GetChildGameObject("Btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBtnClick";
        mBackBtn.target = gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mNextBtn = gameObject.GetChildGameObject("Btn_Next").AddComponent<UIButtonMessage>();
        mNextBtn.functionName = "OnBtnClick";
        mNextBtn.target = gameObject;
        mNextBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_No1 = gameObject.GetChildGameObject("Btn_No1").AddComponent<UIButtonMessage>();
        mBtn_No1.functionName = "OnBtnClick";
        mBtn_No1.target = gameObject;
        mBtn_No1.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_Me = gameObject.GetChildGameObject("Btn_Me").AddComponent<UIButtonMessage>();
        mBtn_Me.functionName = "OnBtnClick";
        mBtn_Me.target = gameObject;
        mBtn_Me.trigger = UIButtonMessage.Trigger.OnClick;

        gameObject.SetChildSrpiteAtlas("BossBar/Rival", mAtlas);

        // The slots are found as children named Item1, Item2 and Item3.
        mItems = new GameObject[cItemCount];
        for (int c = 0; c < cItemCount; c++)
        {
            mItems[c] = gameObject.GetChildGameObject("Item" + (c + 1).ToString());
        }

        mName = gameObject.GetChildGameObject("BossBar/Label_Name").GetComponent<UILabel>();
        mTicket = gameObject.GetChildGameObject("BossBar/Label_Ticket").GetComponent<UILabel>();
        mCoin = gameObject.GetChildGameObject("BossBar/Label_Coin").GetComponent<UILabel>();
        mMode = gameObject.GetChildGameObject("Label_Mode").GetComponent<UILabel>();
        mModeInfo = gameObject.GetChildGameObject("Label_ModeInfo").GetComponent<UILabel>();

        mMeRankDrag = gameObject.GetChildGameObject("MeRank");
        mAllRankDrag = gameObject.GetChildGameObject("AllRank");
        mGril = mAllRankDrag.GetComponent<UIGrid>();

        mDragTmpItem = gameObject.GetChildGameObject("DragTmp");

        mPicMaterial = Resources.Load("Material/Pic") as Material;

        mMeItem = mMeRankDrag.GetChildGameObject("Me");

        mOtherOneItem = mMeRankDrag.GetChildGameObject("Other");

        // A URL of four characters or fewer counts as "no picture". In that case the icon only
        // gets its own copy of the picture material, with no texture.
        if (TPlayerData.Self.mPlayerAccountData.mUserPicURL.Length > 4)
        {
            MGameSystem.Self.StartCoroutine(GLoadBundle.DownLoadPic(TPlayerData.Self.mPlayerAccountData.mUserPicURL, FinishUserBundle));
        }
        else
        {
            InitUserIcon();
        }
    }

    /// <summary>
    /// Sets up the screen for a PVP rival. The coin reward comes from the level gap between the
    /// rival and the player's battle car, not from the mission data.
    /// </summary>
    public void UpDatePVPMessage(string iRival, CarData iData, eRaceType iType, eBackType iBackType)
    {
        mName.text = iRival;
        GameObject tNPC = TCarAssembler.Self.mCarCenter.GetNPCObj();
        // Hidden here, but OnBtnClick re-shows it after any button press.
        gameObject.GetChildGameObject("Btn_Ranking").SetActive(false);
        mBackType = iBackType;

        for (int c = 0; c < cItemCount; c++)
        {
            // All three reward slots stay hidden for PVP. The icon loop below still updates their
            // sprites.
            mItems[c].SetActive(false);
        }

        MissionData tData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);

        SetModeText(tData);

        mTicket.text = tData.Ticket.ToString();

        // 替換車輛材質
        TCarAssembler.Self.mCarAssembler.ChangeAllAvatar(tNPC, iData);

        // compare lvl bouns
        int myLv = TPlayerData.Self.GetBattleCarData().Level;

        // Records the rival's level in the shared race data for use after this screen.
        TPlayerData.Self.mRaceData.mRivalCarData.Level = iData.Level;

        // The level gap is clamped to the range -5 to 5. Example: player 12 and rival 20 gives 8,
        // clamped to 5.
        int disLv = iData.Level - myLv;
        if (disLv > 5)
            disLv = 5;
        else if (disLv < -5)
            disLv = -5;

        TSDebug.info("dis Lv = " + disLv.ToString());

        // Continuing that example: 100 + 12 * 10 + 5 * 20 = 320. With a rival at level 3, the gap
        // -9 clamps to -5, giving 100 + 120 - 100 = 120.
        mCoin.text = (100 + myLv * 10 + disLv * 20).ToString();

        int[] tArray = TMissionData.Self.GetMissionDataItemAy(TPlayerData.Self.mRaceData.mMissionIndex);

        for (int c = 0; c < cItemCount; c++)
        {
            TItemData.Self.ChangeIconAtals(mItems[c].GetChildGameObject("Icon").GetComponent<UISprite>(), tArray[c * 2]);
            Debug.Log("ItemID = " + tArray[c * 2].ToString());
        }
    }

    /// <summary>
    /// Sets up the screen for the current NPC mission, using the mission's AI field to find the
    /// NPC's name, car parts, and the ticket, coin and experience values.
    /// </summary>
    public void UpDateMessage()
    {
        MissionData tData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
        NPCData tNPCData = TNPCData.Self.SearchNPCDataByID(tData.AI);
        // Builds a CarData from the NPC's parts (first argument 0) so ChangeAllAvatar can repaint
        // the shared NPC car object.
        CarData tCarData = new CarData(0, tNPCData.Colo, tNPCData.Wish, tNPCData.Roof, tNPCData.Tail, tNPCData.Side, tNPCData.Tire, tNPCData.Body);

        TCarAssembler.Self.mCarAssembler.ChangeAllAvatar(
            TCarAssembler.Self.mCarCenter.GetNPCObj(),
            tCarData);

        SetModeText(tData);

        mName.text = tNPCData.Name;
        mTicket.text = tData.Ticket.ToString();
        mCoin.text = tData.Coin.ToString();

        // 檢查此任務是否有獎勵
        int[] tArray =
            TMissionData.Self.GetMissionDataItemAy(TPlayerData.Self.mRaceData.mMissionIndex);

        for (int c = 0; c < cItemCount; c++)
        {
            // An item ID of 0 means the slot gives no reward.
            if (tArray[c * 2] != 0)
            {
                mItems[c].SetActive(true);
                mItems[c].GetChildGameObject("BG").GetComponent<UISprite>().spriteName =
                    "NPC_box";
                TItemData.Self.ChangeIconAtals(
                    mItems[c].GetChildGameObject("Icon").GetComponent<UISprite>(),
                    tArray[c * 2]);
                mItems[c].GetChildGameObject("Icon").SetActive(true);

                Debug.Log("ItemID = " + tArray[c * 2].ToString());
            }
            else
            {
                // Empty slots get the NPC_box02 background and a hidden icon. This branch does not
                // change the slot's own active state, so a slot hidden by UpDatePVPMessage stays
                // hidden.
                mItems[c].GetChildGameObject("BG").GetComponent<UISprite>().spriteName =
                    "NPC_box02";
                mItems[c].GetChildGameObject("Icon").SetActive(false);
            }
        }

        // 填入車輛資訊
        TCarInfo.Self.mInfo.SetRaceMessageInfo(tNPCData, tData.Exp);
    }

    /// <summary>
    /// Fills the mode title and description from the mission's Mode byte, cast to eMissionMode.
    /// Some modes insert mission values into the localized text with string.Format. A mode value
    /// with no matching case leaves both labels as they were.
    /// </summary>
    private void SetModeText(MissionData iData)
    {
        string tText = null;

        switch ((eMissionMode)iData.Mode)
        {
            case eMissionMode.NORMAL:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Normal);
                mModeInfo.text = TLanguageMgr.GetString(eStrEnum.Mission_Normal_Content);
                break;

            case eMissionMode.MISS:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Miss);
                tText = TLanguageMgr.GetString(eStrEnum.Mission_Miss_Content);
                tText = string.Format(tText, iData.Life.ToString());
                mModeInfo.text = tText;
                break;

            case eMissionMode.LIMITTIMES:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_LimitTimes);
                tText = TLanguageMgr.GetString(eStrEnum.Mission_LimitTimes_Content);
                tText = string.Format(tText, iData.Timer.ToString());
                mModeInfo.text = tText;
                break;

            case eMissionMode.DEADMODE:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Dead);
                mModeInfo.text = TLanguageMgr.GetString(eStrEnum.Mission_Dead_Content);
                break;

            case eMissionMode.HIT:
            case eMissionMode.GATHER:
                string tName = null;
                // ClearItem is expected as "id,count". For example, "12,3" gives obstacle 12 and
                // count 3, and both are inserted into the Hit or Gather text. Any other number of
                // parts logs an error and leaves the labels unchanged. int.Parse throws on a
                // non-numeric part.
                string[] tArray = iData.ClearItem.Split(',');
                int tId = 0, tCount = 0;

                if (tArray.Length != 2)
                {
                    Debug.Log("ClearItem Data Error!!");
                    break;
                }

                tId = int.Parse(tArray[0]);
                tCount = int.Parse(tArray[1]);

                ObsData tObsData = TObsData.Self.SearchObsDataByID(tId);
                tName = tObsData.Name;

                // HIT and GATHER share the parsing above and differ only in the strings chosen
                // here.
                if (iData.Mode == (byte)eMissionMode.HIT)
                {
                    mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Hit);
                    tText = TLanguageMgr.GetString(eStrEnum.Mission_Hit_Content);
                    tText = string.Format(tText, tName, tCount.ToString());
                }
                else if (iData.Mode == (byte)eMissionMode.GATHER)
                {
                    mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Gather);
                    tText = TLanguageMgr.GetString(eStrEnum.Mission_Gather_Content);
                    tText = string.Format(tText, tName, tCount.ToString());
                }
                mModeInfo.text = tText;
                break;

            case eMissionMode.ABLEPSIA:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Ablepsia);
                mModeInfo.text = TLanguageMgr.GetString(eStrEnum.Mission_Ablepsia_Content);
                break;

            case eMissionMode.PURSUE:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Pursue);
                mModeInfo.text = TLanguageMgr.GetString(eStrEnum.Mission_Pursue_Content);
                break;

            case eMissionMode.ESCAPE:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Escape);
                mModeInfo.text = TLanguageMgr.GetString(eStrEnum.Mission_Escape_Content);
                break;

            case eMissionMode.ACT:
                mMode.text = TLanguageMgr.GetString(eStrEnum.Mission_Act);
                mModeInfo.text = TLanguageMgr.GetString(eStrEnum.Mission_Act_Content);

                break;
        }
    }

    /// <summary>
    /// Handles all four wired buttons, matched by GameObject name. Btn_Back picks its destination
    /// from mBackType. Btn_Next opens the race shop. Btn_No1 and Btn_Me switch between the full
    /// leaderboard and the personal rank rows.
    /// </summary>
    private void OnBtnClick(GameObject iObj)
    {
        switch (iObj.name)
        {
            case "Btn_Back":
                if (mBackType == eBackType.Normal)
                {
                    gameObject.SetActive(false);
                    TMainMenu.Self.SetActive(true);
                    TMissionFlow.Self.SetSecMissionActive(true);
                    TMissionFlow.Self.mMainMission.RePos();
                    MGameSystem.Self.Set3DCameraActive(false);
                    TCarInfo.Self.SetActive(false);
                }
                else if (mBackType == eBackType.PVPList)
                {
                    gameObject.SetActive(false);
                    TCarInfo.Self.SetActive(false);
                    TMainMenu.Self.SetActive(false);
                    MGameSystem.Self.Set3DCameraActive(false);
                    TPVPList.Self.SetActive(true);
                    mBackType = eBackType.Normal;
                }
                else if (mBackType == eBackType.MissionRank)
                {
                    gameObject.SetActive(false);
                    TMainMenu.Self.SetActive(false);
                    MGameSystem.Self.Set3DCameraActive(false);
                    TRank.Self.SetActive(true);
                    mBackType = eBackType.Normal;
                }
                else if (mBackType == eBackType.Mail)
                {
                    gameObject.SetActive(false);
                    TMainMenu.Self.SetActive(false);
                    MGameSystem.Self.Set3DCameraActive(false);
                    TMail.Self.SetActive(true);
                    TCarInfo.Self.SetActive(false);
                    TMail.Self.mUI.bDeleteMail = false;
                    mBackType = eBackType.Normal;
                }
                else if (mBackType == eBackType.Friend)
                {
                    TSDebug.info("BackType = Frined!");
                    TCarInfo.Self.SetActive(false);
                    gameObject.SetActive(false);

                    // 關閉Lobby
                    TGarage.Self.mGarage.LobbyScreen();
                    TMainMenu.Self.mUI.SetState(eMainMenuState.Friend);

                    TMainMenu.Self.SetActive(true);

                    mBackType = eBackType.Normal;
                }


                // These two calls run after every Back branch, including Normal and Friend. The
                // Friend branch therefore reaches LobbyScreen a second time.
                TGarage.Self.mGarage.LobbyScreen();

                TGarage.Self.mGarage.CloseGround();

                break;

            case "Btn_Next":
                gameObject.SetActive(false);
                TMainMenu.Self.SetActive(false);
                TRaceShop.Self.SetActive(true);
                TRaceShop.Self.mUI.Reposition();
                TCarInfo.Self.SetActive(false);
                TMenuTitle.Self.SetActive(true);

                // The tutorial object exists only while the tutorial is active, so it is told
                // about the press only when it is present.
                if (TNoviceTuitional.Self != null)
                {
                    TNoviceTuitional.Self.mUI.NovicePressBtn();
                }

                break;

            case "Btn_Ranking":

                break;

            case "Btn_No1":
                mAllRankDrag.SetActive(true);
                mMeRankDrag.SetActive(false);
                break;

            case "Btn_Me":

                mAllRankDrag.SetActive(false);
                mMeRankDrag.SetActive(true);
                break;

            default:
                break;
        }

        // Runs after every click, including Back, which has already hidden this screen.
        gameObject.GetChildGameObject("Btn_Ranking").SetActive(true);
    }

    /// <summary>
    /// 清除排行榜資訊
    /// </summary>
    public void ClearRankData()
    {
        // Resets the leaderboard before a new set of entries is added. Incrementing mRankVersion
        // makes any UpdateRank coroutine started earlier exit at its next check, and makes it
        // destroy a texture that arrives late.
        mDataCount = 0;
        mIndex = 0;
        mPicIndex = 0;
        mRankVersion++;
        bUpdate = false;

        for (int c = 0; c < mRankPicList.Count; c++)
        {
            Destroy(mRankPicList[c]);
        }

        mRankPicList.Clear();

        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int c = 0; c < mAllRankDrag.transform.childCount; c++)
        {
            Destroy(mAllRankDrag.transform.GetChild(c).gameObject);
        }

        mRankList.Clear();

        // After a clear, the full leaderboard view is shown and the personal rows stay hidden
        // until UpdateMeRank runs.
        mAllRankDrag.SetActive(true);

        mMeRankDrag.SetActive(false);

        mMeItem.SetActive(false);
        mOtherOneItem.SetActive(false);
    }

    public void AddRankData(RankTen iData)
    {
        // Update notices the higher count on the next frame and starts building the new row.
        mRankList.Add(iData);
        mDataCount++;

        Debug.Log("Rank Data Add Finish!");
    }

    /// <summary>
    /// Builds the row for mIndex. It first waits one frame, then downloads the entry's picture if
    /// its URL is longer than four characters, then calls CreateRank. It checks the captured
    /// version after each wait, so a ClearRankData in between cancels the build.
    /// </summary>
    public IEnumerator UpdateRank()
    {
        int tVersion = mRankVersion;
        yield return true;

        if (tVersion != mRankVersion)
        {
            yield break;
        }

        // 下載排行榜圖片
        if (mRankList[mIndex].mURL.Length > 4)
        {
            // Waits for the download to finish. A texture that arrives after a clear is destroyed
            // instead of being stored, so it cannot shift the mPicIndex alignment of the new list.
            yield return MGameSystem.Self.StartCoroutine(GLoadBundle.DownLoadPic(mRankList[mIndex].mURL, t =>
            {
                if (tVersion == mRankVersion)
                {
                    FinishBundleData(t);
                }
                else if (t != null)
                {
                    Destroy(t);
                }
            }));
        }

        if (tVersion != mRankVersion)
        {
            yield break;
        }

        CreateRank();
    }

    private void FinishBundleData(Texture2D iBundleTexture)
    {
        mRankPicList.Add(iBundleTexture);
    }

    /// <summary>
    /// Clones the DragTmp template under the AllRank grid, names it by rank, and fills its picture,
    /// name, rank and best-time labels.
    /// </summary>
    private void CreateRank()
    {
        TSDebug.info("CreateRank " + mIndex.ToString());

        GameObject tTmp = Instantiate(mDragTmpItem, new Vector2(0, 0), Quaternion.identity) as GameObject;
        tTmp.name = mRankList[mIndex].mRankLv.ToString();
        mAllRankDrag.AddChild(tTmp);
        tTmp.SetLocalScale(Vector3.one);
        // The initial x is mIndex * cellWidth. For example, with cellWidth 200 the fourth row
        // (mIndex 3) starts at x = 600, before the grid repositions it.
        tTmp.SetLocalPostion(new Vector3(0 + mIndex * mGril.cellWidth, 0, -25));

        // Each row gets its own copy of the material, so setting one row's texture does not change
        // the others.
        Material tMat = Instantiate(mPicMaterial) as Material;
        UITexture tTexture = tTmp.GetChildGameObject("Icon").GetComponent<UITexture>();
        tTexture.material = tMat;
        if (mRankList[mIndex].mURL.Length > 4)
        {
            tTexture.material.mainTexture = mRankPicList[mPicIndex];

            mPicIndex++;
        }

        tTmp.GetChildGameObject("Label_RankName").GetComponent<UILabel>().text = mRankList[mIndex].mName;
        tTmp.GetChildGameObject("Label_RankLV").GetComponent<UILabel>().text = "No. " + mRankList[mIndex].mRankLv;
        tTmp.GetChildGameObject("Label_RankTime").GetComponent<UILabel>().text = GetTimeFormat(mRankList[mIndex].mPlayerBestTime);

        tTmp.SetActive(true);

        mIndex++;
        // Advancing mIndex and clearing bUpdate lets the next Update start the following row.
        bUpdate = false;
        mGril.Reposition();
    }

    /// <summary>
    /// Turns seconds into "MM:SS:CC", where the last field is hundredths of a second. Example:
    /// 83.456 becomes 8345.6 hundredths. That gives minutes 8345.6 / 6000 = 1 ("01"), seconds
    /// 2345.6 / 100 = 23 ("23"), and hundredths 45 ("45"), for "01:23:45". Minutes above 99 print
    /// with more than two digits.
    /// </summary>
    private string GetTimeFormat(float iTime)
    {
        float tTime = iTime * 100.0f;
        int tMTime = (int)(tTime / 6000.0f);
        string tM = null;
        if (tMTime == 0)
        {
            tM = "00";
        }
        else if (tMTime < 10)
        {
            tM = "0" + tMTime;
        }
        else
        {
            tM = "" + tMTime;
        }

        int tSTime = (int)((tTime % 6000.0f) / 100.0f);
        string tS = null;
        if (tSTime == 0)
        {
            tS = "00";
        }
        else if (tSTime < 10)
        {
            tS = "0" + tSTime;
        }
        else
        {
            tS = "" + tSTime;
        }

        int tMiTime = (int)(tTime % 100.0f);
        string tMi = null;
        if (tMiTime == 0)
        {
            tMi = "00";
        }
        else if (tMiTime < 10)
        {
            tMi = "0" + tMiTime;
        }
        else
        {
            tMi = "" + tMiTime;
        }

        return tM + ":" + tS + ":" + tMi;
    }

    /// <summary>
    /// Callback for the player's own picture requested in Init. It gives the "Me" icon its own
    /// material copy and applies the texture only when the URL is still longer than four
    /// characters.
    /// </summary>
    private void FinishUserBundle(Texture2D iBundleTexture)
    {
        Material tMat = Instantiate(mPicMaterial) as Material;
        UITexture tTexture = mMeItem.GetChildGameObject("Icon").GetComponent<UITexture>();
        tTexture.material = tMat;
        if (TPlayerData.Self.mPlayerAccountData.mUserPicURL.Length > 4)
        {
            tTexture.material.mainTexture = iBundleTexture;
        }
    }

    /// <summary>
    /// Callback for the other player's picture requested in UpdateMeRank. It uses the same
    /// material-copy pattern as FinishUserBundle.
    /// </summary>
    private void FinishOtherOneBundle(Texture2D iBundleTexture)
    {
        Material tMat = Instantiate(mPicMaterial) as Material;
        UITexture tTexture = mOtherOneItem.GetChildGameObject("Icon").GetComponent<UITexture>();
        tTexture.material = tMat;
        if (mOtherOneRank.mURL.Length > 4)
        {
            tTexture.material.mainTexture = iBundleTexture;
        }
    }

    private void InitUserIcon()
    {
        Material tMat = Instantiate(mPicMaterial) as Material;
        UITexture tTexture = mMeItem.GetChildGameObject("Icon").GetComponent<UITexture>();
        tTexture.material = tMat;
    }

    /// <summary>
    /// Only stores the data. The rows are written by UpdateMeRank on the next Update.
    /// </summary>
    public void SetMeRank(UserRank iUserRank, RankTen iOtherPlayer)
    {
        bUpdateMeRank = true;
        mUserRank = iUserRank;
        mOtherOneRank = iOtherPlayer;
    }

    /// <summary>
    /// The "Me" row takes its name from the local player data and its rank and time from the stored
    /// UserRank. The "Other" row uses the stored RankTen. Only the other player's picture is
    /// downloaded here, because the player's own picture was handled in Init.
    /// </summary>
    private void UpdateMeRank()
    {
        mMeItem.GetChildGameObject("Label_RankName").GetComponent<UILabel>().text = TPlayerData.Self.mBasciData.mPlayerName;
        mMeItem.GetChildGameObject("Label_RankLV").GetComponent<UILabel>().text = "No. " + mUserRank.mRankLv.ToString();
        mMeItem.GetChildGameObject("Label_RankTime").GetComponent<UILabel>().text = GetTimeFormat(mUserRank.mPlayerBestTime);
        mMeItem.SetActive(true);

        mOtherOneItem.GetChildGameObject("Label_RankName").GetComponent<UILabel>().text = mOtherOneRank.mName;
        mOtherOneItem.GetChildGameObject("Label_RankLV").GetComponent<UILabel>().text = "No. " + mOtherOneRank.mRankLv.ToString();
        mOtherOneItem.GetChildGameObject("Label_RankTime").GetComponent<UILabel>().text = GetTimeFormat(mOtherOneRank.mPlayerBestTime);
        mOtherOneItem.SetActive(true);

        // Load 頭像
        if (mOtherOneRank.mURL.Length > 4)
        {
            MGameSystem.Self.StartCoroutine(GLoadBundle.DownLoadPic(mOtherOneRank.mURL, FinishOtherOneBundle));
        }

        // Repositions the personal rows after both have been activated.
        mMeRankDrag.GetComponent<UIGrid>().Reposition();
    }
}
