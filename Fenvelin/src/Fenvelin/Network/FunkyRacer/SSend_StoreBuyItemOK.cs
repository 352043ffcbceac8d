/*
 * Confirms a store purchase: a zero result byte is only logged, and any other value completes the
 * buy in the store UI.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_StoreBuyItemOK : TSActionBase
	{
		public SSend_StoreBuyItemOK()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_StoreBuyItemOK] Run");
			byte iResult = this.GetByte(0);
			if (iResult == 0)
			{
				TSDebug.info("[SSend_StoreBuyItemOK] Error");
			}
			else
			{
				TSDebug.info("[SSend_StoreBuyItemOK] OK");
				TStore.Self.mUI.SetBuyItemComplete();
			}
			TSDebug.info("[SSend_StoreBuyItemOK] Finish");
		}
	}
}
