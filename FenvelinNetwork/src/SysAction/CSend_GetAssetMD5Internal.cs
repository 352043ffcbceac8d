/*
 * Answers a request for an asset's stored MD5 text. The package and asset name, read back as
 * strings 0 and 1, pick a file under the server root. Its whole contents, trimmed of surrounding
 * whitespace, are sent back in an SSend_AssetMD5ResultInternal. A missing file, a read error or a
 * path outside the base folder is logged as a warning and answered with an empty MD5 string.
 */
using System;
using System.IO;

namespace Fenvelin.Network.SysAction
{
	public class CSend_GetAssetMD5Internal : TSActionBase
	{
		public CSend_GetAssetMD5Internal()
		{
		}

		public CSend_GetAssetMD5Internal(string packageName, string assetName)
		{
			base.AddString(packageName);
			base.AddString(assetName);
		}

		public override void run(TSClient session)
		{
			string packageName = base.GetString(0);
			string assetName = base.GetString(1);
			try
			{
				string baseDir = TSConfig.SERVERROOT + ResourceStrings.DecodeString(1003463592);
				string path = baseDir + packageName + ResourceStrings.DecodeString(1003463615) + assetName + ResourceStrings.DecodeString(1003463653);
				CSend_GetAssetMD5Internal.EnsureUnder(baseDir, path);
				string md5 = File.ReadAllText(path).Trim();
				session.SendAction(new SSend_AssetMD5ResultInternal(packageName, assetName, md5));
			}
			catch (Exception)
			{
				TSDebug.warning(ResourceStrings.DecodeString(1003463672) + packageName + ResourceStrings.DecodeString(1003463461) + assetName);
				session.SendAction(new SSend_AssetMD5ResultInternal(packageName, assetName, string.Empty));
			}
		}

		/// <summary>
		/// Same containment check as the asset request: throws UnauthorizedAccessException when the
		/// resolved path does not start with the resolved base.
		/// </summary>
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
