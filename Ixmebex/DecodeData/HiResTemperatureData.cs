namespace Ixmebex.DecodeData
{
	using Ixmebex.CommsLib6G;

	using System;
	using System.Text;

    /// <summary>
    /// Wrapper for the Temperature sensor data
    /// </summary>
    public class HiResTemperatureData : RecoveredData
    {
        /// <summary>
        /// The sensor data type matching this wrapper = this wrapper/s unique ID
        /// </summary>
        public new const SensorDataTypes s_Type = SensorDataTypes.eHiResTemperature;
        /// <summary>
        /// The byte value to encode the sensor data type ID
        /// </summary>
        public const byte bType = 19;
        /// <summary>
        /// The size (in bytes) of the type encoded by this wrapper = 5
        /// </summary>
        public new const int Size = 5;
        /// <summary>
        /// The 3 char type of this wrapper string (e.g used during export) = "HRT"
        /// </summary>
        public new const string sTypeString = "HRT";

        private double m_Temperature;
        
        /// <summary>
        /// Exposed read-only constructor for this wrapper
        /// </summary>
        public HiResTemperatureData()
            : base(s_Type)
        {
            m_Temperature = 0;
        }

        /// <summary>
        /// Exposed read only constructor with initialised based parameters
        /// </summary>
        /// <param name="node">NodeID for this instance</param>
        /// <param name="retrievaltime">Retreival time for this instance</param>
        /// <param name="recordtime">RecordTime for this instance</param>
        /// <param name="temperature">Temperature for this instance</param>
        public HiResTemperatureData(int node, DateTime retrievaltime, DateTime recordtime, double temperature)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Temperature = temperature;
        }

        /// <summary>
        /// Duplication constructor for this wrapper
        /// </summary>
        /// <param name="aRec">Type (the same type as this wrapper) that needs duplicating</param>
        public HiResTemperatureData(HiResTemperatureData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Temperature = aRec.Temperature;
            }
        }

        /// <summary>
        /// Exposed temperature value
        /// </summary>
        public double Temperature
        {
            get { return m_Temperature; }
        }
        
        // Inherited from RecoveredData
        public override int Decode(byte[] bData, int nPos)
        {
            // Invalidate before decoding just incase there is no record to decode.
            RecoveredData.s_bValid = false;

			// The record is the type byte plus four data bytes.
			if((nPos+Size)>bData.Length){
				// error - not enough data to accurately decode. We already know it is a record so we need to ensure we have an accurate integer. 
			} else {
				// Extract required fields
                byte[] buffer = new byte[4];
                // Skips the type byte and copies the four temperature bytes.
                Buffer.BlockCopy(bData, nPos + 1, buffer, 0, 4);
                // The conversion of the four bytes into a double is done by the base helper.
                double temp = CastConvert4ByteDouble(buffer, 0);

				//Add Record
				RecoveredData.Add(new HiResTemperatureData(
													RecoveredData.s_NodeId,
                                                    RecoveredData.s_RetrievalTime, RecoveredData.s_RecordTime, 
													temp));
            }

            // Always moves on by Size, even when no record was added.
            return (nPos + Size);
        }

        // Inherited from RecoveredData
        protected override string getType()
        {
            return sTypeString;
        }

        // Inherited from RecoveredData
        public override int getSize()
        {
            return Size;
        }

        // Inherited from RecoveredData
        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        // Inherited from RecoveredData
        // Printable format for this items data
        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            try
            {
                // Six decimals are kept to show the resolution of this record.
                status.AppendFormat("NodeID[{0}]-Hi Resolution Temperature Record : [{1:F6}°C]", NodeID, Temperature);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }

            return status.ToString();
        }

        /// <summary>
        /// Return CSV styled string column definitions for the data returned by this data wrapper.
        /// </summary>
        /// <returns></returns>
        static public string CsvColumns()
        {
            return string.Format("{0},{1},Temperature Deg C", sTypeString, RecoveredData.CsvColumns());
        }

        // Inherited from RecoveredData
        // CSV styled string representation for this item. 
        // Concatenate with multiple entris to produce a csv file.
        public override string CsvData()
        {
            // Same six decimals as ToString, so the CSV keeps full resolution.
            return base.CsvData() + string.Format(",{0:F6}",
                Temperature);
        }
	}
}
