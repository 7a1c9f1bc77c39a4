using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;

using CommsLib6G;

namespace DalneTo
{
    /// <summary>
    /// Contains the information on Logging Settings set in the UW
    /// </summary>
    public class LoggingSettingsRecoveredData : RecoveredData
    {
        /// <summary>
        /// Every instance passes this type to the base class, so the CSV header and each data row
        /// carry the same type name.
        /// </summary>
        private static SensorDataTypes s_Type = SensorDataTypes.eLoggingSetSDT;

        private DateTime m_StartLogging;
        private DateTime m_LogInterval;
        private DateTime m_Jitter;
        private DateTime m_SubLogInterval;
        private short m_WakeUpBlock;

        /// <summary>
        /// Create a data container that holds information about logging settings in the UW
        /// </summary>
        public LoggingSettingsRecoveredData()
            : base(s_Type)
        {
            // DateTime.MinValue marks a field that has not been filled in from a decoded record.
            m_StartLogging = DateTime.MinValue;
            m_LogInterval = DateTime.MinValue;
            m_Jitter = DateTime.MinValue;
            m_SubLogInterval = DateTime.MinValue;
            m_WakeUpBlock = 0;
        }

        /// <summary>
        /// Create a data container that holds information about logging settings in the UW
        /// </summary>
        public LoggingSettingsRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, DateTime startlogging, DateTime loginterval, DateTime jitter, DateTime subloginterval, Int16 wakeupblock)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_StartLogging = startlogging;
            m_LogInterval = loginterval;
            m_Jitter = jitter;
            m_SubLogInterval = subloginterval;
            m_WakeUpBlock = wakeupblock;
        }

        /// <summary>
        /// A null source still runs the base copy constructor with null; the fields below then keep
        /// their default values.
        /// </summary>
        public LoggingSettingsRecoveredData(LoggingSettingsRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_StartLogging = aRec.StartLogging;
                m_LogInterval = aRec.LogInterval;
                m_Jitter = aRec.Jitter;
                m_SubLogInterval = aRec.SubLogInterval;
                m_WakeUpBlock = aRec.WakeUpBlock;
            }
        }

        /// <summary>
        /// Start Logging Time
        /// </summary>
        public DateTime StartLogging
        {
            get { return m_StartLogging; }
            set { m_StartLogging = value; }
        }

        /// <summary>
        /// Log Interval (Main)
        /// </summary>
        public DateTime LogInterval
        {
            get { return m_LogInterval; }
            set { m_LogInterval = value; }
        }

        /// <summary>
        /// Logging Jitter Factor
        /// </summary>
        public DateTime Jitter
        {
            get { return m_Jitter; }
            set { m_Jitter = value; }
        }

        /// <summary>
        /// Secondary Log Duration
        /// </summary>
        public DateTime SubLogInterval
        {
            get { return m_SubLogInterval; }
            set { m_SubLogInterval = value; }
        }

        /// <summary>
        /// Wake up Block
        /// </summary>
        public short WakeUpBlock
        {
            get { return m_WakeUpBlock; }
            set { m_WakeUpBlock = value; }
        }

        /// <summary>
        /// Convert the logging setting to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Formatting failures are reported and swallowed, so an empty string comes back
            // instead of an exception escaping to the caller.
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendFormat("NodeID[{0}]-Logging Settings Record : [StartLoggingTime {1}],[LogInterval {2}], [Jitter {3}], [SubLogInterval {4}], [Wake Up Block {5}]",
                    base.NodeID, StartLogging.ToString(), LogInterval.ToString(), Jitter.ToString(), SubLogInterval.ToString(), WakeUpBlock.ToString());
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The header must list the same columns in the same order as CsvData, so change the two
        /// together.
        /// </summary>
        public static string CsvColumns()
        {
            return String.Format("{0},{1}, StartLogging,LogInterval,Jitter,SubLogInterval,Wake Up Block", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        /// <summary>
        /// The DateTime values are written with the current culture's ToString, so the CSV text
        /// depends on the machine's regional settings.
        /// </summary>
        public override string CsvData()
        {
            return base.CsvData() + String.Format(",{0},{1},{2},{3},{4}", StartLogging.ToString(), LogInterval.ToString(), Jitter.ToString(), SubLogInterval.ToString(), WakeUpBlock.ToString());
        }
    }

    /// <summary>
    /// Sensor Configuration data container
    /// </summary>
    public class SensorConfigRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eSensorCfgSDT;

        /// <summary>
        /// The Int16 counts are signed, so raw values of 0x8000 and above show as negatives in the
        /// text and CSV output.
        /// </summary>
        private byte m_SensorNum;
        private Int16 m_MainLogCount;
        private Int16 m_SecondaryLogCount;
        private Int16 m_CountToFirstLog;
        private UInt16 m_LoggingFlags;

        /// <summary>
        /// Create a container to hold logging about the configuration of a logging sensor in the UW
        /// </summary>
        public SensorConfigRecoveredData()
            : base(s_Type)
        {
            m_SensorNum = 0;
            m_MainLogCount = 0;
            m_SecondaryLogCount = 0;
            m_CountToFirstLog = 0;
            m_LoggingFlags = 0;
        }

        /// <summary>
        /// Create a container to hold logging about the configuration of a logging sensor in the UW
        /// </summary>
        public SensorConfigRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, byte sensornum, Int16 mainlogcount, Int16 secondarylogcount, Int16 counttofirstlog, UInt16 loggingflags)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_SensorNum = sensornum;
            m_MainLogCount = mainlogcount;
            m_SecondaryLogCount = secondarylogcount;
            m_CountToFirstLog = counttofirstlog;
            m_LoggingFlags = loggingflags;
        }

        public SensorConfigRecoveredData(SensorConfigRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_SensorNum = aRec.SensorNum;
                m_MainLogCount = aRec.MainLogCount;
                m_SecondaryLogCount = aRec.SecondaryLogCount;
                m_CountToFirstLog = aRec.CountToFirstLog;
                m_LoggingFlags = aRec.LoggingFlags;
            }
        }

        /// <summary>
        /// Sensor Number
        /// </summary>
        public byte SensorNum
        {
            get { return m_SensorNum; }
            set { m_SensorNum = value; }
        }

        /// <summary>
        /// Main Log Count
        /// </summary>
        public Int16 MainLogCount
        {
            get { return m_MainLogCount; }
            set { m_MainLogCount = value; }
        }

        /// <summary>
        /// Secondary Log Count
        /// </summary>
        public Int16 SecondaryLogCount
        {
            get { return m_SecondaryLogCount; }
            set { m_SecondaryLogCount = value; }
        }

        /// <summary>
        /// Count to First Log
        /// </summary>
        public Int16 CountToFirstLog
        {
            get { return m_CountToFirstLog; }
            set { m_CountToFirstLog = value; }
        }

        /// <summary>
        /// Logging Flags
        /// </summary>
        public UInt16 LoggingFlags
        {
            get { return m_LoggingFlags; }
            set { m_LoggingFlags = value; }
        }

        /// <summary>
        /// Convert the sensor configuration to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendFormat("NodeID[{0}]-SensorConfig Record : [SensorNum {1}],[Main Log Count {2}], [Secondary Log Count {3}], [Count to First Log {4}], [Logging Flags {5}]",
                    base.NodeID, SensorNum, MainLogCount, SecondaryLogCount, CountToFirstLog, LoggingFlags);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The column order here must match the value order written by CsvData below.
        /// </summary>
        public static string CsvColumns()
        {
            return String.Format("{0},{1}, SensorNum, MainLogCount, SecondaryLogCount, CountToFirstLog, LoggingFlags", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            return base.CsvData() + String.Format(",{0},{1},{2},{3},{4}", SensorNum, MainLogCount, SecondaryLogCount, CountToFirstLog, LoggingFlags);
        }
    }

    /// <summary>
    /// Contains the settings set in the UW for the Baseline A measurement type
    /// </summary>
    public class BaselineASettingsRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eBaselineASettingsSDT;

        /// <summary>
        /// Both values arrive in one UInt16 and are kept packed; nothing in this class splits them.
        /// </summary>
        private UInt16 m_CombinedCISandWktCIS;
        private Int16 m_RXWait;
        private List<Int16> m_AddressList;

        /// <summary>
        /// Create a container that holds settings for the Baseline A measurement type in the UW
        /// </summary>
        public BaselineASettingsRecoveredData()
            : base(s_Type)
        {
            m_CombinedCISandWktCIS = 0;
            m_RXWait = 0;
            // The address list stays null until it is set, and the code that enumerates it throws
            // on null.
            m_AddressList = null;
        }

        /// <summary>
        /// Create a container that holds settings for the Baseline A measurement type in the UW
        /// </summary>
        public BaselineASettingsRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, UInt16 combinedCISandWktCIS, Int16 rxwait, List<Int16> addresslist)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_CombinedCISandWktCIS = combinedCISandWktCIS;
            m_RXWait = rxwait;
            // The caller's list is stored by reference, so later changes to it show through this
            // record.
            m_AddressList = addresslist;
        }

        public BaselineASettingsRecoveredData(BaselineASettingsRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_CombinedCISandWktCIS = aRec.CombinedCISandWktCIS;
                m_RXWait = aRec.RXWait;
                // The copy shares the same list instance as the source record, so the two records
                // are not independent.
                m_AddressList = aRec.AddressList;
            }
        }

        /// <summary>
        /// CIS and WktCIS combined
        /// </summary>
        public UInt16 CombinedCISandWktCIS
        {
            get { return m_CombinedCISandWktCIS; }
            set { m_CombinedCISandWktCIS = value; }
        }

        /// <summary>
        /// Receive Window Extension
        /// </summary>
        public Int16 RXWait
        {
            get { return m_RXWait; }
            set { m_RXWait = value; }
        }

        /// <summary>
        /// Addresses of Transponders to used in measurement
        /// </summary>
        public List<Int16> AddressList
        {
            get { return m_AddressList; }
            set { m_AddressList = value; }
        }

        /// <summary>
        /// Transpoder Addresses to be used in Baseline
        /// </summary>
        public string AddressListString
        {
            // The result starts with a comma for every address, so two addresses 3 and 5 give
            // ",3,5"; an empty list gives "".
            get
            {
                string sadderesslist = "";
                // Enumerating a null AddressList throws NullReferenceException, and this getter
                // does not catch it.
                foreach (Int16 addr in this.AddressList)
                {
                    sadderesslist = sadderesslist + "," + addr.ToString();
                }
                return sadderesslist;
            }
        }

        /// <summary>
        /// Convert the settings for the Baseline A measurement type to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                StringBuilder sb2 = new StringBuilder();
                UInt16 ua;

                // A null AddressList throws here; the catch below then reports it and ToString
                // returns an empty string.
                foreach (Int16 a in AddressList)
                {
                    // Addresses are shown unsigned, so a stored -1 prints as 65535. CsvData prints
                    // the signed value, so the two outputs can differ.
                    ua = (UInt16)a;
                    sb2.Append(", " + ua.ToString());
                }

                sb.AppendFormat("Baseline A Settings for Transponder {0}. Combined CIS and Wkt CIS {1}, RX Wait {2}{3}", base.NodeID, CombinedCISandWktCIS, RXWait, sb2.ToString());
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        public static string CsvColumns()
        {
            // The address columns are variable in number, so the header ends with a placeholder
            // rather than a fixed list.
            return String.Format("{0},{1}, CombinedCISandWktCIS, RXWait, Baseline 1, Baseline 2, ...", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            // Each address becomes one trailing column, so rows from different records can have
            // different column counts.
            string saddrdata = "";

            // Unlike ToString, this method has no try/catch, so a null list throws to the caller.
            foreach (Int16 addr in this.m_AddressList)
            {
                saddrdata += String.Format(",{0}", addr.ToString());
            }

            return base.CsvData() + String.Format(",{0},{1}{2}", CombinedCISandWktCIS, RXWait, saddrdata);
        }
    }

    /// <summary>
    /// Simple Boolean record for missed End Log flags
    /// </summary>
    public class StopLoggingRecoveredData : RecoveredData
    {
        /// <summary>
        /// This record carries no fields of its own; the record time from the base class is the
        /// only data.
        /// </summary>
        private static SensorDataTypes s_Type = SensorDataTypes.eStopLoggingSDT;

        /// <summary>
        /// Create a container that holds a simple entry in logs indicating that the modem stopped logging data
        /// </summary>
        public StopLoggingRecoveredData()
            : base(s_Type)
        {
        }

        public StopLoggingRecoveredData(int node, DateTime retrievaltime, DateTime recordtime)
            : base(s_Type, node, retrievaltime, recordtime)
        {
        }

        public StopLoggingRecoveredData(StopLoggingRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
        }

        /// <summary>
        /// Convert the stop logging data to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendFormat("NodeID[{0}]- Stop Logging Record.\t[Time {1}]", base.NodeID, RecordTime.ToString());
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return String.Format("{0},{1}", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        /// <summary>
        /// This type adds no columns, so its row is exactly the base columns.
        /// </summary>
        public override string CsvData()
        {
            return base.CsvData();
        }
    }

    /// <summary>
    /// Stop logging reason 
    /// </summary>
    public class StopLoggingReasonRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eStopLoggingReasonSDT;

        private byte m_Reason;

        public StopLoggingReasonRecoveredData()
            : base(s_Type)
        {
            m_Reason = 0;
        }

        public StopLoggingReasonRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, byte Reason)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Reason = Reason;
        }

        public StopLoggingReasonRecoveredData(StopLoggingReasonRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Reason = aRec.m_Reason;
            }
        }

        /// <summary>
        /// The reason logging was stopped
        /// </summary>
        public byte Reason
        {
            get { return m_Reason; }
            set { m_Reason = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendFormat("NodeID[{0}]- Stop Logging Record.\t[Time {1}],[Reason {2}]", base.NodeID, RecordTime.ToString(), TranslateReason(Reason));
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return String.Format("{0},{1}, Reason ", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            return base.CsvData() + String.Format(",{0}", TranslateReason(m_Reason));
        }

        /// <summary>
        /// Only code 1 has a text meaning; any other value is written as its plain number, so
        /// unknown codes still reach the output.
        /// </summary>
        private static string TranslateReason(byte reason)
        {
            string srt = "";

            switch (reason)
            {
                case 1:
                    srt = "1 = Battery limit reached";
                    break;
                default:
                    srt = String.Format("{0}", reason);
                    break;
            }

            return srt;
        }
    }

    /// <summary>
    /// The most recently logged ping Number of the Transponder (Sent during Burst Data Xfer ONLY)
    /// </summary>
    public class PageNumRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.ePageSDT;

        private UInt32 m_PageNum;

        public PageNumRecoveredData()
            : base(s_Type)
        {
            m_PageNum = 0;
        }

        public PageNumRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, UInt32 pagenum)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_PageNum = pagenum;
        }

        public PageNumRecoveredData(PageNumRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_PageNum = aRec.PageNum;
            }
        }

        /// <summary>
        /// This is the page number for the record; its time is the base RecordTime, which ToString
        /// prints alongside.
        /// </summary>
        public UInt32 PageNum
        {
            get { return m_PageNum; }
            set { m_PageNum = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // RecordTime is formatted with the default culture format here, and no explicit
                // format string is given.
                sb.AppendFormat("NodeID[{0}]- Page Num Record.\t[Page Num{1}], [Page DateTime {2}]",
                    base.NodeID, PageNum, RecordTime);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return String.Format("{0},{1}, PageNum", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            return base.CsvData() + String.Format(",{0}", PageNum);
        }
    }

    /// <summary>
    /// Logged time at the modem
    /// </summary>
    public class TimeRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eTimeSDT;

        /// <summary>
        /// Create a data container that holds the time recorded in the modem at the time of logging
        /// </summary>
        public TimeRecoveredData()
            : base(s_Type)
        {
        }

        public TimeRecoveredData(int node, DateTime retrievaltime, DateTime recordtime)
            : base(s_Type, node, retrievaltime, recordtime)
        {
        }

        /// <summary>
        /// This copies from a StopLoggingRecoveredData, so the new object takes that record's base
        /// fields, which include its data type.
        /// </summary>
        public TimeRecoveredData(StopLoggingRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
        }

        /// <summary>
        /// Convert time data to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendFormat("NodeID[{0}]- Time Record.\t[Time {1}]", base.NodeID, RecordTime.ToString());
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return String.Format("{0},{1}", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            return base.CsvData();
        }
    }

    /// <summary>
    /// Offset  data container
    /// </summary>
    public class OffsetRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eOffsetSDT;

        private double m_Offset;

        /// <summary>
        /// Use when creating a blank record to be filled in
        /// </summary>
        public OffsetRecoveredData()
            : base(s_Type)
        {
            m_Offset = 0.0;
        }

        public OffsetRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, double offset)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Offset = offset;
        }

        public OffsetRecoveredData(OffsetRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Offset = aRec.Offset;
            }
        }

        public double Offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // F3 rounds the displayed value to milliseconds, e.g. 1.23456 prints as "1.235s".
                // CsvData writes the full double instead.
                sb.AppendFormat("NodeID[{0}]- Offset Record.\t[Offset {1:F3}s]", base.NodeID, Offset);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return String.Format("{0},{1}, Offset", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            return base.CsvData() + String.Format(",{0}", Offset);
        }
    }

    /// <summary>
    /// Variable length data recorded in the UW. NOT TO BE CONFUSED WITH VarLen Burst data.
    /// This data is recorded by the modem specifically in the logs.
    /// </summary>
    public class VariableRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eVariableLengthData;

        /// <summary>
        /// The buffer is set at declaration, so it is never null, even for a blank record or a copy
        /// made from a null source.
        /// </summary>
        private List<byte> m_data = new List<byte>();

        /// <summary>
        /// Create a data container for a variable length data set
        /// </summary>
        public VariableRecoveredData()
            : base(s_Type)
        {
        }

        /// <summary>
        /// Create a data container for a variable length data set
        /// </summary>
        public VariableRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, byte[] data)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            // A null byte array makes AddRange throw ArgumentNullException.
            m_data.AddRange(data);
        }

        public VariableRecoveredData(VariableRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                // Clear is kept for safety, although the list is new and empty at this point.
                m_data.Clear();
                m_data.AddRange(aRec.Data);
            }
        }

        /// <summary>
        /// The data itself
        /// </summary>
        public byte[] Data { get { return m_data.ToArray(); } }

        /// <summary>
        /// Convert the variable length data to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendFormat("NodeID[{0}]- Variable Length Data Record.\t[Data {1}]", base.NodeID, TranslateData(Data));
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), GetType()));
            }

            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return String.Format("{0},{1}, Data", RecoveredData.TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            // Bytes are joined with spaces and no commas, so all of the data stays in one CSV
            // column.
            return base.CsvData() + String.Format(",{0}", TranslateData(Data));
        }

        /// <summary>
        /// Each byte becomes a space then two upper-case hex digits, high nibble first; e.g. 0xA7
        /// gives " A7" and 0x05 gives " 05". No bytes give "".
        /// </summary>
        private static string TranslateData(byte[] data)
        {
            string srt = "";

            int tb, ub;

            foreach (byte b in data)
            {
                // Splitting into nibbles keeps the leading zero that a bare {0:X} on the byte
                // would drop.
                tb = b % 16;
                ub = b / 16;
                srt += String.Format(" {0:X}{1:X}", ub, tb);
            }

            return srt;
        }
    }

    /// <summary>
    /// Convenience class for returning display names associated with their enum values
    /// </summary>
    public class DataHelper
    {
        public DataHelper()
        {
        }

        /// <summary>
        /// Get the display name associated with the enum
        /// </summary>
        /// <param name="eDataType">The Data type enum that you want the display name for</param>
        /// <returns>The display name</returns>
        public static string GetSensorName(SensorDataTypes eDataType)
        {
            string sName = string.Empty;

            try
            {
                // GetField returns null for a value that is not a named member, such as a combined
                // or cast number. The null then throws below, and the caller gets an empty string.
                FieldInfo fi = eDataType.GetType().GetField(eDataType.ToString());
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                // A member without a DescriptionAttribute makes this index throw; that is reported
                // and the result is string.Empty.
                sName = attributes[0].Description.ToString();
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), eDataType));
            }

            return sName;
        }

        /// <summary>
        /// Get the enum associated with the display name
        /// </summary>
        /// <param name="sDataType">The data type display name that you want the associated enum for</param>
        /// <returns>The data type enum</returns>
        public static SensorDataTypes GetSensorEnum(string sDataType)
        {
            // The result stays eUnknownSDT only when an exception is thrown inside the try.
            SensorDataTypes type = SensorDataTypes.eUnknownSDT; ;

            try
            {
                // A description with no match makes the helper return null, and unboxing that null
                // throws NullReferenceException here. The catch reports it and keeps eUnknownSDT.
                type = (SensorDataTypes)GetEnumFromDescriptionAttribute(typeof(SensorDataTypes), sDataType);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), type));
            }

            return type;
        }

        /// <summary>
        /// declares a helper method for finding an enum value from the 
        /// display name property of an enum member.
        /// </summary>
        /// <param name="enumType">The type of the enum</param>
        /// <param name="sDescription">The display name of the enum</param>
        /// <returns>A matching enum</returns>
        public static Enum GetEnumFromDescriptionAttribute(Type enumType, string sDescription)
        {
            Enum anEnum = null;

            try
            {
                // A null or empty description is looked up as "Unknown", so it resolves to
                // whichever member carries that description.
                if (string.IsNullOrEmpty(sDescription))
                    sDescription = "Unknown";
                
                // get a list of all the enum values from type
                FieldInfo[] enumFields = enumType.GetFields();
                
                // for each field in the list, see if it has a display name attribute
                foreach (FieldInfo fi in enumFields)
                {
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    // GetFields also returns the enum's instance field value__; that field has no
                    // DescriptionAttribute, so this check skips it.
                    if (attributes.Length > 0)
                    {
                        // Only compile time literal constants (the enum members) are considered.
                        bool bLiteral = (fi.Attributes & FieldAttributes.Literal) == FieldAttributes.Literal;
                        if (bLiteral)
                            if (attributes[0].Description.ToString().Equals(sDescription))
                            {
                                anEnum = (Enum)Enum.Parse(enumType, fi.Name);
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), sDescription));
                Trace.WriteLine("EnumSupport.GetEnumFromDescriptionAttribute \n" + ex.ToString());
                // Any exception gives null, the same result as when no member matches.
                anEnum = null;
            }

            return anEnum;
        }
    }
}
