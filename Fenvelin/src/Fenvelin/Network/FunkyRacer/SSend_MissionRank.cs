/*
 * Handles one mission leaderboard entry: it reads rank, player and car fields from the message,
 * builds a RankTen and adds it to the race message of the running mission flow. The entry is kept
 * only when its mission index matches the mission the player is currently racing.
 */
using System;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_MissionRank : TSActionBase
	{
		public SSend_MissionRank()
		{
		}

		public override void run(TSClient session)
		{
			// With no mission flow, nothing is read and the entry is dropped.
			if (TMissionFlow.Self == null)
			{
				TSDebug.info("RaceMessage is NULL!!");
			}
			else
			{
				TSDebug.info("[SSend_MissionRank] Run");
				
				// Each getter indexes its own value type, so int 0 and byte 0 are separate fields.
				int iMissionIndex = this.GetInt(0);
				byte iRankLV = this.GetByte(0);
				string iUID = this.GetString(0);
				string iName = this.GetString(1);
				int iTime = this.GetInt(1);
				string iURL = this.GetString(2);
				byte iLV = this.GetByte(1);
				TSDebug.info(string.Concat(new object[]
				{
					"[SSend_MissionRank] RankLV = ",
					iRankLV,
					" UID = ",
					iUID,
					" Name = ",
					iName,
					" URL = ",
					iURL,
					" Lv = ",
					iLV,
					" Time = ",
					iTime
				}));
				CarData data = new CarData();
				data.Level = iLV;
				data.Power = this.GetInt(2);
				data.Speed = this.GetInt(3);
				data.Lucky = this.GetInt(4);
				data.BodyGroundID = this.GetInt(5);
				data.WishID = this.GetInt(6);
				data.RoofID = this.GetInt(7);
				data.TailID = this.GetInt(8);
				data.SideID = this.GetInt(9);
				data.TireID = this.GetInt(10);
				data.BodyStickerID = this.GetInt(11);
				MissionData missionData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
				
				// Same as iMissionIndex == missionData.Index, so entries for another mission are
				// ignored.
				if (!(iMissionIndex != missionData.Index))
				{
					// Time arrives in hundredths, so 1234 becomes 12.34f.
					RankTen rankTen = new RankTen((int)iRankLV, iUID, iName, iURL, (float)iTime / 100f, data);
					TMissionFlow.Self.mRaceMessage.AddRankData(rankTen);
				}
			}
		}
	}
}
