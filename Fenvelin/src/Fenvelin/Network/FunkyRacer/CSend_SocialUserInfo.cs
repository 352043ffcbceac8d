/*
 * Builds an outgoing message of ID, name and URL strings followed by a social-type byte. These are
 * the same four values that SSend_LoginComplete passes to Send_SocialUserInfo.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_SocialUserInfo : TSActionBase
	{
		public CSend_SocialUserInfo(string iID, string iName, string iURL, byte iSocialType)	
		{
			AddString(iID);
			AddString(iName);
			AddString(iURL);
			AddByte(iSocialType);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
