/*
 * Central logger for the network code. The info, warning and err methods each timestamp a message,
 * print it to the console, pass it to OnDebugMessage subscribers, append it to an hourly file when
 * TSConfig.LOG is set, and prepend it to an in-memory buffer capped at 50000 characters. Only info
 * is filtered by TSConfig.DEBUGLEVEL; LogNotice and LogVerbose raise that bar to 2 and 3 before
 * calling it. The getAll methods return the buffers newest first, and the clear methods empty
 * them.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Fenvelin.Network
{
    public class TSDebug
    {
        public TSDebug()
        {
        }

        private static string m_InfoLog = string.Empty;
        private static string m_ErrLog = string.Empty;
        private static string m_WarningLog = string.Empty;

        private static TSHandler.DebugEventHandler m_DebugMessage = null;
        /// <summary>
        /// Synchronized accessors on a static event lock on the TSDebug type, so subscribing from
        /// several threads does not lose handlers.
        /// </summary>
        public static event TSHandler.DebugEventHandler OnDebugMessage
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                m_DebugMessage += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                m_DebugMessage -= value;
            }
        }

        public static void clearInfo()
        {
            m_InfoLog = string.Empty;
        }
        public static void clearErr()
        {
            m_ErrLog = string.Empty;
        }
        public static void clearWarning()
        {
            m_WarningLog = string.Empty;
        }

        private static object m_DBLockObject = new object();

        /// <summary>
        /// Requires DEBUGLEVEL 3 or higher, so at the default 2 these messages are dropped.
        /// </summary>
        internal static void LogVerbose(string msg)
        {
            if (TSConfig.DEBUGLEVEL < (int)DEBUGLV.DEBUGLV3)
                return;

            TSDebug.info("Debug:" + msg);
        }

        /// <summary>
        /// Passes at the default level 2 and shares info's buffer and log file.
        /// </summary>
        internal static void LogNotice(string msg)
        {
            if (TSConfig.DEBUGLEVEL < (int)DEBUGLV.DEBUGLV2)
                return;
            TSDebug.info("Debug:" + msg);
        }

        public static void info(string msg)
        {
            if (TSConfig.DEBUGLEVEL < (int)DEBUGLV.DEBUGLV1)
                return;

            DateTime dt = DateTime.Now.ToLocalTime();
            // Fields are not zero-padded: 7 March at 09:05:02 prints as 3-7 9:5:2 before the
            // message.
            msg = dt.Month + "-" + dt.Day +
                " " + dt.Hour + ":" + dt.Minute + ":" + dt.Second + " " + msg;
            System.Console.WriteLine(msg);

            if (m_DebugMessage != null)
            {
                m_DebugMessage(msg);
            }

            lock (m_InfoLog)
            {
                if (TSConfig.LOG)
                {
                    LogInternal(msg);
                }

                // The newest entry goes first, so cutting to the first 50000 characters drops the
                // oldest text and can split the last kept line.
                msg += "\r\n";
                msg += m_InfoLog;
                m_InfoLog = msg;
                if (m_InfoLog.Length > 50000)
                {
                    m_InfoLog = m_InfoLog.Substring(0, 50000);
                }
            }
        }

        public static void warning(string msg)
        {
            // Unlike info, warnings and errors ignore DEBUGLEVEL and are always printed and
            // stored.
            DateTime dt = DateTime.Now.ToLocalTime();
            msg = dt.Month + "-" + dt.Day +
                " " + dt.Hour + ":" + dt.Minute + ":" + dt.Second + " " + msg;
            System.Console.WriteLine(msg);

            if (m_DebugMessage != null)
            {
                m_DebugMessage(msg);
            }

            lock (m_WarningLog)
            {
                if (TSConfig.LOG)
                {
                    LogInternal(msg);
                }

                msg += "\r\n";
                msg += m_WarningLog;
                m_WarningLog = msg;
                if (m_WarningLog.Length > 50000)
                {
                    m_WarningLog = m_WarningLog.Substring(0, 50000);
                }
            }
        }
        public static void err(string msg)
        {
            DateTime dt = DateTime.Now.ToLocalTime();
            msg = dt.Month + "-" + dt.Day +
                " " + dt.Hour + ":" + dt.Minute + ":" + dt.Second + " " + msg;
            System.Console.WriteLine(msg);

            if (m_DebugMessage != null)
            {
                m_DebugMessage(msg);
            }

            lock (m_ErrLog)
            {
                if (TSConfig.LOG)
                {
                    LogInternal(msg);
                }

                msg += "\r\n";
                msg += m_ErrLog;
                m_ErrLog = msg;
                if (m_ErrLog.Length > 50000)
                {
                    m_ErrLog = m_ErrLog.Substring(0, 50000);
                }
            }
        }

        public static string getAllInfo()
        {
            return m_InfoLog;
        }
        public static string getAllErr()
        {
            return m_ErrLog;
        }
        public static string getAllWarning()
        {
            return m_WarningLog;
        }

        private static void LogInternal(string msg)
        {
            // One lock for all three levels keeps writers from different levels from opening the
            // same hourly file at the same time.
            lock (m_DBLockObject)
            {
                DateTime d = DateTime.Now;
                System.IO.Directory.CreateDirectory(TSConfig.SERVERROOT + "log");
                // The name is GAMENAME, an underscore, then month, day and hour as two digits
                // each. For GAMENAME Game at 09:xx on 7 March this writes Game_030709.txt, so a
                // new file starts every hour.
                String file = TSConfig.SERVERROOT + "log" + "\\" + TSConfig.GAMENAME + "_" +
                    d.Month.ToString("00") + d.Day.ToString("00") + d.Hour.ToString("00") + ".txt";


                StreamWriter sw = null;

                if (System.IO.File.Exists(file) == true)
                {
                    sw = System.IO.File.AppendText(file);
                }
                else
                {
                    sw = System.IO.File.CreateText(file);
                }
                sw.WriteLine(msg);
                sw.Close();
            }
        }

        protected internal void LogDb(string msg)
        {

        }
    }

    /// <summary>
    /// Debug levels compared with TSConfig.DEBUGLEVEL.
    /// </summary>
    public enum DEBUGLV
    {
        DEBUGLV1 = 1,
        DEBUGLV2 = 2,
        DEBUGLV3 = 3
    }
}
