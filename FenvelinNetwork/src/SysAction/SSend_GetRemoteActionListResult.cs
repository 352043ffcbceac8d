/*
 * Builds the action list on the sending side. On receipt it loads the list into
 * TSPortal.PortalInfo.remoteActions, then signals TSPortal.RemoteActionsReceived.
 */
using System.Collections.Generic;

namespace Fenvelin.Network.SysAction
{
	public class SSend_GetRemoteActionListResult : TSActionBase
	{
		public SSend_GetRemoteActionListResult()
		{
		}

		public SSend_GetRemoteActionListResult(string actionXmlPathName)
		{
			Dictionary<string, ushort> actionMap = XmlConfigReader.ReadActionIds(actionXmlPathName);
			TSTools.ForEach<KeyValuePair<string, ushort>>(actionMap, delegate(KeyValuePair<string, ushort> action)
			{
				// Id and name are added as a pair, so int i and string i belong to the same
				// action; run walks the int count on that basis.
				base.AddInt(action.Value);
				base.AddString(action.Key);
			});
		}

		public override void run(TSClient session)
		{
			int intCount = base.GetIntCount();
			int i = 0;
			while (i < intCount)
			{
				// The id was widened from ushort when sent, so this cast restores it unchanged.
				TSPortal.PortalInfo.remoteActions.Add(base.GetString(i), (ushort)base.GetInt(i));
				i++;
			}
			TSPortal.RemoteActionsReceived.Set();
		}
	}
}
