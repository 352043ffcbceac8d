/*
 * Looks up the dispatch server configured for the requested game and core names and replies with
 * an SSend_DispatchServerResultInternal. A match sends result code 1 with its IP, port and assets
 * URL. No match sends result code 0, port 0 and fixed strings in place of the address and URL.
 */
namespace Fenvelin.Network.SysAction
{
	public class CSend_GetDispatchServerInfoInternal : TSActionBase
	{
		public CSend_GetDispatchServerInfoInternal()
		{
		}

		public CSend_GetDispatchServerInfoInternal(string gameName, string coreName)
		{
			base.AddString(gameName);
			base.AddString(coreName);
		}

		public override void run(TSClient session)
		{
			string gameName = base.GetString(0);
			string coreName = base.GetString(1);
			DispatchServer dispatchServerInfo = TSConfig.GetDispatchServerInfo(gameName, coreName);
			if (dispatchServerInfo != null)
			{
				session.SendAction(new SSend_DispatchServerResultInternal(1, gameName, coreName, dispatchServerInfo.IP, dispatchServerInfo.Port, dispatchServerInfo.AssetsUrl));
				return;
			}
			session.SendAction(new SSend_DispatchServerResultInternal(0, gameName, coreName, ResourceStrings.DecodeString(1003463485), 0, ResourceStrings.DecodeString(1003463475)));
		}
	}
}
