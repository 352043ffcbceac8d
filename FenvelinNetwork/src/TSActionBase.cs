/*
 * Base for every network action. The constructor gives each instance one TSMessage, named after
 * the runtime type. Sending constructors fill it through AddByte, AddInt and AddString, and parse
 * replaces it with a received message. The subclasses read values by index within one value type,
 * so the first string is GetString(0) however many bytes or ints came before it.
 */
namespace Fenvelin.Network
{
	public abstract class TSActionBase
	{
		public TSActionBase()
		{
			TSDebug.LogVerbose(ResourceStrings.DecodeString(1003463291) + base.GetType().Name + ResourceStrings.DecodeString(1003463233));
			this.msg = new TSMessage(base.GetType().Name);
		}

		protected internal TSMessage getMessage()
		{
			return this.msg;
		}

		public ushort GetAction()
		{
			return this.msg.GetAction();
		}

		public int GetByteCount()
		{
			return this.msg.GetByteCount();
		}

		public int GetIntCount()
		{
			return this.msg.GetIntCount();
		}

		public int GetStringCount()
		{
			return this.msg.GetStringCount();
		}

		protected void AddByte(byte byteData)
		{
			this.msg.AddByte(byteData);
		}

		protected void AddInt(int intData)
		{
			this.msg.AddInt(intData);
		}

		protected void AddString(string strData)
		{
			this.msg.AddString(strData);
		}

		public void parse(TSMessage msg)
		{
			this.msg = null;
			this.msg = msg;
		}

		protected internal byte GetByte(int index)
		{
			return this.msg.GetByte(index);
		}

		protected internal int GetInt(int index)
		{
			return this.msg.GetInt(index);
		}

		protected internal string GetString(int index)
		{
			return this.msg.GetString(index);
		}

		/// <summary>
		/// Subclasses override this to act on their message; the base version only logs.
		/// </summary>
		public virtual void run(TSClient session)
		{
			TSDebug.LogVerbose(ResourceStrings.DecodeString(1003463249));
		}

		private TSMessage msg;
	}
}
