/*
 * Decodes a 10-byte sensor configuration record (a type byte, a sensor number byte, three signed
 * 16-bit counts and a 16-bit flag word) and formats it for display and CSV. Decode copies each
 * 2-byte field into its own buffer and converts it with RecoveredData's static helpers. It then
 * adds a new record stamped with the node and times from RecoveredData's static context. All five
 * fields have public setters, so a decoded record can be changed afterwards. The flags are shown
 * as four hex digits: with a 0x prefix in text and without one in CSV.
 */
using System;
using System.Text;

namespace Ixmebex.DecodeData
{
    public class SensorConfigData : RecoveredData
    {

        #region Members
        /// <summary>
        /// SensorConfig Decoded Constants.
        /// </summary>
        public const SensorDataTypes s_Type = SensorDataTypes.eSensorCfgSDT;
        public const byte bType = 129;// SensorCfg in ReCitta Network format!
        /// <summary>
        /// The sensor number is at offset 1, the main count at 2, the secondary count at 4, the
        /// count to first log at 6, and the flags at 8 and 9.
        /// </summary>
        public const int Size = 1 + 9;
        public const string sTypeString = "SNS";

        /// <summary>
        /// SensorConfig Decoded Members.
        /// </summary>

        private byte m_SensorNum;
        private short m_MainLogCount;
        private short m_SecondaryLogCount;
        private short m_CountToFirstLog;
        private ushort m_LoggingFlags;

        #endregion

        public SensorConfigData() : base(SensorDataTypes.eSensorCfgSDT)
        {
            m_SensorNum = 0;
            m_MainLogCount = 0;
            m_SecondaryLogCount = 0;
            m_CountToFirstLog = 0;
            m_LoggingFlags = 0;
        }
        public SensorConfigData(int node, DateTime retrievaltime, DateTime recordtime, byte sensornum, short mainlogcount, short secondarylogcount, short counttofirstlog, ushort loggingflags)
            : base(SensorDataTypes.eSensorCfgSDT, node, retrievaltime, recordtime)
        {
            m_SensorNum = sensornum;
            m_MainLogCount = mainlogcount;
            m_SecondaryLogCount = secondarylogcount;
            m_CountToFirstLog = counttofirstlog;
            m_LoggingFlags = loggingflags;
        }

        public SensorConfigData(SensorConfigData aRec):base(aRec)
        {
            if(aRec!=null)
            {
                m_SensorNum = aRec.SensorNum;
                m_MainLogCount = aRec.MainLogCount;
                m_SecondaryLogCount = aRec.SecondaryLogCount;
                m_CountToFirstLog = aRec.CountToFirstLog;
                m_LoggingFlags = aRec.LoggingFlags;
            }
        }


        #region Properties

        public byte SensorNum
        {
            get {
                return m_SensorNum;
            }
            set
            {
                m_SensorNum = value;
            }
        }

        public Int16 MainLogCount
        {
            get {
                return m_MainLogCount;
            }
            set
            {
                m_MainLogCount = value;
            }
        }

        public Int16 SecondaryLogCount
        {
            get {
                return m_SecondaryLogCount;
            }
            set
            {
                m_SecondaryLogCount = value;
            }
        }


        public Int16 CountToFirstLog
        {
            get
            {
                return m_CountToFirstLog;
            }
            set
            {
                m_CountToFirstLog = value;
            }
        }

        public ushort LoggingFlags
        {
            get
            {
                return m_LoggingFlags;
            }
            set
            {
                m_LoggingFlags = value;
            }
        }

        #endregion

        #region Subscriber Interface
        /// <summary>
        /// Nothing is added unless all 10 bytes fit, but nPos + 10 is always returned; for a
        /// 15-byte buffer and nPos 8, 18 &gt; 15, so no record is added and 18 is returned.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData.s_bValid = false; //need to reset
            if ((nPos + SensorConfigData.Size) <= bData.Length)
            {
                // The sensor number is taken as the raw byte with no conversion.
                byte bSensorNum = bData[nPos + 1];
                byte[] bMainLogCount = new byte[2];
                Array.Copy(bData, nPos + 2, bMainLogCount, 0, 2);
                byte[] bSecondLogCount = new byte[2];
                Array.Copy(bData, nPos + 4, bSecondLogCount, 0, 2);
                byte[] bCountToFirstLog = new byte[2];
                Array.Copy(bData, nPos + 6, bCountToFirstLog, 0, 2);
                byte[] bLoggingFlags = new byte[2];
                Array.Copy(bData, nPos + 8, bLoggingFlags, 0, 2);

                // The counts are signed, so a raw value with every bit set reads as -1 rather than
                // 65535.
                Int16 nMainLogCount = RecoveredData.CastConvertInt16(bMainLogCount, 0);
                Int16 nSecondaryLogCount = RecoveredData.CastConvertInt16(bSecondLogCount, 0);
                Int16 nCountToFirstLog = RecoveredData.CastConvertInt16(bCountToFirstLog, 0);
                // The flag word is read as unsigned, so a value with the top bit set, such as
                // 0x8001, stays 32769 instead of turning negative as an Int16 would.
                ushort nLoggingFlags = RecoveredData.CastConvertUInt16(bLoggingFlags, 0);

                RecoveredData.Add(new SensorConfigData(RecoveredData.s_NodeId,
                    RecoveredData.s_RetrievalTime,
                    RecoveredData.s_RecordTime,
                    bSensorNum,
                    nMainLogCount,
                    nSecondaryLogCount,
                    nCountToFirstLog,
                    nLoggingFlags));
            }
            return nPos + SensorConfigData.Size;
        }

        protected override string getType()
        {
            return SensorConfigData.sTypeString;
        }

        public override int getSize()
        {
            return SensorConfigData.Size;
        }
        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        /// <summary>
        /// A formatting failure is reported through CommsLib and the text built so far is returned
        /// rather than the exception.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                // X4 pads the flags to four hex digits, so a value of 165 shows as 0x00A5.
                ret.AppendFormat("NodeID[{0}]-SensorConfig Record : [SensorNum {1}],[Main Log Count {2}], [Secondary Log Count {3}], [Count to First Log {4}], [Logging Flags 0x{5:X4}]",
                    NodeID, SensorNum, MainLogCount, SecondaryLogCount, CountToFirstLog, LoggingFlags);
            }
            catch (System.Exception ex)
            {
                Ixmebex.CommsLib6G.CommsLib.Report(Ixmebex.CommsLib6G.DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }
            return ret.ToString();
        }
        public static string CsvColumns()
        {
            
            // The header columns follow the same order as the values CsvData appends after the
            // base columns.
            return string.Format("{0},{1}, SensorNum, MainLogCount, SecondaryLogCount, CountToFirstLog, LoggingFlags",
                SensorConfigData.sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            string rec = base.CsvData();
            // The flags are written as the same four hex digits without the prefix, so 165 is
            // written 00A5.
            return rec + string.Format(",{0},{1},{2},{3},{4:X4}",
                SensorNum, MainLogCount, SecondaryLogCount, CountToFirstLog, LoggingFlags);
        }
        #endregion
    }

}
