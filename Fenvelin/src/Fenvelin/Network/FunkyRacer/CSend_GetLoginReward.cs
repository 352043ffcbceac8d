/*
 * Builds an outgoing message with no payload; the constructor and run are both empty.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_GetLoginReward : TSActionBase
	{
		public CSend_GetLoginReward()	
		{

		}
		
		public override void run(TSClient session)
		{
		}
	}
}
