/*
 * Builds an outgoing message with the enemy ID string, a result byte, then the mission ID and coin
 * count ints.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_PvpGameEnd : TSActionBase
	{
		public CSend_PvpGameEnd(string enemyId,byte result, int missionId, int coinCount)	
		{
			AddString(enemyId);
			AddByte(result);
			AddInt(missionId);
			AddInt(coinCount);
		}
	}
}
