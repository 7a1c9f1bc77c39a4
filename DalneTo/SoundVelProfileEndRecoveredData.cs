/*
 * Holds the end marker of a sound velocity profile: a reason byte plus a block of reserved bytes,
 * on top of RecoveredData's node and timing fields. The values arrive already decoded through the
 * constructor. CsvData writes the reason, then the reserved bytes as one cell of text produced by
 * RecoveredData.ConvertToHex, matching the two header columns after the base ones.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class SoundVelProfileEndRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type =
                                 SensorDataTypes.eSoundVelProfileEndSDT;

        private byte m_Reason;
        /// <summary>
        /// Starts as 14 zero bytes. The decoding constructor replaces it with the caller's array,
        /// which may have a different length, while the copy constructor copies into this 14-byte
        /// array.
        /// </summary>
        private byte[] m_Reserved = new byte[14];

        public SoundVelProfileEndRecoveredData()
            : base(s_Type)
        {
            // Reserved keeps its 14 zero bytes.
            m_Reason = 0;
        }


        public SoundVelProfileEndRecoveredData(int node, 
                                          DateTime retrievaltime, 
                                          DateTime recordtime,
                                          byte reason,
                                          byte[] reserved)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Reason = reason;
            // Keeps a reference to the caller's array rather than a copy, so later changes to that
            // array show through Reserved.
            m_Reserved = reserved;
        }

        //Copy constructor
        public SoundVelProfileEndRecoveredData(SoundVelProfileEndRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Reason = aRec.Reason;
                // Copies element by element into this object's own 14-byte array. The source may
                // hold at most 14 bytes; a shorter source leaves the remaining bytes at 0.
                aRec.Reserved.CopyTo(m_Reserved, 0); 
            }
        }

        /// <summary>
        /// Reason
        /// </summary>
        public byte Reason { get { return m_Reason; } }

        /// <summary>
        /// reserved bytes
        /// </summary>
        public byte[] Reserved { get { return m_Reserved; } } 

        /// <summary>
        /// Return string representationof this object.
        /// </summary>
        /// <returns>String version of this object.</returns>
        public override string ToString()
        {
            StringBuilder aString = new StringBuilder();
            try
            {
                aString.AppendFormat("NodeID[{0}]-Sound Velocity Profile End : ", NodeID);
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
            string aCSV = String.Format
               ("{0},{1}, Reason, reserved,",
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

            // ConvertToHex receives a new List built from Reserved. The trailing comma matches the
            // one at the end of the header.
            aCSV +=
                 String.Format(",{0},{1},", Reason,
                 RecoveredData.ConvertToHex(new List<byte>(Reserved)));

            return aCSV;
        }
    }
}
