/*
 * Handles the portal's dispatch reply. On a nonzero result byte, it builds a ServerConfig from
 * strings 0–2 and int 0, sets the bundle URL from string 3 and then starts the game server
 * connection. A zero result is only logged.
 */
namespace Fenvelin.Network.PortalServer
{
	public class SSend_DispatchServerResult : TSActionBase
	{
		public SSend_DispatchServerResult()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_DispatchServerResult] Run");
			byte iResult = this.GetByte(0);
			if (iResult == 0)
			{
				TSDebug.info("!!Get PortalServer Data ERROR!!!");
			}
			else
			{
				TSDebug.info("Get PortalServer Data FINISH");
				ServerConfig serverConfig = new ServerConfig();
				serverConfig.GAMENAME = this.GetString(0);
				serverConfig.CORENAME = this.GetString(1);
				serverConfig.IP = this.GetString(2);
				serverConfig.PORT = this.GetInt(0);
				string iBundleURL = this.GetString(3);
				TSDebug.info("Bundle URL = " + iBundleURL);
				TGameSetting.Self.SetBundleURL(iBundleURL);
				TClientSendCommand.Self.InitGameServer(serverConfig);
			}
		}
	}
}
