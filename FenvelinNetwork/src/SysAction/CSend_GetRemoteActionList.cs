/*
 * Replies with the action name-to-id list built from the configured action XML file.
 */
namespace Fenvelin.Network.SysAction
{
	public class CSend_GetRemoteActionList : TSActionBase
	{
		public override void run(TSClient session)
		{
			session.SendAction(new SSend_GetRemoteActionListResult(TSConfig.ACTIONXMLNAME));
		}
	}
}
