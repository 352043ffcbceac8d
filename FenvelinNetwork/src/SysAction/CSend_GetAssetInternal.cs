/*
 * Answers a request for an asset file's bytes. The package and asset name, read back as strings 0
 * and 1, are joined into a path under the server root. The file is read whole and sent back in an
 * SSend_AssetInternal. Any failure, including a path that resolves outside the base folder, is
 * logged and answered with result 0 and a one-byte body.
 */
using System;
using System.IO;

namespace Fenvelin.Network.SysAction
{
	public class CSend_GetAssetInternal : TSActionBase
	{
		public CSend_GetAssetInternal()
		{
		}

		public CSend_GetAssetInternal(string assetPackage, string assetName)
		{
			base.AddString(assetPackage);
			base.AddString(assetName);
		}

		public override void run(TSClient session)
		{
			string assetPackage = base.GetString(0);
			string assetName = base.GetString(1);
			try
			{
				string baseDir = TSConfig.SERVERROOT + ResourceStrings.DecodeString(1003463592);
				string path = baseDir + assetPackage + ResourceStrings.DecodeString(1003463615) + assetName + ResourceStrings.DecodeString(1003463607);
				// The check throws before any read happens, so the catch below turns an escaping
				// path into the same failure reply as a missing file.
				CSend_GetAssetInternal.EnsureUnder(baseDir, path);
				byte[] assetBytes = File.ReadAllBytes(path);
				session.SendAction(new SSend_AssetInternal(assetPackage, assetName, assetBytes, 1));
			}
			catch (Exception ex)
			{
				TSDebug.err(ResourceStrings.DecodeString(1003463557) + ex.Message);
				TSDebug.err(ex.StackTrace);
				session.SendAction(new SSend_AssetInternal(assetPackage, assetName, new byte[1], 0));
			}
		}

		/// <summary>
		/// Resolves both paths to absolute form, treating an empty base as the current directory.
		/// Throws UnauthorizedAccessException unless the full path begins with the full base,
		/// compared ordinally and ignoring case.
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
