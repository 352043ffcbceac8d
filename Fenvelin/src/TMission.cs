/*
 * ShaderProperties pairs a normal-map flag with a shader property name. MMainMission runs the
 * chapter selection list: Init caches the back button, drag panel and grid, sets both title
 * sprites from mAtlas (which must be assigned first) and keeps the Btn_Tmp template. UpdateMission
 * grows or shrinks a list of template copies to the number of open chapters and fills each copy
 * from TMissionData. A chapter click stores its number in the player's race data and opens the
 * second-level mission screen, while the back button restores the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ShaderProperties {
    public bool markAsNormal;
    public string propertyName;

    public ShaderProperties(bool normal, string name) {
        markAsNormal = normal;
        propertyName = name;
    }
}
public class MMainMission : MonoBehaviour {
    private float mStarWidth;

    public UIAtlas mAtlas;
    private UIButtonMessage mBackBtn;

    private UIDraggablePanel mDragPanel;
    private List<UIDragPanelContents> mDragItemList;

    private UIGrid mDragGrid;
    private GameObject mTmpObj;

    void Start() {
    }

    void Update() {
    }

    public void Init() {
        mStarWidth = this.gameObject.GetChildGameObject("Btn_Tmp/Star").transform.localScale.x;

        mBackBtn = this.gameObject.GetChildGameObject("BG1/Btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBackBtnClick";
        mBackBtn.target = gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mDragPanel = this.gameObject.GetChildGameObject("Drag").GetComponent<UIDraggablePanel>();
        mDragGrid = this.gameObject.GetChildGameObject("Drag").GetComponent<UIGrid>();
         
        mDragItemList = new List<UIDragPanelContents>();

        UISprite titleSprite = null;
        titleSprite = this.gameObject.GetChildGameObject("BG1/Title1").GetComponent<UISprite>();
        titleSprite.atlas = mAtlas;
        titleSprite.spriteName = "SELECT-CHAPTER1";
        titleSprite.MakePixelPerfect();
        this.gameObject.GetChildGameObject("BG1/Title1").SetLocalPostion(new Vector3(0.4f, 439.5f, -10.0f));

        titleSprite = this.gameObject.GetChildGameObject("BG1/Title2").GetComponent<UISprite>();
        titleSprite.atlas = mAtlas;
        titleSprite.spriteName = "SELECT-CHAPTER2";
        titleSprite.MakePixelPerfect();

        mTmpObj = this.gameObject.GetChildGameObject("Btn_Tmp");
    }

    /// <summary>
    /// Resizes first, then relabels every slot. For example, with 6 slots and 4 open chapters,
    /// slots 4 and 5 are destroyed and RemoveRange(4, 2) drops them; with 2 slots and 4 chapters,
    /// two copies are added.
    /// </summary>
    public void UpdateMission() {
        int lTotalChapter = TMissionData.Self.GetOpenChapter();
        if (mDragItemList.Count > lTotalChapter) { // Destroy not use object.
            int OldNumber = mDragItemList.Count - lTotalChapter;
            for (int i = lTotalChapter; i < mDragItemList.Count; ++i) {
                Destroy(mDragItemList[i].gameObject);
            }
            mDragItemList.RemoveRange(lTotalChapter, OldNumber);
        } else if (mDragItemList.Count < lTotalChapter) {  // Create
            int CreateNumber = lTotalChapter - mDragItemList.Count;

            for (int i = 0; i < CreateNumber; ++i) {
                GameObject tObj = Instantiate(mTmpObj) as GameObject;
                tObj.SetActive(true);
                mDragPanel.gameObject.AddChild(tObj);
                tObj.name = i.ToString();
                tObj.transform.localScale = Vector3.one;
                mDragItemList.Add(tObj.GetComponent<UIDragPanelContents>());
            }
        }

        // Slots are filled in reverse: slot 0 gets the highest index. With 4 chapters, slot 0
        // becomes "Mission3" with ID 3 and chapter number 4, and slot 3 becomes "Mission0" with
        // chapter number 1. Components are reused when present, so repeated calls add none twice.
        int lIndex = mDragItemList.Count - 1;
        int tSlotIndex = 0;
        while (lIndex >= 0) {
            GameObject tObj = mDragItemList[tSlotIndex].gameObject;
            tObj.transform.localPosition = new Vector3(tObj.transform.localPosition.x, tObj.transform.localPosition.y, 0.0f);
            tObj.name = "Mission" + lIndex.ToString();

            MBasicData tData = tObj.GetComponent<MBasicData>();
            if (tData == null)
                tData = tObj.AddComponent<MBasicData>();
            tData.ID = lIndex;

            byte tNowIndex = (byte)(lIndex + 1);
            int nextTaxFirstIndexIndex = TMissionData.Self.GetNowTaxFirstIndex(tNowIndex);
            MissionData lData = TMissionData.Self.SearchDataByIndex(nextTaxFirstIndexIndex);

            UIButtonMessage onMissionBtn = tObj.GetComponent<UIButtonMessage>();
            if (onMissionBtn == null)
                onMissionBtn = tObj.AddComponent<UIButtonMessage>();
            onMissionBtn.functionName = "OnMissionBtnClick";
            onMissionBtn.target = gameObject;
            onMissionBtn.trigger = UIButtonMessage.Trigger.OnClick;

            UILabel tLabel;
            tLabel = tObj.GetChildGameObject("MissionName").GetComponent<UILabel>();
            tLabel.text = lData.Name;

            GameObject lObj;
            lObj = tObj.GetChildGameObject("Star");
            // Star, ticket label and title icon are hidden on every slot; the ticket text is still
            // set on its hidden label.
            lObj.SetActive(false);

            tLabel = tObj.GetChildGameObject("TicketLabel").GetComponent<UILabel>();
            tLabel.gameObject.SetActive(false);
            tLabel.text = lData.Ticket.ToString();

            tObj.GetChildGameObject("TitleIcon").SetActive(false);

            lIndex--;
            tSlotIndex++;
        }

        CheckIsDrag();
    }

    /// <summary>
    /// Dragging is on only when there are more than five entries; for example, 5 entries leave it
    /// off and 6 turn it on.
    /// </summary>
    public void CheckIsDrag() {
        if (mDragItemList.Count <= 5)
            mDragPanel.enabled = false;
        else
            mDragPanel.enabled = true;
    }

    void OnBackBtnClick(GameObject iObj) {
        RePos();
        this.gameObject.SetActive(false);
        TMissionFlow.Self.SetWorldActive(true);
        TMainMenu.Self.SetActive(true);
        TMainMenu.Self.mUI.BGSetActive(false);
        TMainMenu.Self.mUI.MainSelectBtnsSetActive(true);
    }

    /// <summary>
    /// ID is zero-based, so adding 1 gives the same one-based chapter number used in UpdateMission;
    /// the ID 3 becomes chapter 4.
    /// </summary>
    void OnMissionBtnClick(GameObject iObj) {
        TPlayerData.Self.mRaceData.mMainMissionIndex = (byte)(iObj.GetComponent<MBasicData>().ID + 1);
        this.gameObject.SetActive(false);
        TMissionFlow.Self.mSecMission.UpdateMission();
        TMissionFlow.Self.SetSecMissionActive(true);
        if (TNoviceTuitional.Self != null)
            TNoviceTuitional.Self.mUI.NovicePressBtn();
    }

    /// <summary>
    /// Re-lays out the grid and, if a SpringPanel is present, points it at y 296 and enables it so
    /// the list springs back to that position.
    /// </summary>
    public void RePos() {
        mDragGrid.Reposition();
        if (mDragPanel.GetComponent<SpringPanel>() != null) {
            mDragPanel.GetComponent<SpringPanel>().target.y = 296.0f;
            mDragPanel.GetComponent<SpringPanel>().enabled = true;
        }
    }
}
