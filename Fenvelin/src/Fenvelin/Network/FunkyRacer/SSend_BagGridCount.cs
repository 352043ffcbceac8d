/*
 * Handles an incoming message by passing its first byte to the player data as the bag grid count.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_BagGridCount : TSActionBase
	{
		public SSend_BagGridCount()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_BagGridCount] Run" );
			
			global::TPlayerData.Self.SetBagGridCount( GetByte(0) );
		}
	}
}
