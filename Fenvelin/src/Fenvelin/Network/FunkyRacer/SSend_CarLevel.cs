/*
 * Handles an incoming message by passing two bytes, car then level, to SetCarLevel.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarLevel : TSActionBase
	{
		public SSend_CarLevel()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_CarLevel] Run" );
			
			global::TPlayerData.Self.SetCarLevel( GetByte(0), GetByte(1) );
		}
	}
}
