/////////////////////////////////////////////////////////////////////////////
//
// Name: SVP2Data.cs
//
// Description: This file encodes and decodes the Sound Velocity Profile Data2 record
//              recovery data embedded in a ranging response or on its own.
//
/////////////////////////////////////////////////////////////////////////////

using System;
using System.Text;
using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    /// <summary>
    /// This class supports the decoding of the SVP Data2. 
    /// </summary>
    public class SVP2Data : RecoveredData
    {
        // Class constants.
        public const SensorDataTypes s_Type = SensorDataTypes.eSoundVelProfileData2SDT;
        public const Byte bType = 18;
        /// <summary>
        /// Size covers only the fixed header: byte 1 holds the reading count, bytes 2 to 5 a
        /// compressed start time, and byte 6 a reserved value. Byte 0 is not read by Decode, and
        /// the SVPLog2Data readings follow directly after the header.
        /// </summary>
        public const int Size = 7;
        public const string sTypeString = "SVPD2";

        // Private member variables
        private byte m_numReadings;
        private byte m_bReserved;
        /// <summary>
        /// Starts as the UTC time the object was built, so the default constructor leaves the
        /// current time here rather than a decoded value.
        /// </summary>
        private DateTime m_dtAcquiring = System.DateTime.UtcNow;

        /// <summary>
        /// Default constructor - instantiates class with zero values.
        /// </summary>
        public SVP2Data() : base(SensorDataTypes.eSoundVelProfileData2SDT) {
            m_numReadings = 0;
            m_bReserved = 0;
        }

        public SVP2Data(int node, DateTime retrievaltime, DateTime recordtime, byte numReadings, DateTime timestamp, byte reserved) :
            base(SensorDataTypes.eSoundVelProfileData2SDT, node, retrievaltime, recordtime) {
                m_numReadings = numReadings;
                m_dtAcquiring = timestamp;
                m_bReserved = reserved;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public SVP2Data(SVP2Data aRec) : base(aRec) {
            // A null source leaves the fields as their initialisers set them.
            if(aRec != null)
            {
                m_numReadings = aRec.NumReadings;
                m_dtAcquiring = aRec.Acquiring;
                m_bReserved = aRec.Reserved;
            }
        }

        public byte NumReadings { get { return m_numReadings; } }
        public DateTime Acquiring { get { return m_dtAcquiring; } }
        public byte Reserved { get { return m_bReserved; } }

        /// <summary>
        /// This function decodes the incoming data bytes 
        /// and translates it into SVP start information.
        /// </summary>
        /// <param name="bData"></param>
        /// <param name="nPos"></param>
        /// <returns></returns>
        public override int Decode(Byte[] bData, int nPos)
        {
            s_bValid = false;
            // The whole header must fit before any byte is read; when it does not, the else branch
            // still advances past one header so the caller's position moves on.
            if (nPos + Size <= bData.Length)
            {
                byte nReadings = bData[nPos + 1];

                DateTime startDT = DecodeCompressedTIMEDATE2DateTime(bData, nPos + 2);

                byte reserved = bData[nPos + 6];

                // Validate
                if (((nPos + Size) + (nReadings * SVPLog2Data.Size)) <= bData.Length && (nReadings > 0))
                {
                    // The TimeStamp is hidden in each record decoded
                    Add(new SVP2Data(s_NodeId, s_RetrievalTime, s_RecordTime, nReadings, startDT, reserved));
                    // One header record is added, then one log record per reading, and every
                    // reading gets startDT as its base time.
                    for (int ix = 0; ix < nReadings; ix++)
                    {
                        // Readings sit back to back after the header, so reading ix starts at nPos
                        // + 7 + ix * 10; for example, nPos 0 and ix 2 give offset 27.
                        Add(new SVPLog2Data(s_NodeId, s_RetrievalTime, s_RecordTime, startDT, ref bData, nPos + Size + (ix * SVPLog2Data.Size)));
                    }
                    s_bValid = true;
                }

                // The returned position skips the header and the announced readings even when
                // validation failed, so 3 readings from nPos 0 give 37.
                nPos = nPos + Size + (nReadings * SVPLog2Data.Size);
            }
            else
            {
                nPos = nPos + Size;
            }
            return nPos;
        }

        protected override string getType()
        {
            return sTypeString;
        }

        public override int getSize()
        {
            return Size;
        }

        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            try
            {
                s.AppendFormat("NodeID[{0}]-Sound Velocity Profile Data2 : ", NodeID);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return s.ToString();
        }

        public static string CsvColumns()
        {
            // Column names follow the same order as the values CsvData appends.
            return string.Format("{0},{1}, Number of Readings, Start Time Reference, reserved", sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string x = base.CsvData();

            // Only the time of day of the start time is written; the date part is dropped from the
            // CSV row.
            x += string.Format(",{0},{1},{2}", NumReadings, Acquiring.ToString("HH:mm:ss"), Reserved);

            return x;
        }
    }
}
