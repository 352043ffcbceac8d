/*
 * Handles end-of-race rewards. Int 0 is coins, ints 1–3 are reward item IDs and int 4 is
 * experience. All are stored on the race result, which is then marked complete before the inverse
 * UI advances.
 */
using Fenvelin;
using System;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_GameReward : TSActionBase
	{
		public SSend_GameReward()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_GameReward] Run" );
			int[] iItemAy = new int[3];
			iItemAy[0] = GetInt(1);
			iItemAy[1] = GetInt(2);
			iItemAy[2] = GetInt(3);
			global::TPlayerData.Self.mRaceResult.mCoin = GetInt(0);
			TSDebug.info("Coin = "+GetInt(0).ToString());
			global::TPlayerData.Self.mRaceResult.mExp = GetInt(4);
			TSDebug.info("EXP = "+GetInt(4).ToString());
			// mItemAy must hold at most three entries, since Array.Copy throws when the copy
			// length exceeds the three-element source.
			System.Array.Copy( iItemAy, global::TPlayerData.Self.mRaceResult.mItemAy, global::TPlayerData.Self.mRaceResult.mItemAy.Length );
			global::TPlayerData.Self.mRaceResult.bComplete = true;
			global::TInverse.Self.mInverseUI.SetToNext();
			TSDebug.info("[SSend_GameReward] finish" );
		}
	}
}
