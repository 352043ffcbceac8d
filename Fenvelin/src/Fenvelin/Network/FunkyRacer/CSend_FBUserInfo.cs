/*
 * Builds an outgoing message of three strings, appended in order: ID, name, then URL.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_FBUserInfo : TSActionBase
	{
		public CSend_FBUserInfo(string iID, string iName, string iURL)	
		{
			AddString(iID);
			AddString(iName);
			AddString(iURL);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
