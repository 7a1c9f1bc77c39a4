/*
 * Holds one recovered accelerometer sample (sway, surge and heave) for a node on top of the shared
 * RecoveredData fields. It renders the sample either as a log line or as a CSV row. The static
 * CsvColumns builds the header from the type name and the base headers, and CsvData appends the
 * three values after the base row, so both must keep the same column order.
 */
using System;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class AccelerometerRecoveredData : RecoveredData
    {
        /// <summary>
        /// Sensor type shared by the default constructor and CsvColumns, so the header names the
        /// same type as records built without arguments.
        /// </summary>
        private static SensorDataTypes s_Type = SensorDataTypes.eAccelerometerSDT;

        private double m_Sway;
        private double m_Surge;
        private double m_Heave;

        public AccelerometerRecoveredData()
            : base(s_Type)
        {
            m_Sway = 0.0;
            m_Surge = 0.0;
            m_Heave = 0.0;
        }

        public AccelerometerRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, double sway, double surge, double heave)
            : base(SensorDataTypes.eAccelerometerSDT, node, retrievaltime, recordtime)
        {
            m_Sway = sway;
            m_Surge = surge;
            m_Heave = heave;
        }

        /// <summary>
        /// When aRec is null the three axes stay at 0.0.
        /// </summary>
        public AccelerometerRecoveredData(AccelerometerRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                this.m_Sway = aRec.Sway;
                this.m_Surge = aRec.Surge;
                this.m_Heave = aRec.Heave;
            }
        }

        #region Accessors
        public double Sway
        {
            get { return m_Sway; }
            set { m_Sway = value; }
        }

        public double Surge
        {
            get { return m_Surge; }
            set { m_Surge = value; }
        }

        public double Heave
        {
            get { return m_Heave; }
            set { m_Heave = value; }
        }
        #endregion

        /// <summary>
        /// If formatting throws, the exception is reported at DEBUG level and the builder's
        /// contents, here an empty string, are returned instead of the exception propagating.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.AppendFormat("NodeID[{0}]-Inclinometer Record : [Sway {1:F3} Deg], [Surge {2:F3} Deg], [Heave {3:F3} Deg]", NodeID, Sway, Surge, Heave);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Sway Deg, Surge Deg, Heave Deg", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        /// <summary>
        /// Values are written at full precision in the current culture, while ToString shows three
        /// decimals: 1.23456 appears as 1.23456 here and as 1.235 there.
        /// </summary>
        public override string CsvData()
        {
            return base.CsvData() + string.Format(",{0},{1},{2}", this.Sway, this.Surge, this.Heave);
        }
    }
}
