/*
 * Serves a named XML file from a folder under the server root. The requested name (string 0) is
 * appended to the base path and checked for containment. The file is read whole, has one fixed
 * substring replaced throughout, and is sent back with its length. No exception is caught here, so
 * a bad path or missing file escapes run.
 */
using System;
using System.IO;

namespace Fenvelin.Network.SysAction
{
	public class CSend_GetRemoteXml : TSActionBase
	{
		public CSend_GetRemoteXml()
		{
		}

		public CSend_GetRemoteXml(string xmlName)
		{
			base.AddString(xmlName);
		}

		public override void run(TSClient session)
		{
			TSDebug.LogNotice(ResourceStrings.DecodeString(1003463435) + base.GetString(0));
			string baseDir = TSConfig.SERVERROOT + ResourceStrings.DecodeString(1003463535);
			string path = baseDir + base.GetString(0);
			CSend_GetRemoteXml.EnsureUnder(baseDir, path);
			StreamReader streamReader = new StreamReader(path);
			string xmlData = streamReader.ReadToEnd();
			xmlData = xmlData.Replace(ResourceStrings.DecodeString(1003463523), ResourceStrings.DecodeString(1003463547));
			streamReader.Close();
			// The length is taken after the replacement, and it is the value
			// SSend_GetRemoteXmlResult compares the received text against.
			session.SendAction(new SSend_GetRemoteXmlResult(base.GetString(0), xmlData, xmlData.Length));
		}

		private static void EnsureUnder(string baseDir, string path)
		{
			string fullBase = Path.GetFullPath(baseDir.Length == 0 ? "." : baseDir);
			if (!Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
			{
				throw new UnauthorizedAccessException(path);
			}
		}
	}
}
