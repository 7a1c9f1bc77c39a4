namespace Ixmebex.DecodeData
{
	using Ixmebex.CommsLib6G;

	using System;
	using System.Text;
	using System.Collections.Generic;

    /// <summary>
    /// Wrapper for the Baseline Settings sensor data
    /// </summary>

    public class BaselineSettingsData : RecoveredData
    {
        /// <summary>
        /// The sensor data type matching this wrapper = this wrapper/s unique ID
        /// </summary>
        public new const SensorDataTypes s_Type = SensorDataTypes.eBaselineASettingsSDT;
        /// <summary>
        /// The byte value to encode the sensor data type ID
        /// </summary>
        public const byte bType = 130;
        /// <summary>
        /// The size (in bytes) of the type encoded by this wrapper = 6
        /// </summary>
        public new const int Size = 6;
        /// <summary>
        /// The 3 char type of this wrapper string (e.g used during export) = "BAS"
        /// </summary>
        public new const string sTypeString = "BAS";

        /// <summary>
        /// Kept as one raw 16 bit value; text and CSV show it as four hex digits.
        /// </summary>
        private ushort m_CombinedCISandWktCIS;
        private Int16 m_RXWait;

        /// <summary>
        /// Null on the parameterless instance used for decoding; AddressListString, ToString and
        /// CsvData all enumerate it.
        /// </summary>
        private List<Int16> m_AddressList;

        /// <summary>
        /// Exposed read-only constructor for this wrapper
        /// </summary>
        public BaselineSettingsData()
            : base(s_Type)
        {
			m_CombinedCISandWktCIS = 0;
			m_RXWait = 0;
            m_AddressList = null;
        }

        /// <summary>
        /// Exposed read only constructor with initialised based parameters
        /// </summary>
        /// <param name="node">NodeID for this instance</param>
        /// <param name="retrievaltime">Retreival time for this instance</param>
        /// <param name="recordtime">RecordTime for this instance</param>
        /// <param name="combinedCISandWktCIS">CombinedCISandWktCIS for this instance</param>
		/// <param name="rxwait">RxWait for this instance</param>
        /// <param name="addresslist">AddressList for this instance</param>
        public BaselineSettingsData(int node, DateTime retrievaltime, DateTime recordtime, ushort combinedCISandWktCIS, Int16 rxwait, List<Int16> addresslist)
            : base(s_Type, node, retrievaltime, recordtime)
        {
			m_CombinedCISandWktCIS = combinedCISandWktCIS;
			m_RXWait = rxwait;
            m_AddressList = addresslist;
        }

        /// <summary>
        /// Duplication constructor for this wrapper
        /// </summary>
        /// <param name="aRec">Type (the same type as this wrapper) that needs duplicating</param>
        public BaselineSettingsData(BaselineSettingsData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
 		        m_CombinedCISandWktCIS = aRec.CombinedCISandWktCIS;
		        m_RXWait = aRec.RXWait;
				// The list reference is shared with the source record, not copied.
				m_AddressList = aRec.AddressList;
            }
        }

        /// <summary>
        /// CombinedCISandWktCIS
        /// </summary>
        public ushort CombinedCISandWktCIS
        {
            get { return m_CombinedCISandWktCIS; }
            set { m_CombinedCISandWktCIS = value; }
        }
        /// <summary>
        /// RX Wait
        /// </summary>
        public Int16 RXWait
        {
            get { return m_RXWait; }
            set { m_RXWait = value; }
        }

        /// <summary>
        /// Address list
        /// </summary>
        public List<Int16> AddressList
        {
            get { return m_AddressList; }
            set { m_AddressList = value; }
        }

        /// <summary>
        /// Address list, comma delimited address string
        /// </summary>
        public string AddressListString
        {
            get
            {
                // Each address is prefixed with a comma, so a non-empty result starts with a comma
                // and an empty list gives "".
                string sString = "";
                foreach(Int16 addr in m_AddressList)
                {
                    sString += ","+addr.ToString();
                }
                
                return sString;
            }
        }

        // Inherited from RecoveredData
        public override int Decode(byte[] bData, int nPos)
        {
            // Invalidate before decoding just incase there is no record to decode.
            RecoveredData.s_bValid = false;

            // The second byte is the payload length, so the whole record is that value plus the
            // type and length bytes. For example, a length byte of 8 gives nSize 10: two header
            // bytes, four setting bytes and two addresses.
            int nSize = (nPos+1 < bData.Length) ? bData[nPos+1]+2 : 2; // size is byte 2 (0 based byte 1) of the record.
			// If the record runs past the end of the buffer or is shorter than the fixed fields,
			// nothing is added and s_bValid stays false, so the page loop stops. The returned
			// position still moves on by nSize.
			if((nPos+nSize)>bData.Length || nSize < Size){
				// error - not enough data to accurately decode. We already know it is a record so we need to ensure we have an accurate integer. 
			} else {
	
                // Extract required fields
				Byte[] buffer = new Byte[2];
                Buffer.BlockCopy(bData, nPos+2, buffer, 0, 2);
				// CIS + Wkt CIS
                ushort usCISandWktCIS = CastConvertUInt16(buffer, 0);
				
				buffer = new Byte[2];
                Buffer.BlockCopy(bData, nPos+4, buffer, 0, 2);
				// RX Wait
                Int16 sRXWait = CastConvertInt16(buffer, 0);
				
                // Baseline Addresses, they start at 7th byte
                List<Int16> baselineAddresses = new List<Int16>();
                // Addresses are two bytes each after the six fixed bytes. An odd trailing byte is
                // dropped by the integer division, and an nSize of 7 or less gives a count of zero
                // or below, so the loop does not run.
                int iTempNumBaselines = (nSize - Size)/2;
                for (int i=0;i<iTempNumBaselines;i++)
                {
                    // Address i starts at byte 6 + 2i of the record, e.g. the third address (i =
                    // 2) is at nPos + 10.
                    int iloc = nPos + Size + (i * 2);
                    byte[] baselineBuff = new byte[2];
                    Buffer.BlockCopy(bData, iloc, baselineBuff, 0, 2);
                    Int16 nextbaseline = CastConvertInt16(baselineBuff, 0);
                    baselineAddresses.Add(nextbaseline);
                }

				//Add Record
				RecoveredData.Add(new BaselineSettingsData(
													RecoveredData.s_NodeId,
                                                    RecoveredData.s_RetrievalTime, RecoveredData.s_RecordTime, 
													usCISandWktCIS, sRXWait, baselineAddresses));
            }

            // The next position comes from the length byte, not from the fixed Size constant.
            return (nPos+nSize);
        }

        // Inherited from RecoveredData
        protected override string getType()
        {
            return sTypeString;
        }

        // Inherited from RecoveredData
        public override int getSize()
        {
            // This is the fixed 6 only; the real record length grows with the address count.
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
                StringBuilder sSBaselineAddress = new StringBuilder();
                ushort uTempAdrr;
                foreach(Int16 addr in AddressList)
                {
                    // The cast to ushort makes negative stored values print in 0..65535, e.g. -1
                    // prints 65535.
                    uTempAdrr = (ushort)addr;
                    sSBaselineAddress.Append(string.Format(", {0:D4}", uTempAdrr));
                }

        		status.AppendFormat("Baseline A Settings for Transponder {0}. Combined CIS and Wkt CIS {1:X4}, RX Wait {2}{3}", NodeID, 
					CombinedCISandWktCIS,
					RXWait, sSBaselineAddress.ToString());
				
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
            // The trailing "..." stands for a variable number of address columns, one per address.
            return string.Format("{0},{1}, CombinedCISandWktCIS, RXWait, Baseline 1, Baseline 2, ...", sTypeString, RecoveredData.CsvColumns());
        }

        // Inherited from RecoveredData
        // CSV styled string representation for this item. 
        // Concatenate with multiple entris to produce a csv file.
        public override string CsvData()
        {
            string stmpAddr = "";
            foreach(Int16 addr in m_AddressList){
                // The signed value is used here, unlike ToString, so -1 is written as "-0001".
                stmpAddr += string.Format(",{0:D4}", addr);
            }

            return base.CsvData()+string.Format(",{0:X4},{1}{2}",
                CombinedCISandWktCIS,
                RXWait, stmpAddr);
        }
	}
}
