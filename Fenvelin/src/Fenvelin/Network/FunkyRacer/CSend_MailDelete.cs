/*
 * Logs the mail ID, then builds an outgoing message that carries that ID as its only string.
 */
using Fenvelin.Network.Client;
using Fenvelin;
using Fenvelin.Log;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_MailDelete : TSActionBase
	{
		public CSend_MailDelete (string mid)	
		{
			TSDebug.info("[SSend_MainData] mail id=" +mid);
			AddString(mid);
		}
		
		public override void run(TSClient session)
		{

		}
	}
}
