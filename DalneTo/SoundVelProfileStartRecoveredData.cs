/*
 * Holds the start record of a sound velocity profile: end cap and board identity, firmware
 * numbers, pressure sensor details, two calibration arrays, an ambient start pressure with its
 * samples, and a block of unused bytes. The decoding constructor takes already-parsed values. It
 * turns the ID chip bytes into hex text straight away, but keeps every array by reference.
 * CsvColumns lists fixed cell counts per array (14 coefficients, 25 trim values, 5 samples).
 * CsvData writes those three arrays padded with empty cells or cut to exactly those counts, then
 * writes the unused bytes through ConvertToHex.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CommsLib6G;

namespace DalneTo
{
    public class SoundVelProfileStartRecoveredData : RecoveredData
    {
        private static SensorDataTypes s_Type = 
                                 SensorDataTypes.eSoundVelProfileStartSDT;

        private uint m_EndCapSerial;

        /// <summary>
        /// Hex text of the ID chip bytes, produced once during construction. It is empty for a
        /// default-constructed record.
        /// </summary>
        private string m_IDChip = "";
        private short m_DasBoardProjectNo;
        private short m_DasBoardDrawingNo;
        private short m_DasBoardTypeNo;
        private short m_DasFirmwareVersion;
        private short m_DasFirmwareIssue;
        private short m_DasFirmwareSubIssue;

        private byte m_PrimaryPressureType;
        private uint m_StrainGaugeSerial;
        private short m_StrainGaugeFullScalePressure;

        private uint m_DQZSerialNo;
        private short m_DQZFullScalePressure;
        /// <summary>
        /// CsvData always writes 14 cells from this array, whatever its length.
        /// </summary>
        private double[] m_DQZCoeffs;

        /// <summary>
        /// CsvData always writes 25 cells from this array.
        /// </summary>
        private double[] m_XtalTemperatureTrim;

        private double m_SVPDerivedAmbientStartPressure;
        private byte m_Samples;
        private double[] m_PressureSamples;
        /// <summary>
        /// Stays null for a default-constructed record; CsvData treats null as an empty array.
        /// </summary>
        private byte[] m_Unused;

        public SoundVelProfileStartRecoveredData() : base(s_Type)
        {
            // These sizes equal the fixed cell counts in CsvData, so a default record produces a
            // full row of zeros for each array. m_Unused is not allocated here.
            m_DQZCoeffs = new double[14];
            m_XtalTemperatureTrim = new double[25];
            m_PressureSamples = new double[5];
        }

        public SoundVelProfileStartRecoveredData(int node, 
                                          System.DateTime retrievaltime, 
                                          DateTime recordtime,
                                          uint endcapserial,
                                          byte[] idchip,
                                          short dasboardprojectno,
                                          short dasboarddrawingno,
                                          short dasboardtypeno,
                                          short dasfirmwareversion,
                                          short dasfirmwareissue,
                                          short dasfirmwaresubissue,
                                          byte primarypressuretype,
                                          uint straingaugeserial,
                                          short straingaugefullscalepressure,
                                          uint dqzserial,
                                          short dqzfsp,
                                          double[] dqzcoeffs,
                                          double[] xtaltemperatureTrim,
                                          double svpderivedambientstartpressure,
                                          byte samples,
                                          double[] pressuresamples,
                                          byte[] unused)
            : base(s_Type, node, retrievaltime, recordtime)
        {
            m_EndCapSerial = endcapserial;

            // idchip must not be null, because the List constructor needs a source collection.
            // Converting it here means IDChip is always text, and the copy constructor only copies
            // the string.
            List<byte> idchiplist = new List<byte>(idchip);
            m_IDChip = RecoveredData.ConvertToHex(idchiplist);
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
            // The array parameters, and unused below, are stored by reference. Later changes the
            // caller makes to them show through the properties and CsvData.
            m_DQZCoeffs = dqzcoeffs;

            m_XtalTemperatureTrim = xtaltemperatureTrim;

            m_SVPDerivedAmbientStartPressure = svpderivedambientstartpressure;
            m_Samples = samples;
            m_PressureSamples = pressuresamples;
            m_Unused = unused;
        }

        //Copy constructor
        public SoundVelProfileStartRecoveredData(SoundVelProfileStartRecoveredData aRec)
            : base((RecoveredData)aRec)
        {
            if (aRec != null)
            {
                // A null source leaves every field at its default, and all arrays stay null;
                // CsvData handles null arrays without failing.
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
                // The arrays are shared with the source record, not duplicated. Changing an
                // element through one record changes it in the other.
                m_DQZCoeffs = aRec.DQZCoeffs;

                m_XtalTemperatureTrim = aRec.XtalTemperatureTrim;

                m_SVPDerivedAmbientStartPressure = aRec.SVPDerivedAmbientStartPressure;
                m_Samples = aRec.Samples;
                m_PressureSamples = aRec.PressureSamples;
                m_Unused = aRec.Unused;
            }
        }

        public UInt32 EndCapSerial { get { return m_EndCapSerial; } }

        public string IDChip { get { return m_IDChip; } }
        public short DASBoardProjectNumber { get { return m_DasBoardProjectNo; } }
        public short DASBoardDrawingNumber { get { return m_DasBoardDrawingNo; } }
        public short DASBoardTypeNo { get { return m_DasBoardTypeNo; } }
        public short DASFirmwareVersion { get { return m_DasFirmwareVersion; } }
        public short DASFirmwareIssue { get { return m_DasFirmwareIssue; } }
        public short DASFirmwareSubIssue { get { return m_DasFirmwareSubIssue; } }

        public byte PrimaryPressureType { get { return m_PrimaryPressureType; } }
        public UInt32 StrainGaugeSerial { get { return m_StrainGaugeSerial; } }
        public short StrainGaugeFullScalePressure { get { return m_StrainGaugeFullScalePressure; } }

        public UInt32 DQZSensorSerialNo { get { return m_DQZSerialNo; } }
        public short DQZSensorFullScalePressure { get { return m_DQZFullScalePressure; } }

        public double[] DQZCoeffs { get { return m_DQZCoeffs; } }

        public double[] XtalTemperatureTrim { get { return m_XtalTemperatureTrim; } }

        public double SVPDerivedAmbientStartPressure { get { return m_SVPDerivedAmbientStartPressure; } }
        public byte Samples { get { return m_Samples; } }
        public double[] PressureSamples { get { return m_PressureSamples; } }
        public byte[] Unused { get{ return m_Unused;} }

        public override string ToString()
        {
            StringBuilder aString = new StringBuilder();
            try
            {
                // Only the node is written; the sensor details are exposed through the properties
                // and CsvData.
                aString.AppendFormat("NodeID[{0}]-Sound Velocity Profile Start : ", NodeID);
            }
            catch (Exception aEx)
            {
                CommsLib.Report
                       (DbgLevel.FATAL, "Decode Data",
                        String.Format("[MTL]:[DATA] {1}. {0}", aEx.ToString(), GetType()));

            }

            return aString.ToString();
        }

        public static string CsvColumns()
        {
            // Each appended header piece ends with a comma and follows the order of the CsvData
            // blocks below. A column inserted here needs a value inserted at the same point there.
            string aCSV = String.Format
               ("{0},{1}, EndCapSerial, IDChip, DASBoardProjectNumber, DASBoardDrawingNumber, DASBoardTypeNo,",
                    TypeToString(s_Type), RecoveredData.CsvColumns());

            aCSV += " DASFirmwareVersion, DASFirmwareIssue, DASFirmwareSubIssue,";

            aCSV += " PrimaryPressureType, StrainGaugeSerial, StrainGaugeFullScalePressure,";

            aCSV += " DQZ Sensor Serial No, DQZ Sensor Full Scale Pressure,";

            aCSV += " DQZCoeff[0], DQZCoeff[1], DQZCoeff[2], DQZCoeff[3], DQZCoeff[4], DQZCoeff[5], DQZCoeff[6], DQZCoeff[7],";
            aCSV += " DQZCoeff[8], DQZCoeff[9], DQZCoeff[10], DQZCoeff[11], DQZCoeff[12], DQZCoeff[13],";

            aCSV += " Xtal[0], Xtal[1], Xtal[2], Xtal[3], Xtal[4], Xtal[5], Xtal[6], Xtal[7], Xtal[8], Xtal[9], Xtal[10], Xtal[11], Xtal[12],";
            aCSV += " Xtal[13], Xtal[14], Xtal[15], Xtal[16], Xtal[17], Xtal[18], Xtal[19], Xtal[20], Xtal[21], Xtal[22], Xtal[23], Xtal[24],";

            aCSV += " SVPDerivedAmbientStartPressure, Samples,";
            aCSV += " PressureSample[0], PressureSample[1], PressureSample[2], PressureSample[3], PressureSample[4],";

            aCSV += " Unused[0], Unused[1], Unused[2], Unused[3], Unused[4], Unused[5], Unused[6], Unused[7], Unused[8], Unused[9], Unused[10],";

            return aCSV;
        }

        public override string CsvData()
        {
            string aCSV = base.CsvData();

            // The order of these five values must match the first five columns after the base ones
            // in CsvColumns.
            aCSV +=
                 String.Format(",{0},{1},{2},{3},{4},",
                 EndCapSerial, IDChip, DASBoardProjectNumber, DASBoardDrawingNumber, DASBoardTypeNo);

            aCSV +=
                String.Format("{0},{1},{2},",
                 DASFirmwareVersion, DASFirmwareIssue, DASFirmwareSubIssue);

            aCSV +=
                String.Format("{0},{1},{2},",
                 PrimaryPressureType, StrainGaugeSerial, StrainGaugeFullScalePressure);

            aCSV +=
                String.Format("{0},{1},",
                DQZSensorSerialNo, DQZSensorFullScalePressure);

            // Writes exactly 14 cells: an element when one exists, otherwise an empty cell. A null
            // or short array still yields 14 cells, and any elements past index 13 are ignored.
            int nIdx = 0;
            for (nIdx = 0; nIdx < 14; nIdx++)
            {
                if (DQZCoeffs != null &&
                    DQZCoeffs.Length > nIdx)
                {
                    aCSV += String.Format("{0},",
                       DQZCoeffs[nIdx]);
                }
                else
                {
                    aCSV += ",";
                }
            }

            // Writes exactly 25 cells. For example, a 20-element trim array fills cells 0 to 19
            // and leaves the last five empty.
            for (nIdx = 0; nIdx < 25; nIdx++)
            {
                if (XtalTemperatureTrim != null &&
                    XtalTemperatureTrim.Length > nIdx)
                {
                    aCSV += String.Format("{0},",
                       XtalTemperatureTrim[nIdx]);
                }
                else
                {
                    aCSV += ",";
                }
            }

            aCSV += String.Format("{0},",
                     SVPDerivedAmbientStartPressure);

            // Samples is written as stored and is not checked against the length of
            // PressureSamples.
            aCSV += String.Format("{0},",
                     Samples);

            // The loop always writes five sample cells, matching the five header columns.
            for (nIdx = 0; nIdx < 5; nIdx++)
            {
                if (PressureSamples != null &&
                    PressureSamples.Length > nIdx)
                {
                    aCSV += String.Format("{0},",
                       PressureSamples[nIdx]);
                }
                else
                {
                    aCSV += ",";
                }
            }

            // A null Unused, which is the case for a record built with the default constructor,
            // is treated as empty.
            List<byte> idchiplist = new List<byte>(Unused ?? new byte[0]);
            // The hex text goes into the final part of the row, and no comma is added after it.
            aCSV +=RecoveredData.ConvertToHex(idchiplist);

            return aCSV;
        }
    }
}
