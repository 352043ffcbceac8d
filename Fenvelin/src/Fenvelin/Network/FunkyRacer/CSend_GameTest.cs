/*
 * Builds an outgoing message carrying one type byte; run is not overridden.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_GameTest : TSActionBase
	{
		public CSend_GameTest(byte iType)	
		{
			AddByte(iType);
		}
	}
}
