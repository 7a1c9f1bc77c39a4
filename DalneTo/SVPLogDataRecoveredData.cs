/*
 * Decodes one sound velocity profile log sample from eight bytes of a buffer into an age, a
 * timestamp, pressure, sound velocity and temperature, each reading with its own error code. It
 * then formats them as text and CSV. Multi-byte fields are little-endian or packed across nibbles,
 * and reserved top values of each field map to error codes instead of readings. The matching Cvt
 * methods turn those codes into text. The sensor type is a parameter so that
 * SVPLog2DataRecoveredData can reuse this parsing and then read further bytes after these eight.
 */
using System;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class SVPLogDataRecoveredData : RecoveredData
    {

        //SensorDataTypes openned to allow derived classes to set.
        public SVPLogDataRecoveredData(SensorDataTypes sType = SensorDataTypes.eSoundVelProfileLogSDT) : base(sType)
        {
            m_PressureErrorCode = 0;
            m_Pressure = 0;

            m_SVErrorCode = 0;
            m_SoundVelocity = 0;
            m_Temperature = 0;
        }
    
        public SVPLogDataRecoveredData(int node, 
            System.DateTime retrievaltime,
            System.DateTime recordtime,
            System.DateTime timestamp,
            ref byte[] bData,
            int nPos, SensorDataTypes sType = SensorDataTypes.eSoundVelProfileLogSDT) : base(sType, node, retrievaltime, recordtime)
        {
            // Bytes nPos and nPos+1 form a little-endian count of seconds, which is added to the
            // caller's timestamp. For example, bytes 0x2C,0x01 give 44 + 256 = 300, which puts the
            // timestamp five minutes later. The buffer must hold at least nPos+8 bytes.
            UInt16 nAge = (UInt16)(bData[nPos] + bData[nPos + 1] * 256);
            m_Age = nAge;
            m_Timestamp = timestamp.AddSeconds(nAge);

            UInt16 nPressure = (UInt16)(bData[nPos + 2] + bData[nPos + 3] * 256);
            // The five highest 16-bit values are error markers and leave m_Pressure at 0. Any
            // other value is scaled by 1.25, so a raw 800 gives 1000.0, labelled kPa in the
            // header.
            switch (nPressure)
            {
                case 0xFFFF:
                    m_PressureErrorCode = 1;
                    break;
                case 0xFFFE:
                    m_PressureErrorCode = 2;
                    break;
                case 0xFFFD:
                    m_PressureErrorCode = 3;
                    break;
                case 0xFFFC:
                    m_PressureErrorCode = 4;
                    break;
                case 0xFFFB:
                    m_PressureErrorCode = 5;
                    break;
                default:
                    m_Pressure = (1.25 * nPressure);
                    break;
            }

            // This builds a 20-bit value from all of byte nPos+4, all of nPos+5 and the high
            // nibble of nPos+6. For example, bytes 0x0F, 0x42 and 0x4_ give 0xF000 + 0x420 + 4 =
            // 62500, which scales below to 62.5 + 1450 = 1512.5 m/s.
            UInt32 nSV = (UInt32)((uint)(bData[nPos + 4]) << 12) + ((uint)(bData[nPos + 5]) << 4) + ((uint)(bData[nPos + 6] & 0xF0) >> 4);
            // The six highest 20-bit values are error markers and leave m_SoundVelocity at 0.
            switch (nSV)
            {
                case 0xFFFFF:
                    m_SVErrorCode = 1;
                    break;
                case 0xFFFFE:
                    m_SVErrorCode = 2;
                    break;
                case 0xFFFFD:
                    m_SVErrorCode = 3;
                    break;
                case 0xFFFFC:
                    m_SVErrorCode = 4;
                    break;
                case 0xFFFFB:
                    m_SVErrorCode = 5;
                    break;
                case 0xFFFFA:
                    m_SVErrorCode = 6;
                    break;
                default:
                    m_SoundVelocity = (nSV / 1000.0) + 1450;
                    break;
            }

            // This builds a 12-bit value from the low nibble of nPos+6 as the high part and nPos+7
            // as the low byte; the high nibble of nPos+6 was already used for sound velocity.
            // Values up to 4000 map to nTemp*0.01 - 5, so 0 gives -5, 2500 gives 20 and 4000 gives
            // 35.
            UInt16 nTemp = (UInt16)(((uint)(bData[nPos + 6] & 0x0F) * 256) + (uint)bData[nPos + 7]);
            if (nTemp > 4000)
            {
                // A value above 4000 sets error 1 and leaves m_Temperature at 0.
                m_TempErrorCode = 1;
            }
            else
            {
                m_Temperature = (nTemp * 0.01) - 5;
            }
        }

        //Copy constructor
        public SVPLogDataRecoveredData(SVPLogDataRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            // A null source leaves every field at its default.
            if (aRec != null)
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
        public string PressureErrorString { get { return CvtPressureError(m_PressureErrorCode); } }
        public double Pressure { get { return m_Pressure; } }

        public byte SVError { get { return m_SVErrorCode; } }
        public string SVErrorString { get { return CvtSoundVelocityError(m_SVErrorCode); } }
        public double SoundVelocity { get { return m_SoundVelocity; } }

        public double Temperature { get { return m_Temperature; } }
        public byte TemperatureErrorCode { get { return m_TempErrorCode; } }
        public string TemperatureErrorString { get { return CvtTemperatureError(m_TempErrorCode); } }

        /// <summary>
        /// Return string representationof this object.
        /// </summary>
        /// <returns>String version of this object.</returns>
        public override string ToString()
        {
            StringBuilder aString = new StringBuilder();
            try
            {
                // Only the node appears; the decoded values are available through the properties
                // and CsvData.
                aString.AppendFormat("NodeID[{0}]-Sound Velocity Profile Log : ", NodeID);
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
            // SVPLog2DataRecoveredData replaces the leading SVPL label by cutting the text at the
            // first comma. A comma added before or inside this label would therefore change that
            // class's header too.
            string aCSV = String.Format
               ("SVPL,{0}, Age, Timestamp, Pressure(kPa), Pressure Error, Sound Velocity (m/s), SV Error, Temperature (deg C), Temperature Error",
                    RecoveredData.CsvColumns());

            return aCSV;
        }

        /// <summary>
        /// Return CSV Data version of this  object.
        /// </summary>
        /// <returns>CSV format of data in this object</returns>
        public override string CsvData()
        {
            string aCSV = base.CsvData();

            // The timestamp keeps only the time of day, so the date is not in the row. Readings
            // are written even when their error field is filled in, and then show as 0.
            aCSV +=
                 String.Format(",{0},{1},{2},{3},{4},{5},{6},{7}",
                 Age, TimeStamp.ToString("HH:mm:ss"), Pressure.ToString("G"), PressureErrorString, SoundVelocity.ToString("G"), SVErrorString, Temperature.ToString("G"), TemperatureErrorString);

            return aCSV;
        }

        /// <summary>
        /// Convert Pressure Error code to a string
        /// </summary>
        public static string CvtPressureError(byte bErr)
        {
            // Code 0, and any code above 5, gives an empty string. CvtSoundVelocityError below
            // does the same for codes outside 1 to 6.
            string Info = "";
            switch (bErr)
            {
                case 1:
                    Info = "No Depth";
                    break;
                case 2:
                    Info = "Read fail";
                    break;
                case 3:
                    Info = "Missed DQZ fail";
                    break;
                case 4:
                    Info = "Sensor not ready";
                    break;
                case 5:
                    Info = "Max upper valid limit exceeded";
                    break;
            }

            return Info;
        }

        /// <summary>
        /// Convert Sound Velocity Error code to a string
        /// </summary>
        public static string CvtSoundVelocityError(byte bErr)
        {
            string Info = "";
            switch (bErr)
            {
                case 1:
                    Info = "Illegal SV Data";
                    break;
                case 2:
                    Info = "SV Rx timeout";
                    break;
                case 3:
                    Info = "SV data out of range";
                    break;
                case 4:
                    Info = "SV not available";
                    break;
                case 5:
                    Info = "Raw SV data reading less than the minimum of 1480m/s";
                    break;
                case 6:
                    Info = "Raw SV data reading greater than maximum of 1600m/s";
                    break;
            }

            return Info;
        }

        /// <summary>
        /// Convert Temperature Error code to a string
        /// </summary>
        public static string CvtTemperatureError(byte bErr)
        {
            // Only code 1 has a text, which matches the single error the decoder sets for
            // temperature.
            string Info = "";
            switch (bErr)
            {
                case 1:
                    Info = "Actual temperature out of range";
                    break;
            }

            return Info;
        }

        /// <summary>
        /// This is the raw seconds value; m_Timestamp already has it added.
        /// </summary>
        private int m_Age;
        private DateTime m_Timestamp;

        private byte m_PressureErrorCode;
        private double m_Pressure;

        private byte m_SVErrorCode;
        private double m_SoundVelocity;

        private double m_Temperature;
        private byte m_TempErrorCode;
    }
}
