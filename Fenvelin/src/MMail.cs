using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Mailbox screen: builds one row per mail for the current tab, tracks unread state and forwards
/// claims, challenges and deletes to the server.
/// </summary>
public class MMail : MonoBehaviour
{
	public UIAtlas	mAtlas						= null;
	private const byte 		cTabBtnCount 		= 2;
	private const string	cMailXmlPath		= "MailXmlData.xml";

	//Tab Btn
	private UIButtonMessage						mFriendBtn			= null;
	private UIButtonMessage						mBackBtn			= null;
	private UIButtonMessage[]					mTabBtns			= null;

	//Drag
	private GameObject							mDragTmpObj			= null;
	private UIDraggablePanel					mDragPanel			= null;
	private List<UIDragPanelContents>			mDragItemList		= null;
	private UIGrid								mDragGrid			= null;

	private eMailType							mState 				= eMailType.Gift_Ticket;
	private byte								mSelectID;
	private bool								bGridRePos			= false;
	private string								mSendMailID			= null;
	private string								mSender				= null;
	private eMailType		 					mActiveMailType		= eMailType.Gift_Ticket;
	private eWaitServerResult 			mServerResult		= eWaitServerResult.Null;
	public bool									bDeleteMail			= false;
	public bool									bSaveMail			= false;
	static Dictionary<string, int> sIndexTable;
	void Start()
	{
	}
	
	void Update()
	{
		// Set by SetToNext once the server has answered; handled on the next frame so the screen
		// changes outside the server callback.
		if(mServerResult == eWaitServerResult.Complete)
		{
			if(mActiveMailType == eMailType.Flag)
			{
				// Reset before switching screens so the rematch flow runs only once per server
				// answer.
				mServerResult = eWaitServerResult.Null;
				TPlayerData.Self.mRaceData.mRaceType = eRaceType.PVP;
				this.gameObject.SetActive(false);
				MGameSystem.Self.Set3DCameraActive( true );
				TGarage.Self.mGarage.BossMessageScreen();
				TGarage.Self.SetActive( true );
				TCarAssembler.Self.mCarCenter.SetNPCShow();
				TCarAssembler.Self.SetActive( true );
				TMissionFlow.Self.SetRaceMessageActive( true );
				TCarInfo.Self.mInfo.SetRaceMessageInfo( TPlayerData.Self.mRaceData.mRivalCarData, 0 );
				TCarInfo.Self.SetActive( true );
				TMissionFlow.Self.mRaceMessage.UpDatePVPMessage( mSender, TPlayerData.Self.mRaceData.mRivalCarData, TPlayerData.Self.mRaceData.mRaceType, eBackType.Mail );
			}
			else
			{
				mServerResult = eWaitServerResult.Null;
				DeleteMail();
			}
		}

		// Set from outside the screen; saving here keeps file writes on the main loop.
		if(bSaveMail)
		{
			bSaveMail = false;
			SaveDataToXml();
		}
	}
	
	void LateUpdate()
	{
		// Grid repositioning waits until LateUpdate so rows instantiated this frame are in place
		// before layout.
		if( bGridRePos )
		{
			bGridRePos	= false;
			mDragGrid.Reposition();
		}
	}
	void OnDestroy()
	{
		SaveDataToXml();
	}
	public void Init()
	{
		// Every row is cloned from this template, so its button and atlas are set up once here and
		// each copy inherits them.
		mDragTmpObj	= Extension.GetChildGameObject( gameObject, "Tmp" );
		UILabel tLabel;
		tLabel = Extension.GetChildGameObject( mDragTmpObj, "Label_SenderName").GetComponent<UILabel>();
		tLabel = Extension.GetChildGameObject( mDragTmpObj, "Label_Text").GetComponent<UILabel>();
		tLabel = Extension.GetChildGameObject( mDragTmpObj, "Label_SendTime").GetComponent<UILabel>();

		//Friend Btn
		mFriendBtn = Extension.GetChildGameObject( gameObject, "TopPanel/Btn_Friend").AddComponent<UIButtonMessage>();
		mFriendBtn.functionName = "OnBtnClick";
		mFriendBtn.target = gameObject;
		mFriendBtn.trigger = UIButtonMessage.Trigger.OnClick;

		//Back To Main Menu
		mBackBtn = Extension.GetChildGameObject( gameObject, "TopPanel/Btn_Back").AddComponent<UIButtonMessage>();
		mBackBtn.functionName = "OnBtnClick";
		mBackBtn.target = gameObject;
		mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

		//Tab Btn
		mTabBtns = new UIButtonMessage[cTabBtnCount];
		// Tab order must match eMailType values: ChangeTabBtnSprite compares each index with
		// (int)mState, so Gift lands at 0 and Flag at 1.
		byte i = 0;
		mTabBtns[i] = Extension.GetChildGameObject( gameObject, "TopPanel/Btn_Gift").AddComponent<UIButtonMessage>();
		mTabBtns[i].functionName = "OnBtnClick";
		mTabBtns[i].target = gameObject;
		mTabBtns[i].trigger = UIButtonMessage.Trigger.OnClick;
		i++;
		mTabBtns[i] = Extension.GetChildGameObject( gameObject, "TopPanel/Btn_Flag").AddComponent<UIButtonMessage>();
		mTabBtns[i].functionName = "OnBtnClick";
		mTabBtns[i].target = gameObject;
		mTabBtns[i].trigger = UIButtonMessage.Trigger.OnClick;
		i++;

		//Drag
		mDragPanel = Extension.GetChildGameObject( gameObject, "Drag").GetComponent<UIDraggablePanel>();
		mDragGrid = Extension.GetChildGameObject( gameObject, "Drag").GetComponent<UIGrid>();
		mDragItemList	= new List<UIDragPanelContents>();

		UIButtonMessage tBtnMessage;
		tBtnMessage = Extension.GetChildGameObject( mDragTmpObj, "Btn").AddComponent<UIButtonMessage>();
		tBtnMessage.functionName = "OnMailBtnClick";
		tBtnMessage.target = gameObject;
		tBtnMessage.trigger = UIButtonMessage.Trigger.OnClick;
		tBtnMessage.gameObject.AddComponent<MBasicData>();
		Extension.SetChildSrpiteAtlas(tBtnMessage.gameObject,"Background",mAtlas);

		mSelectID		= 0;

		// Unread flags are restored before the first list is built so the New icons and the sort
		// order are right on first display.
		LoadXmlToData();

		mState = eMailType.Gift_Ticket;
		ChangeTabBtnSprite();
		UpdateMail();
	}
	
	/// <summary>
	/// Rebuilds every row from scratch; old rows are destroyed first so a tab switch never leaves
	/// rows from the other tab.
	/// </summary>
	public void UpdateMail()
	{
		for(int i = 0; i < mDragItemList.Count; i++)
		{
			Destroy( mDragItemList[i].gameObject );
		}
		mDragItemList.Clear();

		//檢查郵件
		List<MailData> tMailDataList = new List<MailData>();
		int tMailSize = 0;
		for( int i = 0; i < TPlayerData.Self.mMailDataList.Count; i++ )
		{
			// The Gift tab uses Gift_Ticket as its state but shows all four gift kinds; the Note
			// tab shows nothing.
			if( mState == eMailType.Flag )
			{
				if( TPlayerData.Self.mMailDataList[i].mType == eMailType.Flag )
				{
					tMailSize++;
					tMailDataList.Add( TPlayerData.Self.mMailDataList[i] );
				}
			}
			else if( mState == eMailType.Note )
			{
				continue;
			}
			else if(    TPlayerData.Self.mMailDataList[i].mType == eMailType.Gift_Ticket
			         || TPlayerData.Self.mMailDataList[i].mType == eMailType.Gift_Coin
			         || TPlayerData.Self.mMailDataList[i].mType == eMailType.Gift_Oil
			         || TPlayerData.Self.mMailDataList[i].mType == eMailType.Gift_Item
			         )
			{
				tMailSize++;
				tMailDataList.Add( TPlayerData.Self.mMailDataList[i] );
			}
		}
		// Unread mail first, then by ascending mID within each group.
		tMailDataList.Sort( CompareMailData );

		//需要的最大郵件數量
		GameObject tDragObj;
		// Rows are created in one pass and filled in a second, so mDragItemList index i always
		// matches sorted mail i.
		for( int i = 0; i < tMailSize; i ++ )
		{
			tDragObj = Instantiate( mDragTmpObj ) as GameObject;
			tDragObj.SetActive( true );
			Extension.AddChild(mDragPanel.gameObject,tDragObj);
			tDragObj.transform.localScale	= Vector3.one;
			mDragItemList.Add( tDragObj.GetComponent<UIDragPanelContents>() );
		}

		for( int i = 0; i < tMailSize; i ++ )
		{
			tDragObj	= mDragItemList[i].gameObject;
			tDragObj.transform.localPosition	= new Vector3( tDragObj.transform.localPosition.x, tDragObj.transform.localPosition.y,0);
			tDragObj.name	= "Mail" + i.ToString();
			GameObject	tChild;
			tChild = Extension.GetChildGameObject( tDragObj, "Icon/New");
			tChild.SetActive( tMailDataList[i].bNew );
			UIButtonMessage tBtnMessage = Extension.GetChildGameObject( tDragObj, "Btn").GetComponent<UIButtonMessage>();
			MBasicData		tData		= tBtnMessage.gameObject.GetComponent<MBasicData>();
			// The mail id is stored on the button so a click can find the mail again after the
			// list has been re-sorted.
			tData.SocialID	= tMailDataList[i].mMailID;
			tData.Name		= tMailDataList[i].mSender;
			UISprite		tBackGround		= Extension.GetChildGameObject( tBtnMessage.gameObject, "Background").GetComponent<UISprite>();
			UISprite		tIcon			= Extension.GetChildGameObject( tDragObj, "Icon/Icon").GetComponent<UISprite>();
			UILabel			tSender			= Extension.GetChildGameObject( tDragObj, "Label_SenderName").GetComponent<UILabel>();
			UILabel			tText			= Extension.GetChildGameObject( tDragObj, "Label_Text").GetComponent<UILabel>();
			UILabel			tTime			= Extension.GetChildGameObject( tDragObj, "Label_SendTime").GetComponent<UILabel>();

			if( mState == eMailType.Flag )
			{
				tBtnMessage.gameObject.SetActive(true);				
				// On the challenge tab Result holds the game result; on the gift tab it holds the
				// mail type. OnMailBtnClick reads it by tab.
				tData.Result	= tMailDataList[i].mGameResult;
				tData.Index		= i;
				tBackGround.spriteName = "btn_check";
				tIcon.spriteName		= "user_pic_vs";
				tSender.gameObject.SetActive( true );
				tSender.text			= tMailDataList[i].mSender;
				tText.text				= TLanguageMgr.GetString( eStrEnum.Mail_GetFlag );
				tTime.gameObject.SetActive( true );
				tTime.text				= tMailDataList[i].mSendTime;
			}
			else if( mState == eMailType.Note )
			{
				continue;
			}
			else
			{
				tData.Result	= (byte)tMailDataList[i].mType;
				tBtnMessage.gameObject.SetActive(true);
				tData.Index		= i;
				tBackGround.spriteName = "btn_receive";
				// The icon sprite name is the enum name, so each gift type needs a sprite of the
				// same name in the atlas.
				tIcon.spriteName		= tMailDataList[i].mType.ToString();
				tSender.gameObject.SetActive( true );
				tSender.text			= tMailDataList[i].mSender;

				tTime.gameObject.SetActive( false );
				if( tMailDataList[i].mType == eMailType.Gift_Ticket )
				{
					tText.text			= string.Format( TLanguageMgr.GetString( eStrEnum.Mail_GetTicket ), tMailDataList[i].mValue.ToString() ); 
				}
				else if( tMailDataList[i].mType == eMailType.Gift_Item )
				{
					tText.text			= string.Format( TLanguageMgr.GetString( eStrEnum.Mail_GetItem ), tMailDataList[i].mValue.ToString() ); 
				}
				else if( tMailDataList[i].mType == eMailType.Gift_Coin )
				{
					tText.text			= string.Format( TLanguageMgr.GetString( eStrEnum.Mail_GetCoin ), tMailDataList[i].mValue.ToString() ); 
				}
				else if( tMailDataList[i].mType == eMailType.Gift_Oil )
				{
					tText.text			= string.Format( TLanguageMgr.GetString( eStrEnum.Mail_GetOil ), tMailDataList[i].mValue.ToString() ); 
				}
			}
		}

		// Layout is deferred to LateUpdate.
		bGridRePos	= true;
	}

	private void OnBtnClick( GameObject iObj )
	{
		switch( iObj.name )
		{
		case "Btn_Gift":
			mState = eMailType.Gift_Ticket;
			ChangeTabBtnSprite();
			UpdateMail();
			RePos();
			break;

		case "Btn_Flag":
			mState = eMailType.Flag;
			ChangeTabBtnSprite();
			UpdateMail();
			RePos();
			break;

		case "Btn_Note":
			mState = eMailType.Note;
			ChangeTabBtnSprite();
			UpdateMail();
			break;

		case "Btn_Back":
			mState = eMailType.Gift_Ticket;
			ChangeTabBtnSprite();
			TMainMenu.Self.mUI.SetState(eMainMenuState.Other);
			SaveDataToXml();
			RePos();
			this.gameObject.SetActive(false);
			break;

		case "Btn_Friend":
			mState = eMailType.Gift_Ticket;
			ChangeTabBtnSprite();
			RePos();
			this.gameObject.SetActive( false );
			TFriend.Self.SetActive( true );
			break;
		}
	}
	
	void ChangeTabBtnSprite()
	{
		UISprite	tSprite;
		for( int i = 0; i < cTabBtnCount; i ++ )
		{
			if( i == (int)mState )
			{
				tSprite	= mTabBtns[i].gameObject.GetComponentInChildren<UISprite> ();
				// Sprite names follow "btn_C<n>_<state>", e.g. tab index 1 selected gives
				// "btn_C2_2".
				tSprite.spriteName = "btn_C" + (i+1).ToString() + "_2"; 
			}
			else
			{
				tSprite	= mTabBtns[i].gameObject.GetComponentInChildren<UISprite>();
				tSprite.spriteName = "btn_C" + (i+1).ToString() + "_1"; 
			}
		}
	}
	
	/// <summary>
	/// Marks the clicked mail read, opens the confirm window for its kind and remembers its id for
	/// the follow-up server call.
	/// </summary>
	void OnMailBtnClick( GameObject iObj )
	{
		// Stays 0 if no mail matches the id, so ChangeMailNews then reads the first mail's flag.
		int tMailIndex	= 0;
		string tMailID	= iObj.GetComponent<MBasicData>().SocialID;
		for( int i = 0; i < TPlayerData.Self.mMailDataList.Count; i++ )
		{
			if( TPlayerData.Self.mMailDataList[i].mMailID == tMailID )
			{
				tMailIndex = i;
				MailData tMailData = TPlayerData.Self.mMailDataList[i];
				tMailData.bNew = false;
				break;
			}
		}


		if( mState == eMailType.Gift_Ticket )
		{
			MBasicData tData = iObj.GetComponent<MBasicData>();
			if( tData.Result == (byte)eMailType.Flag )
			{
				Debug.Log("eMailType = " + ((eMailType)tData.Result).ToString());
			}
			else if( tData.Result == (byte)eMailType.Gift_Coin )
			{
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailNo, eSuggestionFunction.MailGetCoin, TLanguageMgr.GetString( eStrEnum.Mail_Check_Message ) );
			}
			else if( tData.Result == (byte)eMailType.Gift_Item )
			{
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailNo, eSuggestionFunction.MailGetItem, TLanguageMgr.GetString( eStrEnum.Mail_Check_Message ) );
			}
			else if( tData.Result == (byte)eMailType.Gift_Oil )
			{
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailNo, eSuggestionFunction.MailGetOil, TLanguageMgr.GetString( eStrEnum.Mail_Check_Message ) );
			}
			else if( tData.Result == (byte)eMailType.Gift_Ticket )
			{
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailNo, eSuggestionFunction.MailGetTicket, TLanguageMgr.GetString( eStrEnum.Mail_Check_Message ) );
			}
			else if( tData.Result == (byte)eMailType.Gift_ReCall )
			{
				Debug.Log("eMailType = " + ((eMailType)tData.Result).ToString());
			}

		}
		else if( mState == eMailType.Flag )
		{
			MBasicData tData = iObj.GetComponent<MBasicData>();
			string tString = null;
			if( tData.Result == (byte)eWinOrLose.Win )
			{
				Debug.Log("YOU CHALLENGE, You Win");
				tString = string.Format( TLanguageMgr.GetString( eStrEnum.Mail_You_Challenge_Someone_Win ), tData.Name );
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailDone, tString );
			}
			else if( tData.Result == (byte)eWinOrLose.Lose )
			{
				Debug.Log("YOU CHALLENGE, You Lose");
				tString = string.Format( TLanguageMgr.GetString( eStrEnum.Mail_You_Challenge_Someone_Lose ), tData.Name );;
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailNo, eSuggestionFunction.MailChallenge, tString );
			}
			else if( tData.Result == (byte)eWinOrLose.ChallengedWin )
			{
				Debug.Log("SomeOne CHALLENGE, You Win");
				tString = string.Format( TLanguageMgr.GetString( eStrEnum.Mail_Someone_Challenge_You_Win ), tData.Name ); 
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailDone, tString );
			}
			else if( tData.Result == (byte)eWinOrLose.ChallengedLose )
			{
				Debug.Log("SomeOne CHALLENGE, You Lose");
				tString = string.Format( TLanguageMgr.GetString( eStrEnum.Mail_Someone_Challenge_You_Lose ), tData.Name );
				TSuggestionWindow.Self.mUI.OpenWindows( eWindowType.Message, eSuggestionFunction.MailNo, eSuggestionFunction.MailChallenge, tString );
			}

		}
		else if( mState == eMailType.Note )
		{
		}

		// The New icon is refreshed in place; the list is not re-sorted until the next rebuild.
		ChangeMailNews( iObj, tMailIndex );
		// Later Send*Mail and DeleteMail calls act on this id.
		mSendMailID = iObj.GetComponent<MBasicData>().SocialID;
	}
	
	void ChangeMailNews( GameObject iObj, int iIndex )
	{
		bool tNew = TPlayerData.Self.mMailDataList[iIndex].bNew;
		GameObject tNews = Extension.GetChildGameObject( iObj.transform.parent.gameObject, "Icon/New");
		tNews.SetActive( tNew );
	}

	public void SendGetTicketMail()
	{
		// The claim is sent only while tickets are below the cap; otherwise the player gets a
		// message and the mail stays.
		if( !TPlayerData.Self.IsTicketMax() )
		{
			TClientSendCommand.Self.Send_MailOpen( mSendMailID );
		}
		else
		{
			MGameSystem.Self.StartCoroutine( TGameMessage.Init( TLanguageMgr.GetString( eStrEnum.Sug_TicketFull ), eGameMessageFunction.OnBtnClick ) );
		}
	}
	
	public void SendGetOilMail()
	{
		Debug.Log("SendGetOilMail");
	}
	
	public void SendGetCoinMail()
	{
		Debug.Log("SendGetCoinMail");
	}
	public void SendGetItemMail()
	{
		if( TPlayerData.Self.IsBagMax() )
		{
			MGameSystem.Self.StartCoroutine( TGameMessage.Init( TLanguageMgr.GetString( eStrEnum.Store_BagGridFull ), eGameMessageFunction.OnBtnClick ) );
		}
		else
		{
			TClientSendCommand.Self.Send_MailOpen( mSendMailID );
		}
	}

	public void SendChallengeMail()
	{
		//挑戰
		TClientSendCommand.Self.Send_MailOpen( mSendMailID );
	}
	
	/// <summary>
	/// Sends the delete, then removes the first local mail with the same id and redraws the list.
	/// </summary>
	public void DeleteMail()
	{
		bDeleteMail = false;
		TClientSendCommand.Self.Send_MailDelete( mSendMailID );
		for( int i = 0; i < TPlayerData.Self.mMailDataList.Count; i++ )
		{
			if( mSendMailID == TPlayerData.Self.mMailDataList[i].mMailID )
			{
				TPlayerData.Self.mMailDataList.Remove( TPlayerData.Self.mMailDataList[i] );
				break;
			}
		}
		UpdateMail();
	}
	
	/// <summary>
	/// Never returns 0, even for equal mID, so two mails with the same id fall in an arbitrary
	/// order.
	/// </summary>
	int CompareMailData( MailData x, MailData y )
	{
		if( x.bNew )
		{
			if( y.bNew )
			{
				return x.mID < y.mID ? -1 : 1;
			}
			else
			{
				return -1;
			}
		}
		else
		{
			if( y.bNew )
			{
				return 1;
			}
			else
			{
				return x.mID < y.mID ? -1 : 1;
			}
		}
	}
	public void SaveDataToXml()
	{
		//檢查xml檔案
		if( TPlayerData.Self.mMailDataList.Count > 0 )
		{
			MailXmlData[] tMailDataList = new MailXmlData[TPlayerData.Self.mMailDataList.Count];

			for( int i = 0; i < TPlayerData.Self.mMailDataList.Count; i++ )
			{
				tMailDataList[i]		= new MailXmlData();
				tMailDataList[i].mMailID	= TPlayerData.Self.mMailDataList[i].mMailID;
				tMailDataList[i].bNew		= TPlayerData.Self.mMailDataList[i].bNew;
			}

			XmlSaveLoad<MailXmlData[]>.SaveXML( EXMLKind.Persistent, cMailXmlPath, tMailDataList );
		}
	}

	void LoadXmlToData()
	{
		// Saved as an array but read back as a list; both serialize to the same element sequence.
		List<MailXmlData> tMailDataList 	= XmlSaveLoad<List<MailXmlData> >.LoadXml( EXMLKind.Persistent, cMailXmlPath );
		if( tMailDataList != null )
		{
			for( int i = 0; i < tMailDataList.Count; i++ )
			{
				for( int j = 0; j < TPlayerData.Self.mMailDataList.Count; j++ )
				{
					// Only mails whose ids appear in the file take their saved flag; new mail
					// keeps the flag it arrived with.
					if( tMailDataList[i].mMailID == TPlayerData.Self.mMailDataList[j].mMailID )
					{
						TPlayerData.Self.mMailDataList[j].bNew	= tMailDataList[i].bNew;
					}
				}
			}
		}
		else
		{
			// With no saved file every mail counts as unread.
			for( int j = 0; j < TPlayerData.Self.mMailDataList.Count; j++ )
			{
				TPlayerData.Self.mMailDataList[j].bNew	= true;
			}
		}
	}
	
	/// <summary>
	/// Called when the server confirms an open; Update then starts the rematch for challenge mail
	/// or deletes other mail.
	/// </summary>
	public void SetToNext( eMailType iType, string iMailID, string iSender )
	{
		mSendMailID				= iMailID;
		mSender					= iSender;
		mActiveMailType			= iType;
		mServerResult			= eWaitServerResult.Complete;
		if( iType == eMailType.Flag )
		{
			bDeleteMail			= true;
		}
	}

	public void CheckIsDrag()
	{
		// Four rows or fewer fit without scrolling, so dragging is turned off.
		if( mDragItemList.Count <= 4 )
		{
			mDragPanel.enabled	= false;
		}
		else
		{
			mDragPanel.enabled	= true;
		}
	}

	public void CheckFriendBtnEnable()
	{
		mFriendBtn.gameObject.GetComponent<UIButton>().isEnabled = TPlayerData.Self.mPlayerAccountData.mSocialType != (byte)eSocialType.FaceBook ? true : false;
	}

	public void RePos()
	{
		mDragGrid.Reposition();
		if( mDragPanel.GetComponent<SpringPanel>() != null )
		{
			// Springs the panel back to y = 200, the list's top position.
			mDragPanel.GetComponent<SpringPanel>().target.y = 200.0f;
			mDragPanel.GetComponent<SpringPanel>().enabled = true;
		}
	}
}
