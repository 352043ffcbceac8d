/*
 * Handles a purchase confirmation by logging it, with no state change.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PurchaseOK : TSActionBase
	{
		public SSend_PurchaseOK()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PurchaseOK] Run");
		}
	}
}
