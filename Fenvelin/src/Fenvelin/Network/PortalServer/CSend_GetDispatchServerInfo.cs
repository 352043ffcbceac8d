/*
 * Outgoing portal request that carries the game name, then the core name; its run does nothing.
 */
namespace Fenvelin.Network.PortalServer
{
	public class CSend_GetDispatchServerInfo : TSActionBase
	{
		public CSend_GetDispatchServerInfo(string gameName, string coreName)
		{
			this.AddString(gameName);
			this.AddString(coreName);
		}

		public override void run(TSClient session)
		{
		}
	}
}
