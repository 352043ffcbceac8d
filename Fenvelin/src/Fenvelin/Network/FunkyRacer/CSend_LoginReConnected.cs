/*
 * Builds an outgoing message with the same field layout as the login message: a social-type byte,
 * then the UID, SID, language and local strings.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_LoginReConnected : TSActionBase
	{
		public CSend_LoginReConnected ( byte iSocialType, string iUID, string iSID, string iLanguage, string iLocal)	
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
