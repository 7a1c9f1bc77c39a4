using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Ixmebex.HubHelper;
using System.Xml;
using HubComms;

namespace HubConfig
{

    //=====================================================================================================
    //
    // This is the Base Port instance - consumed by SerialPortConfig, NetServer and NetClient
    //
    // It currently supports Logging (stream to path, possibly using a suffix, and for specific telegrams)
    // and streaming format (Ascii, Binary, etc)
    //
    //=====================================================================================================
    public abstract class PortConfig : XmlHelper, IPortConfig, ILogging
    {
        /// <summary>
        /// The Name is matched by IsHidden on its first character, so an empty name throws there.
        /// </summary>
        public string Name;
        private StreamFormat Format;    //  Represents active stream format - but this is now computed function of m_FormatFlags

        public BaseFormat m_BaseFormat;     //  Multiple interfaces (including the Format Exposed through the Config Grid, so that can be set externally)

        // Logging parameters are used to initialise the creation of a Logger
        // These are now held here because the Hub Config dialog can alter them.
        private bool Logging;                           //  Do you log to a file?
        private string LogSuffix;                       //  Is there a global LogFilename SUFFIX? - note: this is applied to all LogFilenames
        private LogFlags m_nLogFlags;                   //  Controls whether logging / data display includes Telegram Start/End and whether repeated Status+Wake telegrams are Reduced

        ushort m_nLogPeriod = 5;                        //  When we generate a dedicated log file for each interval, all datestamped, how regularly?
        string m_sLogPath = "";                         //  Where do we log?

        public bool m_bEnabled;                         //  Disabled ports are not started or stopped. It is assumed they're already stopped!

        protected ushort m_nMaxColumns = 100;

        protected bool m_bChanged = false;              //  Used to detect user changes during UpdateDetails - so the caller knows whether to restart Port 

        public int m_nAlarmTriggerTx;                   //  After what count of Transmitted bytes do we raise an alarm on Stream Task
        public int m_nAlarmTriggerRx;                   //  After what count of Received bytes do we raise an alarm on Stream Task

        protected ushort m_Uid;                         //  Really shouldn't do this - needs some thought!

        public abstract IConnection CreateConnection();

        #region   ILogging Interface

        bool ILogging.bLogging
        {
            get { return Logging; }
            set { Logging = value; }
        }
        string ILogging.sLogPath
        {
            get { return m_sLogPath; }
            set { m_sLogPath = value; }
        }
        ushort ILogging.nLogPeriod
        {
            get { return m_nLogPeriod; }
            set { m_nLogPeriod = value; }
        }
        string ILogging.sLogSuffix
        {
            get { return LogSuffix; }
            set { LogSuffix = value; }
        }

        #endregion

        public ushort Uid { get { return m_Uid; } }

        public PortConfig()
        {
            // Post-increment hands out 1, 2, 3 in order; the static counter is shared by every
            // port type.
            m_Uid = s_Uid++;
            Name = String.Format("Port {0}", m_Uid);
            Format = StreamFormat.Ascii;            //  Deprecated interface
            m_BaseFormat = new AsciiFormat();
            Logging = false;
            LogSuffix = "";
            m_nLogPeriod = 5;                       //5 minutes
        }

        public void UpdateUid(ushort uId)           //  This is only called on destruction, in Config, while shuffling up the Port List. Now moved to XmlHelper, so that LogFiles remain linked to Port identities
        {
            m_Uid = uId;
        }


        private static ushort s_Uid = 1;            //  This is a static base for the internal UID

        public PortConfig(XmlElement el)
        {
            // Files without a UID fall back to the next counter value, which keeps new and loaded
            // ports distinct.
            m_Uid = GetXmlVal(el, "UID", s_Uid);    //  This rips the Uid from the XML - NOTE: This means XML files can't be compared anymore. On the one hand, this is good because it protects UIDs
            if (m_Uid >= s_Uid)
            {
                // Keeps later ports above the highest loaded id; for example loading UID 7 makes
                // the next new port 8. At 65535 the ushort wraps to 0.
                s_Uid = (ushort)(m_Uid + 1);        //  Thereafter increment from that, so that there are no UID clashes. 
            }                                       //  NOTE: This doesn't account for multiple instances of Config...

            // Called on the port element first so flat older files still load, then again for any
            // nested Logging element, whose values replace the first.
            CollectLogging(el);     //  May be first level element

            foreach (XmlNode xNode in el.ChildNodes)    //  We now have Format and Logging elements nested
            {
                switch (xNode.Name)
                {
                    case "Format":
                        m_BaseFormat = BaseFormat.CreateFormat(xNode);
                        break;
                    case "Logging":
                        CollectLogging(xNode as XmlElement);    //  May also be second level element
                        break;
                    default:
                        break;
                }
            }

            Name = GetXmlString(el, "Name", String.Format("Port {0}", m_Uid));
            // Format is checked after the child loop because a nested Format element takes
            // precedence over the older attribute form.
            if (m_BaseFormat == null)                           //  Older schemes used Format
            {
                Format = BaseFormat.ConvertStreamFormat(GetXmlString(el, "Format", "ASCII"));
                m_BaseFormat = BaseFormat.CreateFormat(Format);
            }

            m_bEnabled = GetXmlVal(el, "Enabled", true);
            m_nAlarmTriggerTx = GetXmlVal(el, "AlarmTriggerTx", 0);
            m_nAlarmTriggerRx = GetXmlVal(el, "AlarmTriggerRx", 0);
            // Defaults to 0 when absent, unlike the constructor default of 100.
            m_nMaxColumns = GetXmlVal(el, "MaxColumns", (UInt16)0);
        }

        protected virtual void CollectLogging(XmlElement el)
        {
            LogSuffix = GetXmlString(el, "LogSuffix", "");
            m_nLogPeriod = GetXmlVal(el, "LogPeriod", (ushort)5);

            string s = GetXmlString(el, "LogFlags", "");
            m_nLogFlags = ConvertLogFlags(s);

            // Logging is derived from the flags, so any value stored directly is overwritten on
            // load.
            Logging = (bCheckFlag(LogFlags.LogReduceRx | LogFlags.LogTx | LogFlags.LogRx));      //  Retro-fitting use of these flags
        }

        /// <summary>
        /// Same parsing rules as the format-flag version: comma list, integer, or case-sensitive
        /// name, with None for no match.
        /// </summary>
        public LogFlags ConvertLogFlags(string sFlag)
        {
            LogFlags lf = LogFlags.None;

            string[] ss = sFlag.Split(',');
            if (ss.Count() > 1)
            {
                foreach (string sf in ss)
                {
                    lf |= (ConvertLogFlags(sf));     //  Recursively resolve each flag, and or it together
                }
            }
            else
            {
                int n;
                if (int.TryParse(sFlag, out n) == true)
                {
                    lf = (LogFlags)n;
                }
                else
                {
                    foreach (LogFlags f in s_LogFlags)
                    {
                        if (f.ToString() == sFlag.Trim())
                        {
                            lf = f;
                        }
                    }
                }
            }
            return lf;
        }

        //  The interface set used during resolving the assigned Format. Allocates the Format interface that is actually to be used.
        public void Init(string sFormat)
        {
            Format = BaseFormat.ConvertStreamFormat(sFormat);
            m_BaseFormat = BaseFormat.CreateFormat(Format);
        }

        public override void SetConfig(XmlDocument doc, XmlElement el)
        {
            // The UID is written first so loggers can be tied to a port even after it is renamed.
            SetXmlString(doc, el, "UID", m_Uid.ToString()); //  Ensures we save this back to the XML - needs for decendent Loggers, so these can be identified independently of the (changeable) Port Name
            SetXmlString(doc, el, "Name", Name);
            // Each format appends its own Format child element under the port.
            m_BaseFormat.SetConfig(doc, el);

            makeLog(doc, el);

            SetXmlString(doc, el, "Enabled", m_bEnabled.ToString());
            // Zero triggers are omitted; loading treats a missing value as zero, so the round trip
            // is preserved.
            if (m_nAlarmTriggerTx > 0)
            {
                SetXmlString(doc, el, "AlarmTriggerTx", m_nAlarmTriggerTx.ToString());
            }
            if (m_nAlarmTriggerRx > 0)
            {
                SetXmlString(doc, el, "AlarmTriggerRx", m_nAlarmTriggerRx.ToString());
            }
            SetXmlString(doc, el, "MaxColumns", m_nMaxColumns.ToString());
        }

        protected virtual void makeLog(XmlDocument doc, XmlElement cEl)
        {
            XmlElement lEl = doc.CreateElement("Logging");
            cEl.AppendChild(lEl);
            SetXmlString(doc, lEl, "LogSuffix", LogSuffix);
            SetXmlString(doc, lEl, "LogPeriod", m_nLogPeriod.ToString());
            SetXmlString(doc, lEl, "LogFlags", m_nLogFlags.ToString());
        }

        #region   IPortConfig Interface

        public string GetName() { return Name; }
        public void SetName(string s) { Name = s; }


        /// <summary>
        /// True only when every bit of sf is set; IsType(None) is therefore always true.
        /// </summary>
        public bool IsType(StreamFormat sf) { return ((GetFormat() & sf) != sf ? false : true); }   // Note: this is an and-ing decode and test - the concatenation of the literal internal formats, where they can have any bit position, enables unique combinations to be computed

        public StreamFormat GetFormat()
        {
            if (m_BaseFormat != null)
            {
                // The cached Format tracks the format object, which is why it only matters when
                // m_BaseFormat is null.
                Format = m_BaseFormat.Format;
            }
            return Format;
        }

        /// <summary>
        /// Replacing the format object drops existing terminators, flags and filter.
        /// </summary>
        public void SetFormat(StreamFormat sf) { m_BaseFormat = BaseFormat.CreateFormat(sf); }

        public bool GetLogging() { return Logging; }
        public void SetLogging(bool b) { Logging = b; }

        public string GetLogPath() { return m_sLogPath; }
        public void SetLogPath(string s) { m_sLogPath = s; }

        public string GetLogSuffix() { return LogSuffix; }
        public void SetLogSuffix(string s) { LogSuffix = s; }

        public LogFlags GetLogFlags() { return m_nLogFlags; }
        public void SetLogFlags(LogFlags f) { m_nLogFlags = f; }


        public UInt16 GetLogPeriod() { return m_nLogPeriod; }
        public void SetLogPeriod(UInt16 f) { m_nLogPeriod = f; }


        public virtual string getSummary()
        {
            return this.ToString();
        }

        /// <summary>
        /// Returns true when anything changed, so the caller can restart the port.
        /// </summary>
        public virtual bool UpdateDetails(IPortConfig pc)
        {
            bool bDifferent = false;

            if (GetFormat() != pc.GetFormat())
            {
                // Recreated from the type alone, so terminators, flags and filter are reset and
                // then overwritten from pc below.
                m_BaseFormat = BaseFormat.CreateFormat(pc.GetFormat());
                bDifferent = true;
            }
            bDifferent |= m_BaseFormat.SetFormatFlags(pc.GetFormatFlags());
            // pc.getIFormat() must be non-null, or this throws before the name and logging are
            // compared.
            bDifferent |= m_BaseFormat.setTerminators(pc.getIFormat().getTerminators());

            if (Name != pc.GetName())
            {
                Name = pc.GetName();
                bDifferent = true;
            }

            if (Logging != ((ILogging)pc).bLogging)
            {
                Logging = ((ILogging)pc).bLogging;
                bDifferent = true;
            }
            if (LogSuffix != ((ILogging)pc).sLogSuffix)
            {
                LogSuffix = ((ILogging)pc).sLogSuffix;
                bDifferent = true;
            }
            if (m_nLogPeriod != ((ILogging)pc).nLogPeriod)
            {
                m_nLogPeriod = ((ILogging)pc).nLogPeriod;
                bDifferent = true;
            }

            if (m_nLogFlags != pc.GetLogFlags())
            {
                m_nLogFlags = pc.GetLogFlags();
                bDifferent = true;
            }
            if (m_sLogPath != ((ILogging)pc).sLogPath)
            {
                m_sLogPath = ((ILogging)pc).sLogPath;
                bDifferent = true;
            }
            return bDifferent;
        }

        public bool bCheckFlag(LogFlags lf)
        {
            return ((m_nLogFlags & lf) == 0 ? false : true);
        }
        public void UpdateFlag(LogFlags lf, bool bSet)
        {
            if (bCheckFlag(lf) != bSet)
            {
                if (bSet == true)
                {
                    m_nLogFlags |= lf;
                }
                else
                {
                    m_nLogFlags &= ~lf;
                }
            }
        }

        public ushort nMaxColumns { get { return m_nMaxColumns; } set { m_nMaxColumns = value; } }

        public FormatFlags GetFormatFlags() { return m_BaseFormat.GetFormatFlags(); }
        public void SetFormatFlags(FormatFlags f) { m_BaseFormat.SetFormatFlags(f); }
        public bool bCheckFlag(FormatFlags f) { return m_BaseFormat.bCheckFlag(f); }
        public void UpdateFlag(FormatFlags f, bool bSet) { m_BaseFormat.UpdateFlag(f, bSet); }

        #endregion

        public IBaseFormat getIFormat()
        {
            return m_BaseFormat as IBaseFormat;
        }

        /// <summary>
        /// Both single and combined values appear so names of combined flags also parse.
        /// </summary>
        public static LogFlags[] s_LogFlags =
        {
            LogFlags.DetailHideTx,
            LogFlags.DetailHideRx,
            LogFlags.LogReduceTx,
            LogFlags.LogReduceRx,
            LogFlags.None,
            LogFlags.LogTx,
            LogFlags.LogRx,
            LogFlags.LogReduce,
            LogFlags.DetailHide,
        };

        public bool IsHidden()
        {
            return (Name[0] == '_');
        }

    }
}
