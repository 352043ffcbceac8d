/*
 * Handles the game-start reply from int 0. A value of -1 logs an error. A value of 0 or above is
 * stored as the race shop item ID and advances the race shop UI. Values below -1 do nothing.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_GameStartResult : TSActionBase
	{
		public SSend_GameStartResult()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_GameStartResult] Run" );
			
			int iErrorCode = GetInt(0);
			if ( iErrorCode == -1 )
			{
					TSDebug.info("[SSend_GameStartResult] ERROR" );
				//error
			}
			else if ( iErrorCode >= 0 )
			{
				// A nonzero item ID also sets the bought-item flag; 0 leaves that flag unchanged.
				if ( iErrorCode != 0 )
				{
					global::TPlayerData.Self.mRaceData.bBuyRaceItem = true;
				}
				global::TPlayerData.Self.mRaceData.mRaceShopItemID = iErrorCode;
				global::TRaceShop.Self.mUI.SetToNextState();
			}
		}
	}
}
