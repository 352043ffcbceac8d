/*
 * Applies a login status message. The novice status from byte 2 is always stored, while a nonzero
 * result in byte 0 also sets MGameSystem's create and continue flags.
 */
namespace Fenvelin.Network.FunkyRacer
{
	public class SSend_PlayerStatus : TSActionBase
	{
		public SSend_PlayerStatus()
		{
		}

		public override void run(TSClient session)
		{
			TSDebug.info(string.Concat(new object[]
			{
				"[CARRACE_LoginResult]",
				this.GetByte(0),
				",isNew = ",
				this.GetByte(1),
				",NoviceStatus = ",
				this.GetByte(2)
			}));
			
			byte iReturnResult = this.GetByte(0);
			TPlayerData.Self.mBasciData.mNoviceStatus = this.GetByte(2);
			if (iReturnResult != 0)
			{
				byte iIsCreate = this.GetByte(1);
				// A byte 1 value of 0 clears bCreate, and any other value sets it.
				if (iIsCreate == 0)
				{
					MGameSystem.Self.bCreate = false;
				}
				else
				{
					MGameSystem.Self.bCreate = true;
				}
				MGameSystem.Self.bContinue = true;
			}
		}
	}
}
