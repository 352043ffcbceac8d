/*
 * Passes the day byte to the player data and tells the daily UI to resign, each only if its
 * singleton exists.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_ResignLoginResult : TSActionBase
	{
		public SSend_ResignLoginResult()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info("[SSend_ResignLoginResult] Run");
			byte iDay = this.GetByte(0);
			if (TPlayerData.Self != null)
			{
				TPlayerData.Self.DoResign(iDay);
			}
			if (TDaily.Self != null)
			{
				TDaily.Self.mUI.DoResign();
			}
		}
	}
}
