/*
 * Reads every int in the message into an item array and hands it to the gashapon screen when that
 * screen exists.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PlayGashaponResult : TSActionBase
	{
		public SSend_PlayGashaponResult()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PlayGashaponResult] Run");
			
			if (TGashapon.Self != null)
			{
				int iIntCount = this.GetIntCount();
				int[] iItemAy = new int[iIntCount];
				for (int i = 0; i < iIntCount; i++)
				{
					iItemAy[i] = this.GetInt(i);
				}
				// More than one item selects mode 1 and exactly one selects mode 2; an empty
				// message shows nothing.
				if (iIntCount > 1)
				{
					TGashapon.Self.ShowOutResult(iItemAy, 1);
				}
				else if (iIntCount == 1)
				{
					TGashapon.Self.ShowOutResult(iItemAy, 2);
				}
			}
			TSDebug.info("[SSend_PlayGashaponResult] Finish");
		}
	}
}
