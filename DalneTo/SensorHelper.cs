/*
 * Keeps per-sensor logging settings, moves them to and from XML, and turns them into
 * comma-separated configuration strings plus storage and charge estimates; recovered measurement
 * records are modelled as a base record plus one class per measurement type. Every static
 * SensorCfg helper takes an optional list and falls back to the shared s_lsSensors when it is
 * null, so callers either pass their own working list or act on that shared one. LoadConfig and
 * InitDefaultSensors both append, so calling either on a filled list adds duplicates. Each
 * RecoveredData subclass pairs a static CsvColumns header with an instance CsvData row whose
 * fields line up with it.
 */
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using Ixmebex.HubHelper;
using System.Text;
using System;
using CommsLib6G;

namespace DalneTo
{
    /// <summary>
    /// One configured sensor or logging entry; its public fields are read and changed directly by
    /// the static list helpers and by callers, and XmlHelper supplies the GetXmlString, GetXmlVal
    /// and SetXmlString calls used for persistence.
    /// </summary>
    public class SensorCfg : XmlHelper
    {
        /// <summary>
        /// Wrapper element that SetConfigList creates; each entry is written beneath it as a
        /// c_sInner element, and LoadConfig only picks up children with that inner name.
        /// </summary>
        public const string c_sElement = "SensorList";
        protected const string c_sInner = "Sensor";

        /// <summary>
        /// Display name, stored in the Name element and read back as 'Unknown' when that element is
        /// missing.
        /// </summary>
        public string m_sSensorName = "";
        /// <summary>
        /// Set by every constructor; it orders entries in the built strings and marks the
        /// interrogate entry that the wakeup-block helpers search for.
        /// </summary>
        public SensorDataTypes m_nSensorType;
        public bool m_bEnabled = true;
        /// <summary>
        /// Written to XML only when true, and read back as false when absent.
        /// </summary>
        public bool m_bShow = false;
        /// <summary>
        /// Samples and interval act as a ratio in getSize and getAh; getSize divides by the
        /// interval in integer arithmetic, so an interval of 0 throws there.
        /// </summary>
        public int m_nSamples = 1;
        public int m_nInterval = 1;
        /// <summary>
        /// Written to XML only when above 0, and sent as the second value of the entry's field
        /// group in ToString.
        /// </summary>
        public int m_nOffset = 0;
        /// <summary>
        /// Used only by the interrogate entry; it defaults to 60 here but to 0 when read from XML
        /// without a WkLogBlock value.
        /// </summary>
        public int m_nWakeupLogBlock = 60;
        /// <summary>
        /// Per-entry wakeup logging; it adds a per-beacon term in getSize and getAh and puts the
        /// entry into getSensorWkul.
        /// </summary>
        public bool m_bWakeupLog = false;
        /// <summary>
        /// True when the type's underlying value, cast to byte, is below 128; recomputed by every
        /// constructor and never saved. Only entries with it set are counted by CountEnabledSensors
        /// or listed by getSensorCfg.
        /// </summary>
        public bool m_isSensor = false;
        /// <summary>
        /// Current and duration per reading, multiplied together in getAh.
        /// </summary>
        public double m_dAmps = 0;
        public double m_dDuration = 0;

        public SensorCfg(string sName, SensorDataTypes nType)
        {
            m_sSensorName = sName;
            m_nSensorType = nType;
            // The enum value is cast to byte before the comparison, so only its low byte decides
            // the flag.
            m_isSensor = ((byte)nType< 128 );
        }

        /// <summary>
        /// Reads one Sensor element. The defaults used for missing values differ from the field
        /// initialisers, so an element without Enabled loads as disabled and one without WkLogBlock
        /// loads with block 0.
        /// </summary>
        public SensorCfg(XmlElement xEl)
        {
            // The stored name goes through CvtStringToSDT, so a missing or unrecognised Type
            // yields eUnknownSDT.
            m_nSensorType = CvtStringToSDT(GetXmlString(xEl, "Type", ((SensorDataTypes)SensorDataTypes.eUnknownSDT).ToString()));
            m_sSensorName = GetXmlString(xEl, "Name", "Unknown");
            m_bEnabled = GetXmlVal(xEl, "Enabled", false);
            m_bShow = GetXmlVal(xEl, "Show", false);
            m_nSamples = GetXmlVal(xEl, "Samples", 1);
            m_nInterval = GetXmlVal(xEl, "Interval", 1);
            m_nOffset = GetXmlVal(xEl, "Offset", 0);
            m_nWakeupLogBlock = GetXmlVal(xEl, "WkLogBlock", 0);
            m_bWakeupLog = GetXmlVal(xEl, "WKUL", false);
            m_dAmps = GetXmlVal(xEl, "Amps", 0.0);
            m_dDuration = GetXmlVal(xEl, "Duration", 0.0);

            // Derived from the loaded type by the same rule as the first constructor.
            m_isSensor = ((byte)m_nSensorType < 128);
        }

        /// <summary>
        /// Copy constructor used by Copy; it copies every stored setting, so the new entry can be
        /// edited without touching the source.
        /// </summary>
        public SensorCfg(SensorCfg cfg)
        {
            m_bEnabled = cfg.m_bEnabled;
            m_bShow = cfg.m_bShow;
            m_bWakeupLog = cfg.m_bWakeupLog;
            m_nInterval = cfg.m_nInterval;
            m_nOffset = cfg.m_nOffset;
            m_nWakeupLogBlock = cfg.m_nWakeupLogBlock;
            m_nSamples = cfg.m_nSamples;
            m_nSensorType = cfg.m_nSensorType;
            m_sSensorName = cfg.m_sSensorName;
            m_dAmps = cfg.m_dAmps;
            m_dDuration = cfg.m_dDuration;

            // Recomputed from the copied type rather than copied, giving the same result.
            m_isSensor = ((byte)m_nSensorType < 128);
        }

        /// <summary>
        /// Appends one Sensor element under xEl. Flags and the offset are written only when set,
        /// which round-trips because the XML constructor defaults them to false and 0.
        /// </summary>
        public override void SetConfig(XmlDocument doc, XmlElement xEl)
        {
            // Created through doc so that it belongs to the same document as xEl and can be
            // appended there.
            XmlElement secEl = doc.CreateElement(c_sInner);
            xEl.AppendChild(secEl);

            SetXmlString(doc, secEl, "Type", m_nSensorType.ToString());
            SetXmlString(doc, secEl, "Name", m_sSensorName);
            if (m_bEnabled) SetXmlString(doc, secEl, "Enabled", m_bEnabled.ToString());
            if(m_bShow) SetXmlString(doc, secEl, "Show", m_bShow.ToString());

            // The interrogate entry keeps only its wakeup block; its samples, interval, amps and
            // duration are not saved and reload as 1, 1, 0 and 0.
            if (m_nSensorType != SensorDataTypes.eInterrogateSDT)
            {
                SetXmlString(doc, secEl, "Samples", m_nSamples.ToString());
                SetXmlString(doc, secEl, "Interval", m_nInterval.ToString());
                if (m_nOffset > 0) SetXmlString(doc, secEl, "Offset", m_nOffset.ToString());
                if (m_bWakeupLog) SetXmlString(doc, secEl, "WKUL", m_bWakeupLog.ToString());
                SetXmlString(doc, secEl, "Amps", m_dAmps.ToString());
                SetXmlString(doc, secEl, "Duration", m_dDuration.ToString());
            }
            else // interrogate block
            {
                // A block of 0 or less is left out and reloads as 0.
                if(m_nWakeupLogBlock>0) SetXmlString(doc, secEl, "WkLogBlock", m_nWakeupLogBlock.ToString());
            }
        }

        /// <summary>
        /// Estimates storage for one entry from its per-record size. Example: pressure has a record
        /// size of 7, so 2 samples per interval of 1 give 14; baselines of size 6 with 20 beacons
        /// give 6 times 14, which is 84.
        /// </summary>
        public double getSize(int nNumBeacons)
        {
            int nRecordSize = GetRecordSize(m_nSensorType);

            // Evaluated in int before becoming double, so the fraction is dropped: 7 times 1
            // divided by 2 gives 3, not 3.5. An interval of 0 throws DivideByZeroException.
            double size = (nRecordSize * m_nSamples) / m_nInterval;

            if( m_nSensorType==SensorDataTypes.eBaselineSDT )
                size *= Math.Min(nNumBeacons, (int)14); // max of 14 logged baselines

            // Wakeup logging adds one more record per beacon, capped at 14; for a baseline entry
            // this comes on top of the multiplied size.
            if (m_bWakeupLog)
                size += nRecordSize * Math.Min(nNumBeacons, 14);

            return size;
        }

        /// <summary>
        /// Estimates charge the same way, but in double arithmetic. Example: 0.5 amps for a
        /// duration of 2 gives 1 per reading; 3 samples over an interval of 2 give 1.5, and a
        /// baseline entry with 5 beacons adds 5, for 6.5.
        /// </summary>
        public double getAh(int nNumBeacons)
        {
            double ahOnce = ((double)m_dAmps) * ((double)m_dDuration);

            double size = ((double)(ahOnce * m_nSamples)) / ((double)m_nInterval);
            // Unlike getSize, baselines and wakeup logging share one addition here, so an entry
            // that has both adds the per-beacon term only once.
            if(m_nSensorType==SensorDataTypes.eBaselineSDT || m_bWakeupLog)
                size += ahOnce * Math.Min(nNumBeacons, (int)14); // max of 14 logged baselines

            return size;
        }

        /// <summary>
        /// Produces the per-sensor group used by getSensorCfg: numeric type, offset, interval, then
        /// samples minus one. Example: offset 0, interval 60 and 1 sample give
        /// '&lt;type&gt;,0,60,0'.
        /// </summary>
        public override string ToString()
        {
            // A count of 1 is sent as 0, and 0 is clamped so it also stays 0 rather than becoming
            // -1.
            int nSamples = Math.Max(m_nSamples - 1, 0);
            return String.Format("{0},{1},{2},{3}", ((int)m_nSensorType), m_nOffset, m_nInterval, nSamples);
        }

        /// <summary>
        /// Lookup table for CvtStringToSDT. A stored type name matches only if its value appears
        /// here, so names such as eHiResTemperature, eStopLoggingReasonSDT and eVariableLengthData
        /// load as eUnknownSDT.
        /// </summary>
        public static object[] s_SensorDataTypes = { SensorDataTypes.eAccelerometerSDT, 
                                        SensorDataTypes.eAnalogueSDT, 
                                        SensorDataTypes.eAquadopp1SDT, 
                                        SensorDataTypes.eAquadopp2SDT, 
                                        SensorDataTypes.eBaselineASettingsSDT,
                                        SensorDataTypes.eBaselineSDT, 
                                        SensorDataTypes.eBatterySDT, 
                                        SensorDataTypes.eDummySDT, 
                                        SensorDataTypes.eHrphssSDT, 
                                        SensorDataTypes.eHrpSDT, 
                                        SensorDataTypes.eInclinometerSDT, 
                                        SensorDataTypes.eInterrogateSDT, 
                                        SensorDataTypes.eLoggingSetSDT, 
                                        SensorDataTypes.eOffsetSDT, 
                                        SensorDataTypes.ePageSDT, 
                                        SensorDataTypes.ePressure2SDT, 
                                        SensorDataTypes.ePressureSDT, 
                                        SensorDataTypes.eSensorCfgSDT, 
                                        SensorDataTypes.eSoundSpeedSDT, 
                                        SensorDataTypes.eSoundVelProfileData2SDT,
                                        SensorDataTypes.eSoundVelProfileDataSDT, 
                                        SensorDataTypes.eSoundVelProfileEndSDT, 
                                        SensorDataTypes.eSoundVelProfileLog2SDT, 
                                        SensorDataTypes.eSoundVelProfileLogSDT, 
                                        SensorDataTypes.eSoundVelProfileStartSDT, 
                                        SensorDataTypes.eSoundVelTempSDT, 
                                        SensorDataTypes.eStopLoggingSDT, 
                                        SensorDataTypes.eTemperatureSDT, 
                                        SensorDataTypes.eTimeSDT, 
                                        SensorDataTypes.eUnknownSDT
                                         };

        /// <summary>
        /// Compares s exactly, case included, with each listed value's enum name and returns the
        /// first match; it returns eUnknownSDT when none matches or when s is null.
        /// </summary>
        protected SensorDataTypes CvtStringToSDT(string s)
        {
            SensorDataTypes retVal = SensorDataTypes.eUnknownSDT;
            foreach (SensorDataTypes sdt in s_SensorDataTypes)
            {
                if (sdt.ToString() == s)
                {
                    retVal = sdt;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Shared list that every static helper uses when passed null; it starts empty.
        /// </summary>
        static public List<SensorCfg> s_lsSensors = new List<SensorCfg>();

        /// <summary>
        /// Writes one SensorList element under root and one Sensor child per entry, in list order.
        /// </summary>
        static public void SetConfigList(XmlDocument doc, XmlElement root, List<SensorCfg> scList)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            XmlElement sensorStatus = doc.CreateElement(c_sElement);
            root.AppendChild(sensorStatus);
            foreach (SensorCfg sc in lsSensors)
            {
                sc.SetConfig(doc, sensorStatus);
            }
        }
        /// <summary>
        /// Fills lsOut with independent copies of each entry. An existing lsOut is cleared and
        /// reused, so other holders of that list see the new contents; a null lsOut gets a new
        /// list.
        /// </summary>
        static public void Copy(List<SensorCfg> scList, ref List<SensorCfg> lsOut)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            if (lsOut == null)
            {
                lsOut = new List<SensorCfg>();
            }
            else
            {
                lsOut.Clear();
            }
            foreach (SensorCfg sc in lsSensors)
            {
                lsOut.Add(new SensorCfg(sc));
            }
        }
        /// <summary>
        /// Adds one entry per Sensor child of root, which should be the wrapper element that
        /// SetConfigList writes; other children are ignored. Existing entries stay, so loading
        /// twice into the same list doubles it.
        /// </summary>
        static public void LoadConfig(XmlElement root, List<SensorCfg> scList = null)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            SensorCfg sInner = null;
            XmlElement xe = null;

            foreach (XmlNode node in root.ChildNodes)
            {
                // Text, comment and other non-element nodes give null from this cast and are
                // skipped.
                xe = node as XmlElement;
                if (xe != null)
                {
                    switch (xe.Name)
                    {
                        case c_sInner:
                            sInner = new SensorCfg(xe);
                            lsSensors.Add(sInner);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the count followed by each enabled sensor's field group, ordered by type value.
        /// Example: two enabled sensors give '2,&lt;first group&gt;,&lt;second group&gt;', and none
        /// gives '0'.
        /// </summary>
        public static string getSensorCfg(List<SensorCfg> scList = null)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            int num = CountEnabledSensors(lsSensors);

            string retString = string.Format("{0}", num);

            if (num>0)
            {
                // The query filters only on the enabled flag; m_isSensor is checked in the loop,
                // so the listed groups match the count from CountEnabledSensors.
                var querySensors = from SensorCfg sCfg in lsSensors where sCfg.m_bEnabled == true orderby sCfg.m_nSensorType select sCfg;

                foreach (SensorCfg sens in querySensors)
                {
                    if (sens.m_isSensor)
                    {
                        retString += string.Format(",{0}", sens.ToString());
                    }
                }
            }
            else
            {
                // This is the same '0' that the format above already produced when num is 0.
                retString = "0";
            }

            return retString;
        }

        /// <summary>
        /// Builds the count of wakeup-log entries followed by their numeric types, in type order.
        /// Unlike getSensorCfg it checks neither m_isSensor nor the enabled flag, so any entry with
        /// m_bWakeupLog set is listed, e.g. '2,&lt;type&gt;,&lt;type&gt;'.
        /// </summary>
        public static string getSensorWkul(List<SensorCfg> scList = null)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            int num = CountWkulSensors(lsSensors);
            string retString = string.Format("{0}", num);

            if (num > 0)
            {
                var querySensors = from SensorCfg sCfg in lsSensors where sCfg.m_bWakeupLog == true orderby sCfg.m_nSensorType select sCfg;

                foreach (SensorCfg sens in querySensors)
                {
                    retString += string.Format(",{0}", ((int)(sens.m_nSensorType)).ToString());
                }
            }
            else
            {
                retString = "0";
            }

            return retString;
        }

        /// <summary>
        /// Counts entries that are both enabled and flagged as sensors; this count leads the
        /// getSensorCfg string.
        /// </summary>
        public static int CountEnabledSensors(List<SensorCfg> scList = null)
        {
            int num = 0;

            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            foreach (SensorCfg sCfg in lsSensors)
            {
                if (sCfg.m_bEnabled == true && sCfg.m_isSensor)
                    num++;
            }
            return num;
        }

        /// <summary>
        /// Counts every entry with wakeup logging set, whatever its type or enabled state; this
        /// count leads the getSensorWkul string.
        /// </summary>
        public static int CountWkulSensors(List<SensorCfg> scList = null)
        {
            int num = 0;

            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            foreach (SensorCfg sCfg in lsSensors)
            {
                if (sCfg.m_bWakeupLog == true)
                    num++;
            }
            return num;
        }

        /// <summary>
        /// Reports whether wakeup logging is on, taken from the first interrogate entry's enabled
        /// flag; with no such entry it returns false.
        /// </summary>
        public static bool getWkul(List<SensorCfg> scList = null)
        {
            bool retVal = false;

            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            foreach (SensorCfg sCfg in lsSensors)
            {
                if (sCfg.m_nSensorType == SensorDataTypes.eInterrogateSDT)
                {
                    retVal = sCfg.m_bEnabled;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the first interrogate entry's wakeup block, or 55 when the list has none.
        /// </summary>
        public static int getWkulBlock(List<SensorCfg> scList = null)
        {
            int retVal = 55;

            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            foreach (SensorCfg sCfg in lsSensors)
            {
                if (sCfg.m_nSensorType == SensorDataTypes.eInterrogateSDT)
                {
                    retVal = sCfg.m_nWakeupLogBlock;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// A negative nSet disables the interrogate entry but keeps its block; zero or more enables
        /// it and stores nSet. When no entry exists and nSet is not negative, a new enabled entry
        /// is created; a negative nSet then changes nothing.
        /// </summary>
        public static void setWkulBlock(int nSet, List<SensorCfg> scList = null)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            bool isDone = false;
            foreach (SensorCfg sCfg in lsSensors)
            {
                if (sCfg.m_nSensorType == SensorDataTypes.eInterrogateSDT)
                {
                    isDone = true;
                    // The enabled flag follows the sign of nSet, so -1 turns the entry off while
                    // its stored block is left alone.
                    sCfg.m_bEnabled = (nSet>-1);
                    if (nSet > -1) sCfg.m_nWakeupLogBlock = nSet;
                    break;
                }
            }

            if (!isDone && nSet > -1)
            {
                SensorCfg newSens = new SensorCfg("Interrogate Logging", SensorDataTypes.eInterrogateSDT);
                newSens.m_bEnabled = true;
                newSens.m_nWakeupLogBlock = nSet;
                // Inserted at index 0 so the interrogate entry comes first, the same position
                // InitDefaultSensors gives it in a fresh list.
                lsSensors.Insert(0, newSens);
            }
        }

        /// <summary>
        /// Copies the editable settings of sCfg onto the first entry of the same type. Name, amps
        /// and duration are left as they were, and a type that is not in the list is not added.
        /// </summary>
        public static void UpdateConfig(SensorCfg sCfg, List<SensorCfg> scList = null)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            foreach (SensorCfg sc in lsSensors)
            {
                if (sCfg.m_nSensorType == sc.m_nSensorType)
                {
                    sc.m_nInterval = sCfg.m_nInterval;
                    sc.m_nOffset = sCfg.m_nOffset;
                    sc.m_nSamples = sCfg.m_nSamples;
                    sc.m_bEnabled = sCfg.m_bEnabled;
                    sc.m_bWakeupLog = sCfg.m_bWakeupLog;
                    sc.m_nWakeupLogBlock = sCfg.m_nWakeupLogBlock;
                    sc.m_bShow = sCfg.m_bShow;
                    break;
                }
            }
        }

        /// <summary>
        /// Appends the eight standard entries with the constructor defaults: enabled, hidden, 1
        /// sample per interval of 1, wakeup block 60 and no wakeup logging. It does not check for
        /// entries already present.
        /// </summary>
        public static void InitDefaultSensors(List<SensorCfg> scList = null)
        {
            List<SensorCfg> lsSensors = (scList == null) ? s_lsSensors : scList;

            SensorCfg sCfg = new SensorCfg("Interrogate Logging", SensorDataTypes.eInterrogateSDT);
            lsSensors.Add(sCfg);
            sCfg = new SensorCfg("Battery", SensorDataTypes.eBatterySDT);
            lsSensors.Add(sCfg);
            sCfg = new SensorCfg("Sound Velocity", SensorDataTypes.eSoundSpeedSDT);
            lsSensors.Add(sCfg);
            sCfg = new SensorCfg("Temperature", SensorDataTypes.eTemperatureSDT);
            lsSensors.Add(sCfg);
            sCfg = new SensorCfg("Internal Pressure", SensorDataTypes.ePressureSDT);
            lsSensors.Add(sCfg);
            sCfg = new SensorCfg("External Pressure", SensorDataTypes.ePressure2SDT);
            lsSensors.Add(sCfg);
            sCfg = new SensorCfg("Inclinometer", SensorDataTypes.eInclinometerSDT);
            lsSensors.Add(sCfg);
            sCfg = new SensorCfg("Baselines", SensorDataTypes.eBaselineSDT);
            lsSensors.Add(sCfg);
        }

        /// <summary>
        /// Per-record size used by getSize; any type not listed here gives 0, so its storage
        /// estimate is also 0.
        /// </summary>
        public static int GetRecordSize(SensorDataTypes nType)
        {
            int retSize = 0;

            switch (nType)
            {
                case SensorDataTypes.eTemperatureSDT:
                    retSize = 3;
                    break;
                case SensorDataTypes.ePressureSDT:
                    retSize = 7;
                    break;
                case SensorDataTypes.eSoundSpeedSDT:
                    retSize = 5;
                    break;
                case SensorDataTypes.eInclinometerSDT:
                    retSize = 5;
                    break;
                case SensorDataTypes.eAccelerometerSDT:
                    retSize = 7;
                    break;
                case SensorDataTypes.eAnalogueSDT:
                    retSize = 3;
                    break;
                case SensorDataTypes.eHrpSDT:
                    retSize = 9;
                    break;
                case SensorDataTypes.eHrphssSDT:
                    retSize = 15;
                    break;
                case SensorDataTypes.eBatterySDT:
                    retSize = 3;
                    break;
                case SensorDataTypes.eBaselineSDT:
                    retSize = 6;
                    break;
                case SensorDataTypes.ePressure2SDT:
                    retSize = 7;
                    break;
                case SensorDataTypes.eAquadopp1SDT:
                    retSize = 18;
                    break;
                case SensorDataTypes.eAquadopp2SDT:
                    retSize = 19;
                    break;
                case SensorDataTypes.eSoundVelTempSDT:
                    retSize = 9;
                    break;
                default:
                    break;
            }

            return retSize;
        }
    }

    /// <summary>
    /// Base for one recovered measurement: node, two timestamps and a data type. The type is fixed
    /// at construction, because DataType has no setter.
    /// </summary>
    public class RecoveredData
    {
        private int m_NodeID;						// The nodeId this record is associated with

        private System.DateTime m_RetrievalTime;	// UTC Comms computer time for when the data was retrieved

        private System.DateTime m_RecordTime;		// After conversion to UTC, the time this data record was originally created on the Hub


        private SensorDataTypes m_eDataType;        // Decodes the dataType internally, hides the enums to MTL

        /** -------------------------------------------------------------
        //* Constructor for base class to be overriden by the derived classes
        //* ------------------------------------------------------------*/
        public RecoveredData()
        {
            m_NodeID = 0;							
            // Both times start as the current local time from DateTime.Now until a caller sets
            // them.
            m_RetrievalTime = System.DateTime.Now;	
            m_RecordTime = System.DateTime.Now;
            m_eDataType = SensorDataTypes.eUnknownSDT;
        }

        /** -------------------------------------------------------------
        //* Constructor for the derived classes to call such that 
        //*  the common initialization can occur.
        //* ------------------------------------------------------------*/
        public RecoveredData(SensorDataTypes datatype)
        {
            m_NodeID = 0;
            m_RetrievalTime = System.DateTime.Now;
            m_RecordTime = System.DateTime.Now;
            m_eDataType = datatype;
        }

        /** -------------------------------------------------------------
        //* Constructor for the derived classes to call such that 
        //*  the common initialization can occur.
        //* ------------------------------------------------------------*/
        public RecoveredData(SensorDataTypes datatype, int node, System.DateTime retrievaltime, System.DateTime recordtime)
        {
            // Used by the subclass value constructors to set all four common fields at once.
            m_NodeID = node;
            m_RetrievalTime = retrievaltime;
            m_RecordTime = recordtime;
            m_eDataType = datatype;
            }


        /** -------------------------------------------------------------
        //* Copy Constructor
        //* ------------------------------------------------------------*/
        public RecoveredData(RecoveredData aRec)
        {
            // Reads the source's private type field directly, since DataType is read-only.
            m_NodeID = aRec.NodeID;
            m_RetrievalTime = aRec.RetrievalTime;
            m_RecordTime = aRec.RecordTime;
            m_eDataType = aRec.m_eDataType;
        }

        /*
        * Is the Hub's unique identifier for the sensor head this data was received from
        */
        public int NodeID
        {
            get { return m_NodeID; }
            set { m_NodeID = value; }
        }

        /*
         * When this data was actually measured
         */
        public System.DateTime RecordTime
        {
            get { return m_RecordTime; }
            set { m_RecordTime = value; }
        }

        /*
         * When the data was downloaded from this sensor head by this program.
         */
        public System.DateTime RetrievalTime
        {
            get { return m_RetrievalTime; }
            set { m_RetrievalTime = value; }
        }

        public SensorDataTypes DataType
        {
            get { return m_eDataType; }
         }

        public override string ToString()
        {
            System.Text.StringBuilder aResult = new StringBuilder();
            try
            {
                // If formatting throws, the exception is passed to CommsLib.Report and the text
                // built so far, possibly empty, is returned.
                aResult.AppendFormat("Recovered Data from {0}.  Record Time {1}; Retrieval Time {2};",
		            NodeID,
		            RecordTime,
		            RetrievalTime);
            }
            catch (Exception ex)
            {
		    CommsLib.Report(DbgLevel.DBG_ERROR, "Export Data",
			    string.Format("[MTL]:[DATA] Unexpected exception thrown in RecoveredData's ToString. {0}", ex.ToString()));
	        }
            return aResult.ToString();
        }

        public static string CsvColumns()// -> string
        {
            // Header for the common fields only. Each subclass puts its type code in front,
            // because the first field of CsvData is the type code.
            return "Record Time, Retrieval Time, Node ID";
        }

        public virtual string CsvData()// -> string
        {
            BaseNodeStore nodeStore = BaseNodeStore.getNodeStore();
            // Row of type code, record time, retrieval time and node ID; subclasses append their
            // own values. In .NET custom formats '/' and ':' become the current culture's date and
            // time separators.
            return String.Format("{0},{1},{2},{3}",
                TypeToString(m_eDataType),
		        m_RecordTime.ToString("yyyy/MM/dd HH:mm:ss"),
		        m_RetrievalTime.ToString("yyyy/MM/dd HH:mm:ss"),
		        m_NodeID);
        }

        /*
        * Converts the specified sensor type to a short string.
        */
        public static string TypeToString(SensorDataTypes e)
	    {
		    // Short codes of three to five letters identify the type in CSV rows; any type not
		    // listed here keeps '-'.
		    string retVal = "-";
    		
		    switch(e)
		    {
                case SensorDataTypes.eTemperatureSDT:
                    retVal = "TMP";
                    break;
                case SensorDataTypes.ePressureSDT:
                    retVal = "PRS";
                    break;
                case SensorDataTypes.eSoundSpeedSDT:
                    retVal = "SSP";
                    break;
                case SensorDataTypes.eInclinometerSDT:
                    retVal = "INC";
                    break;
                case SensorDataTypes.eAccelerometerSDT:
                    retVal = "ACC";
                    break;
                case SensorDataTypes.eAnalogueSDT:
                    retVal = "ANA";
                    break;
                case SensorDataTypes.eHrpSDT:
                    retVal = "HRP";
                    break;
                case SensorDataTypes.eHrphssSDT:
                    retVal = "HSS";
                    break;
                case SensorDataTypes.eBatterySDT:
                    retVal = "BAT";
                    break;
                case SensorDataTypes.eBaselineSDT:
                    retVal = "BSL";
                    break;
                case SensorDataTypes.ePressure2SDT:
                    retVal = "PR2";
                    break;
                case SensorDataTypes.eAquadopp1SDT:
                    retVal = "AQ1";
                    break;
                case SensorDataTypes.eAquadopp2SDT:
                    retVal = "AQ2";
                    break;
                case SensorDataTypes.eHiResTemperature:
                    retVal = "HRT";
                    break;
                case SensorDataTypes.eSoundVelProfileStartSDT:
                    retVal = "SVPS";
                    break;
                case SensorDataTypes.eSoundVelProfileDataSDT:
                    retVal = "SVPD";
                    break;
                case SensorDataTypes.eSoundVelProfileLogSDT:
                    retVal = "SVPL";
                    break;
                case SensorDataTypes.eSoundVelProfileEndSDT:
                    retVal = "SVPE";
                    break;
                case SensorDataTypes.eSoundVelTempSDT:
                    retVal = "SVT";
                    break;
                case SensorDataTypes.eSoundVelProfileData2SDT:
                    retVal = "SVPD2";
                    break;
                case SensorDataTypes.eSoundVelProfileLog2SDT:
                    retVal = "SVPL2";
                    break;
                case SensorDataTypes.eLoggingSetSDT:
                    retVal = "SLG";
                    break;
                case SensorDataTypes.eSensorCfgSDT:
                    retVal = "SNS";
                    break;
                case SensorDataTypes.eBaselineASettingsSDT:
                    retVal = "BAS";
                    break;
                case SensorDataTypes.eStopLoggingSDT:
                    retVal = "STP";
                    break;
                case SensorDataTypes.eStopLoggingReasonSDT:
                    retVal = "STPR";
                    break;
                case SensorDataTypes.ePageSDT:
                    retVal = "PAG";
                    break;
                case SensorDataTypes.eTimeSDT:
                    retVal = "TIM";
                    break;
                case SensorDataTypes.eDummySDT:
                    retVal = "DUM";
                    break;
                case SensorDataTypes.eOffsetSDT:
                    retVal = "OFF";
                    break;
                case SensorDataTypes.eVariableLengthData:
                    retVal = "VAR";
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits, high nibble first; 0x3A becomes '3A', and
        /// an empty list gives an empty string.
        /// </summary>
        public static string ConvertToHex(List<byte> bData)
        {
            string hexStr = "0123456789ABCDEF";
            ASCIIEncoding encoding = new ASCIIEncoding();

            int i, j;
            string encodedData = "";

            foreach (byte b in bData)
            {
                // A right shift by 4 and a mask with 0x0F each give 0 to 15, so both indexes
                // always fall inside hexStr.
                i = b >> 4;
                j = b & 0x0F;
                encodedData += String.Format("{0}{1}", hexStr[i], hexStr[j]);
            }

            return encodedData;
        }

    }

    /// <summary>
    /// Temperature reading on top of the common fields; its value constructors set the type to
    /// eTemperatureSDT.
    /// </summary>
    public class TemperatureRecoveredData : RecoveredData
    {
        private double m_Temperature;

        public TemperatureRecoveredData()
            : base(s_Type)
        {
            m_Temperature = 0.0;
        }

        public TemperatureRecoveredData(int node, System.DateTime retrievaltime, System.DateTime recordtime, double temperature)
            : base(SensorDataTypes.eTemperatureSDT, node, retrievaltime, recordtime)
        {
            m_Temperature = temperature;
        }

        public TemperatureRecoveredData(TemperatureRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_Temperature = aRec.Temperature;
            }
        }

        /* Public Interface Methods ------------------------------------- */
        public double Temperature
        {
            get { return m_Temperature; }
            set { m_Temperature = value; }
        }

        /* Reporting -------------------------------------------------------- */
        public override string ToString()
        {
            System.Text.StringBuilder aResult = new StringBuilder();
            try
            {
                // F3 rounds to three decimals, so 12.3456 shows as 12.346.
                aResult.AppendFormat("NodeID[{0}]-Temperature Record : [{1:F3}°C]",
                                             NodeID,
                                             Temperature);
            }
		    catch(Exception ex)
		    {
			    CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data",
                    string.Format("[MTL]:[DATA] {1}. {0}",
                    ex.ToString(), GetType()));

            }
            return aResult.ToString();
        }

        public static string CsvColumns()// -> string
        {
            // Example output: 'TMP,Record Time, Retrieval Time, Node ID,Temperature Deg C', which
            // has the same five fields that CsvData writes.
            return String.Format("{0},{1},Temperature Deg C",
            TypeToString(s_Type),	// 3 character type
		    RecoveredData.CsvColumns());		// Record Time, Retrieval Time, Node ID
        }

        public override string CsvData()// -> string
        {
            // Appends the temperature with default double formatting, not the three decimals that
            // ToString uses.
            return base.CsvData() +
                string.Format(",{0}",
                        Temperature); // Temperature
        }

        /// <summary>
        /// Static type passed by the parameterless constructor; static initialisers run before any
        /// instance constructor, so it is already set when base(s_Type) reads it.
        /// </summary>
        private static SensorDataTypes s_Type = SensorDataTypes.eTemperatureSDT;


    }

    /// <summary>
    /// Pressure and temperature reading, plus an index that ToString shows but the CSV row leaves
    /// out.
    /// </summary>
    public class PressureRecoveredData : RecoveredData
    {
        private double m_Pressure;
        private double m_Temperature;
        private byte m_Index;

        public PressureRecoveredData()
            : base(s_Type)
        {
            m_Pressure = 0.0;
            m_Temperature = 0.0;
            // The parameterless constructor starts the index at 1, not 0.
            m_Index = 1;
        }

        public PressureRecoveredData(int node, System.DateTime retrievaltime, System.DateTime recordtime,
                                    double pressure, double temperature, byte index)
            : base(SensorDataTypes.ePressureSDT, node, retrievaltime, recordtime)
        {
            m_Pressure = pressure;
            m_Temperature = temperature;
            m_Index = index;
        }

        public PressureRecoveredData(PressureRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_Pressure = aRec.Pressure;
                m_Temperature = aRec.Temperature;
                m_Index = aRec.Index;
            }
        }

        /* Public Interface Methods ------------------------------------- */
        public double Pressure
        {
            get { return m_Pressure; }
            set { m_Pressure = value; }
        }

        public double Temperature
        {
            get { return m_Temperature; }
            set { m_Temperature = value; }
        }


        public byte Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        /* Reporting -------------------------------------------------------- */
        public override string ToString()
        {
            System.Text.StringBuilder aResult = new StringBuilder();
            try
            {
                // Index is shown as a number, and both values use three decimals.
                aResult.AppendFormat("NodeID[{0}]-Pressure {1} Record : [{2:F3}Kpa], [{3:F3}°C]",
                                            NodeID,
                                            (short)Index,
                                            Pressure,
                                            Temperature);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data",
                    string.Format("[MTL]:[DATA] {1}. {0}",
                    ex.ToString(), GetType()));
            }
            return aResult.ToString();
        }
        public static string CsvColumns()// -> string
        {
            // Example output: 'PRS,Record Time, Retrieval Time, Node ID,Pressure Kpa, Temperature
            // Deg C'.
            return String.Format("{0},{1},Pressure Kpa, Temperature Deg C",
            TypeToString(s_Type),	// 3 character type
            RecoveredData.CsvColumns());		// Record Time, Retrieval Time, Node ID
        }

        public override string CsvData()// -> string
        {
            // Only pressure and temperature are appended; the index is not part of the row.
            return base.CsvData() +
                string.Format(",{0},{1}", Pressure, Temperature); // Pressure, Temperature
            }

        private static SensorDataTypes s_Type = SensorDataTypes.ePressureSDT;

        }

    /// <summary>
    /// Same layout as PressureRecoveredData, but typed ePressure2SDT and with its own labels and
    /// CSV header.
    /// </summary>
    public class PressureRecoveredData2 : RecoveredData
    {
        private double m_Pressure;
        private double m_Temperature;
        private byte m_Index;

        public PressureRecoveredData2()
            : base(s_Type)
        {
            m_Pressure = 0.0;
            m_Temperature = 0.0;
            m_Index = 1;
        }

        public PressureRecoveredData2(int node, System.DateTime retrievaltime, System.DateTime recordtime,
                                    double pressure, double temperature, byte index)
            : base(SensorDataTypes.ePressure2SDT, node, retrievaltime, recordtime)
        {
            m_Pressure = pressure;
            m_Temperature = temperature;
            m_Index = index;
        }

        /// <summary>
        /// Builds from a PressureRecoveredData record, copying its common fields, values and index.
        /// </summary>
        public PressureRecoveredData2(PressureRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_Pressure = aRec.Pressure;
                m_Temperature = aRec.Temperature;
                m_Index = aRec.Index;
            }
        }

        /* Public Interface Methods ------------------------------------- */
        public double Pressure
        {
            get { return m_Pressure; }
            set { m_Pressure = value; }
        }

        public double Temperature
        {
            get { return m_Temperature; }
            set { m_Temperature = value; }
        }


        public byte Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        /* Reporting -------------------------------------------------------- */
        public override string ToString()
        {
            System.Text.StringBuilder aResult = new StringBuilder();
            try
            {
                aResult.AppendFormat("NodeID[{0}]-Pressure2 {1} Record : [{2:F3}Kpa], [{3:F3}°C]",
                                            NodeID,
                                            (short)Index,
                                            Pressure,
                                            Temperature);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data",
                    string.Format("[MTL]:[DATA] {1}. {0}",
                    ex.ToString(), GetType()));
            }
            return aResult.ToString();
        }
        public static string CsvColumns()// -> string
        {
            // Example output: 'PR2,Record Time, Retrieval Time, Node ID,Pressure2 Kpa, Temperature
            // Deg C'.
            return String.Format("{0},{1},Pressure2 Kpa, Temperature Deg C",
            TypeToString(s_Type),	// 3 character type
            RecoveredData.CsvColumns());		// Record Time, Retrieval Time, Node ID
        }

        public override string CsvData()// -> string
        {
            return base.CsvData() +
                string.Format(",{0},{1}", Pressure, Temperature); // Pressure, Temperature
            }

        private static SensorDataTypes s_Type = SensorDataTypes.ePressure2SDT;

        }
        /// <summary>
        /// Sound speed reading on top of the common fields; its value constructors set the type to
        /// eSoundSpeedSDT.
        /// </summary>
        public class SoundSpeedRecoveredData : RecoveredData
        {
        private double m_SoundSpeed;

        public SoundSpeedRecoveredData()
            : base(s_Type)
        {
            m_SoundSpeed = 0.0;
        }

        public SoundSpeedRecoveredData(int node, System.DateTime retrievaltime, System.DateTime recordtime, double soundspeed)
            : base(SensorDataTypes.eSoundSpeedSDT, node, retrievaltime, recordtime)
        {
            m_SoundSpeed = soundspeed;
        }

        public SoundSpeedRecoveredData(SoundSpeedRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_SoundSpeed = aRec.SoundSpeed;
            }
        }

        /* Public Interface Methods ------------------------------------- */
        public double SoundSpeed
        {
            get { return m_SoundSpeed; }
            set { m_SoundSpeed = value; }
        }

        /* Reporting -------------------------------------------------------- */
        public override string ToString()
        {
            System.Text.StringBuilder aResult = new StringBuilder();
            try
            {
                // Shows the speed with three decimals, e.g. 1500.1234 as 1500.123.
                aResult.AppendFormat("NodeID[{0}]-Sound Speed Record: [{1:F3}m/s]",
                                             NodeID,
                                             SoundSpeed);

            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data",
                     string.Format("[MTL]:[DATA] {1}. {0}",
                     ex.ToString(), GetType()));
            }
            return aResult.ToString();
        }

        public static string CsvColumns()// -> string
        {
            // Example output: 'SSP,Record Time, Retrieval Time, Node ID,SoundSpeed mps'.
            return String.Format("{0},{1},SoundSpeed mps",
            TypeToString(s_Type),	// 3 character type
            RecoveredData.CsvColumns());		// Record Time, Retrieval Time, Node ID
        }

        public override string CsvData()// -> string
        {
            // Appends the speed with default double formatting, so the CSV keeps more digits than
            // ToString.
            return base.CsvData() +
                string.Format(",{0}", SoundSpeed); // SoundSpeed
        }

        private static SensorDataTypes s_Type = SensorDataTypes.eSoundSpeedSDT;

    }

}
