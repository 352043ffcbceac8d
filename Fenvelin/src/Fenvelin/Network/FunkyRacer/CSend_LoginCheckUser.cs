/*
 * Builds an outgoing message holding one social ID string; run is not overridden.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_LoginCheckUser : TSActionBase
	{
		public CSend_LoginCheckUser (string iSocialID )	
		{
			AddString(iSocialID);
		}
	}
}
