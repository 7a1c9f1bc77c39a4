/*
 * Holds one high-resolution temperature reading for a node, on top of the node and timing fields
 * that RecoveredData keeps, and renders it as a display line or as a CSV row. CsvColumns builds
 * the header from the type label and the base columns, and CsvData appends the temperature to the
 * base row. A column added to one of them must be added to the other in the same place.
 */
using System;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class HighResTempRecoveredData : RecoveredData
    {
        /// <summary>
        /// This one static value feeds both the default constructor and CsvColumns, so the header
        /// label names the same sensor type that the base receives.
        /// </summary>
        private static SensorDataTypes s_Type =
                         SensorDataTypes.eHiResTemperature;

        public HighResTempRecoveredData() : base(s_Type)
        {
            m_Temperature = 0;
        }

        public HighResTempRecoveredData(
                                    int node,
                                    DateTime retrievaltime,
                                    DateTime recordtime,
                                    double temperature)
            : base(SensorDataTypes.eHiResTemperature, node,
                                retrievaltime, recordtime)
        {
            m_Temperature = temperature;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public HighResTempRecoveredData(HighResTempRecoveredData aRec)
                : base((RecoveredData)aRec)
        {
            // A null source leaves the temperature at its initial value of 0.
            if (aRec != null)
            {
                m_Temperature = aRec.Temperature;
            }
        }

        private double m_Temperature = 0;

        public double Temperature
        {
            get { return m_Temperature; }
            set { m_Temperature = value; }
        }

        public override string ToString()
        {
            StringBuilder aString = new StringBuilder();
            try
            {
                // F5 rounds to five decimals, so 12.3456789 is shown as 12.34568°C. If formatting
                // fails, the error is reported and whatever text was built so far is returned.
                aString.AppendFormat("NodeID[{0}]-Hi Resolution Temperature Record : [{1:F5}°C]", NodeID, Temperature);
            }
            catch (Exception aEx)
            {
                CommsLib.Report
                       (DbgLevel.FATAL, "Decode Data",
                        String.Format("[MTL]:[DATA] {1}. {0}", aEx.ToString(), GetType()));

            }

            return aString.ToString();

        }

        public static string CsvColumns()
        {
            return String.Format("{0},{1},Temperature Deg C",
                    TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string aCSV = base.CsvData();
            // Uses default number formatting rather than ToString's F5. It is appended last to
            // match the final "Temperature Deg C" header column.
            aCSV += String.Format(",{0}", Temperature);

            return aCSV;
        }
    }
}
