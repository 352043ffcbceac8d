/*
 * Handles an incoming message by passing the car byte and an experience int to SetCarExp.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarExp : TSActionBase
	{
		public SSend_CarExp()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_CarExp] Run" );
			
			global::TPlayerData.Self.SetCarExp( GetByte(0), GetInt(0) );
		}
	}
}
