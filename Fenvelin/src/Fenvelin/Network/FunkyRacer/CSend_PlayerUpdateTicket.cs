/*
 * Builds an outgoing message that carries no fields; the constructor and run are both empty.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_PlayerUpdateTicket : TSActionBase
	{
		public CSend_PlayerUpdateTicket()	
		{
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
