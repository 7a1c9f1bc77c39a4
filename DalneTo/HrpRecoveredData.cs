/*
 * Holds one recovered heading, pitch and roll record with a 16-bit status for a node. It renders
 * the record as a log line or as a CSV row after the base RecoveredData fields. CsvColumns and
 * CsvData list status, heading, pitch and roll in the same order, which is also the full
 * constructor's parameter order.
 */
using System;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class HRPRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eHrpSDT;

        private ushort m_Status;
        private double m_Heading;
        private double m_Pitch;
        private double m_Roll;

        /// <summary>
        /// All four values start at zero, the same as the field defaults.
        /// </summary>
        public HRPRecoveredData()
            : base(s_Type)
        {
            m_Status = 0;
            m_Heading = 0.0;
            m_Pitch = 0.0;
            m_Roll = 0.0;
        }

        public HRPRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, ushort nStatus, double heading, double pitch, double roll)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Status = nStatus;
            m_Heading = heading;
            m_Pitch = pitch;
            m_Roll = roll;
        }

        /// <summary>
        /// Copies the four values; a null aRec leaves them at zero.
        /// </summary>
        public HRPRecoveredData(HRPRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                this.m_Status = aRec.Status;
                this.m_Heading = aRec.Heading;
                this.m_Pitch = aRec.Pitch;
                this.m_Roll = aRec.Roll;
            }
        }

        #region Accessors

        public ushort Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        public double Heading
        {
            get { return m_Heading; }
            set { m_Heading = value; }
        }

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
                // Angles are rounded to three decimals for display only, so a pitch of -1.23456
                // shows as -1.235 while the stored value keeps full precision.
                sb.AppendFormat("NodeID[{0}]-HRP Record : [Status {1}],[Heading {2:F3}Deg], [Pitch {3:F3}Deg], [Roll {4:F3}Deg]", NodeID, Status, Heading, Pitch, Roll);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Status, Heading Deg, Pitch Deg, Roll Deg", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            // Status is written as a decimal integer, so 513 appears as 513, followed by the three
            // angles at full precision in the current culture.
            return base.CsvData() + string.Format(",{0},{1},{2},{3}", this.Status, this.Heading, this.Pitch, this.Roll);
        }
    }
}
