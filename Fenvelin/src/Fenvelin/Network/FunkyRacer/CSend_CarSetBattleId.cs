/*
 * Builds an outgoing message carrying one byte index; run does nothing.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_CarSetBattleId : TSActionBase
	{
		public CSend_CarSetBattleId(byte iIndex)	
		{
			AddByte(iIndex);
		}

		public override void run(TSClient session)
		{
		}
	}
}
