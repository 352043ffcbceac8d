/*
 * Handles daily login reward data. For each int i, that int is the item ID and byte i is its flag;
 * both are written into slot i of mDailyStateList.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_LoginReward : TSActionBase
	{
		public SSend_LoginReward()
		{
		}
		
		public override void run(TSClient session)		{
			
			TSDebug.info("[SSend_LoginReward] Run" );
			
			for ( int i = 0; i < GetIntCount(); ++i )
			{
				int iItemID = GetInt(i);
				byte iFlag = GetByte(i);
				// mDailyStateList must already have at least as many entries as ints received, or
				// the indexer throws.
				if(global::TPlayerData.Self!=null)
				{
					global::TPlayerData.Self.mDailyStateList[i].itemID = iItemID;
					global::TPlayerData.Self.mDailyStateList[i].flag = iFlag;
				}
			}
		}
	}
}
