/*
 * Handles a game error by passing int 0 cast to a byte, so 300 becomes 44, along with message
 * string 0 to SetGameError.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_GameError : TSActionBase
	{
		public SSend_GameError()
		{
		}
		
		public override void run(TSClient session)
		{
			int iErrorId = GetInt(0);
			string iMessage = GetString(0);
			global::MGameSystem.Self.SetGameError( (byte) iErrorId, iMessage );
		}
	}
}
