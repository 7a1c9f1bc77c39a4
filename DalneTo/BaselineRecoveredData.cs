/*
 * Holds one recovered baseline measurement, the travel time in microseconds from this node to
 * another node. Range and RangeMicroSeconds read and write the same raw field, and
 * RangeMilliSeconds converts it. CsvData also looks up the other node in the shared node store to
 * add its Id and TAT. When the address is not found it falls back to an empty Id and a TAT of 0.
 */
using System;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class BaselineRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eBaselineSDT;

        /// <summary>
        /// Other end of the baseline; CsvData uses its decimal text as the address to look up.
        /// </summary>
        private int m_RangeNode;
        /// <summary>
        /// Raw range in microseconds, shared by three accessors.
        /// </summary>
        private uint m_Range;

        public BaselineRecoveredData()
            : base(s_Type)
        {
            m_RangeNode = 0;
            m_Range = 0;
        }

        public BaselineRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, int rangenode, uint range)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_RangeNode = rangenode;
            m_Range = range;
        }

        public BaselineRecoveredData(BaselineRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                this.m_RangeNode = aRec.RangeNode;
                this.m_Range = aRec.Range;
            }
        }

        #region Accessors
        public int RangeNode
        {
            get { return m_RangeNode; }
            set { m_RangeNode = value; }
        }

        public uint Range
        {
            get { return m_Range; }
            set { m_Range = value; }
        }

        public uint RangeMicroSeconds
        {
            get { return m_Range; }
            set { m_Range = value; }
        }

        /// <summary>
        /// Reading divides by 1000, so 12345 gives 12.345 ms. Writing multiplies by 1000 and
        /// truncates toward zero, so 1.2345 ms stores 1234, not 1235.
        /// </summary>
        public double RangeMilliSeconds
        {
            get { return (double)m_Range / (double)(1000); }
            set { m_Range = (uint)(value * (double)(1000)); }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.AppendFormat("Baseline {0} to {1} in {2:F3} ms", NodeID, RangeNode, RangeMilliSeconds);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        public static string CsvColumns()
        {
            // The RangeNode column receives the looked-up node Id and RangeAddress the raw
            // m_RangeNode, matching the order CsvData writes them.
            return string.Format("{0},{1}, RangeNode, RangeAddress, RangeMilliSeconds ms, TAT ms", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            IBaseNodeStore bstore = BaseNodeStore.getNodeStore();
            string str = m_RangeNode.ToString();
            string id = "";
            int nTAT = 0;

            // The lookup runs on every CsvData call; a miss keeps the empty Id and zero TAT set
            // above.
            BaseNode bnRange = bstore.findNodeFromAddress(str);
            if(bnRange != null)
            {
                id = (bnRange.Id).ToString();
                nTAT = bnRange.TAT;
            }

            return base.CsvData() + string.Format(",{0},{1},{2},{3}", id, str, this.RangeMilliSeconds, nTAT);
        }
    }
}
