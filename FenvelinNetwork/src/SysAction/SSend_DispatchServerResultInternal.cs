/*
 * Carries the dispatch lookup reply and, on receipt, copies it into TSPortal.PortalInfo before
 * signalling TSPortal.DispatchInfoReceived. Values are read back by index within their own type:
 * the four strings are strings 0 to 3 and the port is int 0, though the byte and int were added
 * between strings. The assets URL lands in extraInfo.
 */
namespace Fenvelin.Network.SysAction
{
	public class SSend_DispatchServerResultInternal : TSActionBase
	{
		public SSend_DispatchServerResultInternal()
		{
		}

		public SSend_DispatchServerResultInternal(byte resultCode, string gameName, string coreName, string ip, int port, string assetsUrl)
		{
			base.AddByte(resultCode);
			base.AddString(gameName);
			base.AddString(coreName);
			base.AddString(ip);
			base.AddInt(port);
			base.AddString(assetsUrl);
		}

		public override void run(TSClient session)
		{
			TSPortal.PortalInfo.resultCode = base.GetByte(0);
			TSPortal.PortalInfo.gameName = base.GetString(0);
			TSPortal.PortalInfo.coreName = base.GetString(1);
			TSPortal.PortalInfo.ip = base.GetString(2);
			TSPortal.PortalInfo.port = base.GetInt(0);
			TSPortal.PortalInfo.extraInfo = base.GetString(3);
			TSPortal.DispatchInfoReceived.Set();
		}
	}
}
