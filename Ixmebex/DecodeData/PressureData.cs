/*
 * Decodes a 7-byte pressure record (a type byte, a 4-byte pressure and a 2-byte temperature in
 * hundredths of a degree) and formats it for display and CSV. Decode reads the fields through
 * RecoveredData's static helpers and replaces the flag temperature -300 with NaN. The result is
 * added with RecoveredData.Add, stamped with the static node and times. Decoded records always
 * carry sensor index 1, the same value the parameterless constructor sets.
 */
using System;

namespace Ixmebex.DecodeData
{
    public class PressureData : RecoveredData
    {

        #region Members
        /// <summary>
        /// Pressure Decoded Constants.
        /// </summary>
        public const SensorDataTypes s_Type = SensorDataTypes.ePressureSDT;
        public const byte bType = 2;
        /// <summary>
        /// The type byte is at offset 0, the pressure at bytes 1 to 4, and the temperature at bytes
        /// 5 and 6.
        /// </summary>
        public const int Size = 1 + 4 + 2;                                 //fixed size 1+ type +4 +2 bytes            
        public const string sTypeString = "PRS";                           //AlphaString for the Pressure Record


        /// <summary>
        /// Pressure Decoded Members.
        /// </summary>
        private double m_Pressure;                                        //<Pressure in Kpa
        private double m_Temperature;                                     //<Temperature in Celsius
        private byte   m_Index;                                              //< Sensor Index

        #endregion

        #region constructor
        public PressureData() : base(SensorDataTypes.ePressureSDT)
        {
            m_Pressure = (double)0;
            m_Temperature = (double)0;
            m_Index = 1;
        }
        public PressureData(int node, DateTime retrievaltime, DateTime recordtime, double pressure, double temperature, byte index)
            : base(SensorDataTypes.ePressureSDT, node, retrievaltime, recordtime)
        {
            m_Pressure = pressure;
            m_Temperature = temperature;
            m_Index = index;
        }
        
        public PressureData(PressureData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_Pressure = aRec.Pressure;
                m_Temperature = aRec.Temperature;
                m_Index = aRec.Index;
            }
        }
        #endregion

        #region Properites
        public double Pressure
        {
            get { return m_Pressure; }
        }

        public double Temperature
        {
            get { return m_Temperature; }
        }

        public byte Index
        {
            get { return m_Index; }
        }
        #endregion

        #region Subscriber Interface
        /// <summary>
        /// Nothing is added unless all 7 bytes fit, yet nPos + 7 is always returned; with an 8-byte
        /// buffer and nPos 3, 3 + 7 = 10 &gt; 8, so no record is added and 10 is returned.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData.s_bValid = false; //need to reset
            if ((nPos + PressureData.Size) <= bData.Length)
            {

                byte[] b_pressure = new byte[4];
                System.Array.Copy(bData, nPos + 1, b_pressure, 0, 4);

                byte[] b_Temper = new byte[2];
                System.Array.Copy(bData, nPos + 5, b_Temper, 0, 2);

                double fPressure = RecoveredData.CastConvert4ByteDouble(b_pressure,0);
                // The temperature is a signed count of hundredths: a raw -525 becomes -5.25 and
                // 1834 becomes 18.34.
                double fTemperature = (double)RecoveredData.CastConvertInt16(b_Temper,0)/100;
                // Only a raw -30000 yields exactly -300.0, so every other temperature passes
                // through unchanged.
                if (fTemperature == (double)-300)    // invalid temperature reading
                {
                    fTemperature = double.NaN;
                }

                // The index is fixed at 1 here, which keeps these records distinct from
                // Pressure2Data's records with index 2.
                RecoveredData.Add(new PressureData(RecoveredData.s_NodeId,RecoveredData.s_RetrievalTime,RecoveredData.s_RecordTime, fPressure, fTemperature,1));
            }
            return nPos + PressureData.Size;
        }

        protected override string getType()
        {
            return PressureData.sTypeString;
        }

        public override int getSize()
        {
            return PressureData.Size;
        }
        public override string getColumnHeader()
        {
            return CsvColumns();
        }


        /// <summary>
        /// On a formatting error the exception is reported through CommsLib and the builder's
        /// contents, possibly empty, are returned.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            try
            {
                ret.AppendFormat("NodeID[{0}]-Pressure {1:F2} Record : [{2:F3}Kpa], [{3:F3}°C]", NodeID,(short)Index, Pressure, Temperature);
            }
            catch (System.Exception ex)
            {
                Ixmebex.CommsLib6G.CommsLib.Report(Ixmebex.CommsLib6G.DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }
            return ret.ToString();
        }
        public static string CsvColumns()
        {
            // The header is the type tag, the base columns, then pressure and temperature, in the
            // order CsvData writes them.
            return string.Format("{0:F3},{1:F2},Pressure Kpa, Temperature Deg C", PressureData.sTypeString, RecoveredData.CsvColumns());
        }
        public override string CsvData()
        {
            string rec = base.CsvData();
            // Pressure keeps three decimals and temperature two, so 101.3254 kPa is written
            // 101.325.
            return rec + string.Format(",{0:F3},{1:F2}", Pressure, Temperature);
        }
        #endregion
    }
}
