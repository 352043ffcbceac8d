/*
 * Reads a PvP opponent's profile, car stats and parts into a RankData and adds it to the PvP list
 * UI.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PvpCarData : TSActionBase
	{
		public SSend_PvpCarData()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PvpCarData] Run");
			// Each int position maps to one field below, so shifting one shifts all that follow.
			// Time is passed on unscaled, unlike in the mission rank handlers.
			string iUID = this.GetString(0);
			string iName = this.GetString(1);
			string iURL = this.GetString(2);
			byte iLV = this.GetByte(0);
			int iRankLV = this.GetInt(0);
			int iTime = this.GetInt(1);
			CarData carData = new CarData();
			carData.Level = iLV;
			carData.Power = this.GetInt(2);
			carData.Speed = this.GetInt(3);
			carData.Lucky = this.GetInt(4);
			carData.BodyGroundID = this.GetInt(5);
			carData.WishID = this.GetInt(6);
			carData.RoofID = this.GetInt(7);
			carData.TailID = this.GetInt(8);
			carData.SideID = this.GetInt(9);
			carData.TireID = this.GetInt(10);
			carData.BodyStickerID = this.GetInt(11);
			int iHangoutLV = this.GetInt(12);
			RankData rankData = new RankData(iUID, iName, iURL, iRankLV, iTime, iHangoutLV, carData);
			TPVPList.Self.mUI.AddRankData(rankData);
			TSDebug.info("[SSend_PvpCarData] Finish");
		}
	}
}
