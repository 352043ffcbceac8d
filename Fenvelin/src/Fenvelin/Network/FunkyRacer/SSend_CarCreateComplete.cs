/*
 * Handles the car-creation reply by moving the creation flow UI to its next step; the payload is
 * not read.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarCreateComplete : TSActionBase
	{
		public SSend_CarCreateComplete()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_CarCreateComplete] Run" );
			
			global::TCreateFlow.Self.mUI.SetToNext();
		}
	}
}
