namespace Ixmebex.DecodeData
{
	using Ixmebex.CommsLib6G;

	using System;
	using System.Text;

    /// <summary>
    /// Wrapper for the Battery sensor data
    /// </summary>
    public class BatteryData : RecoveredData
    {
        /// <summary>
        /// The sensor data type matching this wrapper = this wrapper/s unique ID
        /// </summary>
        public new const SensorDataTypes s_Type = SensorDataTypes.eBatterySDT;

        /// <summary>
        /// The byte value to encode the sensor data type ID
        /// </summary>
        public const byte bType = 9;
        /// <summary>
        /// The size (in bytes) of the type encoded by this wrapper = 3
        /// </summary>
        public new const int Size = 3;
        /// <summary>
        /// The 3 char type of this wrapper string (e.g used during export) = "BAT"
        /// </summary>
        public new const string sTypeString = "BAT";

        private byte m_BatteryUsedPercent;
        private double m_BatteryVolts;

        /// <summary>
        /// Exposed read-only constructor for this wrapper
        /// </summary>
        public BatteryData()
            : base(s_Type)
        {
            m_BatteryUsedPercent = 0;
            m_BatteryVolts = 0;
        }

        /// <summary>
        /// Exposed read only constructor with initialised based parameters
        /// </summary>
        /// <param name="node">NodeID for this instance</param>
        /// <param name="retrievaltime">Retreival time for this instance</param>
        /// <param name="recordtime">RecordTime for this instance</param>
        /// <param name="usedpercent">Battery used percentage for this instance</param>
        /// <param name="volts">Battery volts for this instance</param>
        public BatteryData(int node, DateTime retrievaltime, DateTime recordtime, byte usedpercent, double volts)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_BatteryUsedPercent = usedpercent;
            m_BatteryVolts = volts;
        }

        /// <summary>
        /// Duplication constructor for this wrapper
        /// </summary>
        /// <param name="aRec">Type (the same type as this wrapper) that needs duplicating</param>
        public BatteryData(BatteryData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_BatteryUsedPercent = aRec.UsedPercentage;
                m_BatteryVolts = aRec.Volts;
            }
        }

        /// <summary>
        /// Battery capacity used percentage
        /// </summary>
        public byte UsedPercentage
        {
            // There is no setter; the value is set only through the constructors.
            get { return m_BatteryUsedPercent; }
        }

        /// <summary>
        /// Battery level
        /// </summary>
        public double Volts
        {
            get { return m_BatteryVolts; }
        }

        // Inherited from RecoveredData
        public override int Decode(byte[] bData, int nPos)
        {
            // Invalidate before decoding just incase there is no record to decode.
            RecoveredData.s_bValid = false;

			// The record is the type byte, the used-percent byte and the volts byte.
			if((nPos + Size)>bData.Length){
				// error - not enough data to accurately decode. We already know it is a record so we need to ensure we have an accurate integer. 
			} else {
				// Extract required fields

                byte used = bData[nPos + 1];
                
                // Voltage is stored in tenths of a volt: a byte of 123 becomes 12.3 V.
                byte decivolts = bData[nPos + 2];
                // Dividing by 10.0 forces floating division; dividing by 10 would drop the tenths.
                double tempvolts = decivolts / 10.0;

				//Add Record
                RecoveredData.Add(new BatteryData(RecoveredData.s_NodeId,
                                                RecoveredData.s_RetrievalTime, RecoveredData.s_RecordTime, 
                                                used, tempvolts));
			}

            // Always moves on by three bytes, even when the data was too short and no record was
            // added.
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
                // Volts are shown to one decimal, matching the tenth-volt resolution.
                status.AppendFormat("NodeID[{0}]-Battery Record : [{1}%], [{2:F1}V]", NodeID, UsedPercentage, m_BatteryVolts);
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
            return string.Format("{0},{1}, UsedPercentage %, Volts V", sTypeString, RecoveredData.CsvColumns());
        }

        // Inherited from RecoveredData
        // CSV styled string representation for this item. 
        // Concatenate with multiple entris to produce a csv file.
        public override string CsvData()
        {
            // Column order must match CsvColumns: used percent, then volts.
            return base.CsvData()+string.Format(",{0},{1:F1}",
                UsedPercentage,
                m_BatteryVolts);
        }
	}
}
