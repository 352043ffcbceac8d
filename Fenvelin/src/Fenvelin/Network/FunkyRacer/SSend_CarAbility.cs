/*
 * Handles an incoming car stat update. Byte 0 selects the car and three ints go to SetCarAbility.
 * The car info screen is then flagged to refresh user info, but only when TCarInfo.Self exists.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarAbility : TSActionBase
	{
		public SSend_CarAbility()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_CarAbility] Run" );
			
			global::TPlayerData.Self.SetCarAbility( GetByte(0), GetInt(0), GetInt(1), GetInt(2) );
			if ( global::TCarInfo.Self != null )
			{
				global::TCarInfo.Self.mInfo.bUpdateUserInfo = true;
			}
		}
	}
}
