/*
 * Builds an outgoing login message: a social-type byte followed by four strings, appended in order
 * as UID, SID, language and local.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_Login : TSActionBase
	{
		public CSend_Login ( byte iSocialType, string iUID, string iSID, string iLanguage, string iLocal )	
		{
			AddByte(iSocialType);
			AddString(iUID);
			AddString(iSID);
			AddString(iLanguage);
			AddString(iLocal);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
