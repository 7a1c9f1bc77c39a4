/*
 * Extends the sound velocity profile log record with roll and pitch, each decoded from a single
 * signed byte that follows the eight bytes the base constructor parses. The decoding constructor
 * first lets the base read age, pressure, sound velocity and temperature from bData at nPos. It
 * then reads nPos+8 for roll and nPos+9 for pitch through ProcessValue, which separates reserved
 * error values from readings. CsvColumns reuses the base header but swaps its leading label, and
 * CsvData appends roll, pitch and their error texts after the base row.
 */
using System;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class SVPLog2DataRecoveredData : SVPLogDataRecoveredData
    {
        public SVPLog2DataRecoveredData() : base(SensorDataTypes.eSoundVelProfileLog2SDT)
        {
            m_PitchErrorCode = 0;
            m_Pitch = 0;

            m_RollErrorCode = 0;
            m_Roll = 0;
        }

        public SVPLog2DataRecoveredData(int node,
            System.DateTime retrievaltime,
            System.DateTime recordtime,
            System.DateTime timestamp,
            ref byte[] bData,
            int nPos) : base(node, retrievaltime, recordtime, timestamp, ref bData, nPos, SensorDataTypes.eSoundVelProfileLog2SDT)
        {
            byte nError = 0;
            // ProcessValue resets nError on every call, so the pitch decode is not affected by the
            // roll result. A roll byte that is an error value leaves m_Roll at 0 and records the
            // code instead.
            m_Roll = ProcessValue(bData[nPos + 8], out nError);
            if (nError > 0)
            {
                m_RollErrorCode = nError;
            }

            // The caller's buffer must hold at least nPos+10 bytes for this read.
            m_Pitch = ProcessValue(bData[nPos + 9], out nError);
            if (nError > 0)
            {
                m_PitchErrorCode = nError;
            }
        }

        public SVPLog2DataRecoveredData(SVPLog2DataRecoveredData aRec)
            : base((SVPLogDataRecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Roll = aRec.Roll;
                m_RollErrorCode = aRec.m_RollErrorCode;

                m_Pitch = aRec.Pitch;
                m_PitchErrorCode = aRec.m_PitchErrorCode;
            }
        }

        /// <summary>
        /// Reads bVal as a two's complement value: the low seven bits are added to -128 when the
        /// top bit is set. For example, 0x92 gives 18 - 128 = -110, which becomes error 1 with a
        /// result of 0. 0x91 gives -111, which becomes error 2. 0x05 gives 5 with nError 0.
        /// </summary>
        private static short ProcessValue(byte bVal, out byte nError)
        {
            nError = 0;
            short nResult = 0;
            short nTmp = (short)((short)(bVal & 0x7F));

            if ((bVal & 0x80) == 0x80)
            {
                // This matches a cast of the byte to sbyte, so the range before the error check is
                // -128 to 127.
                nTmp = (short)(((short)0x80 * -1) + nTmp);
            }

            // Only -110 and -111 are reserved. Every other value, including other negatives, is
            // returned as a reading.
            switch (nTmp)
            {
                case -110:
                    nError = 1;
                    break;
                case -111:
                    nError = 2;
                    break;
                default:
                    nResult = nTmp;
                    break;
            }

            return nResult;
        }

        public short Roll { get { return m_Roll; } }
        public short Pitch { get { return m_Pitch; } }

        /// <summary>
        /// The text is empty when the code is 0, which means the reading decoded normally.
        /// </summary>
        public string PitchErrorString { get { return CvtPitchError(m_PitchErrorCode); } }
        public string RollErrorString { get { return CvtRollError(m_RollErrorCode); } }

        /// <summary>
        /// Return string representationof this object.
        /// </summary>
        /// <returns>String version of this object.</returns>
        public override string ToString()
        {
            StringBuilder aString = new StringBuilder();
            try
            {
                // Only the node is written; roll, pitch and the base values do not appear in this
                // text.
                aString.AppendFormat("NodeID[{0}]-Sound Velocity Profile Log2 : ", NodeID);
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
            // The base header begins with its own label before the first comma. The substring
            // keeps that comma and everything after it, so "SVPL,x,y" becomes "SVPL2,x,y" plus the
            // four new columns. If no comma is found after position 0, the base header is returned
            // unchanged, without the roll and pitch columns.
            string aCSV = SVPLogDataRecoveredData.CsvColumns();
            int nIdx = aCSV.IndexOf(',');

            if (nIdx > 0)
            {
                aCSV = 
                    String.Format("SVPL2{0},Roll Deg, RollError, Pitch Deg, PitchError",
                                                     aCSV.Substring(nIdx));
            }

            return aCSV;
        }

        /// <summary>
        /// Return CSV Data version of this  object.
        /// </summary>
        /// <returns>CSV format of data in this object</returns>
        public override string CsvData()
        {
            string aCSV = base.CsvData();

            // The order roll, roll error, pitch, pitch error matches the four header columns. A
            // roll or pitch field holds 0 whenever its error text is filled in.
            aCSV +=
                 String.Format(",{0},{1},{2},{3}", Roll, RollErrorString, Pitch, PitchErrorString);

            return aCSV;
        }

        /// <summary>
        /// Codes other than 1 and 2, including 0, give an empty string. CvtPitchError below follows
        /// the same rule.
        /// </summary>
        public static string CvtRollError(byte nErr)
        {
            string sStr = "";

            switch (nErr)
            {
                case 0x01:
                    sStr = "Inclo Roll data read is outside of valid range";
                    break;
                case 0x02:
                    sStr = "Inclo Roll data not read, error during read or sensor not fitted";
                    break;
            }

            return sStr;
        }

        public static string CvtPitchError(byte nErr)
        {
            string sStr = "";

            switch (nErr)
            {
                case 0x01:
                    sStr = "Inclo Pitch data read is outside of valid range";
                    break;
                case 0x02:
                    sStr = "Inclo Pitch data not read, error during read or sensor not fitted";
                    break;
            }

            return sStr;
        }

        private short m_Roll;
        private short m_Pitch;

        /// <summary>
        /// Both codes stay 0 unless ProcessValue reported an error for that byte.
        /// </summary>
        private byte m_PitchErrorCode;
        private byte m_RollErrorCode;
    }
}
