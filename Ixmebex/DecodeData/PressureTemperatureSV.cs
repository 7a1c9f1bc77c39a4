/*
 * Decodes three kinds of fixed-layout sensor records from a byte buffer and produces display text
 * and CSV rows for them. Each class's Decode reads fields at fixed offsets after the record's
 * leading byte. It then builds a new record stamped with the shared node, retrieval and record
 * times, passes it to Add, and returns the position where the next record starts. The sound
 * velocity profile start record alone has a variable tail: a sample count followed by that many
 * four-byte values, so its length is Size plus four bytes per sample. Each class's CsvColumns and
 * CsvData must be changed together so header and data columns keep lining up.
 */
using System;
using System.Linq;
using System.Text;

namespace Ixmebex.DecodeData
{
    #region Sound Velocity Profile Start Record data

    /// <summary>
    /// Holds a sound velocity profile start record, whose fixed 210-byte part grows by four bytes
    /// for each pressure sample.
    /// </summary>
    public class SVPStartData : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eSoundVelProfileStartSDT;
        public const byte bType = (byte)s_Type;
        /// <summary>
        /// Size is the record length with zero pressure samples: the fields up to and including the
        /// sample count end at offset 198, and the 11 trailing bytes at 199–209 make 210.
        /// </summary>
        public const int Size = 210;
        public const string sTypeString = "SVPS";

        /// <summary>
        /// When used as a decoder instance, the arrays are sized to the counts that CsvData writes
        /// (14, 25 and 5), but m_Unused stays null.
        /// </summary>
        public SVPStartData()
            : base(SensorDataTypes.eSoundVelProfileStartSDT)
        {
            m_DQZCoeffs = new double[14];
            m_XtalTemperatureTrim = new double[25];
            m_PressureSamples = new double[5];
        }
        /// <summary>
        /// The passed arrays are stored by reference, not copied. The ID chip bytes are kept only
        /// as the string ConvertToHex returns, and a null idchip throws from ToList.
        /// </summary>
        public SVPStartData(int node, DateTime retrievaltime, DateTime recordtime, UInt32 endcapserial, byte[] idchip,
            short dasboardprojectno, short dasboarddrawingno, short dasboardtypeno, short dasfirmwareversion,
            short dasfirmwareissue, short dasfirmwaresubissue, byte primarypressuretype, UInt32 straingaugeserial,
            short straingaugefullscalepressure, UInt32 dqzserial, short dqzfsp, double[] dqzcoeffs,
            double[] xtaltemperatureTrim, double svpderivedambientstartpressure, byte samples, double[] pressuresamples, byte[] unused)
            : base(SensorDataTypes.eSoundVelProfileStartSDT, node, retrievaltime, recordtime)
        {
            m_EndCapSerial = endcapserial;
            m_IDChip = ConvertToHex(idchip.ToList<byte>());
            m_DasBoardProjectNo = dasboardprojectno;
            m_DasBoardDrawingNo = dasboarddrawingno;
            m_DasBoardTypeNo = dasboardtypeno;
            m_DasFirmwareVersion = dasfirmwareversion;
            m_DasFirmwareIssue = dasfirmwareissue;
            m_DasFirmwareSubIssue = dasfirmwaresubissue;
            m_PrimaryPressureType = primarypressuretype;
            m_StrainGaugeSerial = straingaugeserial;
            m_StrainGaugeFullScalePressure = straingaugefullscalepressure;
            m_DQZSerialNo = dqzserial;
            m_DQZFullScalePressure = dqzfsp;
            m_DQZCoeffs = dqzcoeffs;
            m_XtalTemperatureTrim = xtaltemperatureTrim;
            m_SVPDerivedAmbientStartPressure = svpderivedambientstartpressure;
            m_Samples = samples;
            m_PressureSamples = pressuresamples;
            m_Unused = unused;
        }
        /// <summary>
        /// The array fields end up shared with aRec, so changing an element through one record
        /// changes it in the other.
        /// </summary>
        public SVPStartData(SVPStartData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_EndCapSerial = aRec.EndCapSerial;
                m_IDChip = aRec.IDChip;
                m_DasBoardProjectNo = aRec.DASBoardProjectNumber;
                m_DasBoardDrawingNo = aRec.DASBoardDrawingNumber;
                m_DasBoardTypeNo = aRec.DASBoardTypeNo;
                m_DasFirmwareVersion = aRec.DASFirmwareVersion;
                m_DasFirmwareIssue = aRec.DASFirmwareIssue;
                m_DasFirmwareSubIssue = aRec.DASFirmwareSubIssue;
                m_PrimaryPressureType = aRec.PrimaryPressureType;
                m_StrainGaugeSerial = aRec.StrainGaugeSerial;
                m_StrainGaugeFullScalePressure = aRec.StrainGaugeFullScalePressure;
                m_DQZSerialNo = aRec.DQZSensorSerialNo;
                m_DQZFullScalePressure = aRec.DQZSensorFullScalePressure;
                m_DQZCoeffs = aRec.DQZCoeffs;
                m_XtalTemperatureTrim = aRec.XtalTemperatureTrim;
                m_SVPDerivedAmbientStartPressure = aRec.SVPDerivedAmbientStartPressure;
                m_Samples = aRec.Samples;
                m_PressureSamples = aRec.PressureSamples;
                m_Unused = aRec.Unused;
            }
        }

        public UInt32 EndCapSerial
        {
            get { return m_EndCapSerial; }
        }

        public string IDChip
        {
            get { return m_IDChip; }
        }

        public Int16 DASBoardProjectNumber
        {
            get { return m_DasBoardProjectNo; }
        }

        public Int16 DASBoardDrawingNumber
        {
            get { return m_DasBoardDrawingNo; }
        }

        public Int16 DASBoardTypeNo
        {
            get { return m_DasBoardTypeNo; }
        }

        public Int16 DASFirmwareVersion
        {
            get { return m_DasFirmwareVersion; }
        }

        public Int16 DASFirmwareIssue
        {
            get { return m_DasFirmwareIssue; }
        }

        public Int16 DASFirmwareSubIssue
        {
            get { return m_DasFirmwareSubIssue; }
        }

        public Byte PrimaryPressureType
        {
            get { return m_PrimaryPressureType; }
        }

        public UInt32 StrainGaugeSerial
        {
            get { return m_StrainGaugeSerial; }
        }

        public Int16 StrainGaugeFullScalePressure
        {
            get { return m_StrainGaugeFullScalePressure; }
        }

        public UInt32 DQZSensorSerialNo
        {
            get { return m_DQZSerialNo; }
        }

        public Int16 DQZSensorFullScalePressure
        {
            get { return m_DQZFullScalePressure; }
        }

        /// <summary>
        /// Returns the stored array itself, so a caller can change the record's coefficients;
        /// XtalTemperatureTrim, PressureSamples and Unused behave the same way.
        /// </summary>
        public double[] DQZCoeffs
        {
            get { return m_DQZCoeffs; }
        }

        public double[] XtalTemperatureTrim
        {
            get { return m_XtalTemperatureTrim; }
        }

        public double SVPDerivedAmbientStartPressure
        {
            get { return m_SVPDerivedAmbientStartPressure; }
        }

        public Byte Samples
        {
            get { return m_Samples; }
        }

        public double[] PressureSamples
        {
            get { return m_PressureSamples; }
        }

        public byte[] Unused
        {
            get { return m_Unused; }
        }

        public override int Decode(byte[] bData, int nPos)
        {
            // s_bValid is cleared here, and nothing in this method sets it back to true.
            s_bValid = false;
            // The byte at nPos is not read; fields start at nPos + 1. When fewer than Size bytes
            // remain, no record is made and the position still moves on by Size.
            if (nPos + Size <= bData.Length)
            {
                // Each offset is the running sum of the widths of the fields before it. For
                // example, the end cap serial spans offsets 1–4 and the ID chip 5–12, so the board
                // project number starts at 13.
                UInt32 endserial = CastConvertUInt32(bData, nPos + 1);
                byte[] idchip = new byte[8];
                Array.Copy(bData, nPos + 1 + 4, idchip, 0, 8);
                Int16 dasboardproject = CastConvertInt16(bData, nPos + 1 + 4 + 8);
                Int16 dasboarddrawing = CastConvertInt16(bData, nPos + 1 + 4 + 8 + 2);
                Int16 dasboardtypeno = CastConvertInt16(bData, nPos + 1 + 4 + 8 + 2 + 2);
                Int16 dasfirmwareversion = CastConvertInt16(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2);
                Int16 dasfirmwareissue = CastConvertInt16(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2);
                Int16 dasfirmwaresubissue = CastConvertInt16(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2);
                // The primary pressure type is the single byte at offset 25, after the six
                // two-byte DAS values at 13–24 and before the strain gauge serial at 26.
                byte primarypressuretype = bData[nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2];
                UInt32 straingaugeserial = CastConvertUInt32(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1);
                Int16 straingaugefullscalepressure = CastConvertInt16(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4);
                UInt32 dqzserial = CastConvertUInt32(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2);
                Int16 dqzfsp = CastConvertInt16(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2 + 4);
                // The 14 four-byte coefficients occupy offsets 38 to 93; the 56 added in later
                // offsets is their total width.
                double[] dqzcoeffs = new double[14];
                for (int i = 0; i < 14; i++)
                {
                    dqzcoeffs[i] = CastConvert4ByteDouble(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2 + 4 + 2 + i * 4);
                }
                // The 25 four-byte trim values occupy offsets 94 to 193, which is the 100 added in
                // later offsets.
                double[] xtaltemperatureTrim = new double[25];
                for (int i = 0; i < 25; i++)
                {
                    xtaltemperatureTrim[i] = CastConvert4ByteDouble(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2 + 4 + 2 + 56 + i * 4);
                }
                double svpderivedambientstartpressure = CastConvert4ByteDouble(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2 + 4 + 2 + 56 + 100);
                // The sample count is the byte at offset 198, inside the fixed part, so the first
                // length check already covers it.
                byte samples = bData[nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2 + 4 + 2 + 56 + 100 + 4];
                // The full record is 210 + 4 × samples bytes. With 3 samples that is 222: the
                // samples sit at 199–210 and the trailing bytes at 211–221. A count of 0 gives an
                // empty sample array.
                if (nPos + Size + (samples * 4) <= bData.Length)
                {
                    double[] pressuresamples = new double[samples];
                    for (int i = 0; i < samples; i++)
                    {
                        pressuresamples[i] = CastConvert4ByteDouble(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2 + 4 + 2 + 56 + 100 + 5 + i * 4);
                    }
                    byte[] unused = new byte[11];
                    Array.Copy(bData, nPos + 1 + 4 + 8 + 2 + 2 + 2 + 2 + 2 + 2 + 1 + 4 + 2 + 4 + 2 + 56 + 100 + 5 + (samples * 4), unused, 0, 11);

                    Add(new SVPStartData(s_NodeId, s_RetrievalTime, s_RecordTime,
                            endserial, idchip, dasboardproject, dasboarddrawing, dasboardtypeno, dasfirmwareversion,
                            dasfirmwareissue, dasfirmwaresubissue, primarypressuretype, straingaugeserial,
                            straingaugefullscalepressure, dqzserial, dqzfsp, dqzcoeffs,
                            xtaltemperatureTrim, svpderivedambientstartpressure, samples, pressuresamples, unused));
                }
                // The position advances by the declared length even when the samples did not fit
                // and no record was added.
                nPos += Size + (samples * 4);
            }
            else
            {
                nPos += Size;
            }
            return nPos;
        }

        protected override string getType()
        {
            return sTypeString;
        }

        public override int getSize()
        {
            return Size;
        }

        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        /// <summary>
        /// Only the node ID and record name are written. If formatting throws, the exception is
        /// reported at error level and the text built so far is returned.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbRecordDetails = new StringBuilder();

            try
            {
                sbRecordDetails.AppendFormat("NodeID[{0}]-Sound Velocity Profile Start : ", NodeID);
            }
            catch (Exception err)
            {
                CommsLib6G.CommsLib.Report(CommsLib6G.DbgLevel.eError, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", err.ToString(), this.GetType()));
            }

            return sbRecordDetails.ToString();
        }

        /// <summary>
        /// The header starts with the type string and the base columns. It then names the fields in
        /// the order CsvData writes them, with fixed counts of 14, 25, 5 and 11 for the array
        /// columns.
        /// </summary>
        public static string CsvColumns()
        {
            string retString = string.Format("{0},{1}, EndCapSerial, IDChip, " +
                                    "DASBoardProjectNumber, DASBoardDrawingNumber, DASBoardTypeNo,", sTypeString, RecoveredData.CsvColumns());

            retString += " DASFirmwareVersion, DASFirmwareIssue, DASFirmwareSubIssue," +
                " PrimaryPressureType, StrainGaugeSerial, StrainGaugeFullScalePressure," +
                " DQZ Sensor Serial No, DQZ Sensor Full Scale Pressure," +
                " DQZCoeff[0], DQZCoeff[1], DQZCoeff[2], DQZCoeff[3], DQZCoeff[4], DQZCoeff[5], DQZCoeff[6], DQZCoeff[7]," +
                " DQZCoeff[8], DQZCoeff[9], DQZCoeff[10], DQZCoeff[11], DQZCoeff[12], DQZCoeff[13]," +
                " Xtal[0], Xtal[1], Xtal[2], Xtal[3], Xtal[4], Xtal[5], Xtal[6], Xtal[7], Xtal[8], Xtal[9], Xtal[10], Xtal[11], Xtal[12]," +
                " Xtal[13], Xtal[14], Xtal[15], Xtal[16], Xtal[17], Xtal[18], Xtal[19], Xtal[20], Xtal[21], Xtal[22], Xtal[23], Xtal[24]," +
                " SVPDerivedAmbientStartPressure, Samples," +
                " PressureSample[0], PressureSample[1], PressureSample[2], PressureSample[3], PressureSample[4]," +
                " Unused[0], Unused[1], Unused[2], Unused[3], Unused[4], Unused[5], Unused[6], Unused[7], Unused[8], Unused[9], Unused[10],";
            return retString;
        }

        /// <summary>
        /// After the base columns, each value is followed by a comma. A null or short array still
        /// yields its full column count by writing an empty field for each missing element, so a
        /// 2-element DQZCoeffs gives two values and twelve empty fields.
        /// </summary>
        public override string CsvData()
        {
            string retString = base.CsvData();
            retString += string.Format(",{0},{1},{2},{3},{4},", EndCapSerial, IDChip,
                DASBoardProjectNumber, DASBoardDrawingNumber, DASBoardTypeNo);
            retString += string.Format("{0},{1},{2},", DASFirmwareVersion, DASFirmwareIssue, DASFirmwareSubIssue);
            // {2:G5} on the Int16 full-scale value prints at most five significant digits, which
            // every Int16 value fits in.
            retString += string.Format("{0},{1},{2:G5},", PrimaryPressureType, StrainGaugeSerial, StrainGaugeFullScalePressure);
            retString += string.Format("{0},{1:G5},", DQZSensorSerialNo, DQZSensorFullScalePressure);
            for (int i = 0; i < 14; i++)
            {
                if (DQZCoeffs != null && DQZCoeffs.Length > i)
                    retString += string.Format("{0:G5},", DQZCoeffs[i]);
                else
                    retString += string.Format(",");
            }
            for (int i = 0; i < 25; i++)
            {
                if (XtalTemperatureTrim != null && XtalTemperatureTrim.Length > i)
                    retString += string.Format("{0:G5},", XtalTemperatureTrim[i]);
                else
                    retString += string.Format(",");
            }
            retString += string.Format("{0:G5},", SVPDerivedAmbientStartPressure);
            // The stored count is written even when it exceeds five. With 8 samples, this column
            // shows 8 but only the first five values reach the CSV.
            retString += string.Format("{0},", Samples);
            // The loop always writes five columns, matching the five pressure sample columns in
            // the header.
            for (int i = 0; i < 5; i++)
            {
                if (PressureSamples != null && PressureSamples.Length > i)
                    retString += string.Format("{0:G5},", PressureSamples[i]);
                else
                    retString += string.Format(",");
            }
            // A null Unused, which is the case for a record built with the default constructor,
            // is treated as empty.
            retString += ConvertToHex((Unused ?? new byte[0]).ToList<byte>());

            return retString;
        }


        #region Private variables
        UInt32 m_EndCapSerial;
        /// <summary>
        /// Starts as an empty string, so a record built by the default constructor writes an empty
        /// ID chip column.
        /// </summary>
        string m_IDChip = "";
        Int16 m_DasBoardProjectNo;
        Int16 m_DasBoardDrawingNo;
        Int16 m_DasBoardTypeNo;
        Int16 m_DasFirmwareVersion;
        Int16 m_DasFirmwareIssue;
        Int16 m_DasFirmwareSubIssue;
        Byte m_PrimaryPressureType;
        UInt32 m_StrainGaugeSerial;
        Int16 m_StrainGaugeFullScalePressure;
        UInt32 m_DQZSerialNo;
        Int16 m_DQZFullScalePressure;
        double[] m_DQZCoeffs;
        double[] m_XtalTemperatureTrim;
        double m_SVPDerivedAmbientStartPressure;
        Byte m_Samples;
        double[] m_PressureSamples;
        byte[] m_Unused;
        #endregion
    }
    #endregion

    #region Sound Velocity Temperature data

    /// <summary>
    /// Holds a 9-byte record: a leading byte that Decode skips, then a four-byte sound velocity and
    /// a four-byte temperature.
    /// </summary>
    public class SVTempData : RecoveredData
    {
        /// <summary>
        /// 17 equals SensorDataTypes.eSoundVelTempSDT, the type the constructors pass to the base;
        /// the two must stay equal.
        /// </summary>
        public const byte bType = 17;
        public const int Size = sizeof(byte) + sizeof(Int32) + sizeof(Int32);
        public const string sTypeString = "SVT";

        public SVTempData()
            : base(SensorDataTypes.eSoundVelTempSDT)
        {
        }
        public SVTempData(int node, DateTime retrievaltime, DateTime recordtime, double dSS, double dTemp)
            : base(SensorDataTypes.eSoundVelTempSDT, node, retrievaltime, recordtime)
        {
            m_SoundVelocity = dSS;
            m_Temp = dTemp;
        }
        public SVTempData(SVTempData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_SoundVelocity = aRec.SoundVelocity;
                m_Temp = aRec.Temperature;
            }
        }
        public double SoundVelocity
        {
            get { return m_SoundVelocity; }
        }
        public double Temperature
        {
            get { return m_Temp; }
        }
        /// <summary>
        /// Always returns nPos + 9, even when the buffer is too short and no record is added.
        /// </summary>
        public override int Decode(byte[] bData, int nPos)
        {
            s_bValid = false;
            if (nPos + Size <= bData.Length)
            {
                byte[] speedbytes = new byte[4];
                Array.Copy(bData, nPos + 1, speedbytes, 0, 4);
                // The four bytes at offsets 1–4 are read as an unsigned integer and divided by
                // 1000, so a raw 1500000 gives 1500.0.
                double dSS = CastConvertUInt32(speedbytes, 0) / 1000.0;

                byte[] tempbytes = new byte[4];
                Array.Copy(bData, nPos + 1 + 4, tempbytes, 0, 4);
                // The temperature comes from the four bytes at offsets 5–8.
                double dTemp = CastConvert4ByteDouble(tempbytes, 0);

                Add(new SVTempData(s_NodeId, s_RetrievalTime, s_RecordTime, dSS, dTemp));
            }
            return nPos + Size;
        }

        protected override string getType()
        {
            return sTypeString;
        }

        public override int getSize()
        {
            return Size;
        }

        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        /// <summary>
        /// Both values use G5, so a velocity of 1500.123 prints as 1500.1. A formatting exception
        /// is reported and the partial text is returned.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbRecordDetails = new StringBuilder();

            try
            {
                sbRecordDetails.AppendFormat("NodeID[{0}]- Sound Speed and Temperature : ", NodeID);
                sbRecordDetails.AppendFormat("[{0:G5}mm/s],[{1:G5}°C]", SoundVelocity, Temperature);
            }
            catch (Exception err)
            {
                CommsLib6G.CommsLib.Report(CommsLib6G.DbgLevel.eError, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", err.ToString(), this.GetType()));
            }

            return sbRecordDetails.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1}, SoundSpeed mps,Temperature Deg C", sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string retString = base.CsvData();
            // The CSV also rounds both values to five significant digits, so it holds less
            // precision than the stored doubles.
            retString += string.Format(",{0:G5},{1:G5}", SoundVelocity, Temperature);
            return retString;
        }

        #region Private variables
        double m_SoundVelocity;
        double m_Temp;
        #endregion
    }

    #endregion

    #region Temperature data

    public class TemperatureData : RecoveredData
    {
        public const SensorDataTypes s_Type = SensorDataTypes.eTemperatureSDT;
        public const byte bType = (byte)s_Type;
        /// <summary>
        /// Size is 3: the leading byte plus a two-byte signed temperature.
        /// </summary>
        public const int Size = sizeof(byte) + sizeof(Int16);
        public const string sTypeString = "TMP";

        public TemperatureData()
            : base(SensorDataTypes.eTemperatureSDT)
        {
            m_Temperature = 0.0;
        }
        public TemperatureData(int node, DateTime retrievaltime, DateTime recordtime, double temperature)
            : base(SensorDataTypes.eTemperatureSDT, node, retrievaltime, recordtime)
        {
            m_Temperature = temperature;
        }
        public TemperatureData(TemperatureData aRec)
            : base(aRec)
        {
            if (aRec != null)
            {
                m_Temperature = aRec.Temperature;
            }
        }
        public double Temperature
        {
            get { return m_Temperature; }
        }

        public override int Decode(byte[] bData, int nPos)
        {
            RecoveredData rec = null;
            s_bValid = false;
            if (nPos + Size <= bData.Length)
            {
                byte[] tempbytes = new byte[2];
                Array.Copy(bData, nPos + 1, tempbytes, 0, 2);
                // The signed 16-bit value is divided by 100, so a raw 2345 gives 23.45 and -150
                // gives -1.5. Decoded values therefore range from -327.68 to 327.67.
                double dTemp = CastConvertInt16(tempbytes, 0) / 100.0;

                rec = new TemperatureData(s_NodeId, s_RetrievalTime, s_RecordTime, dTemp);
                Add(rec);
            }
            // The position moves on by 3 whether or not a record was added.
            nPos += Size;

            return nPos;

        }
        protected override string getType()
        {
            return sTypeString;
        }

        public override int getSize()
        {
            return Size;
        }

        public override string getColumnHeader()
        {
            return CsvColumns();
        }

        public override string ToString()
        {
            StringBuilder sbRecordDetails = new StringBuilder();

            try
            {
                // F3 always prints three decimals, so 23.45 appears as 23.450.
                sbRecordDetails.AppendFormat("NodeID[{0}]-Temperature Record : [{1:F3}°C]", NodeID, Temperature);
            }
            catch (Exception err)
            {
                CommsLib6G.CommsLib.Report(CommsLib6G.DbgLevel.eError, "Decode Data", string.Format("[MTL]:[DATA] {1}. {0}", err.ToString(), this.GetType()));
            }

            return sbRecordDetails.ToString();
        }

        public static string CsvColumns()
        {
            return string.Format("{0},{1},Temperature Deg C", sTypeString, RecoveredData.CsvColumns());
        }

        public override string CsvData()
        {
            string retString = base.CsvData();
            // Unlike ToString, this uses default number formatting, so 23.45 is written as 23.45.
            retString += string.Format(",{0}", Temperature);
            return retString;
        }

        #region Private variables
        double m_Temperature;
        #endregion
    }
    #endregion
}
