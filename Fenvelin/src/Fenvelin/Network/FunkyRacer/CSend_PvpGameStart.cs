/*
 * Builds an outgoing message holding the enemy ID string followed by the item and mission ID ints.
 */
using Fenvelin.Network.Client;
using Fenvelin;


namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_PvpGameStart : TSActionBase
	{
		public CSend_PvpGameStart(string enemyId, int itemId, int missionId)	
		{
			AddString(enemyId);
			AddInt(itemId);
			AddInt(missionId);
		}
	}
}
