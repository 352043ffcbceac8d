/*
 * Handles the reply to a friend visit. It builds a CarData from bytes 0–1 and ints 0–9, resolves
 * int 10 as a mission ID into a mission index, and stores both on the player data. It then sets
 * the challenge and ask-ticket flags from bytes 2 and 3 and advances the friend UI.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_FriendVisitResult : TSActionBase
	{
		public SSend_FriendVisitResult()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_FriendVisitResult] Run" );
			
			CarData iData = new CarData();
			iData.Id = GetByte(0);
			iData.Level = GetByte(1);
			iData.Power = GetInt(0);
			iData.Speed = GetInt(1);
			iData.Lucky = GetInt(2);
			iData.BodyGroundID = GetInt(3);
			iData.WishID = GetInt(4);
			iData.RoofID = GetInt(5);
			iData.TailID = GetInt(6);
			iData.SideID = GetInt(7);
			iData.TireID = GetInt(8);
			iData.BodyStickerID = GetInt(9);
			
			int iMissionID = GetInt(10);
			TSDebug.info("Friend Car MissionID = "+iMissionID.ToString());
			int iMissionIndex = global::TMissionData.Self.GetMissionIndexByID( iMissionID );
			
			global::TPlayerData.Self.mRaceData.mMissionIndex = iMissionIndex;
			global::TPlayerData.Self.SetVisitFriendData( iData );
			
			byte iIsChallenge = GetByte(2);
			// Byte values other than 0 or 1 leave the flag holding whatever it held before; the
			// ask-ticket flag below works the same way.
			if( iIsChallenge == 0 )
				global::TPlayerData.Self.bChallenge = false;
			if( iIsChallenge == 1 )
				global::TPlayerData.Self.bChallenge = true;

			TSDebug.info("TPlayerData.Self.bChallenge = "+global::TPlayerData.Self.bChallenge.ToString());
			
			byte iIsAskTicket = GetByte(3);
			if( iIsAskTicket == 0 )
				global::TPlayerData.Self.bAskticket = false;
			if( iIsAskTicket == 1 )
				global::TPlayerData.Self.bAskticket = true;
			TSDebug.info("TPlayerData.Self.bAskticket = "+global::TPlayerData.Self.bAskticket.ToString());
			global::TFriend.Self.mUI.SetToNext();
		}
	}
}
