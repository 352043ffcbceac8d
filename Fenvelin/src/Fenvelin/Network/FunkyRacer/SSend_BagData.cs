/*
 * Handles an incoming bag snapshot. Byte 1 gives how many item-ID ints to read, starting at int 0.
 * Byte 0 is passed to SetBagData together with the resulting array; a count of 0 passes an empty
 * array.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_BagData : TSActionBase
	{
		public SSend_BagData()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSendBagData] Run" );
			
			int iAryLength = GetByte(1);
			int[] iItemIDAy = new int[iAryLength];
			for(int i=0;i<iAryLength;i++)
			{
				iItemIDAy[i] = GetInt(i);
			}
			
			global::TPlayerData.Self.SetBagData( GetByte(0), iItemIDAy );
		}
	}
}
