/*
 * Handles an incoming message by storing its first byte as the player's battle car ID.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarBattleId : TSActionBase
	{
		public SSend_CarBattleId()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_CarBattleIndex] Run" );
			
			global::TPlayerData.Self.SetCarBattleID( GetByte(0) );
		}
	}
}
