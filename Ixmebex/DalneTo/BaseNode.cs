/*
 * Holds one node's configuration: its id, UID, address, log offset, sensor list, test record and a
 * list of named string parameters, all written to and read from XML. Each constructor first seeds
 * default parameters through InitParams, so saved Parameter entries loaded afterwards overwrite
 * those defaults instead of duplicating them. Most derived settings are read back out of that
 * parameter list on demand. The CS string is scanned by ParseForParam for TPL, NPL and TAT values.
 * The log period, first-log time, jitter and sub-log period are turned into command strings, and
 * setTat writes its chosen value into a returned "TAT" fragment.
 */
using System.Collections.Generic;
using System;
using Ixmebex.Helpers;
using Ixmebex.CommandsDAS;
using Ixmebex.DecodeData;

namespace Ixmebex.DalneTo
{
    /// <summary>
    /// A single name/value pair, saved as a "Parameter" child holding "Name" and "Value" elements;
    /// BaseNode keeps a list of these.
    /// </summary>
    public class BaseNodeParam
    {
        public const string s_xmlName = "Parameter";
        public string m_sName;
        public string m_sVal;

        public BaseNodeParam(string sName, string sVal)
        {
            m_sName = sName;
            m_sVal = sVal;
        }

        public BaseNodeParam(IXmlLoad xl)
        {
            m_sName = xl.Load("Name", "");
            m_sVal = xl.Load("Value", "");
        }

        public void SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(s_xmlName);
            xs.Save("Name", m_sName);
            xs.Save("Value", m_sVal);
        }
    }

    public class BaseNode : IBaseNode
    {
        public const string s_xmlName = "Node";

        /// <summary>
        /// These are names of entries in m_lsParams. InitParams seeds only CS, MS, Baseline and
        /// LogPeriod; the rest exist only if loaded from XML or added through
        /// setParam(BaseNodeParam), since setParam(string, string) never adds.
        /// </summary>
        public const string s_ParamCS = "CS";
        public const string s_ParamVS = "VS";
        public const string s_ParamMS = "MS";
        public const string s_ParamBaseline = "Baseline";
        public const string s_ParamLogPeriod = "LogPeriod";
        public const string s_ParamJitter = "Jitter";
        public const string s_ParamSubLogPeriod = "SubLogPeriod";
        public const string s_ParamFirstLog = "FirstLog";

        public const string s_ParamConfigured = "Configured";
        public const string s_ParamReleasable = "Releasable";

        private const string alldigits = "0123456789";
 
        protected int m_nId;

        protected string m_sAddress = "0000";
        protected string m_sUID = "";

        protected int m_nOffset;
        protected List<SensorCfg> m_lsSensors;

        protected int m_nTat = 80;

        protected NodeTest m_Test;

        protected List<BaseNodeParam> m_lsParams = new List<BaseNodeParam>();

        protected string m_sFSResponse = "";
        public string FSresponse {
            get {
                return m_sFSResponse;
            }
            set {
                m_sFSResponse = value;
            }
        }
        public int nOffset
        {
            get
            {
                return m_nOffset;
            }
            set
            {
                m_nOffset = value;
            }
        }
        
        /// <summary>
        /// True only when the CS parameter holds a TPL value that parses as an integer of at least
        /// 193; a missing CS, a missing TPL or a non-numeric value all give false.
        /// </summary>
        public bool isTelemetryHighPower
        {
            get
            {
                bool bRet = false;
                string sCs = FindParam(BaseNode.s_ParamCS);
                string sTPL = ParseForParam(sCs, ',', "TPL");
                int nTPL;
                if (!string.IsNullOrEmpty(sTPL))
                {
                    if (int.TryParse(sTPL, out nTPL))
                        bRet = nTPL >= 193;
                }
                return bRet;
            }
        }

        public bool isBaselineHighPower
        {
            get
            {
                bool bRet = false;
                string sCs = FindParam(BaseNode.s_ParamCS);
                string sNPL = ParseForParam(sCs, ',', "NPL");
                int nNPL;
                if (!string.IsNullOrEmpty(sNPL))
                {
                    if (int.TryParse(sNPL, out nNPL))
                        bRet = nNPL >= 196;
                }
                return bRet;
            }
        }

        public SensorCfg[] getSensors()
        {
            if (m_lsSensors == null)
                m_lsSensors = new List<SensorCfg>();
            return m_lsSensors.ToArray();
        }

        public void StoreSensors(SensorCfg[] saCfg)
        {
            if (m_lsSensors != null)
                m_lsSensors.Clear();
            else
                m_lsSensors = new List<SensorCfg>();
            m_lsSensors.AddRange(saCfg);
        }


        public bool CheckSensors(string[] saSensorsFromFS)
        {
            // If no sensors were loaded or stored yet, an empty list is checked.
            SensorChecking sCheckList = new SensorChecking(SensorCfg.SensorsRequiringDeviceSupport(getSensors()), saSensorsFromFS);
            return (sCheckList.DoWeSupportTheRequiredSensors());
        }

        /// <summary>
        /// When the CS parameter carries a parseable TAT, that value wins and is also cached in
        /// m_nTat. Otherwise the last cached, loaded or setTat value is returned, which is 80 if
        /// nothing set it.
        /// </summary>
        public int TAT
        {
            get
            {
                int nTat = m_nTat;
                string sCs = FindParam(BaseNode.s_ParamCS);
                string sTat = ParseForParam(sCs, ',', "TAT");
                int nTat2;
                if (!string.IsNullOrEmpty(sTat))
                {
                    if (int.TryParse(sTat, out nTat2))
                    {
                        nTat = nTat2;
                        m_nTat = nTat2;
                    }
                }
                return nTat;
            }
        }

        /// <summary>
        /// Takes the text after the first occurrence of sSeek up to the next separator, e.g.
        /// ("BLK2,NPL196,TPL193", ',', "NPL") gives "196". The match is a plain substring search,
        /// not a token match, and an absent name gives "".
        /// </summary>
        public static string ParseForParam(string sParams, char sSplit, string sSeek)
        {
            string sRet = "";
            if (sParams.Contains(sSeek))
            {
                string sValuePart = sParams.Substring(sParams.IndexOf(sSeek));
                string[] sValuePassSplit = sValuePart.Split(sSplit);
                sRet = sValuePassSplit[0].Substring(sSeek.Length);
            }
            return sRet;
        }

        /// <summary>
        /// Applies each comma-separated token through AcousticCfg.UpdateCommand with no field
        /// filter. A token replaces the first existing element starting with its name, otherwise it
        /// is placed in front: merging "XY5" into "MV1,TS3" gives "XY5,MV1,TS3". Tokens that do not
        /// match the letters-then-hex pattern leave the command unchanged.
        /// </summary>
        public static string MergeParameters(string sCommand, string sNewVals)
        {
            string sRet = sCommand;
            string[] sNewParams = sNewVals.Split(',');
            foreach (string sNew in sNewParams)
            {
                AcousticCfg.UpdateCommand(ref sRet, sNew);
            }
            return sRet;
        }


        /****** Access Functions ******/
        public int Id { get { return m_nId; } }

        public BaseNode(int nId)
        {
            m_nId = nId;
            InitParams();
            m_Test = new NodeTest();
        }

        /****** Constructors ******/
        public BaseNode(IXmlLoad xl, JobCfg job, ITimeProvider iTime = null)
        {
            InitParams();
            LoadConfig(xl, job, iTime);
        }

        /****** Functions ******/
        public virtual IXmlSave SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(s_xmlName);
            xs.Save("Id", m_nId);
            xs.Save("UID", m_sUID);
            xs.Save("Address", m_sAddress);
            xs.Save("Offset", m_nOffset);
            foreach (BaseNodeParam bnp in m_lsParams)
            {
                bnp.SetConfig(xs);
            }

            if (m_lsSensors != null)
            {
                SensorCfg.SetConfigList(xs, m_lsSensors);
            }

            if (m_Test != null)
            {
                m_Test.SetConfig(xs);
            }
            return xs;
        }

        /// <summary>
        /// Virtual and called from both constructors, so an override can seed extra defaults before
        /// any loading.
        /// </summary>
        protected virtual void InitParams()
        {
            m_lsParams.Add(new BaseNodeParam(s_ParamCS, ""));
            m_lsParams.Add(new BaseNodeParam(s_ParamMS, ""));
            m_lsParams.Add(new BaseNodeParam(s_ParamBaseline, ""));
            m_lsParams.Add(new BaseNodeParam(s_ParamLogPeriod, ""));
        }

        protected virtual void LoadConfig(IXmlLoad xl, JobCfg job, ITimeProvider iTime = null)
        {
            m_nId = xl.Load("Id", 0);
            m_sUID = xl.Load("UID", "");
            m_sAddress = xl.Load("Address", "0000");
            m_nTat = xl.Load("Tat", 80);
            m_nOffset = xl.Load("Offset", 0);

            BaseNodeParam newBnp = null;
            // Loaded parameters go through setParam, so a saved value replaces a seeded default
            // and an unknown name is appended.
            foreach (IXmlLoad load in xl.GetArray(BaseNodeParam.s_xmlName))
            {
                newBnp = newParam(load);
                setParam(newBnp);
            }

            m_lsSensors = new List<SensorCfg>();
            SensorCfg.LoadConfig(xl, m_lsSensors);

            IXmlLoad node;
            if (xl.TryGetChild("NodeDetails", out node))
                m_Test = new NodeTest(node);
            else
                m_Test = new NodeTest();
        }

        protected virtual BaseNodeParam newParam(IXmlLoad xl)
        {
            return new BaseNodeParam(xl);
        }

        /// <summary>
        /// Set the address of the node
        /// </summary>
        /// <param name="sAddr"></param>
        public void setAddress(string sAddr)
        {
            m_sAddress = sAddr;
        }

        /// <summary>
        /// Geth the address of the node
        /// </summary>
        /// <returns></returns>
        public string getAddress()
        {
            return m_sAddress;
        }

        /// <summary>
        /// With a TAT step of 40 and 5 beacons, 40*5+80 = 280 fits within 640, so node 3 gets
        /// 80+(3-1)*40 = 160 and "TAT160," is returned. With a step of 0, or a total above 640, the
        /// value is picked at random from 80 to 360 in steps of 40.
        /// </summary>
        public string setTat(IJobTemplate jobTpl)
        {
            //Get the max baseline and the 
            int nMaxBaseline = jobTpl.Environment.m_MaxBaseLine;
            int nBeacons = jobTpl.Job.NumberOfBeacons;
            CfgLookupCS cLookup = jobTpl.Omni[nMaxBaseline];
            int nTatStep = cLookup.m_nTatStep;
            if (nTatStep == 0 || ((nTatStep * nBeacons) + 80) > 640)
                m_nTat = 80 + ((s_random.Next(8)) * 40);
            else
                m_nTat = 80 + ((m_nId - 1) * nTatStep);

            return string.Format("TAT{0},", m_nTat);
        }

        public int getOffset()
        {
            return m_nOffset;
        }

        /// <summary>
        /// Exact ordinal string comparison; an empty UID only matches an empty argument.
        /// </summary>
        public bool CheckUID(string sUid)
        {
            return (m_sUID == sUid);
        }

        /// <summary>
        /// Clearing the UID also clears the test record, because isSet treats an empty UID as an
        /// unassigned node.
        /// </summary>
        public void setUID(string sUID)
        {
            m_sUID = sUID;
            if (String.IsNullOrEmpty(m_sUID) && (m_Test != null))
                m_Test.Clear();
        }

        public bool isSet()
        {
            return !String.IsNullOrEmpty(m_sUID);
        }

        public string getUID()
        {
            return m_sUID;
        }

        public string getSensorCfg()
        {
            return SensorCfg.getSensorCfg(m_lsSensors);
        }

        public string getSensorWkul()
        {
            return SensorCfg.getSensorWkul(m_lsSensors);
        }

        /// <summary>
        /// The first log time defaults to now when FirstLog is missing or unparseable, and the
        /// period defaults to 180 minutes when missing or not positive. The offset is then added
        /// and whole periods are stepped forward until the time is at least one minute ahead. For
        /// example, a first log 10 hours ago with a 180-minute period and no offset moves on 4
        /// periods to 2 hours from now.
        /// </summary>
        public string getStartTime(out string sPeriod)
        {
            // Calculate the first Log time from current time

            string sStart = "";

            string sLogPeriod = FindParam(s_ParamLogPeriod);
            string sFirstLog = FindParam(s_ParamFirstLog);
            int nLogPeriod = 0;
            DateTime dtFirstLog = DateTime.UtcNow;

            if (!int.TryParse(sLogPeriod, out nLogPeriod) || nLogPeriod <= 0)
                nLogPeriod = 3 * 60;    //  3 hr periods by default
            if (!DateTime.TryParse(sFirstLog, out dtFirstLog))
                dtFirstLog = DateTime.UtcNow;

            TimeSpan tsLogPeriod = new TimeSpan(0, nLogPeriod, 0);
            DateTime dtEarliestFirstLog = DateTime.UtcNow + new TimeSpan(0, 1, 0);

            dtFirstLog = dtFirstLog + new TimeSpan(0, m_nOffset, 0);
            // The log period is always positive here, so this loop advances.
            while (dtFirstLog < dtEarliestFirstLog)
                dtFirstLog += tsLogPeriod;
            sStart = DasHelper.ConvertTimeToString(dtFirstLog);
            sPeriod = DasHelper.ConvertMinutesToString(nLogPeriod);

            return sStart;
        }

        /// <summary>
        /// Jitter and sub-log period must parse as 0 to 240; anything else, including a missing
        /// parameter, becomes 0. The block is -1 unless SensorCfg counts at least one Wkul sensor.
        /// The result is "jitter,subperiod,block".
        /// </summary>
        public string getSlogParams()
        {
            string sJit = FindParam(s_ParamJitter);
            ushort nJit;
            if (!ushort.TryParse(sJit, out nJit) || (nJit > 240))
                nJit = 0;
            sJit = DasHelper.ConvertSecondsToString(nJit);

            string sSLPeriod = FindParam(s_ParamSubLogPeriod);
            ushort nSLPeriod;
            if (!ushort.TryParse(sSLPeriod, out nSLPeriod) || (nSLPeriod > 240))
                nSLPeriod = 0;
            sSLPeriod = DasHelper.ConvertSecondsToString(nSLPeriod);

            int nBlock = -1;
            if (SensorCfg.CountWkulSensors(m_lsSensors)>0)
                nBlock = SensorCfg.getWkulBlock(m_lsSensors);

            string sCmd = string.Format("{0},{1},{2}", sJit, sSLPeriod, nBlock);
            return sCmd;
        }

        /// <summary>
        /// Any integer value counts, including zero or negative ones, which getStartTime later
        /// replaces with its 180-minute default.
        /// </summary>
        public bool isLoggingRequired()
        {
            string sLogPeriod = FindParam(s_ParamLogPeriod);
            int nLogPeriod;
            bool bLoggingRequired = !string.IsNullOrEmpty(sLogPeriod) && int.TryParse(sLogPeriod, out nLogPeriod);
            return bLoggingRequired;
        }

        /// <summary>
        /// Depends on the shared node store: for the "SVP" job type, sensors are always reported as
        /// absent.
        /// </summary>
        public bool hasSensors()
        {
            bool bSensors = (m_lsSensors != null) && (m_lsSensors.Count > 0);
            IBaseNodeStore bns = BaseNodeStore.getNodeStore();
            if (bns.getJobType() == "SVP")
                bSensors = false;

            return bSensors; 
        }

        /// <summary>
        /// Index 0 always holds the address. Indices 1 to 4 are filled by the test record only when
        /// a UID is set, and otherwise stay null.
        /// </summary>
        public string[] getAddressAndTimes()
        {
            string[] spOut = new string[5];
            spOut[0] = m_sAddress;
            if (!String.IsNullOrEmpty(m_sUID))
            {
                m_Test.getTimes(spOut);
            }
            return spOut;
        }

        public INodeTest getTest()
        {
            if (m_Test == null)
                m_Test = new NodeTest();
            return m_Test;
        }

        /// <summary>
        /// Returns the first entry with this exact name, or "" when none exists, which callers
        /// treat the same as an empty value.
        /// </summary>
        public string FindParam(string sName)
        {
            string sVal = "";
            foreach (BaseNodeParam bnp in m_lsParams)
            {
                if (bnp.m_sName == sName)
                {
                    sVal = bnp.m_sVal;
                    break;
                }
            }
            return sVal;
        }

        /// <summary>
        /// Only updates an existing entry; returns false and adds nothing when the name is absent.
        /// </summary>
        public bool setParam(string sName, string sVal)
        {
            bool bFound = false;
            foreach (BaseNodeParam bnp in m_lsParams)
            {
                if (bnp.m_sName == sName)
                {
                    bnp.m_sVal = sVal;
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }

        public void setParam(BaseNodeParam newBnp)
        {
            if (!setParam(newBnp.m_sName, newBnp.m_sVal))
            {
                m_lsParams.Add(newBnp);
            }
        }

        /// <summary>
        /// One generator shared by all nodes, used by setTat for its random fallback.
        /// </summary>
        protected static Random s_random = new Random();
    }
}
