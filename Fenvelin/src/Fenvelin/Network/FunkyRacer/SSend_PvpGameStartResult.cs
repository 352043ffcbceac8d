/*
 * Records the race shop item ID from int 0 and moves the race shop UI to its next state.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PvpGameStartResult : TSActionBase
	{
		public SSend_PvpGameStartResult()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PvpGameStartResult] Run");
			// A zero ID leaves bBuyRaceItem unchanged, because it is never cleared here.
			if (this.GetInt(0) != 0)
			{
				TPlayerData.Self.mRaceData.bBuyRaceItem = true;
			}
			TPlayerData.Self.mRaceData.mRaceShopItemID = this.GetInt(0);
			TRaceShop.Self.mUI.SetToNextState();
		}
	}
}
