/*
 * Handles an incoming car list. Byte 0 is the count and the next count bytes are the entries; for
 * example, bytes 2, 5, 7 give a count of 2 and the array {5, 7}.
 */
using Fenvelin;
using Fenvelin.Network.Client;

namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_CarCount : TSActionBase
	{
		public SSend_CarCount()
		{
		}
		
		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_CarCount] Run" );
			
			byte[] iAry = new byte[ GetByte(0) ];
			for ( byte i = 0; i < iAry.Length; ++i )
			{
				iAry[i] = GetByte( 1 + i );
			}
			global::TPlayerData.Self.SetCarCount( GetByte(0), iAry );
		}
	}
}
