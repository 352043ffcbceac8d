/*
 * Builds an outgoing message of five strings (SID, mobile ID, social ID, name, URL) followed by
 * the social-type byte. Unlike the login message, the social-type byte comes last here.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_SocialBindAccount : TSActionBase
	{
		public CSend_SocialBindAccount(string iSID, string iMobileID, string iSocialID, string iName, string iURL, byte iSocialType)	
		{
			AddString(iSID);
			AddString(iMobileID);
			AddString(iSocialID);
			AddString(iName);
			AddString(iURL);
			AddByte(iSocialType);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
