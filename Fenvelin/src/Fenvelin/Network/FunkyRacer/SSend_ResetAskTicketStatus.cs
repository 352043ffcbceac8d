/*
 * Resets the player's ask-friend ticket state as soon as it is constructed, and it has no run
 * override.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_ResetAskTicketStatus : TSActionBase
	{
		public SSend_ResetAskTicketStatus()
		{
			TSDebug.info("[SSend_ResetAskTicketStatus] Run");
			TPlayerData.Self.ResetAskFriendTicket();
			TSDebug.info("[SSend_ResetAskTicketStatus] Finish");
		}
	}
}
