/*
 * Holds one recovered inclinometer reading for a node, pitch and roll as doubles. It renders the
 * reading as a log line with three decimals or as a CSV row with full precision after the base
 * RecoveredData fields. CsvColumns names the two values in the same order CsvData writes them.
 */
using System;
using System.Text;
using System.Globalization;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class InclinometerRecoveredData : RecoveredData
    {
        /// <summary>
        /// Sensor type used by the default constructor and in the CsvColumns header.
        /// </summary>
        private static SensorDataTypes s_Type = SensorDataTypes.eInclinometerSDT;

        private double m_Pitch;
        private double m_Roll;

        public InclinometerRecoveredData()
            : base(s_Type)
        {
            m_Pitch = 0.0;
            m_Roll = 0.0;
        }

        public InclinometerRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, double pitch, double roll)
            : base(SensorDataTypes.eInclinometerSDT, node, retrievaltime, recordtime)
        {
            m_Pitch = pitch;
            m_Roll = roll;
        }

        /// <summary>
        /// A null aRec leaves pitch and roll at zero.
        /// </summary>
        public InclinometerRecoveredData(InclinometerRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                this.m_Pitch = aRec.Pitch;
                this.m_Roll = aRec.Roll;
            }
        }

        #region Accessors
        public double Pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public double Roll
        {
            get { return m_Roll; }
            set { m_Roll = value; }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Three decimals in the current culture, so a roll of 0.12345 shows as 0.123.
                // Changes smaller than 0.0005 are hidden in this line but kept in CsvData.
                sb.AppendFormat("NodeID[{0}]-Inclinometer Record : [Pitch {1:F3}Rad], [Roll {2:F3}Rad]", NodeID, Pitch, Roll);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Two headers after the base ones, in the same pitch-then-roll order that CsvData appends.
        /// </summary>
        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Pitch(Rads), Roll(Rads)", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            // Values use invariant-culture formatting, so the decimal separator is always a period
            // and each value stays within its own column.
            return base.CsvData() + string.Format(CultureInfo.InvariantCulture, ",{0},{1}", this.Pitch, this.Roll);
        }
    }
}
