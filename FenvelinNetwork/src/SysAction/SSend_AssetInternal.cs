/*
 * Carries an asset's bytes back to the requester and, on receipt, writes them to disk. The message
 * holds package and asset name as strings 0 and 1, the file as one byte entry per byte, and the
 * result flag as int 0. run writes only when the flag is 1 and clears TSPortal.AssetContent
 * otherwise. It signals TSPortal.AssetReceived in every case, so a waiting caller is released even
 * after a failed write.
 */
using System;
using System.IO;

namespace Fenvelin.Network.SysAction
{
	public class SSend_AssetInternal : TSActionBase
	{
		public SSend_AssetInternal()
		{
		}

		public SSend_AssetInternal(string assetPackage, string assetName, byte[] assetByteArray, int result)
		{
			base.AddString(assetPackage);
			base.AddString(assetName);
			// Each byte becomes its own message entry, so a 10240-byte file adds 10240 byte
			// entries.
			for (int i = 0; i < assetByteArray.Length; i++)
			{
				base.AddByte(assetByteArray[i]);
			}
			base.AddInt(result);
		}

		public override void run(TSClient session)
		{
			string assetPackage = base.GetString(0);
			string assetName = base.GetString(1);
			TSDebug.info(ResourceStrings.DecodeString(1003463502) + assetPackage + ResourceStrings.DecodeString(1003463343) + assetName + ResourceStrings.DecodeString(1003463328));
			if (base.GetInt(0) == 1)
			{
				try
				{
					byte[] assetBytes = new byte[base.GetByteCount()];
					for (int i = 0; i < base.GetByteCount(); i++)
					{
						assetBytes[i] = base.GetByte(i);
					}
					// The target path uses the update folder and the asset name only; the package
					// name is logged but takes no part in the path.
					string baseDir = TSPortal.UpdateTargetPath + ResourceStrings.DecodeString(1003463615);
					string path = baseDir + assetName + ResourceStrings.DecodeString(1003463607);
					SSend_AssetInternal.EnsureUnder(baseDir, path);
					File.WriteAllBytes(path, assetBytes);
					TSDebug.LogNotice(ResourceStrings.DecodeString(1003463352));
				}
				catch (Exception ex)
				{
					TSDebug.err(ResourceStrings.DecodeString(1003463399) + ex.Message);
					TSDebug.err(ex.StackTrace);
				}
			}
			else
			{
				TSPortal.AssetContent = string.Empty;
				TSDebug.LogNotice(ResourceStrings.DecodeString(1003463364));
			}
			TSPortal.AssetReceived.Set();
			TSDebug.LogNotice(ResourceStrings.DecodeString(1003463216));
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
