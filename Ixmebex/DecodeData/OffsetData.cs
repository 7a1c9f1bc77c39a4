/*
 * Decodes a 5-byte offset record, a type byte plus one 4-byte value, into an OffsetData and
 * formats it for display and CSV. Decode reads the value with
 * RecoveredData.CastConvert4ByteDouble, stamps the result with the node and times from
 * RecoveredData's static context, and hands it to RecoveredData.Add. Offset has a public setter,
 * so a decoded record can be changed afterwards.
 */
using System;
using System.Text;

namespace Ixmebex.DecodeData
{
    public class OffsetData : RecoveredData
    {

        #region Members
        /// <summary>
        /// Offset Decoded Constants.
        /// </summary>
        public const SensorDataTypes s_Type = SensorDataTypes.eOffsetSDT;
        public const int Size = 1 + 4;
        public const string sTypeString = "OFF";

        /// <summary>
        /// Offset Decoded Members.
        /// </summary>

        private double m_Offset;/// Entered value for the Data.

        #endregion

        public OffsetData() : base(SensorDataTypes.eOffsetSDT)
        {
            m_Offset = 0;
        }
        public OffsetData(int node, DateTime retrievaltime, DateTime recordtime, double offset)
            : base(SensorDataTypes.eOffsetSDT, node, retrievaltime, recordtime)
        {
            m_Offset = offset;
        }

        public OffsetData(OffsetData aRec):base(aRec)
        {
            if(aRec!=null)
            {
                m_Offset = aRec.Offset;
            }
        }


        #region Properties

        public double Offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        #endregion

        #region Subscriber Interface
        /// <summary>
        /// The record must fit in bData to be added, yet nPos always advances by 5; with a 10-byte
        /// buffer and nPos 7, 7 + 5 = 12 &gt; 10, so nothing is added and 12 is returned.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData aRec = null;
            RecoveredData.s_bValid = false; //need to reset
            if ((nPos + OffsetData.Size) <= bData.Length)
            {
                byte[] bOffset = new byte[4];
                System.Array.Copy(bData, nPos + 1, bOffset, 0, 4);
                double fOffset = RecoveredData.CastConvert4ByteDouble(bOffset,0);

                aRec = new OffsetData(RecoveredData.s_NodeId ,RecoveredData.s_RetrievalTime ,RecoveredData.s_RecordTime ,  fOffset);
                RecoveredData.Add(aRec);
            }
            nPos += OffsetData.Size;
            return nPos;
        }

        protected override string getType()
        {
            return OffsetData.sTypeString;
        }

        public override int getSize()
        {
            return OffsetData.Size;
        }
        public override string getColumnHeader()
        {
            return CsvColumns();
        }


        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                // Offset is shown to three decimals with an "s" suffix, so 2.71828 appears as
                // 2.718s; a formatting failure is reported through CommsLib, and the text built so
                // far is returned.
                ret.AppendFormat("NodeID[{0}]- Offset Record.\t[Offset {1:F3}s]",NodeID, Offset);
            }
            catch (System.Exception ex)
            {
                Ixmebex.CommsLib6G.CommsLib.Report(Ixmebex.CommsLib6G.DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }
            return ret.ToString();
        }
        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Offset", OffsetData.sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            string rec = base.CsvData();

            // Uses the same three-decimal form as ToString, appended after the base columns to
            // line up with CsvColumns.
            return rec + string.Format(",{0:F3}", Offset);
        }
        #endregion
    }
}
