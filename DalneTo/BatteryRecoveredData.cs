/*
 * Holds one recovered battery reading for a node: the percentage of capacity used, as a byte, and
 * the voltage, as a double. It renders the reading as a log line or as a CSV row after the base
 * RecoveredData fields, with CsvColumns naming the two values in the order CsvData writes them.
 */
using System;
using System.Globalization;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class BatteryRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eBatterySDT;

        /// <summary>
        /// A byte, so 0 to 255; nothing here limits it to 100.
        /// </summary>
        private byte m_BatteryUsedPercent;
        private double m_BatteryVolts;

        public BatteryRecoveredData()
            : base(s_Type)
        {
            m_BatteryUsedPercent = 0;
            m_BatteryVolts = 0.0;
        }

        public BatteryRecoveredData(int node, DateTime retrievaltime, DateTime recordtime, byte usedpercent, double volts)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_BatteryUsedPercent = usedpercent;
            m_BatteryVolts = volts;
        }

        public BatteryRecoveredData(BatteryRecoveredData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                this.m_BatteryUsedPercent = aRec.UsedPercentage;
                this.m_BatteryVolts = aRec.Volts;
            }
        }

        #region Accessors
        public byte UsedPercentage
        {
            get { return m_BatteryUsedPercent; }
            set { m_BatteryUsedPercent = value; }
        }

        public double Volts
        {
            get { return m_BatteryVolts; }
            set { m_BatteryVolts = value; }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Volts are shown with three decimals in the current culture, so 12.3456 appears
                // as 12.346.
                sb.AppendFormat("NodeID[{0}]-Battery Record : [{1}%], [{2:F3}V]", NodeID, UsedPercentage, Volts);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, UsedPercentage %, Volts V", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            // The invariant culture keeps a period as the decimal separator, so 12.5 is written as
            // 12.5 whatever the machine's culture and stays within one CSV column.
            return base.CsvData() + string.Format(CultureInfo.InvariantCulture, ",{0},{1}", this.UsedPercentage, this.Volts);
        }
    }
}
