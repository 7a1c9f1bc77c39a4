namespace Ixmebex.DecodeData
{
	using Ixmebex.CommsLib6G;

	using System;
	using System.Text;

    /// <summary>
    /// Wrapper for the hrp hss sensor data
    /// </summary>
    public class HRPHSSData : RecoveredData
    {
                /// <summary>
        /// The sensor data type matching this wrapper = this wrapper/s unique ID
        /// </summary>
        public new const SensorDataTypes s_Type = SensorDataTypes.eHrphssSDT;
        /// <summary>
        /// The byte value to encode the sensor data type ID
        /// </summary>
        public const byte bType = 8;
        /// <summary>
        /// The size (in bytes) of the type encoded by this wrapper = 15
        /// </summary>
        public new const int Size = 15;
        /// <summary>
        /// The 3 char type of this wrapper string (e.g used during export) = "HSS"
        /// </summary>
        public new const string sTypeString = "HSS";

        private ushort m_Status;
        private double m_Heading;
        private double m_Pitch;
        private double m_Roll;
        private double m_Heave;
        private double m_Surge;
        private double m_Sway;
        
        /// <summary>
        /// Exposed read-only constructor for this wrapper
        /// </summary>
        public HRPHSSData()
            : base(s_Type)
        {
            m_Status = 0;
            m_Heading = 0;
            m_Pitch  = 0;
            m_Roll = 0;
            m_Heave = 0;
            m_Surge = 0;
            m_Sway = 0;
        }

        /// <summary>
        /// Exposed read only constructor with initialised based parameters
        /// </summary>
        /// <param name="node">NodeID for this instance</param>
        /// <param name="retrievaltime">Retreival time for this instance</param>
        /// <param name="recordtime">RecordTime for this instance</param>
        /// <param name="nStatus">Bit mapped status for the hprss data</param>
        /// <param name="heading">Heading angle in degrees</param>
        /// <param name="pitch">Pitch angle in degrees</param>
        /// <param name="roll">Roll angle in degrees</param>
        /// <param name="heave">Heave angle in degrees</param>
        /// <param name="surge">Surge angle in degrees</param>
        /// <param name="sway">Sway angle in degrees</param>
        public HRPHSSData(int node, DateTime retrievaltime, DateTime recordtime, ushort nStatus, double heading, double pitch, double roll, 
            double heave, double surge, double sway)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_Status = nStatus;
            m_Heading = heading;
            m_Pitch = pitch;
            m_Roll = roll;
            m_Heave = heave;
            m_Surge = surge;
            m_Sway = sway;
        }

        /// <summary>
        /// Duplication constructor for this wrapper
        /// </summary>
        /// <param name="aRec">Type (the same type as this wrapper) that needs duplicating</param>
        public HRPHSSData(HRPHSSData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                m_Status = aRec.Status;
                m_Heading = aRec.Heading;
                m_Pitch = aRec.Pitch;
                m_Roll = aRec.Roll;
                m_Heave = aRec.Heave;
                m_Surge = aRec.Surge;
                m_Sway = aRec.Sway;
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

        public double Heave
        {
            get { return m_Heave; }
        }

        public double Surge
        {
            get { return m_Surge; }
        }

        public double Sway
        {
            get { return m_Sway; }
        }

        // Inherited from RecoveredData
        public override int Decode(byte[] bData, int nPos)
        {
            // Invalidate before decoding just incase there is no record to decode.
            RecoveredData.s_bValid = false;

			// The record is the type byte plus seven 16 bit words.
			if((nPos + Size)>bData.Length){
				// error - not enough data to accurately decode. We already know it is a record so we need to ensure we have an accurate integer. 
			} else {
				// Extract required fields
                ushort stat = CastConvertUInt16(bData, nPos+1);
                // Heading is unsigned hundredths (range 0 to 655.35); the words after it are
                // signed hundredths, e.g. -250 becomes -2.50.
                double heading = CastConvertUInt16(bData, nPos+3) / 100.0;
                double pitch = CastConvertInt16(bData, nPos+5) / 100.0;
                double roll = CastConvertInt16(bData, nPos+7) / 100.0;
                double heave = CastConvertInt16(bData, nPos+9) / 100.0;
                double surge = CastConvertInt16(bData, nPos+11) / 100.0;
                double sway = CastConvertInt16(bData, nPos+13) / 100.0;

				//Add Record
				RecoveredData.Add(new HRPHSSData(
													RecoveredData.s_NodeId,
                                                    RecoveredData.s_RetrievalTime, RecoveredData.s_RecordTime,
													stat, heading, pitch, roll, heave, surge, sway));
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
                // All values are shown to two decimals, matching the hundredths scale.
                status.AppendFormat("NodeID[{0}]-HRPHSS Record : [Status {1}],[Heading {2:F2}Deg], [Pitch {3:F2}Deg], [Roll {4:F2}Deg], [Heave {5:F2}Deg], [Surge {6:F2}Deg], [Sway {7:F2}Deg]",
                    NodeID, 
                    Status,
                    Heading,
                    Pitch,
                    Roll, Heave, Surge, Sway);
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
            return string.Format("{0},{1}, Status, Heading Deg, Pitch Deg, Roll Deg, Heave Deg, Surge Deg, Sway Deg", sTypeString, RecoveredData.CsvColumns());
        }

        // Inherited from RecoveredData
        // CSV styled string representation for this item. 
        // Concatenate with multiple entris to produce a csv file.
        public override string CsvData()
        {
            // Column order must match CsvColumns: status, heading, pitch, roll, heave, surge,
            // sway.
            return base.CsvData() + string.Format(",{0},{1:F2},{2:F2},{3:F2},{4:F2},{5:F2},{6:F2}",
                Status,
                Heading,
                Pitch,
                Roll, 
                Heave, 
                Surge,
                Sway);
        }
	}
}
