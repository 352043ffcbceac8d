/*
 * Handler for an incoming message whose run takes no action.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_SocialUserInfoResult : TSActionBase
	{
		public SSend_SocialUserInfoResult()
		{
		}

		public override void run(TSClient session)
		{
		}
	}
}
