/*
 * Holds the second part of a recovered Aquadopp record for one node: error code, battery voltage,
 * pressure, temperature, heading, roll, pitch and sound speed. The properties are read-only, so
 * values come only from the full constructor or from another record, and a default-constructed
 * record keeps all zeros. ToString gives a labelled line, and CsvData appends the eight values in
 * the same order as the CsvColumns headers and the constructor parameters.
 */
using System;
using System.Text;

using CommsLib6G;
using HubHelper;

namespace DalneTo
{
    public class Aquadopp2RecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = SensorDataTypes.eAquadopp2SDT;

        private short m_ErrorCode;

        private double m_BatteryVoltage;

        private uint m_Pressure;

        private double m_Temperature;

        private double m_Heading;

        private double m_Roll;

        private double m_Pitch;

        private double m_SoundSpeed;

        /// <summary>
        /// Every sensor field stays at zero, and with no setters it cannot be changed afterwards.
        /// </summary>
        public Aquadopp2RecoveredData()
            : base(s_Type)
        { }

        public Aquadopp2RecoveredData(int node, DateTime retrievaltime, DateTime recordtime, short errorcode, double voltage, uint pressure, double temperature, double heading, double roll, double pitch, double soundspeed)
            : base(s_Type, node, retrievaltime, recordtime)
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
        /// Copies all eight values from aRec; a null aRec leaves them at zero.
        /// </summary>
        public Aquadopp2RecoveredData(Aquadopp2RecoveredData aRec)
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

        public short ErrorCode
        {
            get { return m_ErrorCode; }
        }
        
        public double BatteryVoltage
        {
            get { return m_BatteryVoltage; }
        }
        
        public uint Pressure
        {
            get { return m_Pressure; }
        }
        
        public double Temperature
        {
            get { return m_Temperature; }
        }
        
        public double Heading
        {
            get { return m_Heading; }
        }
        
        public double Roll
        {
            get { return m_Roll; }
        }
        
        public double Pitch
        {
            get { return m_Pitch; }
        }
        
        public double SoundSpeed
        {
            get { return m_SoundSpeed; }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.AppendFormat("NodeID[{0}]-Aquadopp Part 2 : ", NodeID);
                // ErrorCode is printed in hex here but in decimal by CsvData, so 26 shows as 1A in
                // this line and 26 in the CSV. A negative short shows its 16-bit pattern, so -1
                // becomes FFFF.
                sb.AppendFormat("[{0:X}],[{1}V],[{2}mm],[{3}DegC],[{4}Deg],[{5}Deg],[{6}Deg],[{7}m/s]",
                                ErrorCode, BatteryVoltage, Pressure, Temperature, Heading, Roll, Pitch, SoundSpeed);
            }
            catch (Exception e)
            {
                CommsLib.Report(DbgLevel.DEBUG, "Decode Data", string.Format("[RALREVAN]:[DATA] {1}. {0}", e.ToString(), this.GetType()));
            }
            return sb.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, Errorcode, Battery Voltage, Pressure, Temperature, Heading, Roll, Pitch, Sound Speed", TypeToString(s_Type), RecoveredData.CsvColumns());
        }

        /// <summary>
        /// Values are written at full precision in the current culture, with pressure as an
        /// unsigned integer; the order must stay in step with CsvColumns.
        /// </summary>
        public override string CsvData()
        {
            string str = base.CsvData();
            str += string.Format(",{0},{1},{2},{3},{4},{5},{6},{7}", this.ErrorCode, this.BatteryVoltage, this.Pressure, this.Temperature,
                                                                     this.Heading, this.Roll, this.Pitch, this.SoundSpeed);

            return str;
        }
    }
}
