/////////////////////////////////////////////////////////////////////////////
//
// Name: StopLoggingData.cs
//
// Description: This file encodes and decodes the Stop Logging 
//              recovery data embedded in a ranging response.
//
/////////////////////////////////////////////////////////////////////////////

using System;
using System.Text;
using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    /// <summary>
    /// This class supports the decoding of the Stop Logging Data. 
    /// </summary>
    public class StopLoggingData : RecoveredData
    {
        // Class constants.
        public const SensorDataTypes s_Type = SensorDataTypes.eStopLoggingSDT;
        public const Byte bType = 131;
        public const int Size = 1;
        public const string sTypeString = "STP";

        /// <summary>
        /// Default constructor - instantiates class with zero values.
        /// </summary>
        public StopLoggingData() : base(SensorDataTypes.eStopLoggingSDT) { }

        /// <summary>
        /// Node and both times come from the enclosing decode context; this record type has no
        /// fields of its own.
        /// </summary>
        public StopLoggingData(int node, DateTime retrievaltime, DateTime recordtime) : 
            base(SensorDataTypes.eStopLoggingSDT, node, retrievaltime, recordtime) { }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public StopLoggingData(StopLoggingData aRec) : base(aRec) { }

        /// <summary>
        /// This function decodes the incoming data bytes 
        /// and translates it into a Stop Logging record.
        /// </summary>
        /// <param name="bData"></param>
        /// <param name="nPos"></param>
        /// <returns></returns>
        public override int Decode(Byte[] bData, int nPos)
        {
            // The valid flag is cleared first so that callers see false if anything below throws
            // before the record is added.
            s_bValid = false;

            // The TimeStamp is hidden in each record decoded
            Add(new StopLoggingData(s_NodeId, s_RetrievalTime, s_RecordTime));
            // This record carries no payload, so decoding never fails once the type byte has been
            // reached.
            s_bValid = true;

            // A stop logging record is only its type byte, so the caller's position moves on by
            // exactly Size (1) bytes.
            return (nPos + Size);
        }

        protected override string getType()
        {
            return sTypeString;
        }

        public override int getSize()
        {
            return Size;
        }

        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            try
            {
                s.AppendFormat("NodeID[{0}]- Stop Logging Record.\t[Time {1}]", NodeID, RecordTime.ToString());
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return s.ToString();
        }


        /// <summary>
        /// The type tag comes first so rows of different record types can be told apart in one
        /// spreadsheet.
        /// </summary>
        public static string CsvColumns()
        {
            return string.Format("{0},{1}", sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            return base.CsvData();
        }
    }

    /// <summary>
    /// This class supports the decoding of the Stop Logging Reason Data. 
    /// </summary>
    public class StopLogReasonData : RecoveredData
    {
        // Class constants.
        public const SensorDataTypes s_Type = SensorDataTypes.eStopLoggingReasonSDT;
        public const Byte bType = 132;
        public const int Size = 2;
        public const string sTypeString = "STPR";

        private byte m_Reason;

        /// <summary>
        /// Default constructor - instantiates class with zero values.
        /// </summary>
        public StopLogReasonData() : base(SensorDataTypes.eStopLoggingReasonSDT) { 
            m_Reason = 0;
        }

        public StopLogReasonData(int node, DateTime retrievaltime, DateTime recordtime, byte Reason) : 
            base(SensorDataTypes.eStopLoggingReasonSDT, node, retrievaltime, recordtime) {
            m_Reason = Reason;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public StopLogReasonData(StopLogReasonData aRec) : base(aRec) {
            // A null source leaves the reason at its default of zero instead of throwing.
            if (aRec != null)
            {
                m_Reason = aRec.m_Reason;
            }
        }

        public byte Reason { get { return m_Reason; } set { m_Reason = value; } }

        /// <summary>
        /// This function decodes the incoming data bytes 
        /// and translates it into a Stop Logging Reason record.
        /// </summary>
        /// <param name="bData"></param>
        /// <param name="nPos"></param>
        /// <returns></returns>
        public override int Decode(Byte[] bData, int nPos)
        {
            s_bValid = false;
            // Two bytes are needed: the type byte at nPos and the reason byte at nPos+1.
            if (bData.Length >= nPos + Size)
            {
                // The TimeStamp is hidden in each record decoded
                Add(new StopLogReasonData(s_NodeId, s_RetrievalTime, s_RecordTime, bData[nPos+1]));
                s_bValid = true;
            }

            // The position always advances by 2, even when the buffer is too short and no record
            // is added, so the caller stays aligned with the record size.
            return (nPos + Size);
        }

        protected override string getType()
        {
            return sTypeString;
        }

        public override int getSize()
        {
            return Size;
        }

        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            try
            {
                s.AppendFormat("NodeID[{0}]- Stop Logging Record.\t[Time {1}],[Reason {2}]", NodeID, RecordTime.ToString(), TranslateReason(Reason));
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return s.ToString();
        }

        public static string CsvColumns()
        {
            // The added Reason column matches the single extra value appended by CsvData.
            return string.Format("{0},{1}, Reason ", sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            return base.CsvData() + string.Format(",{0}", TranslateReason(m_Reason));
        }

        /// <summary>
        /// Only reason 1 has a text; any other value is written as its plain number, so unknown
        /// reasons still appear in the output.
        /// </summary>
        private static string TranslateReason(byte reason)
        {
            string s = "";
            switch(reason)
            {
                case 1: s = "1 = Battery limit reached"; break;
                default: s = string.Format("{0}", reason); break;
            }
            return s;
        }
    }
}
