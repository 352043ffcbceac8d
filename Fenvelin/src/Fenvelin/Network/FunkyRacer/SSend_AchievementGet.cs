/*
 * Handles an incoming achievement unlock. The achievement ID in byte 0 is added to the player's
 * achievement data. A record holding that ID and its award amount from TAchievementData is then
 * appended to the achievement box UI's list.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_AchievementGet : TSActionBase
	{
		public SSend_AchievementGet()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_AchievementGet] Run" );
			
			global::TPlayerData.Self.SetAchievementDataAdd( GetByte( 0 ) );
			
			AchievementBoxRecord iRecord = new AchievementBoxRecord();
			iRecord.mType = eAchievementBoxType.Achievement;
			iRecord.mAchievementID = GetByte( 0 );
			iRecord.mAwardNum = global::TAchievementData.Self.GetAchievementAward( GetByte( 0 ) );
			
			global::TAchievementBox.Self.mUI.mAchievementBoxDataList.Add( iRecord );
		}
	}
}
