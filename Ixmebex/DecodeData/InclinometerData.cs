namespace Ixmebex.DecodeData
{
	using Ixmebex.CommsLib6G;

	using System;
	using System.Text;

    /// <summary>
    /// Wrapper for the Inclinometer Status record
    /// </summary>
    /// <remarks>
    /// <para>New in Beta version - Not currently supported on host applications.</para>
    /// </remarks>
    public class InclinometerData : RecoveredData
    {
        /// <summary>
        /// The sensor data type matching this wrapper = this wrapper/s unique ID
        /// </summary>
        public new const SensorDataTypes s_Type = SensorDataTypes.eInclinometerSDT;
        /// <summary>
        /// The byte value to encode the sensor data type ID
        /// </summary>
        public const byte bType = 4;
        /// <summary>
        /// The size (in bytes) of the type encoded by this wrapper = 5
        /// </summary>
        public new const int Size = 5;
        /// <summary>
        /// The 3 char type of this wrapper string (e.g used during export) = "INC"
        /// </summary>
        public new const string sTypeString = "INC";

        
        private double m_Pitch;
        private double m_Roll;
        
        /// <summary>
        /// Exposed read-only constructor for this wrapper
        /// </summary>
        public InclinometerData()
            : base(s_Type)
        {
            m_Pitch = 0;
            m_Roll = 0;
        }

        /// <summary>
        /// Exposed read only constructor with initialised based parameters
        /// </summary>
        /// <param name="node">NodeID for this instance</param>
        /// <param name="retrievaltime">Retreival time for this instance</param>
        /// <param name="recordtime">RecordTime for this instance</param>
        /// <param name="pitch">Pitch angle in degrees</param>
        /// <param name="roll">Roll angle in degrees</param>
        public InclinometerData(int node, DateTime retrievaltime, DateTime recordtime, double pitch, double roll)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Pitch = pitch;
            m_Roll = roll;
        }

        /// <summary>
        /// Duplication constructor for this wrapper
        /// </summary>
        /// <param name="aRec">Type (the same type as this wrapper) that needs duplicating</param>
        public InclinometerData(InclinometerData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Pitch = aRec.Pitch;
                m_Roll = aRec.Roll;
            }
        }
        
        /// Exposed read only values for the pitch and roll angles from this wrapper
        public double Pitch
        {
            get { return m_Pitch; }
        }

        public double Roll
        {
            get { return m_Roll; }
        }
        
        // Inherited from RecoveredData
        public override int Decode(byte[] bData, int nPos)
        {
            // Invalidate before decoding just incase there is no record to decode.
            RecoveredData.s_bValid = false;

			// The record is the type byte plus two signed 16 bit words.
			if((nPos + Size)>bData.Length){
				// error - not enough data to accurately decode. We already know it is a record so we need to ensure we have an accurate integer. 
			} else {
				// Extract required fields
                byte[] buffer = new byte[2];
                Buffer.BlockCopy(bData, nPos + 1, buffer, 0, 2);
                // The first word is roll in thousandths: 1234 becomes 1.234, and the range is
                // about -32.768 to 32.767.
                double roll = CastConvertInt16(buffer, 0) / 1000.0;

                buffer = new byte[2];
                Buffer.BlockCopy(bData, nPos + 3, buffer, 0, 2);
                // The second word is pitch, on the same thousandths scale.
                double pitch = CastConvertInt16(buffer, 0) / 1000.0;

				//Add Record
				RecoveredData.Add(new InclinometerData(
													RecoveredData.s_NodeId,
                                                    RecoveredData.s_RetrievalTime, RecoveredData.s_RecordTime,
													pitch, roll));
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
                // Three decimals match the thousandths scale; the output labels the unit as
                // radians.
                status.AppendFormat("NodeID[{0}]-Inclinometer Record : [Pitch {1:F3}Rad], [Roll {2:F3}Rad]", NodeID, Pitch, Roll);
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
        static public new string CsvColumns()
        {
            return string.Format("{0},{1}, Pitch(Rads), Roll(Rads)", sTypeString, RecoveredData.CsvColumns());
        }

        // Inherited from RecoveredData
        // CSV styled string representation for this item. 
        // Concatenate with multiple entris to produce a csv file.
        public override string CsvData()
        {
            // Same three decimals and pitch-then-roll order as CsvColumns.
            return base.CsvData() + string.Format(",{0:F3},{1:F3}",
                Pitch,Roll);
        }
	}
}
