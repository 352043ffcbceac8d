/*
 * Sets up the client's two connections and sends every client request. The Init coroutine creates
 * the singleton and a "ClientMgr" object carrying an MClientConnect component. InitTSConfig points
 * the shared static TSConfig at the portal server and builds a portal client that knows only the
 * dispatch request and its reply, which Send_GetDispatchServerInfo uses. InitGameServer then
 * rewrites TSConfig from a ServerConfig, registers the game's name-to-ID table, connects and
 * initialises mCheckConnect. Most Send_ methods build one action and hand it to
 * mCheckConnect.CheckClientConnect. Send_Login raises a lock that UnLock clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fenvelin.Network;
using Fenvelin.Network.PortalServer;
using Fenvelin.Network.FunkyRacer;

public class TClientSendCommand
{
	#region 連線設定
	/// <summary>
	/// The host name is resolved with TSClient.ParseDomain in InitTSConfig. The game and core names
	/// are the two values sent in the dispatch request.
	/// </summary>
	const string cDomainName = "gateway.example";	
	const string cGameName = "FunkyRacer";
	const string cCoreName = "FunkyRacer-TW-V1.1";
	
	const int cReConnectTime = 3;

	#endregion
	
	/// <summary>
	/// Set by Init and cleared by Free. Other classes reach the client through it, and InitTSConfig
	/// also writes through it.
	/// </summary>
	public static TClientSendCommand Self;	

	public TSClientHandlerEx mPortalClient;
	/// <summary>
	/// Becomes true only at the end of InitGameServer, after the game connection is started, and is
	/// reset by Free.
	/// </summary>
	public bool bPortalConnectFinish=false;	
	
	public ServerConfig mServerConfig;
	public TSClientHandlerEx mClient;		
	public MClientConnect mCheckConnect;
	/// <summary>
	/// bLock is raised by Send_Login, lowered by UnLock and read by WaitServerResult.
	/// bLoginComplete becomes true only in UnLock and is reset in Free.
	/// </summary>
	public bool bLock=false;	
	public bool bLoginComplete=false;

	#region Utility

	public TClientSendCommand()
	{
	}

	/// <summary>
	/// Returns at once if already initialised. Otherwise it waits one frame, then creates the
	/// singleton and the ClientMgr object whose MClientConnect carries most game requests.
	/// </summary>
	static public IEnumerator Init()
	{
		if(Self != null)
			yield break;
		yield return true;
		Self = new TClientSendCommand();
		GameObject aObj = new GameObject("ClientMgr");
		Self.mCheckConnect= aObj.AddComponent<MClientConnect>();	
	}
	
	/// <summary>
	/// Resets both flags on the old instance and destroys ClientMgr along with its MClientConnect.
	/// It then drops the singleton so a later Init builds a fresh, not-logged-in client.
	/// </summary>
	static public IEnumerator Free()
	{
		if(Self == null)
			yield break;
		yield return true;				
		
		Self.bPortalConnectFinish=false;			
		Self.bLoginComplete=false;
		GameObject.DestroyObject(Self.mCheckConnect.gameObject);
		Self = null;		
	}

	/// <summary>
	/// TSConfig is static shared state. These values aim it at the portal server on port 16800 with
	/// security on, and they stay until InitGameServer overwrites them. The portal client is
	/// created but not connected here, and it is stored through Self, so Init must have run first.
	/// </summary>
	public void InitTSConfig()
	{
		TSConfig.CONFIGTYPE="manual";
		TSConfig.RUNTYPE="Unity-Client";
		TSConfig.GAMENAME="PortalServer";
		TSConfig.IP= TSClient.ParseDomain(cDomainName);
		TSConfig.DEBUGLEVEL = 1;
		TSConfig.SECURITY = true;			
		TSConfig.PORT=16800;
		
		// The portal table has only the dispatch request and its reply, mapped to IDs 1000 and
		// 1001. IPortalConnectEvent receives this client's events.
		Dictionary<string,ushort> aPortalAction = new Dictionary<string, ushort>();	
		aPortalAction.Add("CSend_GetDispatchServerInfo", (ushort)1000);		
		aPortalAction.Add("SSend_DispatchServerResult", (ushort)1001);		
		Self.mPortalClient=new TSClientHandlerEx(aPortalAction,new IPortalConnectEvent());		
	}
	
	/// <summary>
	/// Keeps iConfig, then copies its game name, IP and port into the same static TSConfig the
	/// portal used. From here on the portal settings are replaced.
	/// </summary>
	public void InitGameServer(ServerConfig iConfig)
	{		
		mServerConfig=iConfig;
		TSConfig.CONFIGTYPE="manual";
		TSConfig.RUNTYPE="Unity-Client";		
		TSConfig.GAMENAME=iConfig.GAMENAME;
		TSConfig.IP=iConfig.IP;
		TSConfig.PORT=iConfig.PORT;
		TSConfig.DEBUGLEVEL = 1;
		TSConfig.SECURITY = true;		

		// CSend_ names are client requests and SSend_ names are server messages, grouped in ID
		// blocks: login near 11001, player 11010, car 11020, bag 11040, store 11060, races 11080
		// and so on. Dictionary.Add throws if a name is added twice, which would stop this method
		// before mClient exists.
		Dictionary<string,ushort> aActionID = new Dictionary<string, ushort>();	
		aActionID.Add("CSend_Login", (ushort)11001);		
		aActionID.Add("SSend_PlayerStatus", (ushort)11002);	
		aActionID.Add("SSend_GameError", (ushort)11003);	
		aActionID.Add("SSend_LoginComplete", (ushort)11004);	
		aActionID.Add("CSend_UserID", (ushort)11005);	
		aActionID.Add("SSend_NewSID", (ushort)11006);	
		aActionID.Add("CSend_LoginReConnected", (ushort)11007);	
		aActionID.Add("SSend_LoginReConnectedOK", (ushort)11008);	

		aActionID.Add("SSend_PlayerName", (ushort)11010);		
		aActionID.Add("SSend_PlayerTicket", (ushort)11011);		
		aActionID.Add("SSend_PlayerCashCoin", (ushort)11012);		
		aActionID.Add("SSend_PlayerGameCoin", (ushort)11013);		
		aActionID.Add("CSend_PlayerMoveSpeed", (ushort)11014);		
		aActionID.Add("SSend_PlayerMoveSpeed", (ushort)11015);		
		aActionID.Add("CSend_PlayerUpdateTicket", (ushort)11016);		
		aActionID.Add("SSend_MissionAchieve", (ushort)11017);	

		aActionID.Add("SSend_CarLevel", (ushort)11020);		
		aActionID.Add("SSend_CarExp", (ushort)11021);		
		aActionID.Add("SSend_CarAbility", (ushort)11022);	
		aActionID.Add("SSend_CarAvatarData", (ushort)11023);	
		aActionID.Add("SSend_CarBattleId", (ushort)11024);	
		aActionID.Add("CSend_CarSetBattleId", (ushort)11025);	
		aActionID.Add("CSend_CarSell", (ushort)11026);	
		aActionID.Add("CSend_CarSetAvatarData", (ushort)11027);	
		aActionID.Add("SSend_CarSellComplete", (ushort)11028);	
		aActionID.Add("SSend_CarCount", (ushort)11029);	
		aActionID.Add("CSend_CarBuy", (ushort)11030);	
		aActionID.Add("CSend_CarCreate", (ushort)11031);	
		aActionID.Add("SSend_CarCreateComplete", (ushort)11032);	
		
		aActionID.Add("SSend_BagData", (ushort)11040);		
		aActionID.Add("SSend_BagFull", (ushort)11041);		
		aActionID.Add("CSend_BagBuyGrid", (ushort)11042);		
		aActionID.Add("SSend_BagGridCount", (ushort)11043);		
		aActionID.Add("SSend_BagItem", (ushort)11044);		
		aActionID.Add("CSend_BagSellItem", (ushort)11045);									
		
		aActionID.Add("CSend_StoreBuyItem", (ushort)11060);		
		aActionID.Add("SSend_StoreBuyItemOK", (ushort)11061);			
		aActionID.Add("SSend_GroupEquipList", (ushort)11062);		
		aActionID.Add("CSend_BuyGroupEquip", (ushort)11063);		
		aActionID.Add("SSend_BuyGroupEquipResult", (ushort)11064);				
		aActionID.Add("CSend_PlayGashapon", (ushort)11065);		
		aActionID.Add("SSend_PlayGashaponResult", (ushort)11066);		
		aActionID.Add("SSend_LoginReward", (ushort)11067);		
		aActionID.Add("CSend_ResignLogin", (ushort)11068);		
		aActionID.Add("SSend_ResignLoginResult", (ushort)11069);							
		
		aActionID.Add("CSend_GameStart", (ushort)11080);		
		aActionID.Add("SSend_GameStartResult", (ushort)11081);	
		aActionID.Add("CSend_GameEnd", (ushort)11082);		
		aActionID.Add("SSend_GameReward", (ushort)11083);		
		aActionID.Add("SSend_PvpCarData", (ushort)11084);	
		aActionID.Add("CSend_PvpGameStart", (ushort)11085);		
		aActionID.Add("SSend_PvpGameStartResult", (ushort)11086);		
		aActionID.Add("CSend_PvpGameEnd", (ushort)11087);							

		aActionID.Add("SSend_AchievementData", (ushort)11100);				
		aActionID.Add("SSend_AchievementGet", (ushort)11101);							

		aActionID.Add("CSend_FriendID", (ushort)11120);			
		aActionID.Add("SSend_FriendData", (ushort)11121);			
		aActionID.Add("CSend_FriendVisit", (ushort)11122);			
		aActionID.Add("SSend_FriendVisitResult", (ushort)11123);			
		aActionID.Add("CSend_FriendAskTicket", (ushort)11124);					
		aActionID.Add("SSend_ResetAskTicketStatus", (ushort)11125);					
		aActionID.Add("SSend_FriendAskComplete", (ushort)11126);					
		
		aActionID.Add("CSend_SocialUserInfo", (ushort)11140);					
		aActionID.Add("SSend_SocialUserInfoResult", (ushort)11141);					
		aActionID.Add("CSend_SocialBindAccount", (ushort)11142);					
		aActionID.Add("SSend_SocialBindAccountResult", (ushort)11143);					
		
		aActionID.Add("CSend_NoviceStatus", (ushort)11160);										
	
		aActionID.Add("SSend_MailData", (ushort)11180);		
		aActionID.Add("CSend_MailOpen", (ushort)11181);		
		aActionID.Add("SSend_MailOpenResult", (ushort)11182);		
		aActionID.Add("CSend_MailDelete", (ushort)11183);		
		
		aActionID.Add("CSend_GetMissionRank", (ushort)11200);		
		aActionID.Add("SSend_MissionRank", (ushort)11201);		
		aActionID.Add("SSend_MissionUserRank", (ushort)11202);		
		aActionID.Add("CSend_PvpGetRank", (ushort)11203);		
		aActionID.Add("SSend_PvpRank", (ushort)11204);		
		aActionID.Add("CSend_PvpGetData", (ushort)11205);									
		
		aActionID.Add("CSend_Purchase", (ushort)11220);		
		aActionID.Add("SSend_PurchaseOK", (ushort)11221);	
		aActionID.Add("CSend_RequireIABKey", (ushort)11222);	
		aActionID.Add("SSend_IABKey", (ushort)11223);		
			
		aActionID.Add("CSend_LoginCheckUser", (ushort)11230);		
		aActionID.Add("SSend_LoginCheckUserResult", (ushort)11231);					
		 
		aActionID.Add("CSend_GameTest", (ushort)11249);																		
								
		// The client is created before Connect, and mCheckConnect.Init follows the connect call.
		// bPortalConnectFinish is set last, so it turns true only after all three steps.
		mClient=new TSClientHandlerEx(aActionID,new IConnectEvent());
		
		mClient.Connect();	
		mCheckConnect.Init();
		bPortalConnectFinish=true;
	}
	#endregion			

	#region 傳送封包

	/// <summary>
	/// Sends straight through the portal session rather than mCheckConnect, so mPortalClient from
	/// InitTSConfig must already exist.
	/// </summary>
	public void Send_GetDispatchServerInfo()
	{		
		
		Debug.Log("Send_GetDispatchServerInfo");
		TSDebug.info("Send_GetDispatchServerInfo");
		TSActionBase aAction=new CSend_GetDispatchServerInfo(cGameName,cCoreName);		
		TSClient aClient=mPortalClient.GetSession();
		aClient.SendAction(aAction);				
		
		
	}
	
	/// <summary>
	/// Marks a login reply as pending; WaitServerResult returns true until UnLock runs.
	/// </summary>
	public void Lock()
	{
		TSDebug.info("Lock");
		Debug.Log("Lock");
		bLock=true;
	}
	
	/// <summary>
	/// Clearing the lock also marks login complete, so this is the only place bLoginComplete turns
	/// true.
	/// </summary>
	public void UnLock()
	{
		TSDebug.info("UnLock");
		Debug.Log("UnLock");
		bLock=false;
		bLoginComplete=true;
	}
	
	/// <summary>
	/// Returns bLock unchanged: true from Send_Login until UnLock.
	/// </summary>
	public bool WaitServerResult()
	{
		if(bLock==true)
			return true;
		return false;
	}
	
	/// <summary>
	/// mSocialType picks the ID. Type 0 sends the mobile ID, while types 1 and 2 send the social
	/// ID, each with uuid, language and country. Any other type builds no request, but Lock still
	/// runs, so bLock stays true until UnLock.
	/// </summary>
	public void Send_Login()
	{
		Debug.Log("mSocialType = "+TPlayerData.Self.mPlayerAccountData.mSocialType.ToString());
		Debug.Log("mSocialID = "+TPlayerData.Self.mPlayerAccountData.mSocialID);
		Debug.Log("mMobileID = "+TPlayerData.Self.mPlayerAccountData.mMobileID);
		Debug.Log("mUuid = "+TPlayerData.Self.mPlayerAccountData.mUuid);
		if(TPlayerData.Self.mPlayerAccountData.mSocialType==0)
		{
			// When the stored uuid is a single space, the mobile ID goes out through Send_UserID
			// first, handed to mCheckConnect before the login request.
			if(TPlayerData.Self.mPlayerAccountData.mUuid==" ")
			{
				Self.Send_UserID(TPlayerData.Self.mPlayerAccountData.mSocialType, TPlayerData.Self.mPlayerAccountData.mMobileID);
			}
			
			TSDebug.info("Send_Login-Phone");
			Debug.Log("mSocialType = "+TPlayerData.Self.mPlayerAccountData.mSocialType);			
			Debug.Log("mMobileID = "+TPlayerData.Self.mPlayerAccountData.mMobileID);		
			Debug.Log("mUuid = "+TPlayerData.Self.mPlayerAccountData.mUuid);			
			Debug.Log("mLanguage = "+TGameSetting.Self.mLanguage);			

			TSActionBase aAction=new CSend_Login(TPlayerData.Self.mPlayerAccountData.mSocialType,TPlayerData.Self.mPlayerAccountData.mMobileID
			,TPlayerData.Self.mPlayerAccountData.mUuid,TGameSetting.Self.mLanguage,TGameSetting.Self.mCountry);
			mCheckConnect.CheckClientConnect(aAction);
		}			
		else if (TPlayerData.Self.mPlayerAccountData.mSocialType==2)
		{
			TSDebug.info("Send_Login-Kakao");			
			TSActionBase aAction=new CSend_Login(TPlayerData.Self.mPlayerAccountData.mSocialType,TPlayerData.Self.mPlayerAccountData.mSocialID
			,TPlayerData.Self.mPlayerAccountData.mUuid,TGameSetting.Self.mLanguage,TGameSetting.Self.mCountry);
			mCheckConnect.CheckClientConnect(aAction);
		}				
		else if (TPlayerData.Self.mPlayerAccountData.mSocialType==1)
		{
			TSDebug.info("Send_Login-FB");			
			TSActionBase aAction=new CSend_Login(TPlayerData.Self.mPlayerAccountData.mSocialType,TPlayerData.Self.mPlayerAccountData.mSocialID
			,TPlayerData.Self.mPlayerAccountData.mUuid,TGameSetting.Self.mLanguage,TGameSetting.Self.mCountry);
			mCheckConnect.CheckClientConnect(aAction);					
		}			
		
		// Runs after the request is handed off, whichever branch was taken.
		Lock();
	}
	
	public void Send_UserID(byte iSocialType,string iID)
	{		
		TSActionBase aAction=new CSend_UserID(iSocialType,iID);
		mCheckConnect.CheckClientConnect(aAction);
	}

	/// <summary>
	/// Unlike Send_Login, this writes directly to mClient's current session without mCheckConnect
	/// and does not Lock. Types 0, 1 and 2 pick the ID the same way, and other types send nothing.
	/// </summary>
	public void Send_LoginReConnected()
	{
		Debug.Log("mSocialType"+TPlayerData.Self.mPlayerAccountData.mSocialType.ToString());
		Debug.Log("mSocialID"+TPlayerData.Self.mPlayerAccountData.mSocialID);
		Debug.Log("mMobileID"+TPlayerData.Self.mPlayerAccountData.mMobileID);
		Debug.Log("mUuid"+TPlayerData.Self.mPlayerAccountData.mUuid);
		
		if(TPlayerData.Self.mPlayerAccountData.mSocialType==0)
		{
			TSDebug.info("Send_LoginReConnected");
			Debug.Log("mSocialType"+TPlayerData.Self.mPlayerAccountData.mSocialType);
			Debug.Log("mMobileID"+TPlayerData.Self.mPlayerAccountData.mMobileID);
			Debug.Log("mUuid"+TPlayerData.Self.mPlayerAccountData.mUuid);			

			TSActionBase aAction=new CSend_LoginReConnected(TPlayerData.Self.mPlayerAccountData.mSocialType,TPlayerData.Self.mPlayerAccountData.mMobileID
			,TPlayerData.Self.mPlayerAccountData.mUuid,TGameSetting.Self.mLanguage,TGameSetting.Self.mCountry);
			mClient.GetSession().SendAction(aAction);
		}			
		
		else if (TPlayerData.Self.mPlayerAccountData.mSocialType==2)
		{
			TSDebug.info("Send_LoginSend_LoginReConnected");			
			TSActionBase aAction=new CSend_LoginReConnected(TPlayerData.Self.mPlayerAccountData.mSocialType,TPlayerData.Self.mPlayerAccountData.mSocialID
			,TPlayerData.Self.mPlayerAccountData.mUuid,TGameSetting.Self.mLanguage,TGameSetting.Self.mCountry);
			mClient.GetSession().SendAction(aAction);
		}			
		else if (TPlayerData.Self.mPlayerAccountData.mSocialType==1)
		{
			TSDebug.info("Send_LoginReConnected");			
			TSActionBase aAction=new CSend_LoginReConnected(TPlayerData.Self.mPlayerAccountData.mSocialType,TPlayerData.Self.mPlayerAccountData.mSocialID
			,TPlayerData.Self.mPlayerAccountData.mUuid,TGameSetting.Self.mLanguage,TGameSetting.Self.mCountry);
			mClient.GetSession().SendAction(aAction);					
		}			
	}
	
	public void Send_LoginCheckUser(string iSocialID)
	{		
		TSActionBase aAction=new CSend_LoginCheckUser(iSocialID);
		mCheckConnect.CheckClientConnect(aAction);
	}
	
	public void Send_PlayerUpdateTicket()
	{		
		TSActionBase aAction=new CSend_PlayerUpdateTicket();
		mCheckConnect.CheckClientConnect(aAction);
	}
	
	/// <summary>
	/// Reads the battle car index from player data at call time, so update mBattleCarIndex before
	/// calling.
	/// </summary>
	public void Send_CarSetBattleId()
	{		
		TSActionBase aAction=new CSend_CarSetBattleId(TPlayerData.Self.mBasciData.mBattleCarIndex);
		mCheckConnect.CheckClientConnect(aAction);
	}
		
	/// <summary>
	/// Shows the loading screen before sending. The error popup's OK button is one place that hides
	/// it again.
	/// </summary>
	public void Send_CarSell(byte iSellCarID,int iCarItemID)
	{
		TLoading.Self.SetActive(true);
		TSActionBase aAction=new CSend_CarSell(iSellCarID,iCarItemID);
		mCheckConnect.CheckClientConnect(aAction);
	}
	
	/// <summary>
	/// Sends the car id followed by its seven avatar part IDs in this fixed order.
	/// </summary>
	public void Send_CarSetAvatarData(CarData iData)
	{						
		TSActionBase aAction=new CSend_CarSetAvatarData(iData.Id,iData.BodyGroundID
			,iData.WishID,iData.RoofID,iData.TailID,iData.SideID,iData.TireID,iData.BodyStickerID);
		mCheckConnect.CheckClientConnect(aAction);
	}	
	
	public void Send_CarBuy(byte iCarID,int iGroupID,int iBodyGroundID)
	{
		TSActionBase aAction=new CSend_CarBuy(iCarID,iGroupID,iBodyGroundID);
		mCheckConnect.CheckClientConnect(aAction);
	}
	
	public void Send_CarCreate(byte iID,int iGroupID,int iBodyGroundID)
	{
		Debug.Log("Send_CarCreate : iID = "+iID+",iGroupID = "+iGroupID+",iBodyGroundID = "+iBodyGroundID);
		TSActionBase aAction=new CSend_CarCreate(iID,iGroupID,iBodyGroundID);
		mCheckConnect.CheckClientConnect(aAction);
	}	
	
	public void Send_BagBuyGrid()
	{
		TSActionBase aAction=new CSend_BagBuyGrid();
		mCheckConnect.CheckClientConnect(aAction);
	}		
	
	public void Send_BagSellItem(int iItemID)
	{
		TSActionBase aAction=new CSend_BagSellItem(iItemID);
		mCheckConnect.CheckClientConnect(aAction);		
	}
	
	public void Send_StoreBuyItem(byte iCarID,int iItemID)
	{
		TSActionBase aAction=new CSend_StoreBuyItem(iCarID,iItemID);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	public void Send_BuyGroupEquip(byte iCarID,int iItemID,byte iCostType,int iCostValue)
	{
		TSActionBase aAction=new CSend_BuyGroupEquip(iCarID,iItemID,iCostType,iCostValue);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	public void Send_PlayGashapon(string iSerial,byte iType)
	{
		TSActionBase aAction=new CSend_PlayGashapon(iSerial,iType);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	public void Send_ResignLogin(byte iDay)
	{
		TSActionBase aAction=new CSend_ResignLogin(iDay);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	public void Send_GameStart(int iMissionID,int iItemID)
	{
		TSActionBase aAction=new CSend_GameStart(iMissionID,iItemID);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	/// <summary>
	/// Converts seconds to whole hundredths, truncating toward zero: 12.345 s becomes 1234.
	/// </summary>
	public void Send_GameEnd(byte iGameResult,byte iBattleCar,int iMissionID,float iTime,int iCoinCount)
	{
		int aFinishTime=(int)(iTime*100);
		
		Debug.Log("GameFinishTime = "+aFinishTime.ToString());
		Debug.Log("Game Car ID = "+iBattleCar.ToString());
		TSActionBase aAction=new CSend_GameEnd(iGameResult,iBattleCar,iMissionID,aFinishTime,iCoinCount);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	public void Send_PvpGameStart(string iUID,int iItemID,int iMissionID)
	{
		TSDebug.info("UID = "+iUID.ToString()+"ItemID = "+iItemID.ToString());
		TSActionBase aAction=new CSend_PvpGameStart(iUID,iItemID,iMissionID);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	public void Send_PvpGameEnd(string iRivalUID,byte iGameResult,int iMissionID,int iCoinCount)
	{
		TSActionBase aAction=new CSend_PvpGameEnd(iRivalUID,iGameResult,iMissionID,iCoinCount);
		mCheckConnect.CheckClientConnect(aAction);	
	}		
	
	public void Send_Purchase(byte iType,string iPurchaseAuthStr,string iProductID,string iPrice, string iPurchaseTime)
	{						
		TSDebug.info("Send_Purchase");
		
		TSActionBase aAction=new CSend_Purchase(iType,iPurchaseAuthStr,iProductID,iPrice,iPurchaseTime);
		mCheckConnect.CheckClientConnect(aAction);	
	}		
	
	/// <summary>
	/// Global sends the request with no argument. Any other key type sends the enum member's name
	/// from ToString() as text.
	/// </summary>
	public void Send_RequireIABKey(eIAPKeyType iType)
	{
		TSDebug.info("Send_RequireIABKey Type = "+iType.ToString());
		if(iType==eIAPKeyType.Global)
		{
			TSActionBase aAction=new CSend_RequireIABKey();
			mCheckConnect.CheckClientConnect(aAction);					
		}
		else
		{
			TSActionBase aAction=new CSend_RequireIABKey(iType.ToString());
			mCheckConnect.CheckClientConnect(aAction);				
		}
	}	
		
	public void Send_MailOpen(string iMailID)
	{
		TSActionBase aAction=new CSend_MailOpen(iMailID);
		mCheckConnect.CheckClientConnect(aAction);	
	}

	public void Send_MailDelete(string iMailID)
	{
		TSActionBase aAction=new CSend_MailDelete(iMailID);
		mCheckConnect.CheckClientConnect(aAction);	
	}
	
	/// <summary>
	/// Looks up the mission for the player's current mMissionIndex and sends that mission's own
	/// Index field.
	/// </summary>
	public void Send_GetMissionRank()
	{
		MissionData aMissionData=TMissionData.Self.GetMissionDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
		TSActionBase aAction=new CSend_GetMissionRank(aMissionData.Index);
		mCheckConnect.CheckClientConnect(aAction);	
	}				
	
	public void Send_PvpGetData()
	{
		TSActionBase aAction=new CSend_PvpGetData();
		mCheckConnect.CheckClientConnect(aAction);			
	}
		
	public void Send_FriendIDToGetData(string iStr)
	{		
		TSDebug.info("Send_FriendIDToGetData");		
		TSActionBase aAction=new CSend_FriendID(iStr);
		mCheckConnect.CheckClientConnect(aAction);
	}
			
	public void Send_FriendVisit(string iStr)
	{		
		TSActionBase aAction=new CSend_FriendVisit(iStr);
		mCheckConnect.CheckClientConnect(aAction);
	}			
	
	/// <summary>
	/// Targets the friend whose social ID was last stored in TPlayerData.mVisitFriendSocialID, so
	/// that must be set before calling.
	/// </summary>
	public void Send_FriendAskTicket()
	{
		TSActionBase aAction=new CSend_FriendAskTicket(TPlayerData.Self.mVisitFriendSocialID);
		mCheckConnect.CheckClientConnect(aAction);
	}					
	
	public void Send_SocialUserInfo(string iID,string iName,string iURL,byte iSocialType)
	{
		TSDebug.info("Send_SocialUserInfo,ID = "+iID+",Name = "+iName+",URL = "+iURL+",SocialType"+iSocialType);
		
		TSActionBase aAction=new CSend_SocialUserInfo(iID,iName,iURL,iSocialType);
		mCheckConnect.CheckClientConnect(aAction);
	}					
	
	public void Send_SocialBindAccount(string iSID,string iMobileID,string iSocialID,string iName,string iURL,byte iSocialType)
	{		
		TSDebug.info("Send_SocialBindAccount,iSID = "+iSID+",iSIDiMobileID = "+iMobileID+",iSocialID = "+iSocialID+",iName = "+iName+",iURL = "+iURL+",iSocialType"+iSocialType);
		
		TSActionBase aAction=new CSend_SocialBindAccount(iSID,iMobileID,iSocialID,iName,iURL,iSocialType);
		mCheckConnect.CheckClientConnect(aAction);
	}						

	public void Send_NoviceStatus(byte iStatus)
	{		
		TSActionBase aAction=new CSend_NoviceStatus(iStatus);
		mCheckConnect.CheckClientConnect(aAction);
	}
	
	/// <summary>
	/// Sends the test action registered under ID 11249 with the given type byte.
	/// </summary>
	public void CSend_GameTest(byte iType)
	{		
		TSActionBase aAction=new CSend_GameTest(iType);
		mCheckConnect.CheckClientConnect(aAction);
	}
	#endregion	
}
