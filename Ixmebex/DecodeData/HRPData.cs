namespace Ixmebex.DecodeData
{
	using Ixmebex.CommsLib6G;

	using System;
	using System.Text;

    /// <summary>
    /// Wrapper for the hpr sensor data
    /// </summary>
    public class HRPData : RecoveredData
    {
        /// <summary>
        /// The sensor data type matching this wrapper = this wrapper/s unique ID
        /// </summary>
        public new const SensorDataTypes s_Type = SensorDataTypes.eHrpSDT;
        /// <summary>
        /// The byte value to encode the sensor data type ID
        /// </summary>
        public const byte bType = 7;
        /// <summary>
        /// The size (in bytes) of the type encoded by this wrapper = 9
        /// </summary>
        public new const int Size = 9;
        /// <summary>
        /// The 3 char type of this wrapper string (e.g used during export) = "HRP"
        /// </summary>
        public new const string sTypeString = "HRP";

        private ushort m_Status;
        private double m_Heading;
        private double m_Pitch;
        private double m_Roll;
        
        /// <summary>
        /// Exposed read-only constructor for this wrapper
        /// </summary>
        public HRPData()
            : base(s_Type)
        {
            m_Status = 0;
            m_Heading = 0;
            m_Pitch  = 0;
            m_Roll = 0;
        }

        /// <summary>
        /// Exposed read only constructor with initialised based parameters
        /// </summary>
        /// <param name="node">NodeID for this instance</param>
        /// <param name="retrievaltime">Retreival time for this instance</param>
        /// <param name="recordtime">RecordTime for this instance</param>
        /// <param name="nStatus">Bit mapped status for the hpr data</param>
        /// <param name="heading">Heading angle in degrees</param>
        /// <param name="pitch">Pitch angle in degrees</param>
        /// <param name="roll">Roll angle in degrees</param>
        public HRPData(int node, DateTime retrievaltime, DateTime recordtime, ushort nStatus, double heading, double pitch, double roll)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Status = nStatus;
            m_Heading = heading;
            m_Pitch = pitch;
            m_Roll = roll;
        }

        /// <summary>
        /// Duplication constructor for this wrapper
        /// </summary>
        /// <param name="aRec">Type (the same type as this wrapper) that needs duplicating</param>
        public HRPData(HRPData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Status = aRec.Status;
                m_Heading = aRec.Heading;
                m_Pitch = aRec.Pitch;
                m_Roll = aRec.Roll;
            }
        }
        
        /// Exposed read only values for the hpr data values
        public ushort Status
        {
            get { return m_Status; }
        }

        public double Heading
        {
            get { return m_Heading; }
        }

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

			// The record is the type byte plus four 16 bit words: status, heading, pitch and roll.
			if((nPos + Size)>bData.Length){
				// error - not enough data to accurately decode. We already know it is a record so we need to ensure we have an accurate integer. 
			} else {
				// Extract required fields
                byte[] buffer = new byte[2];
                // Status is in bytes 1-2, kept raw as a bit map.
                Buffer.BlockCopy(bData, nPos + 1, buffer, 0, 2);
				ushort stat = CastConvertUInt16(buffer, 0);
                buffer = new byte[2];
                Buffer.BlockCopy(bData, nPos + 3, buffer, 0, 2);
                // Heading is unsigned hundredths of a degree: 9000 becomes 90.00, so the range is
                // 0 to 655.35.
                double heading = CastConvertUInt16(buffer, 0) / 100.0;
                buffer = new byte[2];
                Buffer.BlockCopy(bData, nPos + 5, buffer, 0, 2);
                // Pitch is signed hundredths of a degree: -1500 becomes -15.00.
                double pitch = CastConvertInt16(buffer, 0) / 100.0;
                buffer = new byte[2];
                Buffer.BlockCopy(bData, nPos + 7, buffer, 0, 2);
                // Roll uses the same signed hundredths scale as pitch.
                double roll = CastConvertInt16(buffer, 0) / 100.0;

				//Add Record
				RecoveredData.Add(new HRPData(
													RecoveredData.s_NodeId,
                                                    RecoveredData.s_RetrievalTime, RecoveredData.s_RecordTime,
													stat, heading, pitch, roll));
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
                // Angles are shown to two decimals, matching the hundredths scale.
                status.AppendFormat("NodeID[{0}]-HRP Record : [Status {1}],[Heading {2:F2}Deg], [Pitch {3:F2}Deg], [Roll {4:F2}Deg]", 
                    NodeID, 
                    Status,
                    Heading,
                    Pitch,
                    Roll);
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
            return string.Format("{0},{1}, Status, Heading Deg, Pitch Deg, Roll Deg", sTypeString, RecoveredData.CsvColumns());
        }

        // Inherited from RecoveredData
        // CSV styled string representation for this item. 
        // Concatenate with multiple entris to produce a csv file.
        public override string CsvData()
        {
            // Doubles are written without a format here, unlike ToString and HRPHSSData.CsvData.
            return base.CsvData() + string.Format(",{0},{1},{2},{3}",
                Status,
                Heading,
                Pitch,
                Roll);
        }


	}
}
