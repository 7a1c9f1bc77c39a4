/*
 * Decodes a variable-length PIES record whose second byte counts the bytes that follow it, and
 * formats the result for display and CSV. Decode uses that count to pick a layout. A 13-byte
 * payload carries version, pressure, time of flight and magnitude; 17 or more bytes add a packed
 * log time and then whole 4-byte diagnostic values; any other count yields only the version, if
 * there is one. The number of diagnostics decides both the reported DataType and the CSV header.
 * Each record is stamped with RecoveredData's static node and times and passed to
 * RecoveredData.Add.
 */
using System;

namespace Ixmebex.DecodeData
{
    public class PIESData : RecoveredData
    {

        #region Members
        /// <summary>
        /// PIES Decoded Constants.
        /// </summary>
        public const SensorDataTypes s_Type = SensorDataTypes.ePies;      //Sensor Data Type value
        public const byte bType = 20;                                         //PIES in ReCitta Network format!
        public const int Size = 1 + 4 * 8;
        public const string sTypeString = "PIES";                           //AlphaString for the Pies Record

        /// <summary>
        /// PIES Decoded Members.
        /// </summary>
        protected byte m_recordSize;                                        ///< The PIES block's size in bytes, variable from SA130 onwards
        protected byte m_calcVersion;                                       ///< The Version of calculation executed
        protected DateTime m_LogTime;                                       ///< UTC Logging time for the PIES record
        protected double m_pressure;                                        ///< The pressure reading at transponder depth
        protected double m_TOF;                                             ///< The Time of Flight in seconds, accurate to 400ns
        protected double m_magnitude;                                       ///< An estimate of the signal magnitude, scaled against the pre-trigger noise
        protected double[] m_Diagnostics;                                   ///< An array of zero or more additional diagnostics

        #endregion

        #region constructor
        /// <summary>
        /// Parser-only instance: values start at zero, the log time at the current UTC time, and
        /// the diagnostics as an empty array rather than null.
        /// </summary>
        public PIESData()
            : base(SensorDataTypes.ePies)
        {
            m_recordSize = 0;
            m_calcVersion = 0;
            m_LogTime = DateTime.UtcNow;
            m_pressure = 0;
            m_TOF = 0;
            m_magnitude = 0;
            m_Diagnostics = new double[0];
        }
        public PIESData(int node, DateTime retrievaltime, DateTime recordtime, byte size, byte version, DateTime logTime,
                        double pressure, double tof, double magnitude, double[] diagnostics)
            : base(SensorDataTypes.ePies, node, retrievaltime, recordtime)
        {
            m_recordSize = size;
            m_calcVersion = version;
            m_LogTime = logTime;
            m_pressure = pressure;
            m_TOF = tof;
            m_magnitude = magnitude;
            m_Diagnostics = diagnostics;
        }

        /// <summary>
        /// The copy shares the source's diagnostics array instead of cloning it, so changing an
        /// element through one instance shows in the other.
        /// </summary>
        public PIESData(PIESData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_recordSize = aRec.recordSize;
                m_calcVersion = aRec.calculationVersion;
                m_LogTime = aRec.LogTime;
                m_pressure = aRec.Pressure;
                m_TOF = aRec.TOF;
                m_magnitude = aRec.Magnitude;
                m_Diagnostics = aRec.Diagnostics;
            }
        }
        #endregion

        #region Properites

        /// <summary>
        /// Only records with exactly four diagnostics report ePies4Diagnostics; null, empty or
        /// other-length diagnostics report the base type.
        /// </summary>
        public override SensorDataTypes DataType 
        {
            get
            {
                SensorDataTypes sdt = base.DataType;
                if (m_Diagnostics != null && m_Diagnostics.Length == 4)
                    sdt = SensorDataTypes.ePies4Diagnostics;
                return sdt; 
            }
        }
        public byte recordSize
        {
            get { return m_recordSize; }
        }

        public byte calculationVersion
        {
            get { return m_calcVersion; }
        }

        public DateTime LogTime
        {
            get { return m_LogTime; }
        }

        public double Pressure
        {
            get { return m_pressure; }
        }
        public double TOF
        {
            get { return m_TOF; }
        }
        public double Magnitude
        {
            get { return m_magnitude; }
        }
        public double[] Diagnostics
        {
            get { return m_Diagnostics; }
        }
        #endregion

        #region Subscriber Interface
        /// <summary>
        /// bData[nPos] is the type byte and bData[nPos + 1] the payload length. The return value is
        /// nPos + 2 + length whether or not the payload fits, so a length of 33 advances 35 bytes.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData.s_bValid = false; //need to reset
            // If nPos + 1 lies past the buffer, size becomes 0; then nPos + 2 also exceeds the
            // length, so no record is added and nPos + 2 is returned.
            byte size = (nPos + 1 < bData.Length) ? bData[nPos + 1] : (byte)0;

            if ((nPos + 2 + size) <= bData.Length)
            {
                byte version = 0;
                // When the payload is too short to hold a log time, the record keeps the current
                // static record time.
                DateTime logTime = RecoveredData.s_RecordTime;
                double pressure = 0;
                double tof = 0;
                double magnitude = 0;
                double[] diagnostics = null;

                if (size > 0)
                {
                    version = bData[nPos + 2];
                }
                // Layout for 17 or more bytes: version at +2, packed log time at +3, pressure at
                // +7, time of flight at +11, magnitude at +15, and diagnostics from +19.
                if (size >= 17)
                {
                    logTime = RecoveredData.DecodeCompressedTIMEDATE2DateTime(bData, nPos+3);
                    pressure = RecoveredData.CastConvert4ByteDouble(bData, nPos + 7);
                    tof = RecoveredData.CastConvert4ByteDouble(bData, nPos + 11);
                    magnitude = RecoveredData.CastConvert4ByteDouble(bData, nPos + 15);
                    // Only whole 4-byte values count. A size of 33 gives (33 - 17) / 4 = 4
                    // diagnostics at +19, +23, +27 and +31; a size of 20 gives 0, and its last 3
                    // bytes are skipped.
                    int numDiags = (size - 17)/4;
                    if (numDiags > 0)
                    {
                        diagnostics = new double[numDiags];
                        for (int i = 0; i < numDiags; i++)
                        {
                            diagnostics[i] = RecoveredData.CastConvert4ByteDouble(bData, nPos + 19 + (i*4));
                        }
                    }
                }
                else if (size == 13)
                {
                    pressure = RecoveredData.CastConvert4ByteDouble(bData, nPos + 3);
                    tof = RecoveredData.CastConvert4ByteDouble(bData, nPos + 7);
                    magnitude = RecoveredData.CastConvert4ByteDouble(bData, nPos + 11);
                }
                // Sizes 1 to 12 and 14 to 16 reach this point with only the version read. A size
                // of 0 still adds a record with every value at its default.
                PIESData aRec = new PIESData(RecoveredData.s_NodeId,RecoveredData.s_RetrievalTime,RecoveredData.s_RecordTime, size, version,
                                                logTime, pressure, tof, magnitude, diagnostics);
                RecoveredData.Add(aRec);
            }
            return nPos + 2 + size;
        }

        protected override string getType()
        {
            return PIESData.sTypeString;
        }

        public override int getSize()
        {
            return PIESData.Size;
        }
        public override string getColumnHeader()
        {
            // The header depends on this instance's diagnostics count, so a header matches rows
            // from records of the same shape.
            return CsvColDiagnostic(m_Diagnostics==null ? 0 : m_Diagnostics.Length);
        }


        public override string ToString()
        {
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            try
            {
                ret.AppendFormat("NodeID[{0}]-PIES Record",NodeID);
            }
            catch (System.Exception ex)
            {
                Ixmebex.CommsLib6G.CommsLib.Report(Ixmebex.CommsLib6G.DbgLevel.Error, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", ex.ToString(), this.GetType()));
            }
            return ret.ToString();
        }
        public static string CsvColumns()
        {
            return string.Format("{0},{1},Record Size, Calculation Version, Log Time, Pressure(Kpa), Time of Flight(seconds), Magnitude",
            PIESData.sTypeString, RecoveredData.CsvColumns());
        }
        private static string CsvColDiagnostic(int numDiagnosticFields)
        {
            string s = CsvColumns();
            switch (numDiagnosticFields)
            {
                case 4:
                    // Named columns are used only for exactly four diagnostics; any other count,
                    // including none, gets a single Diagnostics[] placeholder.
                    s += ", Time of Flight 2, Halflife, Pretrigger Noise, RDiff";
                    break;
                default:
                    s += ", Diagnostics[]";
                    break;
            }
            return s;
        }
        public override string CsvData()
        {
            string rec = base.CsvData();
            // Pressure is written to 2 decimals, time of flight to 6, and magnitude in scientific
            // notation with 2 decimals, so 12345 is written as 1.23E+004.
            string res = rec + string.Format(",{0},{1},{2},{3:F2},{4:F6},{5:E2}",
                                this.recordSize,
                                this.calculationVersion,
                                LogTime.ToString("yyyy/MM/dd HH:mm:ss"),
                                Pressure, TOF, Magnitude);
            // Each diagnostic adds one column to 6 decimals; null or empty diagnostics add none.
            if (Diagnostics != null && Diagnostics.Length > 0)
            {
                foreach (double dia in Diagnostics)
                {
                    res += string.Format(",{0:F6}",dia);
                }
            }
            return res;
        }
        #endregion
    }
}
