/*
 * Wraps one TSClient connection to a server address taken either from TSConfig or from constructor
 * arguments, and drives it with two System.Timers timers. Connect starts the client, blocks until
 * it reports connected, then starts a 200 ms timer that drains received messages into the
 * MessageHandler and a keep-alive timer on the TSConfig.KEEPALIVECYCLE interval. Disconnect stops
 * both timers and the client and drops the references. The drain timer calls Disconnect itself
 * when it finds the client disconnected. Timer callbacks run on thread-pool threads, so they share
 * m_TSClient with whichever thread calls Connect or Disconnect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Timers;
using System.Runtime.CompilerServices;

namespace Fenvelin.Network
{
    public class TSClientHandlerEx
    {

        /// <summary>
        /// Passed to every TSClient that Connect creates; it stays null unless the constructor
        /// taking an ISocketEvent is used.
        /// </summary>
        private ISocketEvent m_ISocketEvent = null;
        //服务器端口
        private int m_ServerPort=0;

        //定时器
        public System.Timers.Timer m_Timer = null;
        //定时器
        private System.Timers.Timer m_KeepAliveTimer = null;
        //客户端
        private TSClient m_TSClient;
        //网络处理接口
        private MessageHandler m_MessageNetWork;


        //服务器网络接收处理
        private event TSHandler.SocketEventHandlerConnected m_SocketEventHandlerConnected = null;
        private event TSHandler.SocketEventHandlerDisconnected m_SocketEventHandlerDisconnected = null;

        /// <summary>
        /// Runs the dictionary constructor first, so the address and handler come from TSConfig,
        /// then stores the socket event sink.
        /// </summary>
        public TSClientHandlerEx(Dictionary<string, ushort> d, ISocketEvent ise)
            : this(d)
        {
            m_ISocketEvent = ise;
        }

        private string m_ServerIP = string.Empty;
        public TSClientHandlerEx(Dictionary<string, ushort> d)
        {
            if (TSConfig.IsConfigOK())
            {
                m_MessageNetWork = MessageHandler.Create(d);

                m_ServerIP = TSConfig.IP;
                m_ServerPort = TSConfig.PORT;
            }
        }

        public TSClientHandlerEx(TSHandler.SocketEventHandlerConnected con, TSHandler.SocketEventHandlerDisconnected dis)
            : this()
        {
            m_SocketEventHandlerConnected += con;
            m_SocketEventHandlerDisconnected += dis;
        }

        public TSClientHandlerEx()
        {
            if (TSConfig.IsConfigOK())
            {
                m_MessageNetWork = MessageHandler.Create();

                m_ServerIP = TSConfig.IP;
                m_ServerPort = TSConfig.PORT;
            }
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one skips TSConfig and uses the address and
        /// port exactly as given.
        /// </summary>
        public TSClientHandlerEx(string ip, int port)
        {
            m_MessageNetWork = MessageHandler.Create();

            m_ServerIP = ip;
            m_ServerPort = port;
        }

        public TSClientHandlerEx(string ip, int port, Dictionary<string, ushort> d)
        {
            m_MessageNetWork = MessageHandler.Create(d);

            m_ServerIP = ip;
            m_ServerPort = port;
        }

        public bool IsConnected()
        {
            if (m_TSClient != null)
            {
                return m_TSClient.isConnected();
            }
            else
            {
                return false;
            }
        }

        public bool Connect()
        {
            // A live client makes Connect return false without touching it; a dead or absent one
            // is replaced by a fresh TSClient.
            if (IsConnected()==false)
            {
                this.m_TSClient = null;
                this.m_TSClient = new TSClient(this.m_ServerIP, this.m_ServerPort, m_ISocketEvent);
                this.m_TSClient.Start();

                // Polls every 10 ms. The test timecount++ > 1000 first holds when timecount is
                // 1001, so about 1002 sleeps, roughly 10 seconds, pass before giving up. On
                // timeout the started client stays in m_TSClient and no timers are created.
                int timecount = 0;

                while (IsConnected() == false)
                {
                    System.Threading.Thread.Sleep(10);
                    if (timecount++ > 1000)
                    {
                        TSDebug.err("connect timeout...");
                        return false;
                    }
                }

                // Timers are built only once the connection is confirmed, and they are enabled
                // last, after the success notice.
                this.m_Timer = new System.Timers.Timer();
                this.m_Timer.Interval = 200.0;
                this.m_Timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);

                this.m_KeepAliveTimer = new System.Timers.Timer();
                this.m_KeepAliveTimer.Interval = TSConfig.KEEPALIVECYCLE;
                this.m_KeepAliveTimer.Elapsed += new ElapsedEventHandler(OnTimeSendKeepAliveEvent);

                TSDebug.LogNotice("connect sucessed");

                this.m_Timer.Enabled = true;
                this.m_KeepAliveTimer.Enabled = true;
            }
            else
            {
                TSDebug.LogNotice("connecting...");
                return false;
            }
            return true;
        }

        public void Disconnect()
        {
            // Timers are disabled before the client is stopped, and each field is nulled so that a
            // later Connect builds fresh ones. A second call finds every field null and does
            // nothing.
            if (this.m_Timer != null)
            {
                this.m_Timer.Enabled = false;
                this.m_Timer = null;
            }
            if (this.m_KeepAliveTimer != null)
            {
                this.m_KeepAliveTimer.Enabled = false;
                this.m_KeepAliveTimer = null;
            }

            if (this.m_TSClient != null)
            {
                this.m_TSClient.Stop();
                this.m_TSClient = null;
            }
        }

        /// <summary>
        /// Returns the current client. If none has been created, or Disconnect has cleared it, it
        /// logs an error and returns null.
        /// </summary>
        public TSClient GetSession()
        {
            if (this.m_TSClient != null)
            {
                return this.m_TSClient;
            }

            TSDebug.err("tsclient is null");
            return null;
        }

        private void OnTimedEvent(object source, EventArgs e)
        {
            if (IsConnected())
            {
                // Drains the whole receive queue in one tick. GetMessage is called until it
                // returns null, and each message is logged with its action code and passed to the
                // handler together with the client it came from.
                TSMessage message = this.m_TSClient.GetMessage();
                while (message != null)
                {
                    TSDebug.LogNotice("Recive: 消息码(" + m_MessageNetWork.GetMessageClassName(message.GetAction()) + "," + message.GetAction() + ")");
                    m_MessageNetWork.ProcessMessage(message, this.m_TSClient);
                    message = this.m_TSClient.GetMessage();
                }
            }
            else
            {
                // A lost connection found on a tick tears everything down, including this timer,
                // so the caller must call Connect again to resume.
                TSDebug.LogNotice("tsclient process failed,disconnect...");
                Disconnect();
            }
        }

        private void OnTimeSendKeepAliveEvent(object source, EventArgs e)
        {
            // Sends one keep-alive per TSConfig.KEEPALIVECYCLE interval, which is 3000 ms by
            // default.
            this.m_TSClient.KeepAlive();
        }

    }

}
