/*
 * Fetches dispatch server info, remote XML documents, the remote action list and game asset
 * updates through short-lived TSClientHandlerEx connections. Each call connects, resets one static
 * ManualResetEvent, sends a SysAction request, blocks until that event is set or a timeout passes,
 * then disconnects and reads its result from static fields such as PortalInfo and AssetContent.
 * Whatever handles the replies must fill those fields before setting the event. Each request kind
 * shares one event and one result field, so calls of the same kind must not overlap.
 */
using System.Threading;
using System.Collections.Generic;
using System.IO;
using Fenvelin;
using Fenvelin.Network;

namespace Fenvelin.Network {
public class TSPortal
{
	public TSPortal ()
	{

	}
	
	internal static TSPortalInfo PortalInfo = new TSPortalInfo();
	internal static string UpdateTargetPath = string.Empty;
	internal static string AssetContent = string.Empty;

	/// <summary>
	/// Every event starts signaled and is reset just before its request is sent, so a wait ends
	/// only when the event is set again or the timeout passes.
	/// </summary>
	internal static ManualResetEvent DispatchInfoReceived = new ManualResetEvent (true);
	internal static ManualResetEvent RemoteXmlReceived = new ManualResetEvent (true);
	internal static ManualResetEvent RemoteActionsReceived = new ManualResetEvent (true);
	internal static ManualResetEvent AssetMd5Received = new ManualResetEvent (true);
	internal static ManualResetEvent AssetReceived = new ManualResetEvent (true);
	internal static ManualResetEvent ConnectionSignal = new ManualResetEvent (true);
	

	public static TSPortalInfo Retrive (string gameName, string coreName)
	{
		return Retrive (gameName, coreName, TSConfig.PORTAL_DOMAIN, 16801);
	}

	/// <summary>
	/// The host is resolved with TSClient.ParseDomain. On connection failure, exception or the
	/// 10-second timeout, the method still returns PortalInfo with whatever it held before.
	/// </summary>
	public static TSPortalInfo Retrive (string gameName, string coreName, string ip, int port)
	{
		string remotingIP = TSClient.ParseDomain (ip);
		TSClientHandlerEx eClientHndlr = new TSClientHandlerEx (remotingIP, port, null);
		try {		
			TSDebug.LogNotice ("Connect to IP/DISPATCH SERVER[" + ip + ":" + port);
			eClientHndlr.Connect ();
			if (eClientHndlr.IsConnected ()) {
				DispatchInfoReceived.Reset ();//initial wait handle
				eClientHndlr.GetSession ().SendAction (new SysAction.CSend_GetDispatchServerInfoInternal (gameName, coreName));//send get dispatch server info action
				if (!DispatchInfoReceived.WaitOne (10000)) {//wait remote dispatch info
					TSDebug.LogNotice ("Waiting remote Dispatch Info Timeout!");
				}
				eClientHndlr.Disconnect();
			}
		} catch (System.Exception ex) {
			TSDebug.err ("Retrive DispatchServerInfo Exception:" + ex.Message);
			TSDebug.err (ex.StackTrace);
		}

		eClientHndlr = null;
		return PortalInfo;
	}

	/// <summary>
	/// Gets a remote XML document.
	/// </summary>
	/// <returns>The remote XML content, empty if it could not be received.</returns>
	public static string GetRemoteXML(string ip, int port, string xmlName)
	{
		// Results are cached by name. The first call stores an empty placeholder before fetching,
		// so after a failed or timed-out fetch, later calls for that name return the empty string
		// without asking again. Unlike Retrive, exceptions from Connect or SendAction are not
		// caught here.
		if (!PortalInfo.remoteXmls.ContainsKey (xmlName)) {
				PortalInfo.remoteXmls.Add (xmlName, string.Empty);
		} else {
				return PortalInfo.remoteXmls[xmlName];
		}

		TSDebug.LogNotice ("Connect to IP/DISPATCH SERVER[" + ip+":"+port);
		TSClientHandlerEx eClientHndlr = new TSClientHandlerEx (ip, port, null);
		eClientHndlr.Connect();
		if (eClientHndlr.IsConnected())
		{		
			RemoteXmlReceived.Reset();//initial wait handle
			eClientHndlr.GetSession().SendAction(new SysAction.CSend_GetRemoteXml(xmlName));//send get remote xml action
			if(!RemoteXmlReceived.WaitOne(10000))//wait remote xml
			{
				TSDebug.LogNotice("Waiting remote asset MD5 Timeout!");
			}
			eClientHndlr.Disconnect();
		}
			
		eClientHndlr = null;
		return PortalInfo.remoteXmls [xmlName];
	}

	/// <summary>
	/// Gets the remote action list.
	/// </summary>
	/// <returns>The remote action names and their IDs.</returns>
	public static Dictionary<string,ushort> GetRemoteActionList(string ip, int port)
	{
		// The shared dictionary is cleared and then returned by reference, so a dictionary held
		// from an earlier call is emptied by the next call.
		PortalInfo.remoteActions.Clear ();

		TSDebug.LogNotice ("Connect to IP/DISPATCH SERVER[" + ip+":"+port);
		TSClientHandlerEx eClientHndlr = new TSClientHandlerEx (ip, port, null);
		eClientHndlr.Connect();
		if (eClientHndlr.IsConnected())
		{		
			RemoteActionsReceived.Reset();//initial wait handle
			eClientHndlr.GetSession().SendAction(new SysAction.CSend_GetRemoteActionList());//send get remote action list action
			if(!RemoteActionsReceived.WaitOne(10000))//wait remote action list
			{
				TSDebug.LogNotice("Waiting remote action list Timeout!");
			}
			eClientHndlr.Disconnect();
		}
		
		eClientHndlr = null;
		return PortalInfo.remoteActions;
	}

	/// <summary>
	/// Updates the game asset.
	/// </summary>
	/// <returns><c>true</c>, if game asset was updated, <c>false</c> otherwise.</returns>
	/// <param name="ip">Ip.</param>
	/// <param name="port">Port.</param>
	/// <param name="assetPackage">Asset package.</param>
	/// <param name="assetName">Asset name.</param>
	/// <param name="updateTarget">Update target.</param>
	public static bool UpdateGameAsset (string ip, int port, string assetPackage, string assetName, string updateTarget)
	{
		// Requests the remote MD5 (15 s) and compares it with updateTarget/assetName/MD5.txt. Only
		// on a mismatch does it fetch the asset (90 s), replace the folder from assetName.tgz and
		// write the new MD5 file. Returns true when the MD5s match or the update completes.
		UpdateTargetPath = updateTarget;

		TSClientHandlerEx eClientHndlr = new TSClientHandlerEx (ip, port, null);
		eClientHndlr.Connect();
		if (eClientHndlr.IsConnected())
		{		
			AssetMd5Received.Reset();//initial wait handle
			eClientHndlr.GetSession().SendAction(new SysAction.CSend_GetAssetMD5Internal(assetPackage, assetName));//send get remote MD5 action
			if(!AssetMd5Received.WaitOne(15000))//wait remote asset MD5
			{
				TSDebug.LogNotice("Waiting remote asset MD5 Timeout!");
				eClientHndlr.Disconnect();
				return false;
			}

			string localMD5 = string.Empty;
			try
			{
				// A missing or unreadable local MD5 counts as empty, which never equals an
				// accepted remote value of 5 or more characters, so it forces a download.
				localMD5 = System.IO.File.ReadAllText(updateTarget+"/"+assetName+"/MD5.txt").Trim();
			}
			catch(System.Exception)
			{
				TSDebug.LogNotice ("Reading Local MD5 Time Error... Local MD5 Treat as Empty!");
			}
			
			TSDebug.LogNotice("Local Asset MD5:"+localMD5+";Remote Asset MD5:"+AssetContent);
			if(AssetContent.Length < 5)
			{
				TSDebug.err("Error Reading Remote MD5 Packet, > 5 bytes");
				eClientHndlr.Disconnect();
				return false;
			}
			if(localMD5 != AssetContent)//need to get new assets
			{
				TSDebug.LogNotice("MD5 Checksum Not Matched, Attempting to Update Remote Assets");

				AssetReceived.Reset();
				eClientHndlr.GetSession().SendAction (new SysAction.CSend_GetAssetInternal(assetPackage, assetName));//send get remote asset action
				if(!AssetReceived.WaitOne(90000))//wait remote asset
				{
					TSDebug.LogNotice("Download Asset Timeout!");
					eClientHndlr.Disconnect();
					return false;
				}
				// AssetContent is checked again after the asset request, and this value is what
				// gets written below as the new local MD5.
				if(AssetContent.Length < 5)
				{
					TSDebug.LogNotice("Error Reading Remote MD5 Packet, > 5 bytes");
					eClientHndlr.Disconnect();
					return false;
				}

				//delete local asset!
				try{
					// The delete is recursive. A missing folder throws and is only logged, so a
					// first install carries on.
					System.IO.Directory.Delete(updateTarget+"/"+assetName, true);
					TSDebug.LogNotice ("Old Local Asset Deletion Complite!");
				}catch(System.Exception)
				{
					TSDebug.LogNotice ("No Local Asset Remaining!");
				}
				try
				{
					// The .tgz must already exist at updateTarget/assetName.tgz. If extraction
					// does not produce the assetName folder, writing MD5.txt throws and the method
					// returns false.
					TSConfig.ExtractTGZ(updateTarget+"/"+assetName+".tgz", updateTarget);
					System.IO.File.WriteAllText(updateTarget+"/"+assetName+"/MD5.txt",AssetContent);
					TSDebug.LogNotice("Expand Asset Complite.");
				}
				catch (System.Exception ex) {
					TSDebug.err("TSPortal Error!");				
					TSDebug.err("Fail Reason:"+ex.Message);
					TSDebug.err(ex.StackTrace);
					eClientHndlr.Disconnect();
					return false;
				}
			}
			else
			{
				TSDebug.LogNotice("MD5 Checksum Matched, Local Asset will be used!");
			}

			eClientHndlr.Disconnect ();
		}
		else
		{
			TSDebug.err("Retrive Asset info error!");
			return false;
		}
		
		eClientHndlr = null;
		return true;
	}
}

/// <summary>
///  T server portal info.
/// </summary>
public class TSPortalInfo
{
	public byte resultCode;
	public string gameName;
	public string coreName;
	public string ip;
	public int port;
	public string extraInfo;

		/// <summary>
		/// remoteXmls caches GetRemoteXML results by name; remoteActions maps action names to IDs
		/// for GetRemoteActionList.
		/// </summary>
		public Dictionary<string, string> remoteXmls = new Dictionary<string,string>();
		public Dictionary<string, ushort> remoteActions = new Dictionary<string,ushort>();

	public TSPortalInfo ()
	{

	}
}
}
