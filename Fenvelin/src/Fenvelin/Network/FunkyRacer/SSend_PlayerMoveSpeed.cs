/*
 * Reads one int and stores it as the player's mission achieve ID.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PlayerMoveSpeed : TSActionBase
	{
		public SSend_PlayerMoveSpeed()
		{
		}

		public override void run(TSClient session)
		{
			int iAchieveID = this.GetInt(0);
			TPlayerData.Self.SetPlayerMissionAchieveID(iAchieveID);
		}
	}
}
