/*
 * Decodes a 19-byte status record of an error code, battery voltage, pressure, temperature,
 * heading, roll, pitch and sound speed into an Aquadopp2Data entry added to the shared list in
 * RecoveredData. Decode scales most raw integers to physical values once, at decode time, and the
 * read-only properties then return the stored values. ToString shows the values on one readable
 * line with the error code in hex, while CsvData writes decimal values with fixed decimals in the
 * order of the CsvColumns header.
 */
using System;
using System.Text;

using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{
    public class Aquadopp2Data : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eAquadopp2SDT;

        public const byte bType = 13;    // this is the type of data we parse

        /// <summary>
        /// One leading byte that is not read, then 2 bytes of error code, 2 of voltage, 4 of
        /// pressure and five 2-byte fields, for 19 in total.
        /// </summary>
        public const int Size = 19;
        public const string sTypeString = "AQ2";
        
        private short  m_ErrorCode;
        private double m_BatteryVoltage;
        private uint   m_Pressure;
        private double m_Temperature;
        private double m_Heading;
        private double m_Roll;
        private double m_Pitch;
        private double m_SoundSpeed;

        /// <summary>
        /// All readings keep their default of zero.
        /// </summary>
        public Aquadopp2Data() : base(SensorDataTypes.eAquadopp2SDT)
        {
        }

        /// <summary>
        /// Aquadopp2Data constructor.
        /// </summary>
        /// <param name="node">The node ID.</param>
        /// <param name="retrievaltime">The retrieval time of the reading.</param>
        /// <param name="recordtime">The record time of the reading.</param>
        public Aquadopp2Data(int node, DateTime retrievaltime, DateTime recordtime, short errorcode, double voltage, uint pressure, double temperature, double heading, double roll, double pitch, double soundspeed) 
                                    : base(SensorDataTypes.eAquadopp2SDT, node, retrievaltime, recordtime)
        {
            m_ErrorCode = errorcode;
            m_BatteryVoltage = voltage;
            m_Pressure = pressure;
            m_Temperature = temperature;
            m_Heading = heading;
            m_Roll = roll;
            m_Pitch = pitch;
            m_SoundSpeed = soundspeed;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="aRec">The record to copy.</param>
        public Aquadopp2Data(Aquadopp2Data aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_ErrorCode = aRec.ErrorCode;
                m_BatteryVoltage = aRec.BatteryVoltage;
                m_Pressure = aRec.Pressure;
                m_Temperature = aRec.Temperature;
                m_Heading = aRec.Heading;
                m_Roll = aRec.Roll;
                m_Pitch = aRec.Pitch;
                m_SoundSpeed = aRec.SoundSpeed;
            }
        }

        /// <summary>
        /// Gets the error code
        /// </summary>
        public   short ErrorCode
        {
            get { return (m_ErrorCode); }
        }

        /// <summary>
        /// Gets the current battery voltage.
        /// </summary>
        public   double BatteryVoltage
        {
            get { return (m_BatteryVoltage); }
        }

        /// <summary>
        /// Gets the pressure
        /// </summary>
        public   uint Pressure
        {
            get { return (m_Pressure); }
        }

        /// <summary>
        /// Gets the current measured temperature.
        /// </summary>
        public   double Temperature
        {
            get { return (m_Temperature); }
        }

        /// <summary>
        /// Gets the current heading.
        /// </summary>
        public   double Heading
        {
            get { return (m_Heading); }
        }

        /// <summary>
        /// Gets the current measured roll.
        /// </summary>
        public   double Roll
        {
            get { return (m_Roll); }
        }

        /// <summary>
        /// Gets the current measured pitch.
        /// </summary>
        public   double Pitch
        {
            get { return (m_Pitch); }
        }

        /// <summary>
        /// Gets the current measured velocity of sound.
        /// </summary>
        public   double SoundSpeed
        {
            get { return (m_SoundSpeed); }
        }

        protected override string getType()
        {
            return (sTypeString);
        }

        public  override int getSize()
        {
            return (Size);
        }

        public  override String getColumnHeader()
        {
            return (CsvColumns());
        }

        public override int Decode(byte[] bData, int nPos)
        {
            // Reset so isValid reports whether this call added a record; Add sets it to true
            // again.
            RecoveredData.s_bValid = false;

            if (nPos + Size <= bData.Length)
            {
                // Every 16-bit field is read as signed, so raw values from 0x8000 up come out
                // negative. A raw heading of -900 becomes -90.0, and the largest positive sound
                // speed is 32767 × 0.1 = 3276.7.
                short nErrorCode    = CastConvertInt16(bData, nPos + 1);
                // A raw voltage of 120 gives 12.0. Multiplying by 0.1 can leave tiny binary
                // fractions, which CsvData's F1 format rounds away but ToString prints as they
                // are.
                double nVoltage     = (CastConvertInt16(bData, nPos + 3) * 0.1);
                // Pressure is the only four-byte field and is stored unscaled, as read.
                uint nPressure      = CastConvertUInt32(bData, nPos + 5);
                // Temperature uses a finer 0.001 step: a raw 2150 becomes 2.15, which CsvData
                // writes with four decimals as 2.1500.
                double nTemperature = CastConvertInt16(bData, nPos + 9) * 0.001;
                double nHeading     = CastConvertInt16(bData, nPos + 11) * 0.1;
                double nRoll        = CastConvertInt16(bData, nPos + 13) * 0.1;
                double nPitch       = CastConvertInt16(bData, nPos + 15) * 0.1;
                double nSoundSpeed  = CastConvertInt16(bData, nPos + 17) * 0.1;

                    Add(new Aquadopp2Data(s_NodeId, s_RetrievalTime, s_RecordTime, nErrorCode, nVoltage, nPressure, nTemperature, nHeading, nRoll, nPitch, nSoundSpeed));
            }

            // The position advances by Size whether or not the buffer was long enough.
            return (nPos + Size);
        }

        /// <summary>
        /// Display as string
        /// </summary>
        public    override string ToString()
        {
            StringBuilder oSB = new StringBuilder();
            try
            {
                oSB.AppendFormat("NodeID[{0}]-Aquadopp Part 2 : ", NodeID);
                // X4 prints the short as four hex digits of its 16-bit pattern, so an error code
                // of -1 shows as FFFF; the CSV row writes the same code in decimal, as -1.
                oSB.AppendFormat("[{0:X4}],[{1}V],[{2}mm],[{3}DegC],[{4}Deg],[{5}Deg],[{6}Deg],[{7}m/s]", 
                                 ErrorCode, 
                                 BatteryVoltage, 
                                 Pressure, 
                                 Temperature, 
                                 Heading, 
                                 Roll, 
                                 Pitch, 
                                 SoundSpeed);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(),GetType()));
            }
            return (oSB.ToString());
        }

        public static string CsvColumns()
        {
            // The type column and the three common columns come first so they line up with
            // base.CsvData, which writes getType()'s AQ2 followed by record time, retrieval time
            // and node ID.
            return string.Format("{0},{1}, Errorcode, Battery Voltage, Pressure, Temperature, Heading, Roll, Pitch, Sound Speed", sTypeString, RecoveredData.CsvColumns());
        }

        public override   String CsvData()
        {
            string sCSV = base.CsvData();


                // The field order here must follow the header in CsvColumns. Voltage, heading,
                // roll, pitch and sound speed use one decimal and temperature uses four.
                sCSV += string.Format(",{0},{1:F1},{2},{3:F4},{4:F1},{5:F1},{6:F1},{7:F1}", ErrorCode, BatteryVoltage, Pressure, Temperature, Heading, Roll, Pitch, SoundSpeed);
            

            return (sCSV);
        }
    }
}
