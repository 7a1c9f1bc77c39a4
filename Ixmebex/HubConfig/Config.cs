/*
 * Turns saved port descriptions into port configuration objects, and builds the stream and
 * formatter that run a configured port. HubConfigMain keeps a lazily filled static table that maps
 * XML element names to factory functions. LoadPortConfig uses the first name found as a child of
 * the node, while CreatePortConfig uses a configuration's ToString text as the key, builds a fresh
 * instance and copies details into it. PortConfig holds the name, unique id, logging settings and
 * a BaseFormat that owns the stream kind and format flags. NetConfigBase adds address, socket and
 * UDP settings, and NetClient adds a retry switch.
 */
namespace Ixmebex.HubConfig
{
    using Ixmebex.Helpers;
    using Ixmebex.HubComms;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class HubConfigMain {

        public static IErrorReport s_Reporter;

        /// <summary>
        /// Keys are the XML element names that ports are stored under; each factory receives that
        /// element, or null to build a default instance.
        /// </summary>
        private static Dictionary<string, Func<IXmlLoad,PortConfig>> s_dicPortConfigLoaders;

        /// <summary>
        /// Every public entry point calls this first, so custom registrations and lookups always
        /// see the three built-in entries.
        /// </summary>
        private static void InitConfigurations() {

            if (s_dicPortConfigLoaders == null) {
                s_dicPortConfigLoaders = new Dictionary<string,Func<IXmlLoad,PortConfig>>();
                s_dicPortConfigLoaders.Add("Serial", SerialPortConfig.Factory);
                s_dicPortConfigLoaders.Add("NetServer", NetServer.Factory);
                s_dicPortConfigLoaders.Add("NetClient", NetClient.Factory);
            }
        }

        /// <summary>
        /// Dictionary.Add throws if sName is already registered, and that includes the built-in
        /// names.
        /// </summary>
        public static void RegisterCustomConfigurations(String sName,Func<IXmlLoad,PortConfig> func) {
            InitConfigurations();
            s_dicPortConfigLoaders.Add(sName, func);
        }

        public static PortConfig LoadPortConfig(IXmlLoad xl) {

            InitConfigurations();

            PortConfig pcfg = null;
            IXmlLoad xlc;

            // Stops at the first key, in dictionary enumeration order, for which the node has a
            // matching child. A null factory for that key also ends the search, so null is
            // returned, and no match at all returns null too.
            foreach(string s in s_dicPortConfigLoaders.Keys) {
                if (xl.TryGetChild(s,out xlc)) {

                    Func<IXmlLoad,PortConfig> func = s_dicPortConfigLoaders[s];

                    if (func == null)
                        break;

                    pcfg = func.Invoke(xlc);

                    break;
                }
            }

            return pcfg;
        }

        /// <summary>
        /// ipc.ToString() must equal a registered key, as NetClient's "NetClient" does. The factory
        /// is called with null to get a default instance, then UpdateDetails copies ipc's settings
        /// into it, so the result is a separate object. An unknown key gives null.
        /// </summary>
        public static PortConfig CreatePortConfig(IPortConfig ipc) {

            InitConfigurations();

            PortConfig pc=null;

            if (s_dicPortConfigLoaders.ContainsKey(ipc.ToString())) {
                Func<IXmlLoad, PortConfig> func = s_dicPortConfigLoaders[ipc.ToString()];
                if (func!=null) {
                    pc = func.Invoke(null);
                }
            }

            if (pc != null) {
                pc.UpdateDetails(ipc);
            }

            return pc;
        }

        /// <summary>
        /// Only ISerialConfig and INetClient configurations get a stream; any other configuration
        /// yields null.
        /// </summary>
        public static Connection CreateStream(IPortConfig pCfg) {

            Connection conn = null;

            if (pCfg is ISerialConfig) {
                conn = new SerialStream(pCfg as ISerialConfig);
            } else if(pCfg is INetClient) {
                conn = new ClientStream(pCfg as INetClient);
            }

            return conn;
        }

        public static StreamFormatter CreateFormatter(PortConfig pCfg,Connection Conn) {

            StreamFormatter sF = null;

            AsciiFormat af = null;
            BinaryFormat bf = null;

            // NoSyncHeuristic is masked off, so Binary|NoSyncHeuristic selects the binary
            // formatter. ASCII and Binary also need m_BaseFormat to be the matching subclass, or
            // the result stays null.
            switch(pCfg.GetFormat() & ~StreamFormat.NoSyncHeuristic) {
                case StreamFormat.A55A:
                    sF = new A55AStreamFormatter(Conn);
                    break;
                case StreamFormat.ASCII:
                    af = pCfg.m_BaseFormat as AsciiFormat;
                    if (af!=null)
                        sF = new AsciiStreamFormatter(Conn, af);
                    break;
                case StreamFormat.ByteStuffed:
                    sF = new ByteStuffedStreamFormatter(Conn);
                    break;
                case StreamFormat.LsStuffed:
                    sF = new LsStuffedStreamFormatter(Conn);
                    break;
                case StreamFormat.Binary:
                   bf = pCfg.m_BaseFormat as BinaryFormat;
                   if (bf!=null)
                        sF = new BinaryStreamFormatter(Conn,bf);
                    break;
                case StreamFormat.Invalid:
                    break;
            }

            // Alarm thresholds and format flags are not constructor arguments, so they are applied
            // once a formatter exists.
            if (sF != null) {
                sF.m_nAlarmTriggerRecv = pCfg.m_nAlarmTriggerRx;
                sF.m_nAlarmTriggerTx = pCfg.m_nAlarmTriggerTx;
                sF.m_FormatFlags = pCfg.GetFormatFlags();
            }

            return sF;
        }
    }

    public abstract class PortConfig : IPortConfig, ILogging {

        public static LogFlags[] s_LogFlags = {
                               LogFlags.None,
                               LogFlags.LogRawData,
                               LogFlags.LogCooked,
                               LogFlags.LogPeriodic,
                               LogFlags.LogToEvents,
                               LogFlags.LogAppent,
                               LogFlags.LogAsXml,
                               LogFlags.LogReplay,
                               LogFlags.LogReplayContinuous };

        /// <summary>
        /// The next id to hand out. It is shared by all instances and moved past any id loaded from
        /// XML.
        /// </summary>
        static ushort s_Uid = 1;

        public String Name;
        private StreamFormat Format;

        public BaseFormat m_BaseFormat;

        private bool Logging;
        private string LogSuffix;
        private LogFlags m_nLogFlags;
        public bool m_bEnabled;
        protected bool m_bChanged = false;

        public int m_nAlarmTriggerTx;
        public int m_nAlarmTriggerRx;

        protected ushort m_Uid;
        public ushort Uid { get { return m_Uid; } }

        private ushort m_nLogPeriod = 5;
        private String m_sLogPath = "";

        protected ushort m_nMaxColumns = 100;

        public abstract IConnection CreateConnection();

        #region ILogging

        bool ILogging.bLogging { get { return Logging; } set { Logging = value; } }
        String ILogging.sLogPath { get { return m_sLogPath; } set { m_sLogPath = value; } }
        ushort ILogging.nLogPeriod { get { return m_nLogPeriod; } set { m_nLogPeriod = value; } }
        string ILogging.sLogSuffix { get { return LogSuffix; } set { LogSuffix = value; } }

        #endregion

        public bool IsHidden() {
            return Name[0] == '_';
        }

        /// <summary>
        /// Example: with s_Uid at 3 the port gets id 3 and the name "Port 3", and s_Uid becomes 4.
        /// The AsciiFormat default brings LF and CR terminators.
        /// </summary>
        public PortConfig() {
            m_Uid = s_Uid++;

            Name = String.Format("Port {0}", m_Uid);

            Format = StreamFormat.ASCII;

            m_BaseFormat = new AsciiFormat();

            Logging = false;
            LogSuffix = "";
            m_nLogPeriod = 5;
        }

        public void UpdateUid(ushort uId) {
            m_Uid = uId;
        }

        public PortConfig(IXmlLoad xl) {
            // A missing UID takes the next free id, and either way s_Uid ends up past it. Example:
            // with s_Uid at 3, a stored UID 7 raises s_Uid to 8, while a stored UID 2 leaves it at
            // 3.
            m_Uid = xl.Load("UID", s_Uid);
            if (m_Uid >= s_Uid)
                s_Uid = (ushort)(m_Uid + 1);

            // Logging is read from the port element first and then again from a "Logging" child if
            // there is one, so the child's values win; makeLog writes them only into that child.
            CollectLogging(xl);

            IXmlLoad xlc;
            // The "Format" child form carries terminators, filter and subclass values; the plain
            // "Format" value form gives only the kind, with default-instance settings.
            if (xl.TryGetChild("Format", out xlc)) {
                m_BaseFormat = BaseFormat.CreateFormat(xlc);
            } else {
                Format = BaseFormat.ConvertStreamFormat(xl.Load("Format", "ASCII"));
                m_BaseFormat = BaseFormat.CreateFormat(Format);
            }

            if (xl.TryGetChild("Logging",out xlc))
                CollectLogging(xlc);

            Name = xl.Load("Name", String.Format("Port {0}",m_Uid));
            m_bEnabled = xl.Load("Enabled", true);

            m_nAlarmTriggerTx = xl.Load("AlarmTriggerTx", 0);
            m_nAlarmTriggerRx = xl.Load("AlarmTriggerRx", 0);

            // Loaded ports default to 0 columns, unlike the 100 of a newly constructed port.
            m_nMaxColumns = xl.Load("MaxColumns", (ushort)0);
        }

        protected virtual void CollectLogging(IXmlLoad xl) {
            LogSuffix = xl.Load("LogSuffix", "");
            m_nLogPeriod = xl.Load("LogPeriod", (ushort)5);

            String sFlags = xl.Load("LogFlags", "");
            m_nLogFlags = ConvertLogFlags(sFlags);

            // Logging turns on when any of the periodic, raw-data or cooked flags is set.
            // bCheckFlag reads m_nLogFlags, so the flags must be converted before this step.
            Logging = bCheckFlag(LogFlags.LogPeriodic | LogFlags.LogRawData | LogFlags.LogCooked);

        }

        /// <summary>
        /// Parses like BaseFormat.ConvertFormatFlags: comma parts are OR-ed, and a single part is
        /// either a number or a trimmed name from s_LogFlags, with anything else giving None.
        /// </summary>
        public LogFlags ConvertLogFlags(String sFlag) {

            LogFlags lf = LogFlags.None;
            String[] asFlag = sFlag.Split(',');

            if (asFlag.Count() > 1) {
                foreach (String s in asFlag) {
                    lf |= ConvertLogFlags(s);
                }
            } else {
                int nFlag;

                if (Int32.TryParse(sFlag, out nFlag))
                    lf = (LogFlags)nFlag;
                else {
                    foreach (LogFlags flag in s_LogFlags) {
                        if (flag.ToString() == sFlag.Trim())
                            lf = flag;
                    }
                }
            }
            return lf;
        }

        /// <summary>
        /// Replaces the format with a default instance of the named kind; the previous object's
        /// terminators, filter and flags are not carried over.
        /// </summary>
        public void Init(String sFormat) {
 
            Format = BaseFormat.ConvertStreamFormat(sFormat);
            m_BaseFormat = BaseFormat.CreateFormat(Format);
        }

        public virtual void SetConfig(IXmlSave xs) {
            xs.Save("UID", m_Uid.ToString());

            xs.Save("Name", Name);
            m_BaseFormat.SetConfig(xs);

            makeLog(xs);

            xs.Save("Enabled", m_bEnabled);

            // Alarm triggers are written only when positive; on loading, a missing value defaults
            // to 0.
            if (m_nAlarmTriggerTx > 0)
                xs.Save("AlarmTriggerTx", m_nAlarmTriggerTx);
            if (m_nAlarmTriggerRx > 0)
                xs.Save("AlarmTriggerRx", m_nAlarmTriggerRx);

            xs.Save("MaxColumns", m_nMaxColumns);
        }

        protected virtual void makeLog(IXmlSave xs) {

            xs = xs.GetChild("Logging");

            xs.Save("LogSuffix", LogSuffix);
            xs.Save("LogPeriod", m_nLogPeriod);
            xs.Save("LogFlags", m_nLogFlags.ToString());
        }

        #region IPortConfig

        public String GetName() {
            return Name;
        }

        public void SetName(String s) {
            Name = s;
        }

        /// <summary>
        /// True only when every bit of sf is present; for example, a Binary|NoSyncHeuristic port
        /// passes both IsType(Binary) and IsType(NoSyncHeuristic).
        /// </summary>
        public bool IsType(StreamFormat sf) {
            return (GetFormat() & sf) == sf;
        }

        /// <summary>
        /// Format is only a cache, refreshed from m_BaseFormat on each call, so SetFormat and
        /// UpdateDetails need not keep it in step.
        /// </summary>
        public StreamFormat GetFormat() {
            if (m_BaseFormat != null)
                Format = m_BaseFormat.Format;

            return Format;
        }

        public void SetFormat(StreamFormat sf) {
            m_BaseFormat = BaseFormat.CreateFormat(sf);
        }

        public bool GetLogging() {
            return Logging;
        }

        public void SetLogging(bool b) {
            Logging = b;
        }

        public String GetLogPath() {
            return m_sLogPath;
        }

        public void SetLogPath(String s) {
            m_sLogPath = s;
        }

        public String GetLogSuffix() {
            return LogSuffix;
        }

        public void SetLogSuffix(String s) {
            LogSuffix = s;
        }

        public LogFlags GetLogFlags() {
            return m_nLogFlags;
        }

        public void SetLogFlags(LogFlags f) {
            m_nLogFlags = f;
        }

        public ushort GetLogPeriod() {
            return m_nLogPeriod;
        }

        public void SetLogPeriod(ushort f) {
            m_nLogPeriod = f;
        }

        public virtual String getSummary() {
            return ToString();
        }

        #endregion

        /// <summary>
        /// The format object is replaced first because the new one starts with its own defaults.
        /// Flags and terminators from pc are copied only afterwards, so swapping these steps would
        /// lose them. pc must also implement ILogging, or the cast throws InvalidCastException.
        /// </summary>
        public virtual bool UpdateDetails(IPortConfig pc) {
            bool bChanged = false;

            if (GetFormat() != pc.GetFormat()) {
                m_BaseFormat = BaseFormat.CreateFormat(pc.GetFormat());
                bChanged = true;
            }

            bChanged |= m_BaseFormat.SetFormatFlags(pc.GetFormatFlags());
            bChanged |= m_BaseFormat.setTerminators(pc.getIFormat().getTerminators());

            ILogging il = (ILogging)pc;

            if (Name != pc.GetName()) {
                Name = pc.GetName();
                bChanged = true;
            }
            if (Logging != il.bLogging) {
                Logging = il.bLogging;
                bChanged = true;
            }
            if (LogSuffix != il.sLogSuffix) {
                LogSuffix = il.sLogSuffix;
                bChanged = true;
            }
            if (m_nLogPeriod != il.nLogPeriod) {
                m_nLogPeriod = il.nLogPeriod;
                bChanged = true;
            }
            if (m_nLogFlags != pc.GetLogFlags()) {
                m_nLogFlags = pc.GetLogFlags();
                bChanged = true;
            }
            if (m_sLogPath != il.sLogPath) {
                m_sLogPath = il.sLogPath;
                bChanged = true;
            }

            return bChanged;
        }

        /// <summary>
        /// True when any bit of lf is set; with LogPeriodic|LogRawData|LogCooked, a single set bit
        /// is enough.
        /// </summary>
        public bool bCheckFlag(LogFlags lf) {
            return (m_nLogFlags & lf) == 0 ? false : true;
        }

        public void UpdateFlag(LogFlags lf, bool bSet) {

            if (bCheckFlag(lf) != bSet) {
                if (bSet)
                    m_nLogFlags |= lf;
                else
                    m_nLogFlags &= ~lf;
            }
        }

        public ushort nMaxColumns { get { return m_nMaxColumns; }
            set {
                m_nMaxColumns = value;
            }
        }

        /// <summary>
        /// Format flags live in m_BaseFormat, so these accessors act on whichever format object is
        /// current; after SetFormat or Init they start from the new object's defaults.
        /// </summary>
        public FormatFlags GetFormatFlags() {
            return m_BaseFormat.GetFormatFlags();
        }

        public void SetFormatFlags(FormatFlags f) {
            m_BaseFormat.SetFormatFlags(f);
        }
        public bool bCheckFlag(FormatFlags f) {
            return m_BaseFormat.bCheckFlag( f);
        }

        public void UpdateFlag(FormatFlags f, bool bSet) {
            m_BaseFormat.UpdateFlag(f, bSet);
        }

        public IBaseFormat getIFormat() {
            return m_BaseFormat;
        }
    }

    public abstract class NetConfigBase : PortConfig {

        protected System.Net.IPAddress m_IpAddress;
        protected uint m_SocketId;
        protected bool m_Udp;

        /// <summary>
        /// Each setter marks m_bChanged only when the value differs, so assigning the current value
        /// leaves the marker alone.
        /// </summary>
        public System.Net.IPAddress IpAddress {
            get { return m_IpAddress; } 
            set { if (m_IpAddress != value) {m_IpAddress = value;m_bChanged=true;} }
        }
        public uint SocketId {
            get { return m_SocketId; } 
            set { if (m_SocketId != value) {m_SocketId = value;m_bChanged=true;} }
        }
        public bool Udp {
            get { return m_Udp; } 
            set { if (m_Udp != value) {m_Udp = value;m_bChanged=true;} }
        }

        /// <summary>
        /// The base constructor has already assigned m_Uid, so id 3 gives socket 4003. The address
        /// is the first one that DNS returns for this host's name.
        /// </summary>
        public NetConfigBase() {
            IpAddress = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName())[0];
            SocketId = 4000u + m_Uid;
            Udp = false;
        }

        public NetConfigBase(IXmlLoad xl) : base(xl) {

            // The computed socket and the local address are only defaults for missing values, and
            // the DNS lookup runs either way. IPAddress.Parse throws FormatException on text that
            // is not an address.
            SocketId = 4000u + m_Uid;
            SocketId = xl.Load("SocketId", SocketId);

            IpAddress = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName())[0];
            IpAddress = System.Net.IPAddress.Parse(xl.Load("IpAddress", IpAddress.ToString()));

            Udp = xl.Load("Udp", false);
        }
        public override string getSummary() {
            return string.Format("{0}:{1}", IpAddress, SocketId);
        }
        #region INetConfig
        public uint GetSocketId() { return SocketId; }
        public void SetSocketId(uint n) { SocketId = n; }

        public System.Net.IPAddress GetIpAddress() { return IpAddress; }
        public void SetIpAddress(System.Net.IPAddress n) { IpAddress = n; }

        public bool GetUdp() { return Udp; }
        public void SetUdp(bool b) { Udp = b; }

         #endregion
    }

    public class NetClient : NetConfigBase, INetClient {

        // Property defined to control the retry on connection
        protected bool m_bRetry;
        public bool bRetry {
            get { return m_bRetry; }
            set { if (m_bRetry != value) {m_bRetry = value;m_bChanged=true;} }
        }


        /// <summary>
        /// A null node, as HubConfigMain.CreatePortConfig passes, builds a default client;
        /// otherwise the element is loaded.
        /// </summary>
        public static PortConfig Factory(IXmlLoad xl) {
            PortConfig pc = null;
            if (xl == null) {
                pc = new NetClient();
            } else {
                pc = new NetClient(xl);
            }
            return pc;
        }
        /// <summary>
        /// NetConfigBase() runs first, with its DNS lookup; this constructor then replaces the
        /// address with loopback.
        /// </summary>
        public NetClient() {
            SocketId = (UInt32)(4000 + this.m_Uid);
            IpAddress = System.Net.IPAddress.Loopback;
            Udp = false;
            bRetry = false;
        }

        public NetClient(IXmlLoad xl) : base(xl){
            bRetry = xl.Load("Retry", false);
        }

        /// <summary>
        /// Everything goes inside a "NetClient" child, the element name that HubConfigMain
        /// registers for NetClient.Factory, so LoadPortConfig finds it again.
        /// </summary>
        public override void SetConfig(IXmlSave xs) {
            xs = xs.GetChild("NetClient");
            base.SetConfig(xs);
            xs.Save("SocketId", SocketId);
            xs.Save("IpAddress", IpAddress.ToString());
            xs.Save("Udp", Udp);
            xs.Save("Retry", bRetry);
        }

        /// <summary>
        /// CreatePortConfig uses this text as its factory key, so it must match the registered
        /// name.
        /// </summary>
        public override string ToString() {
            return "NetClient";
        }
        #region INetClient
        public bool GetRetry() { return bRetry; }
        public void SetRetry(bool b) { bRetry = b; }

        #endregion
        /// <summary>
        /// The base result is stored in m_bChanged first, and the network setters can only raise it
        /// to true. A source that is not an INetClient fails the cast and the exception is caught,
        /// so in that case only the base details are copied.
        /// </summary>
        public override bool UpdateDetails(IPortConfig pc) {
            m_bChanged = base.UpdateDetails(pc);

            try {
                INetClient nc = (INetClient)pc;
                SocketId = nc.GetSocketId();
                IpAddress = nc.GetIpAddress();

                Udp = nc.GetUdp();
                bRetry = nc.GetRetry();

            }
            catch (Exception ) {
            }
            return m_bChanged;
        }

        public override IConnection CreateConnection() {
            return new ClientStream(this);
        }
   
    }
}
