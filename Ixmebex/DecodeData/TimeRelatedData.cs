/*
 * Decodes two record kinds that carry no sensor reading: a time record that sets the shared record
 * time, and a variable-length record holding raw bytes. TimeData.Decode stores its decoded time in
 * RecoveredData.s_RecordTime, which the Decode methods here and in the other record classes copy
 * into the records they build. Time records must therefore be decoded before the records they
 * stamp. VariableData reads a length byte after the leading byte and then that many payload bytes,
 * so its record takes two bytes plus the length.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ixmebex.DecodeData
{
    #region Time data

    public class TimeData : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eTimeSDT;
        public const byte bType = (byte)s_Type;
        /// <summary>
        /// Size is 5: the leading byte and four bytes of encoded time.
        /// </summary>
        public const int Size = sizeof(byte) + sizeof(uint);
        public const string sTypeString = "TIM";

        public TimeData()
            : base(SensorDataTypes.eTimeSDT)
        {
        }
        public TimeData(int node, DateTime retrievaltime, DateTime recordtime)
            : base(SensorDataTypes.eTimeSDT, node, retrievaltime, recordtime)
        {
        }
        public TimeData(TimeData aRec)
            : base(aRec)
        {
        }

        /// <summary>
        /// The decoded time replaces the shared record time before the time record is built, so the
        /// record carries its own value. A too-short buffer leaves the shared time unchanged, and
        /// nPos + 5 is returned either way.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            s_bValid = false;

            if (nPos + Size <= bData.Length)
            {
                byte[] bDecoded = new byte[sizeof(uint)];
                Array.Copy(bData, nPos + 1, bDecoded, 0, sizeof(uint));
                DateTime dtDecoded = DecodeCompressedTIMEDATE2DateTime(bDecoded, 0);
                RecoveredData.s_RecordTime = dtDecoded;
                Add(new TimeData(s_NodeId, s_RetrievalTime, s_RecordTime));
            }
            return nPos + Size;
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
            StringBuilder sbRecordDetails = new StringBuilder();

            try
            {
                sbRecordDetails.AppendFormat("NodeID[{0}]- Time Record.\t[Time {1}]", NodeID, RecordTime.ToString());
            }
            catch (Exception err)
            {
                CommsLib6G.CommsLib.Report(CommsLib6G.DbgLevel.eError, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", err.ToString(), this.GetType()));
            }

            return sbRecordDetails.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}", sTypeString, RecoveredData.CsvColumns());
        }

        /// <summary>
        /// Writes only the base columns, matching CsvColumns, which adds no columns of its own.
        /// </summary>
        public override string CsvData()
        {
            string retString = base.CsvData();
            return retString;
        }

    }


    public class VariableData : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eVariableLengthData;
        public const byte bType = (byte)s_Type;
        /// <summary>
        /// Size is 2, the leading byte and the length byte; the payload bytes are counted on top of
        /// it.
        /// </summary>
        public const int Size = sizeof(byte) + sizeof(byte);
        public const string sTypeString = "VAR";

        public VariableData()
            : base(SensorDataTypes.eVariableLengthData)
        {
        }
        /// <summary>
        /// The bytes are copied into the list, so later changes to the caller's array do not reach
        /// the record; a null data throws from AddRange.
        /// </summary>
        public VariableData(int node, DateTime retrievaltime, DateTime recordtime, byte[] data)
            : base(SensorDataTypes.eVariableLengthData, node, retrievaltime, recordtime)
        {
            m_data.AddRange(data);
        }
        public VariableData(VariableData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_data.Clear();
                m_data.AddRange(aRec.Data);
            }
        }
        /// <summary>
        /// Returns a new array on each call, so changing it leaves the record unchanged.
        /// </summary>
        public byte[] Data
        {
            get { return m_data.ToArray(); }
        }

        public override int Decode(byte[] bData, int nPos)
        {
            s_bValid = false;

            // The length byte at nPos + 1 must be inside the buffer; otherwise the position moves
            // on by 2.
            if ((nPos + 1) < bData.Length)
            {
                byte len = bData[nPos + 1];
                // The last payload byte, at nPos + 1 + len, must be inside the buffer. With len 3,
                // the payload is nPos+2 to nPos+4 and the next record starts at nPos+5. A len of 0
                // gives an empty record. If the payload does not fit, only 2 bytes are skipped, so
                // the next call starts inside the payload.
                if ((nPos + 1 + len) < bData.Length)
                {
                    byte[] tmpBytes = new byte[len];
                    Array.Copy(bData, nPos + 2, tmpBytes, 0, len);

                    Add(new VariableData(s_NodeId, s_RetrievalTime, s_RecordTime, tmpBytes));
                    nPos += (Size + len);
                }
                else
                    nPos += Size;
            }
            else
                nPos += Size;

            return nPos;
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
            StringBuilder sbRecordDetails = new StringBuilder();

            try
            {
                sbRecordDetails.AppendFormat("NodeID[{0}]- Variable Length Data Record.\t[Data {1}]", NodeID, TranslateData(Data));
            }
            catch (Exception err)
            {
                CommsLib6G.CommsLib.Report(CommsLib6G.DbgLevel.eError, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", err.ToString(), this.GetType()));
            }

            return sbRecordDetails.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Data", sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string retString = base.CsvData();
            retString += string.Format(",{0}", TranslateData(Data));
            return retString;
        }

        /// <summary>
        /// Each byte is written as its quotient and remainder by 16, each printed as one hex digit. For
        /// example, 58 gives " 3A" (3 and 10).
        /// </summary>
        static string TranslateData(byte[] data)
        {
            // An empty array gives an empty string; otherwise each byte adds three characters.
            string sRet = "";
            foreach (byte bDec in data)
            {
                int lo = bDec % 16;
                int hi = bDec / 16;

                sRet += string.Format(" {0:X}{1:X}", hi, lo);
            }
            return sRet;
        }

        #region Private variables
        List<byte> m_data = new List<byte>();
        #endregion
    }

    #endregion
}
