/*
 * Stores the ticket count from byte 0 and the timer from int 0, then flags the menu title's ticket
 * timer to refresh if that menu exists.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PlayerTicket : TSActionBase
	{
		public SSend_PlayerTicket()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_PlayerTicket] Run Time = " + this.GetInt(0));
			byte iValue = this.GetByte(0);
			TPlayerData.Self.SetPlayerTicket(iValue);
			int iTimer = this.GetInt(0);
			TPlayerData.Self.mTicketTimer = iTimer;
			if (TMenuTitle.Self != null)
			{
				TMenuTitle.Self.mTicketTimer.bUpdate = true;
			}
		}
	}
}
