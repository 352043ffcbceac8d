/*
 * Handles the player's own mission rank: it fills a UserRank and a RankTen from the message and
 * passes both to SetMeRank. Times arrive in hundredths, so 4567 becomes 45.67f.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_MissionUserRank : TSActionBase
	{
		public SSend_MissionUserRank()
		{
		}

		public override void run(TSClient session)
		{
			// With no mission flow, the message is only logged.
			if (TMissionFlow.Self == null)
			{
				TSDebug.info("RaceMessage is NULL!!");
			}
			else
			{
				TSDebug.info("[SSend_MissionUserRank] Run");
				
				UserRank userRank = new UserRank();
				userRank.mCarLV = this.GetByte(0);
				userRank.mRankLv = this.GetInt(0);
				userRank.mPlayerBestTime = (float)this.GetInt(1) / 100f;
				RankTen rankTen = new RankTen();
				rankTen.mUID = this.GetString(0);
				rankTen.mName = this.GetString(1);
				rankTen.mRankLv = this.GetInt(2);
				rankTen.mPlayerBestTime = (float)this.GetInt(3) / 100f;
				rankTen.mURL = this.GetString(2);
				TMissionFlow.Self.mRaceMessage.SetMeRank(userRank, rankTen);
				
				TSDebug.info("[SSend_MissionUserRank] Finish");
			}
		}
	}
}
