/////////////////////////////////////////////////////////////////////////////
//
// Name: SVPLog2Data.cs
//
// Description: This file encodes and decodes the Sound Velocity Profile Log2 record
//              recovery data embedded in a ranging response or on its own.
//
/////////////////////////////////////////////////////////////////////////////

using System;
using System.Text;
using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    /// <summary>
    /// This class supports the decoding of the SVP Log record. 
    /// </summary>
    public class SVPLog2Data : SVPLogData
    {
        // Class constants.
        public const string sTypeString = "SVPL2";
        public const int Size = 10;

        // Private member variables
        private short m_Roll;
        private short m_Pitch;
        private byte m_PitchErrorCode;
        private byte m_RollErrorCode;

        /// <summary>
        /// Default constructor - instantiates class with zero values.
        /// </summary>
        public SVPLog2Data() : base(SensorDataTypes.eSoundVelProfileLog2SDT) {
            m_PitchErrorCode = 0;
            m_Pitch = 0;
            m_RollErrorCode = 0;
            m_Roll = 0;
        }

        /// <summary>
        /// The base constructor decodes the first 8 bytes; this reads the two extra bytes, so 10
        /// bytes from nPos must exist.
        /// </summary>
        public SVPLog2Data(int node, DateTime retrievaltime, DateTime recordtime, DateTime timestamp, ref byte[] bData, int nPos) :
            base(node, retrievaltime, recordtime, timestamp, ref bData, nPos, SensorDataTypes.eSoundVelProfileLog2SDT)
        {
            byte nError = 0;

            // The inclinometer data is a signed 8 bit value with the 
            // MSB indicating the value being negative (sent as a 2's complement).

            // Intentionally skip decoding the header (age and time stamp etc) and go straight to the extra 
            // inclinometer decode, as the header has already been decoded by the SVPLogData:Base class constructor.

            // Validate
            m_Roll = ProcessValue(bData[nPos + 8], out nError);
            // An error code is only set, never cleared, and the returned angle is 0 when an error
            // is reported.
            if (nError > 0)
                m_RollErrorCode = nError;

            // Validate
            m_Pitch = ProcessValue(bData[nPos + 9], out nError);
            if (nError > 0)
                m_PitchErrorCode = nError;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public SVPLog2Data(SVPLog2Data aRec) : base(aRec) {
            if(aRec != null)
            {
                m_Roll = aRec.Roll;
                m_RollErrorCode = aRec.m_RollErrorCode;
                m_Pitch = aRec.Pitch;
                m_PitchErrorCode = aRec.m_PitchErrorCode;
            }
        }

        public short Roll { get { return m_Roll; } }
        public short Pitch { get { return m_Pitch; } }
        public string PitchErrorString { get { return CvtPitchError(m_PitchErrorCode); } }
        public string RollErrorString { get { return CvtRollError(m_RollErrorCode); } }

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
                s.AppendFormat("NodeID[{0}]-Sound Velocity Profile Log2 : ", NodeID);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return s.ToString();
        }

        public static string CsvColumns()
        {
            string x = SVPLogData.CsvColumns();

            // This replaces the "SVPL" tag before the first comma with "SVPL2" and keeps the
            // shared columns, so the two headers stay in line.
            int ix = x.IndexOf(',');
            if (ix > 0)
            {
                x = String.Format("{0}{1}, Roll Deg, RollError, Pitch Deg, PitchError",
                    sTypeString, x.Substring(ix));
            }

            return x;
        }

        public override string CsvData()
        {
            string x = base.CsvData();

            x += String.Format(",{0},{1},{2},{3}", Roll, RollErrorString, Pitch, PitchErrorString);

            return x;
        }

        public static string CvtRollError(byte nErr)
        {
            string s = "";
            switch (nErr)
            {
                case 1: s = "Inclo Roll data read is outside of valid range"; break;
                case 2: s = "Inclo Roll data not read, error during read or sensor not fitted"; break;
            }
            return s;
        }

        public static string CvtPitchError(byte nErr)
        {
            string s = "";
            switch (nErr)
            {
                case 1: s = "Inclo Pitch data read is outside of valid range"; break;
                case 2: s = "Inclo Pitch data not read, error during read or sensor not fitted"; break;
            }
            return s;
        }

        /// <summary>
        /// The field is a signed 8 bit value received as an unsigned byte
        /// and sign extended here.
        /// A value of -110 is reported as error 1 and -111 as error 2;
        /// all other values are returned as they are.
        /// </summary>
        /// <param name="bVal"></param>
        /// <param name="nError"></param>
        /// <returns></returns>
        private static short ProcessValue(byte bVal, out byte nError)
        {
            nError = 0;
            short nRtnVal = 0;
            // For example, 0x92 keeps 0x12 = 18 here, then the sign bit gives -128 + 18 = -110,
            // which is reported as error 1.
            short n = (short)(bVal & 0x7F);

            // sign extend
            if ((bVal & 0x80) == 0x80)
            {
                n = (short)(-128 + n);
            }

            // The two reserved negative values come back as angle 0 together with an error code,
            // so a real reading of 0 has to be told apart by the error code.
            switch (n)
            {
                case -110: nError = 1; break;
                case -111: nError = 2; break;
                default: nRtnVal = n; break;
            }
            return nRtnVal;
        }
    }
}
