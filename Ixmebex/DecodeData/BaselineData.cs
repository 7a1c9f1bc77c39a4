/*
 * Decodes 6-byte baseline records into objects that hold the ranging node's address number and a
 * range value in microseconds. It also formats them as text and as CSV rows. For CSV, the address
 * is looked up in the shared node store to add that node's beacon id and TAT.
 */
using System;
using System.Text;
using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    public class BaselineData : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eBaselineSDT;
        public const byte bType = (byte)SensorDataTypes.eBaselineSDT;
        public const int Size = 6;
        public const string sTypeString = "BSL";

        /// <summary>
        /// The ranged node's address as a number, and the range in microseconds.
        /// </summary>
        int m_RangeNode;
        uint m_Range;

        //****** Constructors ******
        public BaselineData()
            : base(SensorDataTypes.eBaselineSDT)
        {
            m_RangeNode = 0;
            m_Range = 0;
        }

        public BaselineData(int node, System.DateTime retrievaltime, System.DateTime recordtime, int rangenode, uint range)
            : base(SensorDataTypes.eBaselineSDT, node, retrievaltime, recordtime)
        {
            m_RangeNode = rangenode;
            m_Range = range;
        }

        // Copy Constructor
        public BaselineData(BaselineData aRec)
            : base(aRec)
        {
            // With a null source the range fields keep their default of 0.
            if (aRec != null)
            {
                m_RangeNode = aRec.RangeNode;
                m_Range = aRec.Range;
            }
        }

        //*******Access Functions ******
        public int RangeNode
        {
            get { return m_RangeNode; }
        }

        public uint Range
        {
            get { return m_Range; }
        }

        public uint RangeMicroSeconds
        {
            get { return m_Range; }
        }

        /// <summary>
        /// Converts microseconds to milliseconds, e.g. 1500 becomes 1.5 and prints as 1.500 in
        /// ToString and CsvData.
        /// </summary>
        public double RangeMilliSeconds
        {
            get { return ((double)m_Range / 1000.0); }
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

        //*************Functions*************
        public override int Decode(byte[] bData, int nPos)
        {
            // Record layout is a type byte, 2 bytes of range node and 3 bytes of range. A
            // truncated record adds nothing, yet the returned position still advances by Size, so
            // the caller's scan moves past it.
            s_bValid = false;
            if (nPos + Size <= bData.Length)
            {
                byte[] bRangeNode = new byte[2];
                // Offset 1 skips the type byte.
                Array.Copy(bData, nPos + 1, bRangeNode, 0, 2);

                byte[] bRange = new byte[3];
                Array.Copy(bData, nPos + 3, bRange, 0, 3);

                UInt16 RangeNode = CastConvertUInt16(bRangeNode, 0);
                UInt32 Range = CastConvertUInt24(bRange, 0);

                // The node id and the retrieval and record times come from state kept by
                // RecoveredData, not from the byte record.
                Add(new BaselineData(s_NodeId, s_RetrievalTime, s_RecordTime, RangeNode, Range));
            }
            return (nPos + Size);
        }

        public override String ToString()
        {
            StringBuilder Data = new StringBuilder();
            // A formatting failure is reported through CommsLib and returns whatever text was
            // built so far.
            try
            {
                Data.AppendFormat("Baseline {0} to {1} in {2:F3} ms", NodeID, RangeNode, RangeMilliSeconds);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return Data.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, RangeNode, RangeAddress, RangeMilliSeconds ms, TAT ms",
                sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            IBaseNodeStore nodeStore = BaseNodeStore.getNodeStore();
            // Zero-padding to four digits makes the number comparable with node address strings
            // such as the "0000" default, e.g. 42 becomes "0042".
            string sRangeNode = m_RangeNode.ToString("D4");
            string sRangedNode = "";

            IBaseNode rangedNode = nodeStore.findNodeFromAddress(sRangeNode);

            int TAT = 0;
            // If no node has that address, the beacon column stays empty and TAT is 0; the column
            // order matches CsvColumns.
            if (rangedNode != null)
            {
                int nBeacon = rangedNode.Id;
                sRangedNode = nBeacon.ToString();
                TAT = rangedNode.TAT;
            }

            return base.CsvData() +
                string.Format(",{0},{1},{2:F3},{3}", sRangedNode, sRangeNode, RangeMilliSeconds, TAT);
        }
    }

}
