/*
 * Builds an outgoing message with two ints, mission ID then item ID; run does nothing.
 */
using Fenvelin.Network.Client;
using Fenvelin;


namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_GameStart : TSActionBase
	{
		public CSend_GameStart(int iMissionID, int iItemID)	
		{
			AddInt(iMissionID);
			AddInt(iItemID);
		}
		
		public override void run(TSClient session) 
		{
		}
	}
}
