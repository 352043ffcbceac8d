/*
 * Wraps one socket connection with its send lock, received-packet queue and per-connection user
 * object. Constructors taking a socket register connect, receive and disconnect handlers and
 * record the remote address. Constructors taking an IP and port open a SocketClient to that
 * address. Start begins receiving, SendAction writes actions one at a time, GetMessage pulls
 * queued packets, and Stop or a disconnect clears the queue.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Fenvelin.Network;

namespace Fenvelin.Network
{
	public class TSClient
	{
		public TSClient(Socket socket, TSHandler.SocketEventHandlerConnected con, TSHandler.SocketEventHandlerDisconnected dis) : this(socket)
		{
			// These extra handlers are added after the built-in ones the chained constructor
			// registered.
			this.m_ses.addEvent(con);
			this.m_ses.addEvent(dis);
			this.m_clientIP = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();
		}

		public TSClient(Socket socket)
		{
			this.m_ses = new SocketClient(socket);
			this.m_clientIP = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();
			this.m_ses.addEvent(new TSHandler.SocketEventHandlerConnected(this.OnConnected));
			// m_packetQueue is already set by its field initializer when this body runs, so its
			// handler can be registered here.
			this.m_ses.addEvent(new TSHandler.SocketEventHandlerReceived(this.m_packetQueue.m_defaultPacketEventHandler));
			this.m_ses.addEvent(new TSHandler.SocketEventHandlerDisconnected(this.OnDisconnected));
			this.createTSUser();
		}

		public TSClient(string ip, int port, ISocketEvent ise) : this(ip, port)
		{
			this.m_clientIP = ip;
			this.m_ses.Listener = ise;
			this.m_ses.Buffer = this.m_packetQueue;
		}

		public TSClient(string ip, int port)
		{
			this.m_usr = null;
			this.m_clientIP = ip;
			this.m_ses = new SocketClient(ip, port);
			this.createTSUser();
		}

		private void createTSUser()
		{
			try
			{
				// A plain TSUser is used when USERTYPE equals one fixed value, when RUNTYPE
				// differs from another, or when USERTYPE is under three characters after trimming.
				if (TSConfig.USERTYPE == ResourceStrings.DecodeString(1003464032) || TSConfig.RUNTYPE != ResourceStrings.DecodeString(1003464053) || TSConfig.USERTYPE.Trim().Length < 3)
				{
					this.m_usr = new TSUser();
				}
				else
				{
					// An unknown type name gives a null type, so CreateInstance throws and the
					// catch falls back to TSUser; m_usr ends up non-null on every path.
					Type type = TSConfig.GetAssembly().GetType(ResourceStrings.DecodeString(1003464235) + TSConfig.GAMENAME + ResourceStrings.DecodeString(1003463461) + TSConfig.USERTYPE);
					this.m_usr = (TSUser)Activator.CreateInstance(type);
				}
			}
			catch (Exception ex)
			{
				TSDebug.err(ResourceStrings.DecodeString(1003464010) + ex.Message);
				TSDebug.err(ResourceStrings.DecodeString(1003463845) + ex.StackTrace);
				this.m_usr = new TSUser();
			}
		}

		public TSUser GetUser()
		{
			return this.m_usr;
		}

		public string GetIP()
		{
			return this.m_clientIP;
		}

		public bool isConnected()
		{
			return this.m_ses != null && this.m_ses.connected();
		}

		public void Start()
		{
			this.m_ses.startReceive();
		}

		public void Stop()
		{
			this.m_ses.stopReceive();
			this.m_packetQueue.clear();
		}

		public void KeepAlive()
		{
			this.SendAction(new ActionMessage(0, 0, ResourceStrings.DecodeString(1003463475)));
		}

		public void SendAction(TSActionBase action)
		{
			if (!this.isConnected())
			{
				TSDebug.warning(ResourceStrings.DecodeString(1003463863));
				return;
			}
			if (action == null)
			{
				TSDebug.err(ResourceStrings.DecodeString(1003463925));
				return;
			}
			object obj = this.m_ses;
			// Locking on the session keeps frames from concurrent senders from interleaving. The
			// connection is checked again inside the lock because it can drop between the first
			// check and acquiring it.
			Monitor.Enter(obj);
			try
			{
				if (this.isConnected())
				{
					Type type = action.GetType();
					MethodInfo method = type.GetMethod(ResourceStrings.DecodeString(1003463725), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
					TSMessage msg = (TSMessage)method.Invoke(action, null);
					byte[] frame = TSMessage.encode(msg);
					if (frame != null)
					{
						this.m_ses.send(frame);
						TSDebug.LogNotice(ResourceStrings.DecodeString(1003463742) + action.GetType().Name + ResourceStrings.DecodeString(1003464450) + action.GetAction() + ResourceStrings.DecodeString(1003463683));
						TSMessage.HexDump(frame, frame.Length);
						// The sleep runs while the lock is held, so each sent frame keeps the lock
						// at least 100 ms; ten back-to-back actions from any threads take at least
						// one second.
						Thread.Sleep(100);
					}
				}
				else
				{
					TSDebug.err(ResourceStrings.DecodeString(1003463697));
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}

		public TSMessage GetMessage()
		{
			if (this.isConnected())
			{
				return this.m_packetQueue.getOnePacket();
			}
			return null;
		}

		public void OnConnected()
		{
			TSDebug.LogNotice(ResourceStrings.DecodeString(1003463774));
		}

		public void OnDisconnected()
		{
			TSDebug.LogNotice(ResourceStrings.DecodeString(1003465659));
			this.m_packetQueue.clear();
		}

		public static string ParseDomain(string domain)
		{
			try
			{
				// Only the first address DNS returns is used. An unresolvable name or an empty
				// result is logged and yields null, which callers must handle.
				return Dns.GetHostAddresses(domain)[0].ToString();
			}
			catch (Exception ex)
			{
				TSDebug.err(ResourceStrings.DecodeString(1003465618) + ex.Message);
				TSDebug.err(ex.StackTrace);
			}
			return null;
		}

		private TSUser m_usr;

		public DateTime lastActivtyTime = DateTime.Now;

		private SocketClient m_ses;

		private string m_clientIP;

		private SendBuffer m_packetQueue = new SendBuffer();
	}
}
