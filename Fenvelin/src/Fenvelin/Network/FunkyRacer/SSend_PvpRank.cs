/*
 * Handler for an incoming message whose run takes no action.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PvpRank : TSActionBase
	{
		public SSend_PvpRank()
		{
		}

		public override void run(TSClient session)
		{
		}
	}
}
