/*
 * Shows the missions of the current main-mission chapter as a list of buttons cloned from a hidden
 * template. Init caches the star width, wires the back button, finds the drag panel and grid, and
 * sets the title sprites from mAtlas, so mAtlas must be set first. UpdateMission destroys the old
 * buttons and clones one per mission that TMissionData counts for the chapter. It fills in the
 * name, stars, ticket cost and mode sprite, and tags each button with the mission's list position.
 * Clicking a mission stores that position in the player's race data and switches to the garage,
 * car and race message screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class MSecMission : MonoBehaviour
{
	/// <summary>
	/// The x scale of the template's Star child; each button's Star is scaled to this times
	/// StarCount.
	/// </summary>
	float mStarWidth = 0f;
	private readonly string[] mSpriteName = new string[]{"Station_2_st_Tab0","Station_2_st_Tab1","Station_2_st_Tab2","Course_Tab_DashType","Course_Tab_RandomType"};
	
	public UIAtlas mAtlas;
	public UIButtonMessage mBackBtn;

	public UIDraggablePanel mDragPanel;

	public List<UIDragPanelContents> mDragItemList;
	public UIGrid mDragGrid;

	/// <summary>
	/// Holds a list position cast to byte, so positions must fit in 0–255.
	/// </summary>
	public byte mSelectIndex = 0;

	public bool bUpdate = false;
	GameObject mTmpObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The flag set by UpdateMission makes the grid lay out its children once, here, after the
	/// rebuild.
	/// </summary>
	void LateUpdate()
	{
		if(bUpdate)
		{
			bUpdate = false;
			mDragGrid.Reposition();
		}
	}

	public void Init()
	{
		// Read from the template before any clones have their stars rescaled.
		mStarWidth = gameObject.GetChildGameObject("Btn_Tmp/Star").transform.localScale.x;

		mBackBtn = gameObject.GetChildGameObject("BG1/Btn_Back").AddComponent<UIButtonMessage>();
		mBackBtn.functionName = "OnBackBtnClick";
		mBackBtn.target = gameObject;
		mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

		mDragPanel = gameObject.GetChildGameObject("Drag").GetComponent<UIDraggablePanel>();

		mDragGrid = gameObject.GetChildGameObject("Drag").GetComponent<UIGrid>();

		mDragItemList = new List<UIDragPanelContents>();
		mTmpObj = gameObject.GetChildGameObject("Btn_Tmp");

		UISprite aTitle1 = gameObject.GetChildGameObject("BG1/Title1").GetComponent<UISprite>();
		aTitle1.atlas = mAtlas;
		aTitle1.spriteName = "SELECT-QUEST1";
		aTitle1.MakePixelPerfect();
		gameObject.GetChildGameObject("BG1/Title1").SetLocalPostion(new Vector3(0.9f,439.5f, -10.0f));
		
		UISprite aTitle2 = gameObject.GetChildGameObject("BG1/Title2").GetComponent<UISprite>();
		aTitle2.atlas = mAtlas;
		aTitle2.spriteName = "SELECT-QUEST2";
		aTitle2.MakePixelPerfect();
	}

	public void UpdateMission()
	{
		bUpdate = true;
		byte aMainIndex = TPlayerData.Self.mRaceData.mMainMissionIndex;
		int aMissionCount = TMissionData.Self.GetNowTaxChildCount(aMainIndex);
		// One past the list position of the chapter header, so the header itself is skipped. For
		// example, a header at position 10 means the missions start at 11.
		int aStartIndex = TMissionData.Self.GetNowTaxFirstIndex(aMainIndex) + 1;

		for(int i=0;i<mDragItemList.Count;i++)
		{
			Destroy(mDragItemList[i].gameObject);
		}

		mDragItemList.Clear();

		// The list was just cleared, so this equals aMissionCount.
		int aAddCount = aMissionCount - mDragItemList.Count;

		GameObject aObject;

		for (int i=0; i < aAddCount; i++)
		{
			aObject = Instantiate(mTmpObj) as GameObject;
			aObject.SetActive(true);
			mDragPanel.gameObject.AddChild(aObject);
			aObject.name = i.ToString();
			aObject.transform.localScale = Vector3.one;
			mDragItemList.Add(aObject.GetComponent<UIDragPanelContents>());
		}

		UILabel aLabel;
		GameObject aObj;
		MissionData aData;
		UIButtonMessage aMsg;
		// i counts down while j counts up, so the list is reversed. With 3 missions, item 0 shows
		// aStartIndex+2 and item 2 shows aStartIndex.
		for(int i=mDragItemList.Count -1, j=0; i>=0; i--,j++)
		{
			aObject = mDragItemList[j].gameObject;
			aObject.transform.localPosition = new Vector3(aObject.transform.localPosition.x,aObject.transform.localPosition.y,0.0f);
			// The ID is a list position in TMissionData; OnMissionBtnClick reads it back.
			aObject.AddComponent<MBasicData>().ID = i + aStartIndex;
			aData = TMissionData.Self.SearchDataByIndex(aStartIndex + i);

			// Overwrites the name set at creation, so the name matches the mission offset rather
			// than the slot.
			aObject.name = i.ToString();
			aMsg = aObject.AddComponent<UIButtonMessage>();
			aMsg.functionName = "OnMissionBtnClick";
			aMsg.target = gameObject;
			aMsg.trigger = UIButtonMessage.Trigger.OnClick;

			aLabel = aObject.GetChildGameObject("MissionName").GetComponent<UILabel>();
			aLabel.text = aData.Name;

			aObj = aObject.GetChildGameObject("Star");
			
			aObj.transform.localScale = new Vector3(mStarWidth * aData.StarCount ,aObj.transform.localScale.y,
			                                        aObj.transform.localScale.z);

			aLabel = aObject.GetChildGameObject("TicketLabel").GetComponent<UILabel>();
			// Shown as a cost, e.g. Ticket 3 becomes "-3".
			aLabel.text = "-" +aData.Ticket.ToString();

			// The sprite name is the eMissionMode name of Mode, so the atlas needs a sprite per
			// mode name.
			aObject.GetChildGameObject("Title").GetComponent<UISprite>().spriteName = ((eMissionMode)aData.Mode).ToString();
			aObject.GetChildGameObject("Title").GetComponent<UISprite>().MakePixelPerfect();
			}

		CheckIsDrag();
	}

	public void CheckIsDrag()
	{
		// With five or fewer buttons, dragging is turned off.
		if(mDragItemList.Count <= 5)
		{
			mDragPanel.enabled = false;
		}
		else
		{
			mDragPanel.enabled = true;
		}
	}

	void OnBackBtnClick(GameObject iObj)
	{
		RePos();
		gameObject.SetActive(false);

		// Chapter index 0 is the active-mission list that MWorldMap opens, so back returns to the
		// world map and main menu; any other chapter returns to the main mission list.
		if(TPlayerData.Self.mRaceData.mMainMissionIndex == 0)
		{
			TMissionFlow.Self.SetWorldActive(true);
			TMainMenu.Self.SetActive(true);
		}
		else
		{
			TMissionFlow.Self.SetMainMissionActive(true);
			TMissionFlow.Self.mMainMission.RePos();
		}
	}

	void OnMissionBtnClick(GameObject iObj)
	{
		// The list position stored by UpdateMission, narrowed to byte.
		mSelectIndex = (byte)iObj.GetComponent<MBasicData>().ID;
		TPlayerData.Self.mRaceData.mMissionIndex = mSelectIndex;

		gameObject.SetActive(false);

		MGameSystem.Self.Set3DCameraActive(true);

		TMainMenu.Self.SetActive(false);

		TGarage.Self.mGarage.BossMessageScreen();
		TGarage.Self.SetActive(true);

		TCarAssembler.Self.mCarCenter.SetNPCShow();
		TCarAssembler.Self.SetActive(true);

		TCarInfo.Self.SetActive(true);

		TMissionFlow.Self.mRaceMessage.UpDateMessage();
		TMissionFlow.Self.SetRaceMessageActive(true);

		// 노비스 튜토리얼 설정
		if (TNoviceTuitional.Self != null) {
			TNoviceTuitional.Self.mUI.NovicePressBtn ();
		}

		TRaceShop.Self.mUI.setShopDragItem(mSelectIndex);
	}

	/// <summary>
	/// Re-lays out the grid and, if the panel already has a SpringPanel, springs it to y 296.
	/// </summary>
	public void RePos()
	{
		mDragGrid.Reposition();

		if(mDragPanel.GetComponent<SpringPanel>()!= null)
		{
			mDragPanel.GetComponent<SpringPanel>().target.y = 296;
			mDragPanel.GetComponent<SpringPanel>().enabled = true;
		}
	}
}
