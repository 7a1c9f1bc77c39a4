/*
 * Holds the header of a sound velocity profile data block: a reading count, a start time reference
 * and one reserved byte, together with RecoveredData's node and timing fields. The values are
 * supplied already decoded. CsvColumns and CsvData each append the same three cells after the base
 * text, with a trailing comma on both, so a header change needs a matching change to the row.
 */
using System;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class SoundVelProfileDataRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = 
                                 SensorDataTypes.eSoundVelProfileDataSDT;

        private byte m_numReadings;
        private byte m_bReserved;
        /// <summary>
        /// Starts as the current UTC time, which is what a default-constructed record reports as
        /// its start time.
        /// </summary>
        private System.DateTime m_dtAcquiring = System.DateTime.UtcNow;

        public SoundVelProfileDataRecoveredData()
            : base(s_Type)
        {
            m_numReadings = 0;
            m_bReserved = 0;
        }


        public SoundVelProfileDataRecoveredData(int node, 
                                          DateTime retrievaltime, 
                                          DateTime recordtime,
                                          byte numReadings,
                                          DateTime timestamp,
                                          byte reserved)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_numReadings = numReadings;
            // The caller's time replaces the UtcNow initializer.
            m_dtAcquiring = timestamp;
            m_bReserved = reserved;
        }

        //Copy constructor
        public SoundVelProfileDataRecoveredData(SoundVelProfileDataRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            // A null source leaves the count and reserved byte at 0, and Acquiring at the time
            // this copy was created.
            if (aRec != null)
            {
                m_numReadings = aRec.NumReadings;
                m_dtAcquiring = aRec.Acquiring;
                m_bReserved = aRec.Reserved;
            }
        }

        /// <summary>
        /// Number of Readings
        /// </summary>
        public byte NumReadings { get { return m_numReadings; } }
        /// <summary>
        /// Start Time reference
        /// </summary>
        public DateTime Acquiring { get { return m_dtAcquiring; } }

        /// <summary>
        /// reserved byte
        /// </summary>
        public byte Reserved { get { return m_bReserved; } } 

        /// <summary>
        /// Return string representationof this object.
        /// </summary>
        /// <returns>String version of this object.</returns>
        public override string ToString()
        {
            StringBuilder aString = new StringBuilder();
            try
            {
                aString.AppendFormat("NodeID[{0}]-Sound Velocity Profile Data : ", NodeID);
            }
            catch (Exception aEx)
            {
                CommsLib.Report
                       (DbgLevel.FATAL, "Decode Data",
                        String.Format("[MTL]:[DATA] {1}. {0}", aEx.ToString(), GetType()));

            }

            return aString.ToString();
        }

        /// <summary>
        /// Return CSV Header version of this  object.
        /// </summary>
        /// <returns>CSV Column version of this object.</returns>
        public static string CsvColumns()
        {
            // The trailing comma mirrors the one CsvData writes after Reserved.
            string aCSV = String.Format
               ("{0},{1}, Number of Readings, Start Time Reference, reserved,",
                    TypeToString(s_Type), RecoveredData.CsvColumns());

            return aCSV;
        }

        /// <summary>
        /// Return CSV Data version of this  object.
        /// </summary>
        /// <returns>CSV format of data in this object</returns>
        public override string CsvData()
        {
            string aCSV = base.CsvData();

            // The "HH:mm:ss" format keeps only the time of day; a block that spans midnight cannot
            // be told apart in the CSV.
            aCSV +=
                 String.Format(",{0},{1},{2},", NumReadings,
                 Acquiring.ToString("HH:mm:ss"), Reserved);

            return aCSV;
        }
    }
}
