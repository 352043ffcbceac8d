/*
 * Handles the group-equip list. For int i, bytes 3*i, 3*i+1 and 3*i+2 give percentE, percentG and
 * the flag. Every entry is added to TSeriesData, and entries whose flag is 1 are also added to the
 * player's series list.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_GroupEquipList : TSActionBase
	{
		public SSend_GroupEquipList()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_GroupEquipList] Run" );
			for(int i=0 ; i<this.GetIntCount(); i++)
			{
				int ID = this.GetInt(i);
				// For example, entry 2 reads bytes 6, 7 and 8.
				byte percentE = this.GetByte(i*3);
				byte percentG = this.GetByte(i*3+1);
				byte flag = this.GetByte(i*3+2);

				TSeriesData.Self.addServerData(ID, percentE, percentG, flag);
				if(flag==1){
					SeriesServerData mSeriesServerData = new SeriesServerData();
					mSeriesServerData.ID = ID;
					mSeriesServerData.percentE = percentE;
					mSeriesServerData.percentG = percentG;
					mSeriesServerData.openFlag = flag;
					TPlayerData.Self.mSeriesServerDataList.Add(mSeriesServerData);
				}
			}
		}
	}
}
