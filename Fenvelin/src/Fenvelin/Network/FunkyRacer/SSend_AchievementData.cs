/*
 * Handles an incoming message by copying every received byte field, in index order, into an array
 * and passing that whole array to the player data as achievement marks.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_AchievementData : TSActionBase
	{
		public SSend_AchievementData()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_AchievementData] Run" );
			
			byte uiByteCount = (byte) GetByteCount();
			byte[] iMarkAy = new byte[uiByteCount];
			for ( byte i = 0; i < uiByteCount; ++i )
			{
				iMarkAy[i] = GetByte( i );
			}
			
			global::TPlayerData.Self.SetAchievementData( iMarkAy );
		}
	}
}
