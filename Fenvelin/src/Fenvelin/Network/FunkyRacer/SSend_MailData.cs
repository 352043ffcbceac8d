/*
 * Handles one incoming mail header. The type comes from byte 0; the title, sender and ID from
 * strings 0–2; the send time as file-time ticks from string 3; the expiry day from string 4 for
 * Flag mail only; and the award item from int 0 when any int is present. The MailData is added to
 * the player and the main menu, if present, is flagged to update.
 */
using Fenvelin;
using System;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_MailData : TSActionBase
	{
		public SSend_MailData()
		{
		}
		
		public override void run(TSClient session) {

			eMailType iType = (eMailType)GetByte(0);
			string iTitle = GetString(0);
			string iSender = GetString(1);
			string mUidString = GetString(2);
			
			long ticks = Convert.ToInt64(GetString(3));
			DateTime iTime = DateTime.FromFileTime(ticks); 
			// The minute is not padded here, so minute 5 shows as ":5".
			string iTimeString = iTime.Year+"/"+iTime.Month+"/"+iTime.Day +" "+ iTime.Hour+":"+iTime.Minute;

			string mExpString;
			byte mExpDay = 0;
			if( iType == eMailType.Flag ){
				mExpString = GetString(4);
				// byte.Parse throws on non-numeric text or values outside 0–255.
				mExpDay = byte.Parse( mExpString );
			}

			int iAwardItem = 0;
			if( GetIntCount() != 0 )
				iAwardItem = GetInt(0);
			
			MailData iData = new MailData(
					iTitle,
					iType,
					iSender,
					mUidString,
					iTimeString,
					true,
					mExpDay,
					iAwardItem );
			
			global::TPlayerData.Self.AddMailData( iData );

			if ( global::TMainMenu.Self != null )
                global::TMainMenu.Self.mUI.bUpdateSign = true;	
		}
	}
}
