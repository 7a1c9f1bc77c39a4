using System;
using System.Collections.Generic;
using System.Text;

using Ixmebex.CommsLib6G;

namespace Ixmebex.DecodeData
{

    /// <summary>
    /// Base for every decoded record type. Decoding runs through a prototype instance: Decode reads
    /// one record from the buffer and appends a new instance to the shared static list, so the
    /// prototype itself is never stored.
    /// </summary>
    public abstract class RecoveredData
    {
        /// <summary>
        /// These statics are the context stamped onto every record built afterwards; call
        /// setDefaults before decoding each node's data, or records inherit the previous node and
        /// times.
        /// </summary>
        protected static int                s_NodeId = 0;
        protected static DateTime 	        s_RetrievalTime = DateTime.UtcNow;
        protected static DateTime           s_RecordTime = DateTime.UtcNow;
        protected static uint               s_nCurrentPage = 0;
        /// <summary>
        /// Each Decode clears this flag and only Add sets it again, so after a call it reports
        /// whether that call produced a record.
        /// </summary>
        protected static Boolean	        s_bValid = true;

        /// <summary>
        /// Shared by all record types and all callers; it grows until Clear is called.
        /// </summary>
        private static List<RecoveredData>  s_lsRecords = new List<RecoveredData>();

        private int								m_NodeID;
        private DateTime 						m_RetrievalTime;
        private DateTime 						m_RecordTime;
        private SensorDataTypes					m_eDataType;

        /// <summary>
        /// Decodes the record into it's properties.
        /// </summary>
        /// <param name="data">The data to decode the record from.</param>
        /// <param name="nPos">The index in the data the record starts</param>
        /// <returns>The index in the data following the record.</returns>
        public abstract  int          Decode(byte[] data, int nPos);

        /// <summary>
        /// Gets the size of the record in bytes
        /// </summary>
        /// <returns>actual size of record in bytes</returns>
        public abstract  int          getSize();

        /// <summary>
        /// "column header" for CSV output
        /// </summary>
        /// <returns>"column header" for CSV output</returns>
        public abstract  string 		getColumnHeader();

        /// <summary>
        /// Sets the node and times copied into records decoded from now on; records already in the
        /// list keep their values.
        /// </summary>
        public static void setDefaults(int node, DateTime dtRetrieval, DateTime dtRecord)
        {
            s_NodeId = node;
            s_RetrievalTime = dtRetrieval;
            s_RecordTime = dtRecord;
        }

        public static void Clear()
        {
            s_lsRecords.Clear();
        }

        /// <summary>
        /// Appending a record is what marks the last decode as successful.
        /// </summary>
        protected static void Add(RecoveredData oRec)
        {
            s_lsRecords.Add(oRec);
            s_bValid = true;


        }

        /// <summary>
        /// Returns a copy of the list, so the caller may keep the array after Clear.
        /// </summary>
        public static RecoveredData[] getRecords()
        {
            return (s_lsRecords.ToArray());
        }

        public static Boolean isValid
        {
            get { return s_bValid; }
        }

        public static uint currentPage
        {
            get { return s_nCurrentPage; }
        }




        /// <summary>
        /// Initializes RecoveredData.
        /// </summary>
        public RecoveredData()
        {
            // Takes the current static defaults, so the order of setDefaults and construction
            // matters.
            m_NodeID = s_NodeId; 
            m_RetrievalTime = s_RetrievalTime; 
            m_RecordTime = s_RecordTime;
            m_eDataType = SensorDataTypes.eUnknownSDT;                     // Default node type
        }

        public RecoveredData(SensorDataTypes datatype)
        {
            m_NodeID = s_NodeId;
            m_RetrievalTime = s_RetrievalTime;
            m_RecordTime = s_RecordTime;
            m_eDataType = datatype;
        }

        public RecoveredData(SensorDataTypes datatype, int node, DateTime retrievaltime, DateTime recordtime)
        {
            m_NodeID = node;
            m_RetrievalTime = retrievaltime;
            m_RecordTime = recordtime;
            m_eDataType = datatype;
        }

        /// <summary>
        /// aRec must not be null here; the null checks in the derived copy constructors run only
        /// after this has dereferenced it.
        /// </summary>
        public RecoveredData(RecoveredData aRec)
        {
            m_NodeID = aRec.NodeID;
            m_RetrievalTime = aRec.RetrievalTime;
            m_RecordTime = aRec.RecordTime;
            m_eDataType = aRec.m_eDataType;
        }


        /// <summary>
        /// Gets the node ID.
        /// </summary>
        /// <value> The node ID.</value>
        public   int NodeID
        {
            get { return (m_NodeID); }
        }


        /// <summary>
        /// Gets the record time.
        /// </summary>
        /// <value> The Record time via timer.</value>
        public   DateTime RecordTime
        {
            get { return (m_RecordTime); }
        }


        /// <summary>
        /// Gets the retrieval time.
        /// </summary>
        /// <value> The Retrieval time for record.</value>
        public   DateTime RetrievalTime
        {
            get { return (m_RetrievalTime); }
        }


        /// <summary>
        /// Gets the data type.
        /// </summary>
        public   virtual SensorDataTypes DataType
        {
            get { return (m_eDataType); }
        }




        /// <summary>
        /// Display as string
        /// </summary>
        public    override string ToString()
        {
            StringBuilder oSB = new StringBuilder();
            try
            {
                oSB.AppendFormat("Recovered Data from {0}.  Record Time {1}; Retrieval Time {2};", NodeID, RecordTime, RetrievalTime);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Export Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in RecoveredData's ToString. {0}", ex.ToString()));
            }
            return oSB.ToString();
        }

        /// <summary>
        /// Gets the CSV columns common to all Recovered Data sets
        /// </summary>
        public static string CsvColumns()
        {
            return ("Record Time, Retrieval Time, Node ID");
        }

        /// <summary>
        /// Output data as a CSV string
        /// </summary>
        /// <returns>CSV string</returns>
        public virtual   string CsvData()
        {
            // The first column is the type tag from getType, ahead of the three common columns;
            // CsvColumns puts the type tag first too, so header and row line up.
            string sCsv = "{0},{1},{2},{3}";
            return (string.Format(sCsv, getType(), m_RecordTime.ToString("yyyy/MM/dd HH:mm:ss"), m_RetrievalTime.ToString("yyyy/MM/dd HH:mm:ss"), m_NodeID));
        }
        
        /// <summary>
        /// Current type of Data held in class
        /// </summary>
        /// <returns>type as string</returns>
        protected virtual string getType()
        {
            return ("-");
        }

        /// <summary>
        /// Two upper-case hex digits per byte with no separator, e.g. {0x0A, 0xFF} gives "0AFF"; an
        /// empty list gives "".
        /// </summary>
        public static string ConvertToHex(List< byte > bData)
        {
            string chars = "0123456789ABCDEF";
            ASCIIEncoding ascii = new ASCIIEncoding();
            int left, right;
            string hex = "";

            foreach (byte b in bData)
            {
                // The high nibble comes first so that the digits read in byte order.
                left = b >> 4;
                right = b & 0x0f;
                hex += String.Format("{0}{1}", chars[left], chars[right]);
            }
            return (hex);
        }

        /// <summary>
        /// Cast two bytes(an int16) presented in a buffer at a position.
        /// </summary>
        /// <param name="byBuff">buffer presented to cast conversion.</param>
        /// <param name="nPoint">offset point in buffer, byBuff, for two-byte data point.</param>
        /// <returns>The int16 value represented by  byBuff[nPos] and byBuff[nPos+1].</returns>
        protected static short CastConvertInt16(byte[] byBuff, int nPoint)
        {
            // The catch blocks below report the error and return 0, so a short buffer or a bad
            // offset yields 0 rather than an exception.
            short nInt16 = 0;

            try
            {
                byte[] LUTx = new byte[2];

                // BitConverter uses the machine's byte order; on little-endian hosts this reads
                // byBuff[nPoint] as the low byte, e.g. {0x34, 0x12} gives 0x1234.
                LUTx[1]  = byBuff[nPoint + 1];
                LUTx[0]  = byBuff[nPoint];

                nInt16 = BitConverter.ToInt16(LUTx, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in CastConvertInt16. {0}", ex));
            }

            return (nInt16);
        }


        /// <summary>
        /// CastConvert4ByteDouble casts a floating point value presented in a buffer at a position.
        /// </summary>
        /// <param name="byBuff">buffer presented to cast conversion.</param>
        /// <param name="nPoint">offset point in buffer, byBuff, for four-byte data point.</param>
        /// <returns>The floating point value represented by  &byBuff[nPos].</returns>
        protected static double CastConvert4ByteDouble(byte[] byBuff, int nPoint)
        {
            double dblVal = 0;

            try
            {
                // Read as a 4-byte single, then widened to double.
                byte[] FT = new byte[4];

                FT[0] = byBuff[nPoint];
                FT[1] = byBuff[nPoint + 1];
                FT[2] = byBuff[nPoint + 2];
                FT[3] = byBuff[nPoint + 3];

                dblVal = BitConverter.ToSingle(FT, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in CastConvert4ByteDouble. {0}", ex));
            }

            return (dblVal);
        }


        /// <summary>
        /// Cast an unsigned int 32 presented in a buffer at a position.
        /// </summary>
        /// <param name="byBuff">buffer presented to cast conversion.</param>
        /// <param name="nPoint">offset point in buffer, byBuff, for four-byte data point.</param>
        /// <returns>The 4 byte value represented by byBuff, in least-significant endian format.</returns>
        protected static uint CastConvertUInt32(byte[] byBuff, int nPoint)
        {
            uint nUInt32 = 0;
            
            try
            {
                byte[] LUTx = new byte[4];

                LUTx[3] = byBuff[nPoint + 3];
                LUTx[2] = byBuff[nPoint + 2];
                LUTx[1] = byBuff[nPoint + 1];
                LUTx[0] = byBuff[nPoint];

                nUInt32 = BitConverter.ToUInt32(LUTx, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in CastConvertUInt32. {0}", ex));
            }

            return (nUInt32);
        }

        /// <summary>
        /// Cast an unsigned int 16 presented in a buffer at a position.
        /// </summary>
        /// <param name="byBuff">buffer presented to cast conversion.</param>
        /// <param name="nPoint">offset point in buffer, byBuff, for two-byte data point.</param>
        /// <returns>The uint16 value represented by byBuff[nPoint] and byBuff[nPoint+1].</returns>
        protected static ushort CastConvertUInt16(byte[] byBuff, int nPoint)
        {
            ushort nUInt16 = 0;

            try
            {
                byte[] LUTx = new byte[2];

                LUTx[1] = byBuff[nPoint + 1];
                LUTx[0] = byBuff[nPoint];

                nUInt16 = BitConverter.ToUInt16(LUTx, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in CastConvertUInt16. {0}", ex));
            }

            return (nUInt16);
        }





        /// <summary>
        /// Cast an unsigned int 24 presented in a buffer at a position.
        /// </summary>
        /// <param name="byBuff">buffer presented to cast conversion.</param>
        /// <param name="nPoint">offset point in buffer, byBuff, for three-byte data point.</param>
        /// <returns>The uint24 value represented by byBuff[nPoint] to byBuff[nPoint+2].</returns>
        protected static uint CastConvertUInt24(byte[] byBuff, int nPoint)
        {
            uint nUInt24 = 0;

            try
            {
                byte[] LUTx = new byte[4];

                // The top byte is zero, so the result stays within 0 to 16777215 and is never
                // sign-extended; e.g. {0x01, 0x02, 0x03} gives 0x030201.
                LUTx[3] = 0;
                LUTx[2] = byBuff[nPoint + 2];
                LUTx[1] = byBuff[nPoint + 1];
                LUTx[0] = byBuff[nPoint];
                
                nUInt24 = BitConverter.ToUInt32(LUTx, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in CastConvertUInt24. {0}", ex));
            }

            return (nUInt24);
        }

        /// <summary>
        /// Decode a compressed date presented in a 32 bit UINT at position nPos in buffer buffer.
        /// </summary>
        /// <param name="buffer">buffer presented to decode for 4 byte compress date routine.</param>
        /// <param name="nPos">offset point in buffer, buffer, for four-byte compressed date point.</param>
        /// <returns>The DateTime value represented by buffer[nPos] to buffer[nPos+3].</returns>
            /*
			 * Compressed into 4 bytes, least significant bits first:
			 * =============================================
			 * 	Secs  - 6 bits (0-63)
			 * 	Mins  - 6 bits (0-63)
			 * 	Hours - 5 bits (0-31)
			 * 	Day   - 5 bits (0-31)
			 * 	Month - 4 bits (0-15)
			 * 	Year  - 6 bits (0-63), from 2000
			 * =============================================
			 */
        protected static DateTime DecodeCompressedTIMEDATE2DateTime(byte[] buffer, int nPos)
        {
            // Local now is returned only if an exception escapes the decoding below.
            DateTime dtTime = DateTime.Now;

            try
            {
                // The four bytes are assembled least significant first; bits 24 to 31 of the last
                // byte land in the sign bit of the int, and the later masks discard them.
                int nMask = buffer[nPos + 3];
                nMask <<= 8;
                nMask += buffer[nPos + 2];
                nMask <<= 8;
                nMask += buffer[nPos + 1];
                nMask <<= 8;
                nMask += buffer[nPos + 0];

                int nSeconds = nMask & 0x3f;
                nMask >>= 6;

                int nMinutes = nMask & 0x3f;
                nMask >>= 6;

                int nHours = nMask & 0x1f;
                nMask >>= 5;

                int nDay = nMask & 0x1f;
                nMask >>= 5;

                int nMonth = nMask & 0xf;
                nMask >>= 4;

                int nYear = nMask & 0x3f;

                // A field that is all ones marks it as unset. A record only reaches the full-date
                // branch when every field is valid; the cases below fall back to a 2000-01-01 base
                // and keep only the lower fields that are still valid.
                if ((nHours != 0x1f) || (nMinutes != 0x3f) || (nSeconds != 0x3f) || (nDay != 0x1f) || (nMonth != 0xf) || (nMonth != 0xf) || (nYear != 0x3f))
                {
                    // The 6-bit year counts from 2000, so it covers 2000 to 2062 plus 63, which is
                    // read as unset.
                    nYear += 2000;

                    if (nSeconds == 63)
                    {
                        dtTime = new DateTime(2000, 1, 1, 0, 0, 0);
                    }
                    else if (nMinutes == 63)
                    {
                        dtTime = new DateTime(2000, 1, 1, 0, 0, nSeconds);
                    }
                    else if (nHours == 31)
                    {
                        dtTime = new DateTime(2000, 1, 1, 0, nMinutes, nSeconds);
                    }
                    else
                    {
                        // Day 31 in a month without 31 days drops both day and month and keeps
                        // only the time of day.
                        if ((nDay == 31) && ((nMonth == 2) || (nMonth == 4) || (nMonth == 6) || (nMonth == 9) || (nMonth == 11) || (nMonth == 15)))
                        {
                            dtTime = new DateTime(2000, 1, 1, nHours, nMinutes, nSeconds);
                        }
                        else if (nMonth == 15)
                        {
                            dtTime = new DateTime(2000, 1, nDay, nHours, nMinutes, nSeconds);
                        }
                        else if (nYear == 2063)
                        {
                            dtTime = new DateTime(2000, nMonth, nDay, nHours, nMinutes, nSeconds);
                        }
                        else
                        {
                            // Any remaining out-of-range value, such as month 0, day 0, hour 24 or
                            // more, or 30 February, lands here and gives 2000-01-01 00:00:00.
                            try
                            {
                                dtTime = new DateTime(nYear, nMonth, nDay, nHours, nMinutes, nSeconds);
                            }
                            catch (Exception e1)
                            {
                                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", "DecodeData::DecodeCompressedTIMEDATE2DateTime() FAILED: {0}" + e1.ToString());
                                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("Invalid Date ((YYYY={0:D4})(MM={1:D2})(DD={2:D2})(HH={3:D2})(MM={4:D2})(SS={5:D2})", nYear, nMonth, nDay, nHours, nMinutes, nSeconds));
                                dtTime = new DateTime(2000, 1, 1, 0, 0, 0);
                            }

                        }
                    }
                }
                else
                {
                    dtTime = new DateTime(2000, 1, 1, 0, 0, 0);
                }
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in DecodeCompressedTIMEDATE2DateTime. {0}", ex));
            }
            return (dtTime);
        }

        /// <summary>
        /// Decode a compressed duration presented in a 32 bit UINT at position nPos in buffer buffer.
        /// </summary>
        /// <param name="buffer">buffer presented to decode for 4 byte compress TimeSpan routine.</param>
        /// <param name="nPos">offset point in buffer, buffer, for four-byte compressed TimeSpan point.</param>
        /// <returns>The TimeSpan value represented by buffer[nPos] to buffer[nPos+3].</returns>
            /*
			 * Compressed into 4 bytes, least significant bits first:
			 * =============================================
			 * 	Secs  - 6 bits (0-63)
			 * 	Mins  - 6 bits (0-63)
			 * 	Hours - 5 bits (0-31)
			 * 	Days  - 5 bits (0-31)
			 * =============================================
			 */
        protected static TimeSpan DecodeCompressedTIMEDATE2TimeSpan(byte[] buffer, int nPos)
        {
            TimeSpan  oTimeSpan;

            oTimeSpan = new TimeSpan();

            try
            {

                int nMask = buffer[nPos + 3];
                nMask <<= 8;
                nMask += buffer[nPos + 2];
                nMask <<= 8;
                nMask += buffer[nPos + 1];
                nMask <<= 8;
                nMask += buffer[nPos + 0];

                int nSeconds = nMask & 0x3f;
                nMask >>= 6;

                int nMinutes = nMask & 0x3f;
                nMask >>= 6;

                int nHours = nMask & 0x1f;
                nMask >>= 5;

                int nDay = nMask & 0x1f;
                nMask >>= 5;

                // Every field fits the TimeSpan ranges, e.g. 31 days, 31 hours, 63 minutes and 63
                // seconds is accepted and normalised.
                oTimeSpan = new TimeSpan(nDay, nHours, nMinutes, nSeconds);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in DecodeCompressedTIMEDATE2TimeSpan. {0}", ex));
            }

            return (oTimeSpan);
        }






        /// <summary>
        /// Cast two bytes(an int16) of BigEdian format presented in a buffer at a position.
        /// </summary>
        /// <param name="byBuff">buffer presented to cast conversion.</param>
        /// <param name="nPoint">offset point in buffer, byBuff, for two-byte data point (BigEndian format).</param>
        protected static short CastConvertInt16BigEndian(byte[] byBuff, int nPoint)
        {
            short nInt16 = 0;

            try
            {
                byte[] LUTx = new byte[2];

                // The first buffer byte is the high byte, e.g. {0x12, 0x34} gives 0x1234 on a
                // little-endian host.
                LUTx[1] = byBuff[nPoint];
                LUTx[0] = byBuff[nPoint + 1];

                nInt16 = BitConverter.ToInt16(LUTx, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_DETAIL, "Decode Data", string.Format("[MTL]:[DATA] Unexpected exception thrown in CastConvertInt16BigEndian. {0}", ex));
            }

            return (nInt16);
        }



    }



}
