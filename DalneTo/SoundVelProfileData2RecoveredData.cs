/*
 * Holds the header of a second-format sound velocity profile data block: a reading count, a start
 * time reference and one reserved byte. These are attached to the node and timing fields of
 * RecoveredData. The values arrive already decoded through the constructor. CsvColumns and CsvData
 * both start from the base text and add the same three cells in the same order, each ending with a
 * comma.
 */
using System;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class SoundVelProfileData2RecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = 
                                 SensorDataTypes.eSoundVelProfileData2SDT;

        private byte m_numReadings;
        private byte m_bReserved;
        /// <summary>
        /// Initialized to the current UTC time, so a record from the default constructor reports
        /// the moment it was created rather than a device time.
        /// </summary>
        private System.DateTime m_dtAcquiring = System.DateTime.UtcNow;

        public SoundVelProfileData2RecoveredData()
            : base(s_Type)
        {
            m_numReadings = 0;
            m_bReserved = 0;
        }


        public SoundVelProfileData2RecoveredData(int node, 
                                          DateTime retrievaltime, 
                                          DateTime recordtime,
                                          byte numReadings,
                                          DateTime timestamp,
                                          byte reserved)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_numReadings = numReadings;
            // Replaces the UtcNow initializer with the caller's time reference.
            m_dtAcquiring = timestamp;
            m_bReserved = reserved;
        }

        //Copy constructor
        public SoundVelProfileData2RecoveredData(SoundVelProfileData2RecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            // With a null source, every field keeps its initial value, and Acquiring is the UTC
            // time at which this copy was made.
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
                aString.AppendFormat("NodeID[{0}]-Sound Velocity Profile Data2 : ", NodeID);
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
            // Ends with a trailing comma, as CsvData does, so the header and each row have the
            // same number of cells.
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

            // Only the time of day of Acquiring is kept, for example 14:05:09; the date is dropped
            // from the row.
            aCSV +=
                 String.Format(",{0},{1},{2},", NumReadings,
                 Acquiring.ToString("HH:mm:ss"), Reserved);

            return aCSV;
        }
    }
}
