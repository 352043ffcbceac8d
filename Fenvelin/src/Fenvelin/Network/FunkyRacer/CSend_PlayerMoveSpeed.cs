/*
 * Builds an outgoing message with no payload fields; run is an empty override.
 */
using Fenvelin.Network.Client;
using Fenvelin;


namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_PlayerMoveSpeed : TSActionBase
	{
		public CSend_PlayerMoveSpeed()	
		{
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
