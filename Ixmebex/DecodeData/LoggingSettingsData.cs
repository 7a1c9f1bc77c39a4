/*
 * Decodes a fixed 19-byte logging-settings record from a byte buffer into a read-only object and
 * formats it as text or CSV. Decode starts at the record's type byte and reads four packed 4-byte
 * time fields and one 16-bit value through RecoveredData's static helpers. It then adds a new
 * instance to RecoveredData.Add, stamped with the node ID, retrieval time and record time from
 * RecoveredData's static state. The instance that calls Decode only parses; the decoded values
 * live in the added object.
 */
using System;
using System.Text;

namespace Ixmebex.DecodeData
{
    public class LoggingSettingsData : RecoveredData
    {

        #region Members
        /// <summary>
        /// LoggingSettings Decoded Constants.
        /// </summary>
        public const SensorDataTypes s_Type = SensorDataTypes.eLoggingSetSDT;
        public const byte bType = 128;// LoggingSettings in ReCitta Network format!
        /// <summary>
        /// One type byte followed by 18 payload bytes: four 4-byte time fields (start, interval,
        /// jitter, sub-interval) at offsets 1, 5, 9 and 13, then the 2-byte wake-up value at offset
        /// 17.
        /// </summary>
        public const int Size = 1 + 18;
        public const string sTypeString = "SLG";

        /// <summary>
        /// LoggingSettings Decoded Members.
        /// </summary>

        private DateTime m_StartLogging;///< UTC Start time for the logging performance in the recovery file.
        private TimeSpan m_LogInterval; /// The nominal time between a sequence of logging events.
        private System.TimeSpan m_Jitter; /// The jitter for each logging event, it's a value about the zero.
        private System.TimeSpan m_SubLogInterval;/// The nominal time between a sequence of logging events within a SeaBird (0 otherwise).
        private Int16 m_WakeUpBlock; /// The time in quarter seconds to establish full comms with the SeaBird (0 otherwise).
        #endregion

        /// <summary>
        /// Parser-only instance: StartLogging starts at DateTime.MinValue and every span and the
        /// wake-up value at zero.
        /// </summary>
        public LoggingSettingsData()
            : base(SensorDataTypes.eLoggingSetSDT)
        {
            m_StartLogging = DateTime.MinValue;
            m_LogInterval = new TimeSpan(0);
            m_Jitter = new TimeSpan(0);
            m_SubLogInterval = new TimeSpan(0);
            m_WakeUpBlock = 0;
        }

        public LoggingSettingsData(int node, DateTime retrievaltime, DateTime recordtime, DateTime startlogging, TimeSpan loginterval, TimeSpan jitter , TimeSpan subloginterval , Int16 wakeupblock)
            : base(SensorDataTypes.eLoggingSetSDT, node, retrievaltime, recordtime)
        {
            m_StartLogging = startlogging;
            m_LogInterval = loginterval;
            m_Jitter = jitter;
            m_SubLogInterval = subloginterval;
            m_WakeUpBlock = wakeupblock;
        }

        /// <summary>
        /// A null argument is still handed to the base constructor, and the fields keep their
        /// default values.
        /// </summary>
        public LoggingSettingsData(LoggingSettingsData aRec)
            : base(aRec)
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

        #region Properties

        public DateTime StartLogging
        {
            get{return m_StartLogging;}
        }
        public TimeSpan LogInterval
        {
            get { return m_LogInterval; }
        }
        public TimeSpan Jitter
        {
            get { return m_Jitter; }
        }
        public TimeSpan SubLogInterval
        {
            get { return m_SubLogInterval; }
        }
        public Int16 WakeUpBlock
        {
            get { return m_WakeUpBlock; }
        }
        #endregion

        #region Subscriber Interface
        /// <summary>
        /// nPos points at the type byte. No record is added unless all 19 bytes fit, but nPos + 19
        /// is returned either way; with a 30-byte buffer and nPos 12, 12 + 19 = 31 &gt; 30, so
        /// nothing is added and 31 is returned.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            // This is cleared before the length check, so it is false after every call, whether or
            // not a record was decoded.
            RecoveredData.s_bValid = false; //need to reset
            if ((nPos + LoggingSettingsData.Size) <= bData.Length)
            {
                byte[] bStartTime = new byte[4];
                Array.Copy(bData, nPos + 1, bStartTime, 0, 4);

                byte[] bLogInterval = new byte[4];
                Array.Copy(bData, nPos + 5, bLogInterval, 0, 4);

                byte[] bJitter = new byte[4];
                Array.Copy(bData, nPos + 9, bJitter, 0, 4);

                byte[] bSubLogInterval = new byte[4];
                Array.Copy(bData, nPos + 13, bSubLogInterval, 0, 4);

                byte[] bWakeBlock = new byte[2];
                Array.Copy(bData, nPos + 17, bWakeBlock, 0, 2);


                // The same 4-byte packed form is read as a DateTime for the start and as a
                // TimeSpan for the three interval fields.
                DateTime nLogStart = RecoveredData.DecodeCompressedTIMEDATE2DateTime(bStartTime, 0);
                TimeSpan nLogInt = RecoveredData.DecodeCompressedTIMEDATE2TimeSpan(bLogInterval, 0);
                TimeSpan nJitter = RecoveredData.DecodeCompressedTIMEDATE2TimeSpan(bJitter, 0);
                TimeSpan nSubLogInt = RecoveredData.DecodeCompressedTIMEDATE2TimeSpan(bSubLogInterval, 0);
                Int16 nWakeBlock = RecoveredData.CastConvertInt16(bWakeBlock, 0);
                


                // Node, retrieval and record times come from RecoveredData's static context, so
                // they must be set before Decode runs for the record to be stamped correctly.
                RecoveredData.Add(new LoggingSettingsData(RecoveredData.s_NodeId,
                    RecoveredData.s_RetrievalTime,
                    RecoveredData.s_RecordTime,
                    nLogStart,
                    nLogInt,
                    nJitter,
                    nSubLogInt,
                    nWakeBlock));
            }
            return nPos + LoggingSettingsData.Size;
        }

        protected override string getType()
        {
            return LoggingSettingsData.sTypeString;
        }

        public override int getSize()
        {
            return LoggingSettingsData.Size;
        }
        public override string getColumnHeader()
        {
            return CsvColumns();
        }


        /// <summary>
        /// If formatting throws, the error is reported through CommsLib and the builder's current
        /// contents, which may be empty, are returned instead of the exception.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                ret.AppendFormat("NodeID[{0}]-Logging Settings Record : [StartLoggingTime {1}],[LogInterval {2}], [Jitter {3}], [SubLogInterval {4}], [Wake Up Block {5}]",
                    NodeID, StartLogging.ToString(), LogInterval.ToString(), Jitter.ToString(), SubLogInterval.ToString(),WakeUpBlock.ToString());
            }
            catch (System.Exception ex)
            {
                Ixmebex.CommsLib6G.CommsLib.Report(Ixmebex.CommsLib6G.DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }
            return ret.ToString();
        }
        public static string CsvColumns()
        {
            return string.Format("{0},{1}, StartLogging,LogInterval,Jitter,SubLogInterval,Wake Up Block", LoggingSettingsData.sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            string rec = base.CsvData();
            // The values are appended after base.CsvData() in the same order as CsvColumns; spans
            // use TimeSpan's default form, so a 15-minute interval is written 00:15:00.
            return rec + string.Format(",{0},{1},{2},{3},{4}",
                StartLogging.ToString(), LogInterval.ToString(), Jitter.ToString(), SubLogInterval.ToString(),WakeUpBlock.ToString());
        }
        #endregion
    }
}
