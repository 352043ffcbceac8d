/*
 * Handles an incoming message by collecting all received int fields into one array and passing it
 * to SetBagItem; when no ints arrive, the array is empty.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_BagItem : TSActionBase
	{
		public SSend_BagItem()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_BagAddItem] Run" );
			
			int iAryLength = GetIntCount();
			int[] iItemIDAy = new int[iAryLength];
			for(int i=0;i<iAryLength;i++)
			{
				iItemIDAy[i] = GetInt(i);
			}
			
			global::TPlayerData.Self.SetBagItem( iItemIDAy );
		}
	}
}
