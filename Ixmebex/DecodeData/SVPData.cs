/////////////////////////////////////////////////////////////////////////////
//
// Name: SVPData.cs
//
// Description: This file encodes and decodes the Sound Velocity Profile Data record
//              recovery data embedded in a ranging response or on its own.
//
/////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections.Generic;
using System.Text;
using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    /// <summary>
    /// This class supports the decoding of the SVP Data. 
    /// </summary>
    public class SVPData : RecoveredData
    {
        // Class constants.
        public const SensorDataTypes s_Type = SensorDataTypes.eSoundVelProfileDataSDT;
        public const Byte bType = 15;
        /// <summary>
        /// Header length only: byte 1 is the reading count, bytes 2 to 5 a compressed start time
        /// and byte 6 reserved. Byte 0 is not read, and 8-byte SVPLogData readings follow.
        /// </summary>
        public const int Size = 7;
        public const string sTypeString = "SVPD";

        // Private member variables
        private byte m_numReadings;
        private byte m_bReserved;
        /// <summary>
        /// Defaults to the UTC time of construction, so a default-constructed record reports
        /// creation time, not a decoded start time.
        /// </summary>
        private DateTime m_dtAcquiring = System.DateTime.UtcNow;

        /// <summary>
        /// Default constructor - instantiates class with zero values.
        /// </summary>
        public SVPData() : base(SensorDataTypes.eSoundVelProfileDataSDT) {
            m_numReadings = 0;
            m_bReserved = 0;
        }

        public SVPData(int node, DateTime retrievaltime, DateTime recordtime, byte numReadings, DateTime timestamp, byte reserved) :
            base(SensorDataTypes.eSoundVelProfileDataSDT, node, retrievaltime, recordtime) {
                m_numReadings = numReadings;
                m_dtAcquiring = timestamp;
                m_bReserved = reserved;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public SVPData(SVPData aRec) : base(aRec) {
            // With a null source the fields keep their initial values.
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

            // The header bounds check runs before any byte is read; if the header does not fit,
            // the else branch still steps past one header length.
            if (nPos + Size <= bData.Length)
            {
                // Header bytes are read only after the bounds check above guarantees that nPos + 6
                // is inside bData.
                byte nReadings = bData[nPos+1];

                DateTime startDT = DecodeCompressedTIMEDATE2DateTime(bData, nPos+2);

                byte reserved = bData[nPos+6];

                // Validate
                if (((nPos + Size) + (nReadings * SVPLogData.Size)) <= bData.Length && (nReadings > 0))
                {
                    // Add the start record.
                    Add(new SVPData(s_NodeId, s_RetrievalTime, s_RecordTime, nReadings, startDT, reserved));

                    // Add the individual log records and pass the validated startDT 
                    for (int ix = 0; ix < nReadings; ix++)
                    {
                        // Reading ix starts at nPos + 7 + ix * 8, so the third reading (ix 2) from
                        // nPos 10 starts at 33. The log type is passed explicitly so these
                        // readings are tagged as plain SVP logs.
                        Add(new SVPLogData(s_NodeId, s_RetrievalTime, s_RecordTime, startDT, ref bData, nPos + Size + (ix * SVPLogData.Size), SensorDataTypes.eSoundVelProfileLogSDT));
                    }
                }

                // Skips the header and all announced readings whether or not they were added, so
                // nReadings 4 from nPos 0 returns 39; a zero count moves on by the header only.
                nPos = nPos + Size + (nReadings * SVPLogData.Size);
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
                s.AppendFormat("NodeID[{0}]-Sound Velocity Profile Data : ", NodeID);
            }
            catch (Exception e)
            {
                // Formatting errors are reported through CommsLib, and whatever the builder holds
                // is still returned.
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return s.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Number of Readings, Start Time Reference, reserved", sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string x = base.CsvData();

            // The start time is written as time of day only, so the date is lost in the CSV row.
            x += string.Format(",{0},{1},{2}", NumReadings, Acquiring.ToString("HH:mm:ss"), Reserved);

            return x;
        }
    }

    /// <summary>
    /// This class supports the decoding of the SVP End record. 
    /// </summary>
    public class SVPEndData : RecoveredData
    {
        // Class constants.
        public const SensorDataTypes s_Type = SensorDataTypes.eSoundVelProfileEndSDT;
        public const byte bType = 16;
        /// <summary>
        /// Byte 1 is the reason and bytes 2 to 15 are kept as 14 reserved bytes; byte 0 is not
        /// read.
        /// </summary>
        public const int Size = 16;
        public const string sTypeString = "SVPE";

        // Private member variables
        private byte m_Reason;
        /// <summary>
        /// Sized to the 14 reserved bytes of the record.
        /// </summary>
        private byte[] m_Reserved = new byte[14];

        /// <summary>
        /// Default constructor - instantiates class with zero values.
        /// </summary>
        public SVPEndData() : base(SensorDataTypes.eSoundVelProfileEndSDT) {
            // The default record has reason 0 and the initialiser's zeroed 14 reserved bytes.
            m_Reason = 0;
        }

        public SVPEndData(int node, DateTime retrievaltime, DateTime recordtime, byte reason, byte[] reserved) :
            base(SensorDataTypes.eSoundVelProfileEndSDT, node, retrievaltime, recordtime) {
                m_Reason = reason;
                m_Reserved = reserved;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public SVPEndData(SVPEndData aRec) : base(aRec) {
            if(aRec != null)
            {
                m_Reason = aRec.Reason;
                aRec.Reserved.CopyTo(m_Reserved, 0);
            }
        }

        public byte Reason { get { return m_Reason; } }
        public byte[] Reserved { get { return m_Reserved; } }

        /// <summary>
        /// This function decodes the incoming data bytes 
        /// and translates it into SVP end information.
        /// </summary>
        /// <param name="bData"></param>
        /// <param name="nPos"></param>
        /// <returns></returns>
        public override int Decode(Byte[] bData, int nPos)
        {
            s_bValid = false;
            // Nothing is added when the 16 bytes do not fit, but the returned position still
            // advances by 16 in both cases.
            if (nPos + Size <= bData.Length)
            {
                byte reason = bData[nPos + 1];
                byte[] reserved = new byte[14];
                // Copies the reserved bytes out of the buffer so the record does not share the
                // caller's array.
                Array.Copy(bData, nPos + 2, reserved, 0, 14);
                Add(new SVPEndData(s_NodeId, s_RetrievalTime, s_RecordTime, reason, reserved));
            }
            return nPos + Size;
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
                s.AppendFormat(
                    "NodeID[{0}]-Sound Velocity Profile End : ",
                    NodeID
                    );
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return s.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Reason, reserved", sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string x = base.CsvData();

            // The reserved bytes go into one column, passed to ConvertToHex as a list.
            x += string.Format(",{0},{1}", Reason, RecoveredData.ConvertToHex(new List<byte>(Reserved)));

            return x;
        }
    }

    /// <summary>
    /// This class supports the decoding of the SVP Log record. 
    /// </summary>
    public class SVPLogData : RecoveredData
    {
        // Class constants.
        public const int Size = 8;
        public const string sTypeString = "SVPL";

        // Private member variables
        private int m_Age;
        /// <summary>
        /// Start time of the profile plus the record's age in seconds.
        /// </summary>
        private DateTime m_Timestamp;
        private byte m_PressureErrorCode;
        /// <summary>
        /// Stays 0 whenever a pressure error code is set; the same holds for sound velocity and
        /// temperature.
        /// </summary>
        private double m_Pressure;
        private byte m_SVErrorCode;
        private double m_SoundVelocity;
        private double m_Temperature;
        private byte m_TempErrorCode;

        /// <summary>
        /// Default constructor - instantiates class with zero values.
        /// </summary>
        public SVPLogData(SensorDataTypes sType = SensorDataTypes.eSoundVelProfileLogSDT) : base(sType) {
            // Only the value and error fields are set here; the remaining fields keep their type
            // defaults.
            m_PressureErrorCode = 0;
            m_Pressure = 0;
            m_SVErrorCode = 0;
            m_SoundVelocity = 0;
            m_Temperature = 0;
        }

        /// <summary>
        /// Decodes one 8-byte reading starting at nPos, with timestamp as the profile start time.
        /// The caller must have checked that nPos + 8 fits in bData, as this constructor reads the
        /// bytes directly.
        /// </summary>
        public SVPLogData(int node, DateTime retrievaltime, DateTime recordtime, DateTime timestamp, ref byte[] bData, int nPos, SensorDataTypes sType = SensorDataTypes.eSoundVelProfileLogSDT) :
            base(sType, node, retrievaltime, recordtime) {
            ushort nVal;

            // Age
            nVal = (ushort)((bData[nPos + 1] * 256) + bData[nPos]);
            // Age is a little-endian 16-bit count at bytes 0 and 1; bytes 0x2C, 0x01 give 300.
            m_Age = nVal;

            // The reading's time is the start time moved on by the age, so an age of 300 lands
            // five minutes after the start.
            m_Timestamp = timestamp.AddSeconds(nVal);

            // Pressure Error and value.
            nVal = (ushort)((bData[nPos + 3] * 256) + bData[nPos + 2]);
            // Pressure is little-endian at bytes 2 and 3. The top five values are error markers,
            // and any other raw value is scaled by 1.25, so 800 gives 1000.0, labelled kPa in the
            // CSV header.
            switch (nVal)
            {
                // Marker values map to error codes 1 to 5, counting down from 65535, and the
                // pressure field then stays 0.
                case 65535: m_PressureErrorCode = 1; break; // No Depth
                case 65534: m_PressureErrorCode = 2; break; // Read Fail
                case 65533: m_PressureErrorCode = 3; break; // Missed DQZ Fail
                case 65532: m_PressureErrorCode = 4; break; // Sensor Not Ready
                case 65531: m_PressureErrorCode = 5; break; // Max upper valid limit exceeded
                default: m_Pressure = (double)nVal * 1.25; break;
            }

            // Raw Sound Velocity Error and value
            uint Val32 = (uint)(((uint)(bData[nPos + 4]) << 12) + ((uint)(bData[nPos + 5]) << 4) + (uint)((bData[nPos + 6] & 0xF0) >> 4));
            // Sound velocity is a 20-bit big-endian value from byte 4, byte 5 and the high nibble
            // of byte 6. Bytes 0x0C, 0x35 and a high nibble of 0 give 50000, which the default
            // branch turns into 50 + 1450 = 1500.0, labelled m/s in the CSV header.
            switch (Val32)
            {
                // Error codes 1 to 6 count down from the largest 20-bit value, 1048575.
                case 1048575: m_SVErrorCode = 1; break; // Illegal SV Data
                case 1048574: m_SVErrorCode = 2; break; // SV Rx Time-out
                case 1048573: m_SVErrorCode = 3; break; // SV Data out of range
                case 1048572: m_SVErrorCode = 4; break; // SV not available
                case 1048571: m_SVErrorCode = 5; break; // Raw SV less than min valid limit
                case 1048570: m_SVErrorCode = 6; break; // Raw SV greater than max valid limit
                default: m_SoundVelocity = ((double)Val32 / 1000) + 1450; break;
            }

            // Temp Error and value
            nVal = (ushort)(((bData[nPos + 6] & 0x0F) * 256) + bData[nPos + 7]);
            // Temperature is 12 bits: the low nibble of byte 6 followed by byte 7, so byte 6 is
            // shared with sound velocity. Raw 2000 gives 20.00 - 5 = 15.0; anything above 4000,
            // which would be above 35.0, is flagged as error 1 and leaves the temperature at 0.
            if (nVal > 4000)
            {
                m_TempErrorCode = 1; // Out of range for actual temperature.
            }
            else
            {
                m_Temperature = ((double)nVal * 0.01) - 5;
            }
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aRec"></param>
        public SVPLogData(SVPLogData aRec) : base(aRec) {
            // A null source leaves every field at its default.
            if(aRec != null)
            {
                m_Age = aRec.Age;
                m_Timestamp = aRec.TimeStamp;
                m_Pressure = aRec.Pressure;
                m_PressureErrorCode = aRec.PressureError;
                m_SoundVelocity = aRec.SoundVelocity;
                m_SVErrorCode = aRec.SVError;
                m_Temperature = aRec.Temperature;
                m_TempErrorCode = aRec.TemperatureErrorCode;
            }
        }

        public int Age { get { return m_Age; } }
        public DateTime TimeStamp { get { return m_Timestamp; } }
        public byte PressureError { get { return m_PressureErrorCode; } }
        /// <summary>
        /// The text is looked up from the stored code on each read.
        /// </summary>
        public string PressureErrorString { get { return CvtPressureError(m_PressureErrorCode); } }
        public double Pressure { get { return m_Pressure; } }
        public byte SVError { get { return m_SVErrorCode; } }
        public string SVErrorString { get { return CvtSoundVelocityError(m_SVErrorCode); } }
        public double SoundVelocity { get { return m_SoundVelocity; } }
        public double Temperature { get { return m_Temperature; } }
        public byte TemperatureErrorCode { get { return m_TempErrorCode; } }
        public string TemperatureErrorString { get { return CvtTemperatureError(m_TempErrorCode); } }

        /// <summary>
        /// Log records are decoded by the constructor, so this leaves the position unchanged.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="nPos"></param>
        /// <returns></returns>
        public override int Decode(Byte[] data, int nPos)
        {
            // Returning nPos unchanged means Decode on a log record consumes no bytes; the owning
            // SVPData.Decode advances past the readings itself.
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
                s.AppendFormat("NodeID[{0}]-Sound Velocity Profile Log : ", NodeID);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", String.Format("[MTL]:[DATA] {1}. {0}", e.ToString(), GetType()));
            }
            return s.ToString();
        }

        public static string CsvColumns()
        {
            // Column names line up one to one with the eight values CsvData appends after the base
            // columns.
            return string.Format("{0},{1}, Age, Time-stamp, Pressure(kPa), Pressure Error, Sound Velocity (m/s), SV Error, Temperature (deg C), Temperature Error",
            sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string x = base.CsvData();
            // Values use the general G format. The error columns come out empty for good readings
            // because the converters return an empty string for code 0.
            x += String.Format(",{0},{1},{2},{3},{4},{5},{6},{7}", 
                Age, TimeStamp.ToString("HH:mm:ss"), Pressure.ToString("G"), PressureErrorString, 
                SoundVelocity.ToString("G"), SVErrorString, Temperature.ToString("G"), TemperatureErrorString);
            return x;
        }

        /// <summary>
        /// Convert Pressure error code to a string.
        /// </summary>
        /// <param name="bErr"></param>
        /// <returns>Error message</returns>
        public static string CvtPressureError(byte bErr)
        {
            // Codes 1 to 5 match the markers set in the constructor; any other code, including 0
            // for a valid reading, yields an empty string.
            string s = "";
            switch (bErr)
            {
                case 1: s = "No Depth"; break;
                case 2: s = "Read fail"; break;
                case 3: s = "Missed DQZ fail"; break;
                case 4: s = "Sensor not ready"; break;
                case 5: s = "Max upper valid limit exceeded"; break;
            }
            return s;
        }

        /// <summary>
        /// Convert sound velocity error codes to a string.
        /// </summary>
        /// <param name="bErr"></param>
        /// <returns>Error message</returns>
        public static string CvtSoundVelocityError(byte bErr)
        {
            // Codes 1 to 6 match the sound velocity markers; 0 and unknown codes give an empty
            // string.
            string s = "";
            switch (bErr)
            {
                case 1: s = "Illegal SV Data"; break;
                case 2: s = "SV Rx timeout"; break;
                case 3: s = "SV data out of range"; break;
                case 4: s = "SV not available"; break;
                case 5: s = "Raw SV data reading less than the minimum of 1480m/s"; break;
                case 6: s = "Raw SV data reading greater than maximum of 1600m/s"; break;
            }
            return s;
        }

        /// <summary>
        /// Convert Temperature error codes to a string.
        /// </summary>
        /// <param name="bErr"></param>
        /// <returns>Error message</returns>
        public static string CvtTemperatureError(byte bErr)
        {
            // Only code 1 is ever set by the constructor; anything else gives an empty string.
            string s = "";
            switch (bErr)
            {
                case 1: s = "Actual temperature out of range"; break;
            }
            return s;
        }
    }
}
