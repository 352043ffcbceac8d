/*
 * Runs the popup that announces an earned achievement or record and offers to post it. Records
 * wait in the queue mAchievementBoxDataList. MAchievementSuccessCheck shows the head entry through
 * ChangeIconAndAward, and each button click here removes that entry and clears the check's bShow
 * flag so the next one can appear. If the player account's social type is 1, the popup shows Post
 * and Cancel; otherwise it shows only Yes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One queued popup: its kind, its achievement ID and the award amount to show.
/// </summary>
public class AchievementBoxRecord{
	public eAchievementBoxType mType;
	public byte mAchievementID;
	public int mAwardNum;
}

public class MAchievementBox : MonoBehaviour {

	public UIAtlas mAtlas;

	public UILabel mLabelAwardNum;
	public UILabel mLabelContent;
	public UISprite mAchievementIcon;

	public UIButtonMessage mBtnPost;
	public UIButtonMessage mBtnCancel;
	public UIButtonMessage mBtnYes;
	public UIButtonMessage mBG;

	public GameObject mBtnYesObj;
	public GameObject mBtnPostObj;
	public GameObject mBtnCancelObj;
	public GameObject mAwardObj;


	/// <summary>
	/// Queue of popups waiting to be shown; index 0 is the one on screen.
	/// </summary>
	public List<AchievementBoxRecord> mAchievementBoxDataList;

	void Start () {
	
	}

	/// <summary>
	/// Finds the child objects and routes the four clickable children, including the BG backdrop,
	/// to OnBtnClick. It then sets button visibility for the current account and hides the popup
	/// until the check shows it.
	/// </summary>
	public void Init(){
		mAchievementBoxDataList = new List<AchievementBoxRecord>();

		mBtnYesObj 			= Extension.GetChildGameObject( gameObject , "Btn_Yes" );
		mBtnCancelObj 		= Extension.GetChildGameObject( gameObject , "Btn_Cancel" );
		mBtnPostObj 		= Extension.GetChildGameObject( gameObject , "Btn_Post" );
		mAwardObj 			= Extension.GetChildGameObject( gameObject , "Award" );

		mAchievementIcon 	= Extension.GetChildGameObject( gameObject , "Icon" ).GetComponent<UISprite>();
		mBtnPost            = Extension.GetChildGameObject ( gameObject , "Btn_Post" ).AddComponent<UIButtonMessage>();
		mBtnPost.functionName	= "OnBtnClick";
		mBtnPost.target			= gameObject;
		mBtnPost.trigger		= UIButtonMessage.Trigger.OnClick;
		Extension.SetChildSrpiteAtlas( mBtnPost.gameObject , "Background" , mAtlas );

		mBtnCancel          = Extension.GetChildGameObject ( gameObject , "Btn_Cancel" ).AddComponent<UIButtonMessage>();
		mBtnCancel.functionName	= "OnBtnClick";
		mBtnCancel.target		= gameObject;
		mBtnCancel.trigger		= UIButtonMessage.Trigger.OnClick;
		Extension.SetChildSrpiteAtlas( mBtnCancel.gameObject , "Background" , mAtlas );

		mBtnYes          = Extension.GetChildGameObject ( gameObject , "Btn_Yes" ).AddComponent<UIButtonMessage>();
		mBtnYes.functionName	= "OnBtnClick";
		mBtnYes.target			= gameObject;
		mBtnYes.trigger			= UIButtonMessage.Trigger.OnClick;
		Extension.SetChildSrpiteAtlas( mBtnYes.gameObject , "Background" , mAtlas );

		mBG 				= Extension.GetChildGameObject ( gameObject , "BG" ).AddComponent<UIButtonMessage>();
		mBG.functionName	= "OnBtnClick";
		mBG.target			= gameObject;
		mBG.trigger			= UIButtonMessage.Trigger.OnClick;

		mLabelAwardNum      = Extension.GetChildGameObject( gameObject , "Award/Label_Num" ).GetComponent<UILabel>();
		mLabelContent       = Extension.GetChildGameObject( gameObject , "Label_Content" ).GetComponent<UILabel>();

		OpenPostBtn();

		gameObject.SetActive( false );
	}

	void Update () {
	
	}

	/// <summary>
	/// Fills the popup for one record. An achievement entry takes its icon from the shared
	/// achievement atlas and shows the award and publish text. A record entry uses the "FB-record"
	/// sprite on the icon's current atlas and hides the award block.
	/// </summary>
	public void ChangeIconAndAward( eAchievementBoxType iType , byte iAchievementID , int iAwardNum ){

		switch ( iType ){
			case eAchievementBoxType.Achievement:
				mAchievementIcon.atlas = TAchievementData.Self.mAtlas;
				string tIconName = GetAchienementSpriteName( iAchievementID );
				mAchievementIcon.spriteName = tIconName;
				mLabelAwardNum.text = "x" + iAwardNum;
				if ( TPlayerData.Self.mPlayerAccountData.mSocialType == 1 ){
					mLabelContent.text = TLanguageMgr.GetString( eStrEnum.Achi_Publish_Message );
				} else {
					mLabelContent.text = TLanguageMgr.GetString( eStrEnum.Achi_Publish_NoSocial );
				}
				mAwardObj.SetActive ( true );
				break;
			case eAchievementBoxType.Record:
				mAchievementIcon.spriteName = "FB-record";
				if ( TPlayerData.Self.mPlayerAccountData.mSocialType == 1 ){
					mLabelContent.text = TLanguageMgr.GetString( eStrEnum.Achi_Record_Message );
				} else {
					mLabelContent.text = TLanguageMgr.GetString( eStrEnum.Achi_Record_Nosocial );
				}
				mAwardObj.SetActive ( false );
				break;
		}
	}

	/// <summary>
	/// Each branch removes the head record when one exists and sets bShow to false, so
	/// MAchievementSuccessCheck either shows the next record or hides the popup once the queue is
	/// empty. The popup hides itself here only when the queue was already empty.
	/// </summary>
	private void OnBtnClick( GameObject iObj ){
		switch( iObj.name ) {
			case "Btn_Cancel":
				if ( mAchievementBoxDataList.Count <= 0 ){
					gameObject.SetActive( false );
				}
				if ( mAchievementBoxDataList.Count > 0 ){
					mAchievementBoxDataList.RemoveAt( 0 );
				}
				Debug.Log( TAchievementBox.Self.mUI.mAchievementBoxDataList.Count );
				TAchievementBox.Self.mCheck.bShow = false ;
				break;
			case "Btn_Yes":
				if ( mAchievementBoxDataList.Count <= 0 ){
					gameObject.SetActive( false );
				}
				if ( mAchievementBoxDataList.Count > 0 ){
					mAchievementBoxDataList.RemoveAt( 0 );
				}
				Debug.Log( mAchievementBoxDataList.Count );
				TAchievementBox.Self.mCheck.bShow = false ;
				break;
			case "BG":
				if ( mAchievementBoxDataList.Count <= 0 ){
					gameObject.SetActive( false );
				}
				if ( mAchievementBoxDataList.Count > 0 ){
					mAchievementBoxDataList.RemoveAt( 0 );
				}
				TAchievementBox.Self.mCheck.bShow = false ;
				break;
			case "Btn_Post":
				// Sends the head record's type and ID to TFBLogin while that entry is still at
				// index 0, before it is removed below.
				TFBLogin.Self.FBPostMessageExtra ( mAchievementBoxDataList[0].mType , mAchievementBoxDataList[0].mAchievementID );
				if ( mAchievementBoxDataList.Count <= 0 ){
					gameObject.SetActive( false );
				}
				if ( mAchievementBoxDataList.Count > 0 ){
					mAchievementBoxDataList.RemoveAt( 0 );
				}
				TAchievementBox.Self.mCheck.bShow = false ;
				break;
		}
	}
	
	/// <summary>
	/// Called on Init and on each show, so the buttons follow the account's social type at the
	/// moment the popup opens.
	/// </summary>
	public void OpenPostBtn(){
		if ( TPlayerData.Self.mPlayerAccountData.mSocialType == 1 ){
			mBtnYesObj.SetActive( false );
			mBtnCancelObj.SetActive( true );
			mBtnPostObj.SetActive ( true );
		}else {
			mBtnYesObj.SetActive( true );
			mBtnCancelObj.SetActive ( false );
			mBtnPostObj.SetActive( false );
		}
	}

	/// <summary>
	/// Pads the ID to three digits in the same way MAchievement names finished icons: 3 gives "003"
	/// and 45 gives "045".
	/// </summary>
	private string GetAchienementSpriteName( int iID ){
		string tName = "001";
		if ( iID < 10 ){
			tName = "00" + iID.ToString();
		} else if ( iID >= 10 && iID < 100 ){
			tName = "0" + iID.ToString();
		}
		return tName;
	}
	
}
