/*
 * Turns a three-byte analogue record into an AnalogueData entry by scaling a signed 16-bit raw
 * value by one hundredth, and renders entries as text and CSV rows. Decode is called on a parser
 * instance and adds the new record to the shared list in RecoveredData through Add, stamping it
 * with the node and times last set by RecoveredData.setDefaults.
 */
using System;
using System.Text;

using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    public class AnalogueData : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eAnalogueSDT;

        public const byte bType = 6;    // this is the type of data we parse

        /// <summary>
        /// Record length in bytes: one leading byte at nPos that Decode does not read, then the
        /// two-byte value.
        /// </summary>
        public const int Size = 3;
        public const string sTypeString = "ANA";

        private double m_Analogue;

        public AnalogueData() : base(SensorDataTypes.eAnalogueSDT)
        {
            m_Analogue = 0;
        }

        /// <summary>
        /// AnalogueData constructor.
        /// </summary>
        /// <param name="node">The node ID.</param>
        /// <param name="retrievaltime">The retrieval time of the reading.</param>
        /// <param name="recordtime">The record time of the reading.</param>
        /// <param name="analogue">The analogue reading.</param>
        public AnalogueData(int node, DateTime retrievaltime, DateTime recordtime, double analogue)
                : base(SensorDataTypes.eAnalogueSDT, node, retrievaltime, recordtime)
        {
            m_Analogue = analogue;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="aRec">The record to copy.</param>
        public AnalogueData(AnalogueData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_Analogue    = aRec.Analogue;
            }
        }

        /// <summary>
        /// Gets the analogue reading.
        /// </summary>
        public   double Analogue
        {
            get { return (m_Analogue); }
        }

        protected override string getType()
        {
            return (sTypeString);
        }

        public  override int getSize()
        {
            return (Size);
        }

        public  override String getColumnHeader()
        {
            return (CsvColumns());
        }

        public override int Decode(byte[] bData, int nPos)
        {
            // Cleared first so RecoveredData.isValid is true only when this call adds a record;
            // Add sets it back to true.
            s_bValid = false;

            // When too few bytes remain nothing is added, but nPos + Size is still returned. For
            // nPos 10 and a 13-byte buffer, indices 11 and 12 are read.
            if (nPos + Size <= bData.Length)
            {
                // BitConverter combines the two bytes in host byte order; on a little-endian host
                // 0x39,0x30 gives 12345, stored as 123.45, and 0xFF,0xFF gives -1, stored as
                // -0.01.
                short nVal = CastConvertInt16(bData, nPos + 1);
                double nAnalogue = nVal / 100.0;
                Add(new AnalogueData(s_NodeId, s_RetrievalTime, s_RecordTime, nAnalogue));
            }

            return (nPos + Size);
        }

        /// <summary>
        /// Display as string
        /// </summary>
        public    override string ToString()
        {
            StringBuilder oSB = new StringBuilder();
            try
            {
                oSB.AppendFormat("NodeID[{0}]-Analogue Record : [{1:F2}???]", NodeID, Analogue);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(),GetType()));
            }
            return (oSB.ToString());
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Analogue", sTypeString, RecoveredData.CsvColumns());
        }

        public override   String CsvData()
        {
            return (base.CsvData() + string.Format(",{0}", Analogue ));
        }
    }
}
