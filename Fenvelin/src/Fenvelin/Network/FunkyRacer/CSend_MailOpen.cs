/*
 * Builds an outgoing message holding one mail ID string; run is not overridden.
 */
using Fenvelin.Network.Client;
using Fenvelin;


namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_MailOpen : TSActionBase
	{
		public CSend_MailOpen (string iMailID)	
		{
			AddString(iMailID);
		}
	}
}
