/*
 * Holds one dispatch server entry as plain settable properties: an id, a game and core name pair,
 * a host IP and port, and an assets URL. TSConfig.GetDispatchServerInfo returns one, and the
 * dispatch-info request copies its IP, Port and AssetsUrl into its reply.
 */
namespace Fenvelin.Network
{
	public class DispatchServer
	{
		public int ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public string GameName
		{
			get
			{
				return this.gameName;
			}
			set
			{
				this.gameName = value;
			}
		}

		public string CoreName
		{
			get
			{
				return this.coreName;
			}
			set
			{
				this.coreName = value;
			}
		}

		public string IP
		{
			get
			{
				return this.ip;
			}
			set
			{
				this.ip = value;
			}
		}

		public int Port
		{
			get
			{
				return this.port;
			}
			set
			{
				this.port = value;
			}
		}

		public string AssetsUrl
		{
			get
			{
				return this.assetsUrl;
			}
			set
			{
				this.assetsUrl = value;
			}
		}

		private int id;

		private string gameName;

		private string coreName;

		private string ip;

		private int port;

		private string assetsUrl;
	}
}
