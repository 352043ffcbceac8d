/*
 * Carries one XML file's name, text and length. On receipt the text is stored in
 * TSPortal.PortalInfo.remoteXmls under its name only when its length equals the sent length, e.g.
 * 512 and 512. On a mismatch any earlier entry for that name is left untouched.
 * TSPortal.RemoteXmlReceived is signalled either way.
 */
using Fenvelin.Network;

namespace Fenvelin.Network.SysAction
{
	public class SSend_GetRemoteXmlResult : TSActionBase
	{
		public SSend_GetRemoteXmlResult()
		{
		}

		public SSend_GetRemoteXmlResult(string xmlName, string xmlData, int xmlDataLength)
		{
			base.AddInt(xmlDataLength);
			base.AddString(xmlName);
			base.AddString(xmlData);
		}

		public override void run(TSClient session)
		{
			TSDebug.LogNotice(ResourceStrings.DecodeString(1003463184) + base.GetInt(0) + ResourceStrings.DecodeString(1003463275) + base.GetString(1).Length);
			if (base.GetInt(0) == base.GetString(1).Length)
			{
				TSPortal.PortalInfo.remoteXmls[base.GetString(0)] = base.GetString(1);
			}
			TSPortal.RemoteXmlReceived.Set();
		}
	}
}
