/*
 * Handles one incoming friend record. The server-result counter rises on every call. When byte 1
 * is 1, the first friend-list entry whose ID equals string 0 gets its play flag, name, level, ask
 * flags and formatted last-login time, and then a picture download is requested for it. No entry
 * changes otherwise.
 */
using Fenvelin;
using System;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_FriendData : TSActionBase
	{
		public SSend_FriendData()
		{
		}
		
		public override void run(TSClient session)
		{
			//FriendAsyncServerList 的資訊給 Server 完成的個數++
			global::MGameSystem.Self.mFriendServerResultCount++;
			
			byte iIsPlay = GetByte(1);
			
			if(iIsPlay == 1)//如果好友有玩這款 game
			{
				for(int i=0; i<global::TPlayerData.Self.mFriendListData.Count; i++)
				{
					if(global::TPlayerData.Self.mFriendListData[i].mID == GetString(0))
					{
						//FriendAsyncClientList 的資訊給 Server 完成的個數++
						global::MGameSystem.Self.mFriendBackCount++;

						global::TPlayerData.Self.mFriendListData[i].bPlay = true;
						
						global::TPlayerData.Self.mFriendListData[i].mID = GetString(0);
						
						global::TPlayerData.Self.mFriendListData[i].mName = GetString(1);
						
						global::TPlayerData.Self.mFriendListData[i].mLV = GetByte(0);
						
						// String 2 carries the last login as file-time ticks in decimal text.
						// Convert.ToInt64 throws on non-numeric text, which aborts the rest of
						// this update.
						long iLastLoginFileTime = Convert.ToInt64(GetString(2));
						byte iIsAsk = GetByte(3);
						// Values other than 0 or 1 leave the stored flag unchanged; the same holds
						// for the re-ask byte below.
						if( iIsAsk == 0 )
							global::TPlayerData.Self.mFriendListData[i].bAsk = false;
						else if( iIsAsk == 1 )
							global::TPlayerData.Self.mFriendListData[i].bAsk = true;
						
						byte iIsReAsk = GetByte(2);
						if( iIsReAsk == 0 )
							global::TPlayerData.Self.mFriendListData[i].bReAsk = false;
						else if( iIsReAsk == 1 )
							global::TPlayerData.Self.mFriendListData[i].bReAsk = true;
						
						// FromFileTime converts the ticks to local time.
						DateTime iLastLoginDateTime = DateTime.FromFileTime(iLastLoginFileTime);
						string iMin = iLastLoginDateTime.Minute.ToString();
						// Only the minute is zero-padded, so hour 9 with minute 5 renders as 9:05,
						// while month, day and hour stay unpadded.
						if( iLastLoginDateTime.Minute < 10 )
							iMin = "0" + iLastLoginDateTime.Minute;
						
						global::TPlayerData.Self.mFriendListData[i].mLoginTime = 
							iLastLoginDateTime.Year + "/" + iLastLoginDateTime.Month + "/" + iLastLoginDateTime.Day
							+ " " + iLastLoginDateTime.Hour + ":" + iMin;

						global::MGameSystem.Self.DownloadPic( global::TPlayerData.Self.mFriendListData[i] );
						
						break;
					}
				}
			}
			else//如果好友沒有玩這款 game
			{
			}
			
			return;
		}
	}
}
