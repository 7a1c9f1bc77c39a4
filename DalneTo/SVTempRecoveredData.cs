/*
 * Holds a sound speed and a temperature for a node, on top of RecoveredData's node and timing
 * fields, and formats them for display and CSV. Both values are supplied already scaled by the
 * caller; this class stores them without checks or conversion. The header lists the type label and
 * base columns followed by the two values, in the same order CsvData appends them.
 */
using System;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class SVTempRecoveredData : RecoveredData
    {
        /// <summary>
        /// Both values stay at 0.
        /// </summary>
        public SVTempRecoveredData()
                    : base(SensorDataTypes.eSoundVelTempSDT)
        {
        }

        public SVTempRecoveredData(int node,
                                    DateTime retrievaltime,
                                    DateTime recordtime,
                                    double dSS,
                                    double dTemp)
            : base(SensorDataTypes.eSoundVelTempSDT,
                            node,
                            retrievaltime,
                            recordtime)
        {
            m_SoundVelocity = dSS;
            m_Temp = dTemp;
        }

        public SVTempRecoveredData(SVTempRecoveredData aRec)
                    : base((RecoveredData)aRec)
        {
            // A null source leaves both values at 0.
            if (aRec != null)
            {
                m_SoundVelocity = aRec.SoundVelocity;
                m_Temp = aRec.Temperature;
            }
        }

        private double m_SoundVelocity;
        private double m_Temp;

        public double SoundVelocity
        {
            get { return m_SoundVelocity; }
        }

        public double Temperature
        {
            get { return m_Temp; }
        }

        public override string ToString()
        {
            StringBuilder aString = new StringBuilder();
            try
            {
                aString.AppendFormat("NodeID[{0}]- Sound Speed and Temperature : ", NodeID);
                // Both values use default formatting with no units attached.
                aString.AppendFormat("[{0}],[{1}]",
                                        SoundVelocity, Temperature);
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
            // The two trailing columns must stay in step with the two values CsvData appends.
            return String.Format(
                "{0},{1}, SoundSpeed mps,Temperature Deg C",
                TypeToString(SensorDataTypes.eSoundVelTempSDT),
                RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string aCSV = base.CsvData();

            // The values are written in the same order as the SoundSpeed and Temperature header
            // columns.
            aCSV +=
                 String.Format(",{0},{1}", SoundVelocity, Temperature);

            return aCSV;
        }
    }
}
