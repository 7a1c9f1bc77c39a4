/*
 * Holds one logging channel's settings: type, sample count, interval, offset, wakeup-log flag,
 * current and duration. Static helpers read, write, count and format lists of such entries. Every
 * static helper takes an optional list and works on the shared s_lsSensors when that list is null.
 * Entries travel to and from XML through IXmlLoad and IXmlSave, are formatted into comma-separated
 * strings by getSensorCfg and getSensorWkul, and are mapped to capability codes for SensorChecking
 * by SensorsRequiringDeviceSupport. Types whose numeric value is 128 or more are left out of the
 * sensor count and the sensor string.
 */
using System;
using System.Collections.Generic;
using Ixmebex.Helpers;
using Ixmebex.DecodeData;
using System.Linq;


namespace Ixmebex.DalneTo
{
    public class SensorCfg
    {
        protected const string c_sElement = "SensorList";
        protected const string c_sInner = "Sensor";

        /// <summary>
        /// Shared list that every static helper uses when its list argument is null; LoadConfig and
        /// InitDefaultSensors append to it without clearing it.
        /// </summary>
        public static List<SensorCfg> s_lsSensors = new List<SensorCfg>();
        /// <summary>
        /// Static, so one flag covers every list: SetConfigList writes it, and LoadConfig
        /// overwrites it whenever a SensorList element is found.
        /// </summary>
        public static bool s_bUseInclinometer = false;

        public SensorDataTypes m_nSensorType;
        public string m_sSensorName = "";
        /// <summary>
        /// Entries built in code start enabled, but the XML constructor defaults a missing Enabled
        /// element to false.
        /// </summary>
        public bool m_bEnabled = true;
        public bool m_bShow;
        public int m_nSamples = 1;
        public int m_nInterval = 1;
        /// <summary>
        /// The value 60 applies only to entries built in code; the XML constructor defaults a
        /// missing WkLogBlock to 0.
        /// </summary>
        public int m_nWakeupLogBlock = 60;
        public bool m_bWakeupLog;
        /// <summary>
        /// True when the numeric type value is below 128. Each constructor sets it from the type,
        /// so changing m_nSensorType later does not update it.
        /// </summary>
        public bool m_isSensor;
        public int m_nOffset;
        /// <summary>
        /// getAh multiplies current by duration to get the per-record value it scales up.
        /// </summary>
        public double m_dAmps;
        public double m_dDuration;

        public SensorCfg(string sName, SensorDataTypes nType)
        {
            m_sSensorName = sName;
            m_nSensorType = nType;
            m_isSensor = (int)nType < 128;
        }

        public SensorCfg(IXmlLoad xl)
        {
            DecodeFrameWithBaselines decoderWithBaselines = new DecodeFrameWithBaselines();
            // An unrecognised or missing type string falls back to eUnknownSDT rather than
            // failing the load.
            m_nSensorType = DecodeFrame.CvtStringToSDT(xl.Load("Type",SensorDataTypes.eUnknownSDT.ToString()));
            m_sSensorName = xl.Load("Name", "Unknown");
            // These defaults match what SetConfig leaves out. A false Enabled, Show or WKUL and a
            // zero Offset are never written, so on reload they come back as false or 0.
            m_bEnabled = xl.Load("Enabled", false);
            m_bShow = xl.Load("Show", false);
            m_nSamples = xl.Load("Samples", 1);
            m_nInterval = xl.Load("Interval", 1);
            m_nOffset = xl.Load("Offset", 0);
            m_nWakeupLogBlock = xl.Load("WkLogBlock", 0);
            m_bWakeupLog = xl.Load("WKUL", false);
            m_dAmps = xl.Load("Amps", 0.0);
            m_dDuration = xl.Load("Duration", 0.0);
            m_isSensor = (int)m_nSensorType < 128;
        }

        /// <summary>
        /// Field-by-field copy used by Copy; m_isSensor is recomputed from the type rather than
        /// copied.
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
            m_isSensor = (int)m_nSensorType < 128;
        }

        public void SetConfig(IXmlSave xs)
        {
            // Each entry becomes its own Sensor child under the list node passed in.
            xs = xs.GetChild(c_sInner);
            xs.Save("Type", m_nSensorType.ToString());
            xs.Save("Name", m_sSensorName);
            if (m_bEnabled)
            {
                xs.Save("Enabled", m_bEnabled);
            }
            if (m_bShow)
            {
                xs.Save("Show", m_bShow);
            }
            // Interrogate entries store only their wakeup block, and only when it is positive.
            // Other types store sampling and power settings but never WkLogBlock, so their block
            // reloads as 0.
            if (m_nSensorType != SensorDataTypes.eInterrogateSDT)
            {
                xs.Save("Samples", m_nSamples);
                xs.Save("Interval", m_nInterval);
                if (m_nOffset > 0)
                {
                    xs.Save("Offset", m_nOffset);
                }
                if (m_bWakeupLog)
                {
                    xs.Save("WKUL", m_bWakeupLog);
                }
                xs.Save("Amps", m_dAmps);
                xs.Save("Duration", m_dDuration);
            }
            else
            {
                if(m_nWakeupLogBlock > 0)
                {
                    xs.Save("WkLogBlock", m_nWakeupLogBlock);
                }
            }
        }

        public static void SetConfigList(IXmlSave xs, List<SensorCfg> scList)
        {
            // A null list saves the shared s_lsSensors.
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            IXmlSave xsSensorList = xs.GetChild(c_sElement);
            // The static inclinometer flag is written once per list, before the entries.
            xsSensorList.Save("UseInclinometer", s_bUseInclinometer);
            foreach (SensorCfg cfg in scServing)
            {
                cfg.SetConfig(xsSensorList);
            }
        }

        /// <summary>
        /// Estimates data per interval as record size times samples divided by interval. Example:
        /// record size 8, 2 samples and interval 4 give 4.0. A baseline entry with 20 beacons
        /// multiplies that by the cap of 14, giving 56, and a wakeup-log entry then adds 8 × 14 =
        /// 112 more. The division is done in double, so an interval of 0 gives infinity or NaN
        /// instead of throwing.
        /// </summary>
        public double getSize(int nNumBeacons)
        {
            int nRecordSize = DecodeFrame.getRecordSize(m_nSensorType);
            double dSize = (double) (nRecordSize * m_nSamples) / m_nInterval;
            if (m_nSensorType == SensorDataTypes.eBaselineSDT)
            {
                dSize *= Math.Min(nNumBeacons, 14);
            }
            if (m_bWakeupLog)
            {
                dSize += (nRecordSize * Math.Min(nNumBeacons, 14));
            }
            return dSize;
        }

        /// <summary>
        /// Scales amps × duration per record the same way as getSize. A wakeup-log or baseline
        /// entry adds one record per beacon, capped at 14, instead of multiplying. Example with the
        /// default Baselines values: 2.0 × 0.0000022 = 0.0000044 per record; with 1 sample,
        /// interval 1 and 10 beacons the result is 0.0000044 + 0.000044 = 0.0000484.
        /// </summary>
        public double getAh(int nNumBeacons)
        {
            double dPerRecord = (m_dAmps * m_dDuration);
            double dAh = dPerRecord * (double)m_nSamples / m_nInterval;
            if (m_bWakeupLog || m_nSensorType == SensorDataTypes.eBaselineSDT)
            {
                dAh += (dPerRecord * Math.Min(nNumBeacons, 14));
            }
            return dAh;
        }

        public static void Copy(SensorCfg[] scList, ref List<SensorCfg> lsOut)
        {
            // A null source copies the shared list; otherwise the array is wrapped in a new list.
            // Each entry is deep-copied through the copy constructor, so later edits to lsOut do
            // not reach the source entries.
            List<SensorCfg> scServing = scList == null ? s_lsSensors : new List<SensorCfg>(scList);
            // lsOut is created when it is null and emptied otherwise, so afterwards it holds only
            // the copies.
            if (lsOut == null)
            {
                lsOut = new List<SensorCfg>();
            }
            else
            {
                lsOut.Clear();
            }
            foreach (SensorCfg scfg in scServing)
            {
                lsOut.Add(new SensorCfg(scfg));
            }
        }

        /// <summary>
        /// Appends to the target list without clearing it, so loading twice duplicates entries. If
        /// the SensorList child is missing, both the list and s_bUseInclinometer stay unchanged.
        /// </summary>
        public static void LoadConfig(IXmlLoad xlParent, List<SensorCfg> scList = null)
        {
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            
            IXmlLoad xl;
            if (xlParent.TryGetChild(c_sElement, out xl))
            {
                s_bUseInclinometer = xl.Load("UseInclinometer", false);
                foreach (IXmlLoad xl2 in xl.GetArray(c_sInner))
                {
                    scServing.Add(new SensorCfg(xl2));
                }
            }
        }

        public string ToolTipText()
        {
            int r = DecodeFrame.getRecordSize(m_nSensorType);
            var sBaseMsg = "";
            if (m_nSensorType == SensorDataTypes.eBaselineSDT)
            {
                sBaseMsg = "\nActual Baseline record count depends on individual configuration.";
            }
            return string.Format("{0} bytes per record {1}", r.ToString(),sBaseMsg);
        }

        public override string ToString()
        {
            // The sample count is sent as count minus one, clamped at 0, so 3 samples give 2 and 1
            // or 0 samples give 0. Example: type value 3, offset 0, interval 10 and 1 sample give
            // "3,0,10,0".
            int nChannel = Math.Max(m_nSamples - 1, 0);
            return string.Format("{0},{1},{2},{3}", (int)m_nSensorType, m_nOffset, m_nInterval, nChannel);
        }

        // returns a string with a count of the enabled sensors and
        // a comma separated list of each enabled sensor type and its parameters
        public static string getSensorCfg(List<SensorCfg> scList = null)
        {
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            // Counts only entries that are enabled and below type 128. The loop below skips the
            // same non-sensor types, so the leading count matches the number of groups that
            // follow.
            int nCount = CountEnabledSensors(scServing);
            string SensorString;
            if (nCount > 0)
            {
                // orderby on the enum sorts by numeric type value, so the output order does not
                // depend on list order.
                IOrderedEnumerable<SensorCfg> sortedSensors = from SensorCfg sCfg in scServing where sCfg.m_bEnabled orderby sCfg.m_nSensorType select sCfg;
                
                SensorString = string.Format("{0}",nCount);
                foreach (SensorCfg cfg in sortedSensors)
                {
                    if (cfg.m_isSensor)
                    {
                        SensorString += string.Format(",{0}", cfg.ToString());
                    }
                }
            }
            else
            {
                SensorString = "0";
            }
            return SensorString;
        }

        // returns a string with a count of the wakeup log sensors and
        // a comma separated list of each wakeup log sensor
        // e.g.
        // 4,1,2,3,11
        // count is 4 (counting the 1,2,3 and 11 following the count)
        public static string getSensorWkul( List<SensorCfg> scList = null)
        {
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            // Unlike getSensorCfg, this counts every wakeup-log entry, ignores m_bEnabled, and
            // includes types 128 and above.
            int nCount = CountWkulSensors(scServing);
            string SensorString;
            if (nCount > 0)
            {
                IOrderedEnumerable<SensorCfg> sortedSensors = from SensorCfg sCfg in scServing where sCfg.m_bWakeupLog orderby sCfg.m_nSensorType select sCfg;
                SensorString = string.Format("{0}", nCount);
                foreach (SensorCfg cfg in sortedSensors)
                {
                    // Only the numeric type is emitted here, not the full ToString group.
                    SensorString += string.Format(",{0}", ((int)cfg.m_nSensorType).ToString());
                }
            }
            else
            {
                SensorString = "0";
            }
            return SensorString;
        }

        public static int CountEnabledSensors(List<SensorCfg> scList = null)
        {
            int nCount = 0;
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            foreach (SensorCfg cfg in scServing)
            {
                if (cfg.m_bEnabled && cfg.m_isSensor)
                {
                    nCount++;
                }
            }
            return nCount;
        }
        
        public static int CountWkulSensors(List<SensorCfg> scList = null)
        {
            int nCount = 0;
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            foreach (SensorCfg cfg in scServing)
            {
                if (cfg.m_bWakeupLog)
                {
                    nCount++;
                }
            }
            return nCount;
        }

        // returns true if wakeup logging is enabled
        public static bool getWkul(List<SensorCfg> scList = null)
        {
            // Takes the enabled flag of the first Interrogate entry; with no such entry the result
            // stays false.
            bool bEnabled = false;
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            foreach (SensorCfg cfg in scServing)
            {
                if (cfg.m_nSensorType == SensorDataTypes.eInterrogateSDT)
                {
                    bEnabled = cfg.m_bEnabled;
                    break;
                }
            }
            return bEnabled;
        }

        // returns the wakeup logging block
        public static int getWkulBlock(List<SensorCfg> scList = null)
        {
            // Fallback returned when the list has no Interrogate entry.
            int nBlock = 0x37;
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            foreach (SensorCfg cfg in scServing)
            {
                if (cfg.m_nSensorType == SensorDataTypes.eInterrogateSDT)
                {
                    nBlock = cfg.m_nWakeupLogBlock;
                    break;
                }
            }
            return nBlock;
        }

        // set initiate wakeup logging list.
        public static void setWkulBlock(int nSet, List<SensorCfg> scList = null)
        {
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            bool bFound = false;
            foreach (SensorCfg cfg in scServing)
            {
                if (cfg.m_nSensorType == SensorDataTypes.eInterrogateSDT)
                {
                    bFound = true;
                    // Any value of -1 or below disables the Interrogate entry, and that value is
                    // still stored as its block.
                    cfg.m_bEnabled = (nSet > -1);
                    cfg.m_nWakeupLogBlock = nSet;
                    break;
                }
            }
            // A new Interrogate entry is created only for a non-negative value, and it is inserted
            // at index 0 so it comes first.
            if (!bFound && nSet > -1)
            {
                SensorCfg cfgNew = new SensorCfg("Interrogate Logging", SensorDataTypes.eInterrogateSDT);
                cfgNew.m_bEnabled = true;
                cfgNew.m_nWakeupLogBlock = nSet;
                scServing.Insert(0, cfgNew);
            }
        }

        public static void UpdateConfig(SensorCfg sCfg, List<SensorCfg> scList = null)
        {
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            foreach (SensorCfg cfg in scServing)
            {
                // Only the first entry with the same type is updated, and its name, amps and
                // duration are kept. Nothing changes when no entry matches.
                if (sCfg.m_nSensorType == cfg.m_nSensorType)
                {
                    cfg.m_nInterval = sCfg.m_nInterval;
                    cfg.m_nOffset = sCfg.m_nOffset;
                    cfg.m_nSamples = sCfg.m_nSamples;
                    cfg.m_bEnabled = sCfg.m_bEnabled;
                    cfg.m_bWakeupLog = sCfg.m_bWakeupLog;
                    cfg.m_nWakeupLogBlock = sCfg.m_nWakeupLogBlock;
                    cfg.m_bShow = sCfg.m_bShow;
                    break;
                }
            }
        }

        public static void InitDefaultSensors(List<SensorCfg> scList = null)
        {
            // Appends to the target without clearing it. Every default is enabled with 1 sample at
            // interval 1. Interrogate Logging and Battery keep zero amps and duration, so getAh
            // returns 0 for them.
            List<SensorCfg> scServing = scList == null ? s_lsSensors : scList;
            SensorCfg sCfg = new SensorCfg("Interrogate Logging", SensorDataTypes.eInterrogateSDT);
            scServing.Add(sCfg);

            sCfg = new SensorCfg("Battery", SensorDataTypes.eBatterySDT);
            scServing.Add(sCfg);

            sCfg = new SensorCfg("Sound Velocity", SensorDataTypes.eSoundSpeedSDT);
            sCfg.m_dAmps = 0.010;
            sCfg.m_dDuration = 0.000278;
            scServing.Add(sCfg);

            sCfg = new SensorCfg("Temperature", SensorDataTypes.eTemperatureSDT);
            sCfg.m_dAmps = 0.004;
            sCfg.m_dDuration = 0.000278;
            scServing.Add(sCfg);

            sCfg = new SensorCfg("Internal Pressure", SensorDataTypes.ePressureSDT);
            sCfg.m_dAmps = 0.030;
            sCfg.m_dDuration = 0.00556;
            scServing.Add(sCfg);

            sCfg = new SensorCfg("External Pressure", SensorDataTypes.ePressure2SDT);
            sCfg.m_dAmps = 0.030;
            sCfg.m_dDuration = 0.00556;
            scServing.Add(sCfg);

            sCfg = new SensorCfg("Inclinometer", SensorDataTypes.eInclinometerSDT);
            sCfg.m_dAmps = 0.030;
            sCfg.m_dDuration = 0.00361;
            scServing.Add(sCfg);

            sCfg = new SensorCfg("Baselines", SensorDataTypes.eBaselineSDT);
            sCfg.m_dAmps = 2.0;
            sCfg.m_dDuration = 0.0000022;
            scServing.Add(sCfg);
        }

        public static string[] SensorsRequiringDeviceSupport(SensorCfg[] saSensors)
        {
            List<string> lsNeededFunctionality = new List<string>();
            foreach (SensorCfg cfg in saSensors)
            {
                // Disabled entries and types 128 and above need no device support. Some types add
                // the same code, as both sound speed types add "SV", so the result can hold
                // duplicates; types not listed add nothing.
                if (cfg.m_isSensor && cfg.m_bEnabled)
                {
                    switch (cfg.m_nSensorType)
                    {
                        case SensorDataTypes.eTemperatureSDT:
                            lsNeededFunctionality.Add("T");
                            break;
                        case SensorDataTypes.eHiResTemperature:
                        case SensorDataTypes.eSoundSpeedSDT:
                            lsNeededFunctionality.Add("SV");
                            break;
                        case SensorDataTypes.ePressureSDT:
                            lsNeededFunctionality.Add("PR");
                            break;
                        case SensorDataTypes.ePressure2SDT:
                            lsNeededFunctionality.Add("PR2");
                            break;
                        case SensorDataTypes.eInclinometerSDT:
                            lsNeededFunctionality.Add("INC");
                            break;
                        case SensorDataTypes.eHrphssSDT:
                            // Added as one string containing a semicolon, not split into two
                            // codes.
                            lsNeededFunctionality.Add("HRP;INT");
                            break;
                        case SensorDataTypes.eHrpSDT:
                            lsNeededFunctionality.Add("HRP");
                            break;
                        case SensorDataTypes.eAquadopp1SDT:
                        case SensorDataTypes.eAquadopp2SDT:
                            lsNeededFunctionality.Add("ADOP");
                            break;
                    }
                }
            }
            return lsNeededFunctionality.ToArray();
        }
    }
}
