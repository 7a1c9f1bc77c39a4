/*
 * Holds one recovered heading, pitch and roll record for a node, extended with heave, surge and
 * sway and a 16-bit status. ToString, CsvColumns and CsvData all list the values in the order
 * status, heading, pitch, roll, heave, surge, sway. That is also the full constructor's parameter
 * order. Keeping the order the same in all four places is what lines each value up with its
 * header.
 */
using System;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class HRPHSSRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eHrphssSDT;

        /// <summary>
        /// Status as supplied by the caller; it is kept and printed as a plain number, with no
        /// meaning attached here.
        /// </summary>
        private ushort m_Status;
        private double m_Heading;
        private double m_Pitch;
        private double m_Roll;
        private double m_Heave;
        private double m_Surge;
        private double m_Sway;

        /// <summary>
        /// All values start at zero; the explicit assignments repeat the field defaults.
        /// </summary>
        public HRPHSSRecoveredData()
            : base(s_Type)
        {
            m_Status = 0;
            m_Heading = 0.0;
            m_Pitch = 0.0;
            m_Roll = 0.0;
            m_Heave = 0.0;
            m_Surge = 0.0;
            m_Sway = 0.0;
        }


        public HRPHSSRecoveredData(int node, DateTime retrievaltime, DateTime recordtime,
            ushort nStatus, double heading, double pitch, double roll, double heave, double surge, double sway)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Status = nStatus;
            m_Heading = heading;
            m_Pitch = pitch;
            m_Roll = roll;
            m_Heave = heave;
            m_Surge = surge;
            m_Sway = sway;
        }

        /// <summary>
        /// Copies all seven values from aRec; a null aRec leaves them at zero.
        /// </summary>
        public HRPHSSRecoveredData(HRPHSSRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                this.m_Status = aRec.Status;
                this.m_Heading = aRec.Heading;
                this.m_Pitch = aRec.Pitch;
                this.m_Roll = aRec.Roll;
                this.m_Heave = aRec.Heave;
                this.m_Surge = aRec.Surge;
                this.m_Sway = aRec.Sway;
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

        public double Heave
        {
            get { return m_Heave; }
            set { m_Heave = value; }
        }

        public double Surge
        {
            get { return m_Surge; }
            set { m_Surge = value; }
        }

        public double Sway
        {
            get { return m_Sway; }
            set { m_Sway = value; }
        }

        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Each angle and offset shows three decimals in the current culture, so a heading
                // of 123.4567 appears as 123.457, while Status prints as an integer.
                sb.AppendFormat("NodeID[{0}]-HRP Record : [Status {1}],[Heading {2:F3}Deg], [Pitch {3:F3}Deg], [Roll {4:F3}Deg], [Heave {5:F3}Deg], [Surge {6:F3}Deg], [Sway {7:F3}Deg]",
                                NodeID, Status, Heading, Pitch, Roll, Heave, Surge, Sway);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Status, Heading Deg, Pitch Deg, Roll Deg, Heave Deg, Surge Deg, Sway Deg", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            // Full-precision values in the current culture, seven of them after the base row,
            // matching the seven headers from CsvColumns.
            return base.CsvData() + string.Format(",{0},{1},{2},{3},{4},{5},{6}",
                                                    this.Status, this.Heading, this.Pitch, this.Roll,
                                                    this.Heave, this.Surge, this.Sway);
        }
    }
}
