/*
 * Holds process-wide settings as mutable static fields with built-in defaults, and Init overwrites
 * them from an XML file through XmlConfigReader. Each setting is read in its own try block, so a
 * missing or unparsable entry logs a notice and keeps the value the field already had, while the
 * rest still load. Other classes read these fields directly: TSClientHandlerEx takes IP, PORT and
 * KEEPALIVECYCLE, and TSDebug uses DEBUGLEVEL, LOG, SERVERROOT and GAMENAME. Init must therefore
 * run before those readers if file values are wanted. The class also has helpers for loading an
 * assembly by run type, reading the engine version, finding a dispatch server and extracting a
 * tar.gz archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;

namespace Fenvelin.Network
{
    public static class TSConfig
    {
        /// <summary>
        /// 操作成功标识
        /// </summary>
        public const byte RESULT_OK = 0x01;

        /// <summary>
        /// 操作失败标识
        /// </summary>
        public const byte RESULT_FAILED = 0x00;

        /// <summary>
        /// Init reads the XML file only while this equals exactly XMLFILE. With any other value,
        /// Init just logs the current values and returns true.
        /// </summary>
        public static string CONFIGTYPE = "XMLFILE";
        /// <summary>
        /// Chooses the branch in GetAssembly. Only DEBUG, RELEASE and RUNGLOBAL are accepted there,
        /// so a different value read by Init makes GetAssembly throw.
        /// </summary>
        public static string RUNTYPE = "DEBUG";
        /// <summary>
        /// Init sets this to the config file's folder with a trailing backslash. TSDebug builds its
        /// log folder from it, and ACTIONXMLNAME is built on it.
        /// </summary>
        public static string SERVERROOT = @"";
        /// <summary>
        /// Read from MESSAGEPROCESSNAME and used by TSDebug as the prefix of each hourly log file
        /// name.
        /// </summary>
        public static string GAMENAME = "";
        public static string ACTIONXMLNAME = "";
        public static string IP = @"127.0.0.1";
        public static int PORT = 16803;
        /// <summary>
        /// Compared with the DEBUGLV values in TSDebug. At the default 2, notices and info lines
        /// are printed but verbose lines are not.
        /// </summary>
        public static int DEBUGLEVEL = 2;
        public static bool SECURITY = false;
        public static string USERTYPE = "ANY";
        /// <summary>
        /// When true, every info, warning and error line is also appended to a file under
        /// SERVERROOT\log.
        /// </summary>
        public static bool LOG = false;
        public static bool NETWORKLOGDB = true;
        public static string NETWORKLOGDBNAME = "networkdbname";
        public static int GARBAGECOUNT = 0xff;
        public static int MAXCONNECTION = 5000;
        /// <summary>
        /// 30 * 60 = 1800; Init replaces it only when DISCONNECTTIMEOUT parses as an integer.
        /// </summary>
        public static int DISCONNECTTIMEOUT = 30 * 60;
        /// <summary>
        /// Used as the keep-alive timer interval in TSClientHandlerEx.Connect, so 3000 gives one
        /// keep-alive every three seconds.
        /// </summary>
        public static int KEEPALIVECYCLE = 3 * 1000; //Client-->Server单位毫秒
        public static string DBNAME = "dbname";
        public static string DBIP = @"127.0.0.1";
        public static int DBPORT = 16888;
        public static int THREADING = 1;

        //DispatchServer 信息
        public static List<DispatchServer> dispatchServerList = new List<DispatchServer>();

        public static string PORTAL_DOMAIN = @"192.168.1.100";
        public static int PORTAL_PORT = 16801;


        // AES takes a 32-byte key and a 16-byte IV, so the two texts are hashed to those sizes.
        internal static byte[] KeyBytes = System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.Default.GetBytes(
            "<?xml version=\"1.0\" encoding=\"utf-8\" ?><MESSAGEDEFINE>CONFIRMDIALOGRESULT</MESSAGEDEFINE><RESULT>TRUE</RESULT></xml>"));
        /// <summary>
        /// Both hashes are computed once by the static field initializers. MD5 output is always 16
        /// bytes and SHA-256 output always 32.
        /// </summary>
        internal static byte[] SaltBytes = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.Default.GetBytes(
            "<?xml version=\"1.0\" encoding=\"utf-8\" ?><MESSAGEDEFINE>CONFIRMDIALOGRESULT</MESSAGEDEFINE><RESULT>FALSE</RESULT></xml>"));
        internal static string EncryptionKeyName = "GAMESERVER";
        internal static string EncryptionSaltName = "Version.china.xml";


        /// <summary>
        /// 初始化配置文件
        /// </summary>
        public static bool Init(string xmlFullPath)
        {
            #region setMetaData
            if (CONFIGTYPE == "XMLFILE")
            {
                // A missing file is the only case where Init returns false; all fields then keep
                // their defaults.
                if (File.Exists(xmlFullPath) == false)
                {
                    TSDebug.LogNotice("Sorry "+xmlFullPath+" meta file not found!");
                    return false;
                }
                //get attribute Runtype = debug or release
                try
                {
                    // Only a thrown exception keeps the default DEBUG. Any value the reader
                    // returns replaces it.
                    RUNTYPE = XmlConfigReader.ReadSetting(xmlFullPath,
                        "//TUNNELSVR/ENV/[@Runtype]");
                }
                catch (Exception e)
                {
                    TSDebug.LogNotice("Get RUNTYPE config failed...use default");
                }
                //get root path
                try
                {
                    // Keeps everything up to and including the last backslash, so
                    // C:\svr\config.xml gives C:\svr\. With no backslash, LastIndexOf returns -1,
                    // the length becomes 0 and SERVERROOT becomes empty.
                    SERVERROOT = xmlFullPath.Substring(0,
                        xmlFullPath.LastIndexOf(@"\") + 1);
                }
                catch (Exception e)
                {
                    TSDebug.LogNotice("Get SERVERROOT config failed...use default");
                }
                //get Message processName
                try
                {
                    GAMENAME = XmlConfigReader.ReadSetting(xmlFullPath,
                        "TUNNELSVR/ENV/MESSAGEACTIONDEFINE/MESSAGEPROCESSNAME");
                }
                catch (Exception e)
                {
                    TSDebug.LogNotice("Get MESSAGEPROCESSNAME config failed...use default");
                }
                //get actionXml file
                try
                {
                    // Depends on SERVERROOT being set by the step above, so that step must stay
                    // first. The name read from FILENAME is appended under
                    // ResFiles\XML\MESSAGEDEFINE.
                    ACTIONXMLNAME = SERVERROOT +
                        "\\ResFiles\\XML\\MESSAGEDEFINE\\" +
                        XmlConfigReader.ReadSetting(xmlFullPath,
                        "TUNNELSVR/ENV/MESSAGEACTIONDEFINE/FILENAME");
                }
                catch (Exception e)
                {
                    TSDebug.LogNotice("Get ACTIONXMLNAME config failed...use default");
                }
                //protal config
                try
                {
                    // PORTAL_DOMAIN is assigned before the port is parsed, so a bad PORT value
                    // leaves the new domain paired with the default port 16801.
                    PORTAL_DOMAIN = XmlConfigReader.ReadSetting(
                        xmlFullPath,
                        "../PARAMETERINFO/PORTALINFO/INFO/[@IPADDR]");
                    PORTAL_PORT = int.Parse(XmlConfigReader.ReadSetting(
                        xmlFullPath,
                        "../PARAMETERINFO/PORTALINFO/INFO/[@PORT]"));
                }
                catch (Exception e)
                {
                    TSDebug.LogNotice("Get PORTAL config failed...use default");
                }
                //get User service IP PORT
                try
                {
                    // Same pairing as above: IP can change even when PORT fails to parse and stays
                    // 16803. These are the values the parameterless TSClientHandlerEx constructors
                    // connect to.
                    IP = XmlConfigReader.ReadSetting(xmlFullPath,
                        "//TUNNELSVR/INFO/[@USERSERVICEIP]");
                    PORT =int.Parse( XmlConfigReader.ReadSetting(xmlFullPath,
                        "//TUNNELSVR/INFO/[@USERSERVICEPORT]"));
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get IP,PORT config failed...use default");
                }
                //get DataBase Instance IP PORT
                try
                {
                    // Same order again: a failed DBPORT parse keeps 16888 but not the old DBIP.
                    DBIP = XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@DBIP]");
                    DBPORT = int.Parse(XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@DBPORT]"));
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get DBIP,DBPORT config failed...use default");
                }
                //get Debug Level
                try
                {
                    // int.Parse throws on a missing or non-numeric value, which lands in the catch
                    // and keeps the default 2.
                    DEBUGLEVEL =int.Parse(XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@DEBUGLEVEL]"));
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get DEBUGLEVEL config failed...use default");
                }
                //get Security
                try
                {
                    // Any value other than exactly F turns security on. Only a thrown exception
                    // keeps the default false.
                    SECURITY = XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@SECURITY]")!="F";
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get SECURITY config failed...use default");
                }
                //get USERTYPE
                try
                {
                    USERTYPE = XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@USERTYPE]");
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get USERTYPE config failed...use default");
                }
                //get LOG
                try
                {
                    // The reverse of SECURITY: logging turns on only for exactly T, so t or True
                    // leave it off.
                    LOG = XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@LOG]") == "T";
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get LOG config failed...use default");
                }
                //get DBName
                try
                {
                    DBNAME = XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@DBNAME]");
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get DBNAME config failed...use default");
                }
                //get MAXCONNECTION
                try
                {
                    // Parsed like the other integers with no range check, so zero or negative
                    // values are stored as read.
                    MAXCONNECTION = int.Parse(XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@MAXCONNECTION]"));
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get MAXCONNECTION config failed...use default");
                }
                //get DISCONNECTTIMEOUT
                try
                {
                    DISCONNECTTIMEOUT = int.Parse(XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@DISCONNECTTIMEOUT]"));
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get DISCONNECTTIMEOUT config failed...use default");
                }
                //get THREADING
                try
                {
                    THREADING =int.Parse(XmlConfigReader.ReadSetting(xmlFullPath,
                        "INFO/[@THREADING]"));
                }
                catch (Exception err)
                {
                    TSDebug.LogNotice("Get THREADING config failed...use default");
                }

            }

            // These lines go through LogNotice, so they print only if DEBUGLEVEL, possibly just
            // read from the file, is 2 or more. They print whether or not the XML branch ran.
            TSDebug.LogNotice("CONFIGTYPE:" + CONFIGTYPE);
            TSDebug.LogNotice("RUNTYPE:" + RUNTYPE);
            TSDebug.LogNotice("SERVERROOT:" + SERVERROOT);
            TSDebug.LogNotice("USERTYPE:" + GAMENAME);
            TSDebug.LogNotice("DBNAME:" + DBNAME);
            TSDebug.LogNotice("ACTIONXMLNAME:" + ACTIONXMLNAME);
            TSDebug.LogNotice("PORTAL_DOMAIN:" + PORTAL_DOMAIN);
            TSDebug.LogNotice("PORTAL_PORT:" + PORTAL_PORT);
            TSDebug.LogNotice("USERSERVICEIP:" + IP);
            TSDebug.LogNotice("USERSERVICEPORT:" + PORT);
            TSDebug.LogNotice("DBIP:" + DBIP);
            TSDebug.LogNotice("DBPORT:" + DBPORT);
            TSDebug.LogNotice("DEBUGLEVEL:" + DEBUGLEVEL);
            TSDebug.LogNotice("SECURITY:" + SECURITY);
            TSDebug.LogNotice("USERTYPE:" + USERTYPE);
            TSDebug.LogNotice("LOG:" + LOG);
            TSDebug.LogNotice("MAXCONNECTION:" + MAXCONNECTION);
            TSDebug.LogNotice("DISCONNECTTIMEOUT:" + DISCONNECTTIMEOUT);
            TSDebug.LogNotice("THREADING:" + THREADING);
            #endregion
            return true;
        }

        public static Assembly GetAssembly()
        {
            // All three accepted run types load the same assembly by name. The match is
            // case-sensitive, so debug in lower case throws.
            switch (RUNTYPE)
            {
                case "DEBUG":
                    return Assembly.Load("TunnelServerDLL");
                case "RELEASE":
                    return Assembly.Load("TunnelServerDLL");
                case "RUNGLOBAL":
                    return Assembly.Load("TunnelServerDLL");
                default:
                    throw (new Exception("not find Assembly!"));
            }
        }

        public static bool IsConfigOK()
        {
            // Returns true unconditionally, so every TSClientHandlerEx constructor that checks it
            // takes its config branch.
            return true;
        }

        /// <summary>
        /// 得到引擎版本
        /// </summary>
        /// <returns></returns>
        public static string GetEngineVersion()
        {
            try
            {
                // Formats all four version parts, for example 1.2.0.0. On any exception it logs
                // the error and stack trace and returns 0.0.1.0.
                Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return String.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
            }
            catch (System.Exception err)
            {
                TSDebug.err("GetEngineVersion is error :" + err.Message);
                TSDebug.err("GetEngineVersion stack trace :" + err.StackTrace);
                return "0.0.1.0";
            }
        }

        public static DispatchServer GetDispatchServerInfo(string gameName, string coreName)
        {
            DispatchServer dServer = null;
            // A null list returns null, and when no entry matches dServer also stays null.
            if (dispatchServerList == null)
            {
                return dServer;
            }
            // The lambda assigns on every match, so when several entries share both names, the one
            // visited last is returned.
            TSTools.ForEach<DispatchServer>(dispatchServerList, (d) =>
            {
                if (d.GameName == gameName && d.CoreName == coreName)
                {
                    dServer = d;
                }
            });
            return dServer;
        }

        public static void ExtractTGZ(String gzArchiveName, String destFolder)
        {
            // Streams are layered as file, then gzip, then tar, and closed in reverse order after
            // extraction into destFolder.
            Stream inStream = File.OpenRead(gzArchiveName);
            Stream gzipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(inStream);

            ICSharpCode.SharpZipLib.Tar.TarArchive tarArchive = ICSharpCode.SharpZipLib.Tar.TarArchive.CreateInputTarArchive(gzipStream);
            tarArchive.ExtractContents(destFolder);
            tarArchive.Close();

            gzipStream.Close();
            inStream.Close();
        }


    }

}
