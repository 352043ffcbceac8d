/*
 * Builds an outgoing message with two bytes, game result then battle car, followed by three ints:
 * mission ID, time and coin count.
 */
using Fenvelin.Network.Client;
using Fenvelin;

namespace Fenvelin.Network.FunkyRacer
{
	public class CSend_GameEnd : TSActionBase
	{
		public CSend_GameEnd(byte iGameResult, byte iBattleCar, int iMissionID, int iTime, int iCoinCount)	
		{
			AddByte(iGameResult);
			AddByte(iBattleCar);
			AddInt(iMissionID);
			AddInt(iTime);
			AddInt(iCoinCount);
		}
		
		public override void run(TSClient session)
		{
		}
	}
}
