/*
 * Handles an incoming car appearance update, passing the car byte and seven part-ID ints to
 * SetCarAvatar in the order CSend_CarSetAvatarData writes them.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarAvatarData : TSActionBase
	{
		public SSend_CarAvatarData()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_CarAvatarData] Run" );
			
			global::TPlayerData.Self.SetCarAvatar( 
				GetByte(0), GetInt(0), GetInt(1), GetInt(2), GetInt(3), GetInt(4), GetInt(5), GetInt(6) );
		}
	}
}
