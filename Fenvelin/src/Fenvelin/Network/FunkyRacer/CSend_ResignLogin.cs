/*
 * Builds an outgoing message holding one day byte; run is an empty override.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_ResignLogin : TSActionBase
	{
		public CSend_ResignLogin(byte iDay)	
		{
			AddByte(iDay);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
