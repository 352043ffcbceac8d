/*
 * Builds an outgoing message whose only field is the mission ID as an int; run does nothing.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_GetMissionRank : TSActionBase
	{
		public CSend_GetMissionRank(int iMissionID)	
		{
			AddInt(iMissionID);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
