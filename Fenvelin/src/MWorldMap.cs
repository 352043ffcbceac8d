/*
 * Runs the world map menu, whose back, PVP, story and active buttons all send OnBtnClick. The
 * handler branches on the clicked object's name, so the names looked up in Init, the switch cases
 * and the prefab's child names must match. Each branch sets the race type and hides this panel
 * before opening the next screen. Init needs mAtlas and a loaded TMissionData.
 */
using UnityEngine;

public class MWorldMap : MonoBehaviour
{
	public UIAtlas mAtlas;

	UIButtonMessage mBackBtn;
	UIButtonMessage mCommonBtn;
	UIButtonMessage mActiveBtn;
	UIButtonMessage mMissedBtn;
	UIButtonMessage mStoryBtn;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init()
	{
		mBackBtn = gameObject.GetChildGameObject("btn_Back").AddComponent<UIButtonMessage>();
		mBackBtn.functionName = "OnBtnClick";
		mBackBtn.target = gameObject;
		mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

		mCommonBtn = gameObject.GetChildGameObject("btn_PVP").AddComponent<UIButtonMessage>();
		mCommonBtn.functionName = "OnBtnClick";
		mCommonBtn.target = gameObject;
		mCommonBtn.trigger = UIButtonMessage.Trigger.OnClick;
		mCommonBtn.gameObject.SetChildSrpiteAtlas("Background",mAtlas);

		mStoryBtn = gameObject.GetChildGameObject("btn_story").AddComponent<UIButtonMessage>();
		mStoryBtn.functionName = "OnBtnClick";
		mStoryBtn.target = gameObject;
		mStoryBtn.trigger = UIButtonMessage.Trigger.OnClick;
		mStoryBtn.gameObject.SetChildSrpiteAtlas("Background",mAtlas);

		mActiveBtn = gameObject.GetChildGameObject("btn_Active").AddComponent<UIButtonMessage>();
		mActiveBtn.functionName = "OnBtnClick";
		mActiveBtn.target = gameObject;
		mActiveBtn.trigger = UIButtonMessage.Trigger.OnClick;
		mActiveBtn.gameObject.SetChildSrpiteAtlas("Background",mAtlas);

		// bActiceMission is set by TMissionData.InitData only when a mission with Index 0 exists.
		mActiveBtn.gameObject.SetActive(TMissionData.Self.bActiceMission);
		gameObject.SetChildSrpiteAtlas("Title",mAtlas);
	}

	void OnBtnClick(GameObject iObj)
	{
		switch(iObj.name)
		{
		// Back returns to the lobby and shows the player's own car.
		case "btn_Back":
			gameObject.SetActive(false);
			TMainMenu.Self.mUI.SetState(eMainMenuState.Lobby);
			TCarAssembler.Self.mCarCenter.SetMyCarShow();
			break;
		// PVP hides the menus, fades out, requests PVP data from the server and opens the PVP
		// list.
		case "btn_PVP":
			TPlayerData.Self.mRaceData.mRaceType = eRaceType.PVP;
			gameObject.SetActive(false);
			TMainMenu.Self.SetActive(false);
			TMainMenu.Self.SetActive(false);
			TFadeBlack.Self.mUI.StartFadeOut();

			TClientSendCommand.Self.Send_PvpGetData();
			TPVPList.Self.SetActive(true);
			break;
		case "btn_story":
			TPlayerData.Self.mRaceData.mRaceType = eRaceType.PVE;
			gameObject.SetActive(false);
			TMissionFlow.Self.SetMainMissionActive(true);
			TMissionFlow.Self.mMainMission.UpdateMission();

			// 노비스 튜토리얼 설정
			if (TNoviceTuitional.Self != null) {
				TNoviceTuitional.Self.mUI.NovicePressBtn ();
			}
			break;
		// Active missions use chapter index 0. For that chapter, TMissionData counts Index 1–99
		// and starts from list position 1.
		case "btn_Active":
			TPlayerData.Self.mRaceData.mRaceType = eRaceType.PVE;
			gameObject.SetActive(false);
			TPlayerData.Self.mRaceData.mMainMissionIndex = 0;
			TMissionFlow.Self.SetSecMissionActive(true);
			TMissionFlow.Self.mSecMission.UpdateMission();
			break;
		}
	}
}
