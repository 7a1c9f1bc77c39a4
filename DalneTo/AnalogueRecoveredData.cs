/*
 * Holds one recovered analogue reading for a node, a single double on top of the RecoveredData
 * fields, and renders it as a log line or as a CSV row.
 */
using System;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class AnalogueRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eAnalogueSDT;

        private double m_Analogue;

        public AnalogueRecoveredData()
            : base(s_Type)
        {
            m_Analogue = 0.0;
        }

        public AnalogueRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, double analogue)
            : base(SensorDataTypes.eAnalogueSDT, node, retrievaltime, recordtime)
        {
            m_Analogue = analogue;
        }

        /// <summary>
        /// Copies the reading from aRec; a null aRec leaves it at 0.0.
        /// </summary>
        public AnalogueRecoveredData(AnalogueRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                this.m_Analogue = aRec.Analogue;
            }
        }

        #region Accessors
        public double Analogue
        {
            get { return m_Analogue; }
            set { m_Analogue = value; }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Three decimals in the current culture, so 2.5 appears as 2.500; a formatting
                // exception is reported and an empty string is returned.
                sb.AppendFormat("NodeID[{0}]-Analogue Record : [{1:F3}???]", NodeID, Analogue);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The single Analogue header must line up with the one value CsvData appends after the
        /// base row.
        /// </summary>
        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Analogue", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            return base.CsvData() + string.Format(",{0}", this.Analogue);
        }
    }
}
