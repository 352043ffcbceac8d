/*
 * Handles the key reply by storing string 0 in TPurchaseItemData.mKey and marking the purchase
 * item data as initialised.
 */
using Fenvelin;
using Fenvelin.Network.Client;
using Fenvelin.Tracy;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_IABKey : TSActionBase
	{
		public SSend_IABKey() {}

		public override void run(TSClient session)
		{
			TSDebug.info("SSend_IABKey");
			
			TSDebug.info("IAB key received");
			global::TPurchaseItemData.mKey = GetString(0);
			global::MGameSystem.Self.bPurchaseItemDataInit = true;
		}
	}
}
