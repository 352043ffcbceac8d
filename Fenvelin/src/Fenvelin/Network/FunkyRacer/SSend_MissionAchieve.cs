using Fenvelin;

using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_MissionAchieve : TSActionBase
	{
		public SSend_MissionAchieve()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_MissionAchieve] Run" );
			// Int 0 is passed on as the achieved mission ID.
			global::TPlayerData.Self.SetPlayerMissionAchieveID( GetInt(0) );
		}
	}
}
