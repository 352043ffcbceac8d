/*
 * Delivers an MD5 lookup result. On receipt the MD5 text (string 2, empty when the server could
 * not read it) goes into TSPortal.AssetContent, and TSPortal.AssetMd5Received is signalled.
 */
namespace Fenvelin.Network.SysAction
{
	public class SSend_AssetMD5ResultInternal : TSActionBase
	{
		public SSend_AssetMD5ResultInternal()
		{
		}

		public SSend_AssetMD5ResultInternal(string packageName, string assetName, string md5)
		{
			base.AddString(packageName);
			base.AddString(assetName);
			base.AddString(md5);
		}

		public override void run(TSClient session)
		{
			TSPortal.AssetContent = base.GetString(2);
			TSPortal.AssetMd5Received.Set();
		}
	}
}
