/*
 * Handles the reply to opening a mail. It reads the type from byte 0, then the title, mail ID,
 * sender and content from strings 0–3. For Flag mail it fills the race data with the rival name,
 * mission index, UID and car. Every type then passes the type, title and sender to the mail UI.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_MailOpenResult : TSActionBase
	{
		public SSend_MailOpenResult()
		{
		}
		
		public override void run(TSClient session)
		{
			
			eMailType iType = (eMailType)GetByte(0);
			string iTitle = GetString(0);
			string iMailID = GetString(1);
			string iSender = GetString(2);
			string iContent = GetString(3);
			
			switch ( iType ){
			case eMailType.Gift_Ticket :
			{
				int iTicketCount = GetInt( 0 );
				break;
			}
			// Int 0 is the mission ID here, so the car stats start at int 1. The level comes from
			// byte 1 because byte 0 holds the type, and the car Id is left unset.
			case eMailType.Flag :
			{
				int iMissionID = GetInt( 0 );
				
				CarData iData = new CarData();
				iData.Level = GetByte(1);
				iData.Power = GetInt(1);
				iData.Speed = GetInt(2);
				iData.Lucky = GetInt(3);
				iData.BodyGroundID = GetInt(4);
				iData.WishID = GetInt(5);
				iData.RoofID = GetInt(6);
				iData.TailID = GetInt(7);
				iData.SideID = GetInt(8);
				iData.TireID = GetInt(9);
				iData.BodyStickerID = GetInt(10);
				
				global::TPlayerData.Self.mRaceData.mRivalName = iSender;
				global::TPlayerData.Self.mRaceData.mMissionIndex = global::TMissionData.Self.GetMissionIndexByID( iMissionID );
				// The mail ID string is stored as the rival UID.
				global::TPlayerData.Self.mRaceData.mRivalUID = iMailID;
				global::TPlayerData.Self.mRaceData.mRivalCarData = iData;
				break;
			}
			case eMailType.Note :
			{
				break;
			}
			case eMailType.Gift_Oil :
			{
				int iOil = GetInt(0);	
				break;
			}
			case eMailType.Gift_Coin :
			{
				int iCoin = GetInt(0);	
				break;
			}
			case eMailType.Gift_Item :
			{
				int iItemID = GetInt(0);
				break;
			}
			default :
			{
				break;
			}
			
			}
			
			global::TMail.Self.mUI.SetToNext( iType, iTitle, iSender );
		}
	}
}
