/*
 * Turns raw logger pages into typed RecoveredData records and can export them as CSV. DecodeFrame
 * walks a byte buffer, reads a type byte at each position and hands it to a matching private
 * decoder, which reads a fixed or self-described number of bytes, builds a record and moves the
 * shared position on. Page and time markers update the record time and page number held in fields,
 * so every later record in the buffer is stamped with them, while SetType collects the record
 * types seen so that CreateCSVExportFile can write one header line per type before the data.
 * Little-endian converters and a packed 32-bit timestamp decoder sit under every decoder. A
 * separate routine unpacks a fixed-layout page into a flat list of values, and static helpers
 * convert packed node addresses and scale pressure.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Threading;

using CommsLib6G;
 


namespace DalneTo
{
    /// <summary>
    /// Holds the state that decoding shares between calls: the node ID, retrieval time, current
    /// record time and page number that are stamped into each record, plus the list of record types
    /// seen. DecodeTime and DecodeTimePage write these fields while DecodeFrame runs, so two
    /// overlapping decodes on one instance would share and overwrite the same values.
    /// </summary>
    public class DecodeData
    {
        /// <summary>
        /// Multiplier applied by ConvertKpaToDepth.
        /// </summary>
        private const double M_KPA_TO_DEP = 0.09938711673021317;
        private const double M_PSI_TO_KPA = 6.894757;  //  6.8947570013;

        //
        //  Fields...
        //

        public uint m_nCurrentPage = 0;             //  Current Page Number, Page is one of the Groups of 128 Bytes that contains all the sensor data for a
        //  certain timestamp.
        public DateTime m_dtRetrievalTime = DateTime.UtcNow;    //  Time when the records were retrieved from the device. All Recovered Data records have this
        //  field which is the same for all records in a decoded data stream.
        public DateTime m_dtRecordTime = DateTime.UtcNow;       //  Time the current page data samples were taken. [NOTE: Set in SetTimeData & SetTime2Data records].
        /// <summary>
        /// Defaults to -1 until a caller assigns it, and every decoder copies it unchanged into the
        /// records it builds.
        /// </summary>
        public int m_nNodeID = -1;                  //  ID of the node recovering the data.

        //  List of SDT types that were found in the Logging data
        List<SensorDataTypes> m_lsTypes = new List<SensorDataTypes>();

        //
        //  Methods...
        //

        private RecoveredData DecodeBlank(ref byte[] bData, ref int nPos)
        {
            // A blank byte is a one-byte filler: it yields no record and only steps past itself.
            // DecodeFrame marks this case as handled, so the null return is not counted as an
            // error.
            RecoveredData ret_recData = null;
            nPos++;
            return ret_recData;
        }

        /// <summary>
        /// Three-byte record: the type byte, then a little-endian signed 16-bit value in
        /// hundredths. Like most fixed-size decoders here, it builds the record only if the whole
        /// record fits, but it advances nPos by the record size either way. A truncated record at
        /// the end of a buffer therefore returns null and pushes nPos past the end, and
        /// DecodeFrame's loop finishes after it flags the error.
        /// </summary>
        private RecoveredData DecodeTemp(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 3 <= bData.Length)
            {
                byte[] num = new byte[2];

                //  Get 2 Byte Temperature in Celcius...
                Array.Copy(bData, nPos + 1, num, 0, 2);

                // A raw value of -1234 gives -12.34; the Int16 range limits readings to -327.68
                // through 327.67.
                double mTempInCelcius = (double)(CastConvertInt16(num, 0) / 100.00);

                ret_recData = new TemperatureRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        mTempInCelcius);
            }

            nPos += 3;

            return ret_recData;
        }

        /// <summary>
        /// Five-byte record: the type byte, then a 4-byte IEEE single read by
        /// CastConvert4ByteDouble and widened to double. No fixed-point scaling is applied, unlike
        /// the two-byte temperature.
        /// </summary>
        private RecoveredData DecodeHiResTemp(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 5 <= bData.Length)
            {
                byte[] num = new byte[4];

                //  Get 4 Byte Temperature in Celcius...
                Array.Copy(bData, nPos + 1, num, 0, 4);

                double mTempInCelcius = CastConvert4ByteDouble(num, 0);

                ret_recData = new HighResTempRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        mTempInCelcius);
            }

            nPos += 5;

            return ret_recData;
        }

        /// <summary>
        /// Seven-byte record: the type, a 4-byte single-precision pressure, then a signed 16-bit
        /// temperature in hundredths. The record is tagged with the value 1; DecodePressure2 uses
        /// the same layout with the value 2 and a different record class.
        /// </summary>
        private RecoveredData DecodePressure(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 7 <= bData.Length)
            {
                //  Get 4 Byte Pressure...
                byte[] num = new byte[4];
                Array.Copy(bData, nPos + 1, num, 0, 4);

                //  Get 2 Byte Temperature...
                byte[] num2 = new byte[2];
                Array.Copy(bData, nPos + 5, num2, 0, 2);

                double mPressureKpa = (double)CastConvert4ByteDouble(num, 0);
                double mTemperatureCel = (double)(CastConvertInt16(num2, 0) / 100.0);
              
                // A raw temperature of -30000 divides to exactly -300.0 and is stored as NaN. The
                // exact floating-point comparison works because -30000 / 100.0 is exactly
                // representable.
                if (mTemperatureCel == -300.00) mTemperatureCel = double.NaN;    //  Check for -3000
                
                ret_recData = new PressureRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        mPressureKpa,
                                                        mTemperatureCel,
                                                        (byte)1);
            }

            nPos += 7;

            return ret_recData;
        }

        /// <summary>
        /// Five-byte record whose payload is an unsigned 32-bit count divided by 1000, so raw
        /// 1500250 gives 1500.25.
        /// </summary>
        private RecoveredData DecodeSoundVelocity(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 5 <= bData.Length)
            {
                //  Get 4 Byte Sound Speed...
                byte[] num = new byte[4];
                Array.Copy(bData, nPos + 1, num, 0, 4);

                double mSoundVelMPS = (double)(CastConvertUInt32(num, 0) / 1000.00);
                
                ret_recData = new SoundSpeedRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        mSoundVelMPS);
            }

            nPos += 5;

            return ret_recData;
        }

        /// <summary>
        /// Five-byte record with two signed 16-bit values in thousandths, pitch first in the
        /// buffer, so raw 2500 gives 2.5. The constructor receives roll before pitch, so keep that
        /// argument order when changing the call.
        /// </summary>
        private RecoveredData DecodeInclinometer(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 5 <= bData.Length)
            {
                //  Get 2 Byte Pitch...
                byte[] num = new byte[2];
                Array.Copy(bData, nPos + 1, num, 0, 2);

                //  Get 2 Byte Roll...
                byte[] num2 = new byte[2];
                Array.Copy(bData, nPos + 3, num2, 0, 2);

                double mPitch = (double)(CastConvertInt16(num, 0) / 1000.00);
                double mRoll = (double)(CastConvertInt16(num2, 0) / 1000.00);
                
                ret_recData = new InclinometerRecoveredData(m_nNodeID,
                                                            m_dtRetrievalTime,
                                                            m_dtRecordTime,
                                                            mRoll,
                                                            mPitch);
            }

            nPos += 5;

            return ret_recData;
        }

        /// <summary>
        /// Seven-byte record holding three signed 16-bit axes in hundredths, stored as X, Y and Z
        /// at offsets 1, 3 and 5.
        /// </summary>
        private RecoveredData DecodeAccelerometer(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 7 <= bData.Length)                           //  Advance for X,Y & Z
            {
                //  Get 2 Byte x...
                byte[] num = new byte[2];
                Array.Copy(bData, nPos + 1, num, 0, 2);

                //  Get 2 Byte y...
                byte[] num2 = new byte[2];
                Array.Copy(bData, nPos + 3, num2, 0, 2);

                //  Get 2 Byte z...
                byte[] num3 = new byte[2];
                Array.Copy(bData, nPos + 5, num3, 0, 2);

                double mX = (double)(CastConvertInt16(num, 0) / 100.00);
                double mY = (double)(CastConvertInt16(num2, 0) / 100.00);
                double mZ = (double)(CastConvertInt16(num3, 0) / 100.00);
                
                ret_recData = new AccelerometerRecoveredData(m_nNodeID,
                                                            m_dtRetrievalTime,
                                                            m_dtRecordTime,
                                                            mX,
                                                            mY,
                                                            mZ);
            }

            nPos += 7;

            return ret_recData;
        }

        /// <summary>
        /// Three-byte record with the same encoding as DecodeTemp (a signed 16-bit value in
        /// hundredths), stored in an AnalogueRecoveredData record instead.
        /// </summary>
        private RecoveredData DecodeAnalogue(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 3 <= bData.Length)
            {
                //  Get 2 Bytes
                byte[] num = new byte[2];
                Array.Copy(bData, nPos + 1, num, 0, 2);

                //  Conver to double...
                double mAnalogueData = (double)(CastConvertInt16(num, 0) / 100.00);
                
                ret_recData = new AnalogueRecoveredData(m_nNodeID,
                                                            m_dtRetrievalTime,
                                                            m_dtRecordTime,
                                                            mAnalogueData);
            }

            nPos += 3;

            return ret_recData;
        }

        /// <summary>
        /// Nine-byte record of four 16-bit fields: an unsigned count, an unsigned mean in
        /// hundredths, then a signed maximum and a signed minimum, both in hundredths.
        /// </summary>
        private RecoveredData DecodeHrp(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 9 <= bData.Length)
            {
                byte[] num = new byte[2];
                Array.Copy(bData, nPos + 1, num, 0, 2);
            
                byte[] num2 = new byte[2];
                Array.Copy(bData, nPos + 3, num2, 0, 2);

                byte[] num3 = new byte[2];
                Array.Copy(bData, nPos + 5, num3, 0, 2);

                byte[] num4 = new byte[2];
                Array.Copy(bData, nPos + 7, num4, 0, 2);

                // The count is kept raw and the other three are scaled. Raw 65535 read as the
                // unsigned mean gives 655.35, while the same bytes read as the signed maximum give
                // -1, which scales to -0.01.
                ushort mNp = (ushort)(CastConvertUInt16(num, 0));
                double mMean = (double)(CastConvertUInt16(num2, 0) / 100.00);
                double mMaximum = (double)(CastConvertInt16(num3, 0) / 100.00);
                double mMinimum = (double)(CastConvertInt16(num4, 0) / 100.00);

                // The constructor takes the minimum before the maximum, the reverse of their order
                // in the record.
                ret_recData = new HRPRecoveredData(m_nNodeID,
                                                   m_dtRetrievalTime,
                                                   m_dtRecordTime,
                                                   mNp,
                                                   mMean,
                                                   mMinimum,
                                                   mMaximum);
            }
            nPos += 9;
            return ret_recData;
        }

        /// <summary>
        /// Fifteen-byte record of seven 16-bit fields at odd offsets 1 through 13: an unsigned
        /// count, an unsigned average, then five signed values in hundredths.
        /// </summary>
        private RecoveredData DecodeHrphss(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 15 <= bData.Length)
            {
                byte[] num = new byte[2];
                Array.Copy(bData, nPos + 1, num, 0, 2);

                byte[] num2 = new byte[2];
                Array.Copy(bData, nPos + 3, num2, 0, 2);

                byte[] num3 = new byte[2];
                Array.Copy(bData, nPos + 5, num3, 0, 2);

                byte[] num4 = new byte[2];
                Array.Copy(bData, nPos + 7, num4, 0, 2);

                byte[] num5 = new byte[2];
                Array.Copy(bData, nPos + 9, num5, 0, 2);

                byte[] num6 = new byte[2];
                Array.Copy(bData, nPos + 11, num6, 0, 2);

                byte[] num7 = new byte[2];
                Array.Copy(bData, nPos + 13, num7, 0, 2);

                ushort mNp = (ushort)(CastConvertUInt16(num, 0));
                double mAvg = (double)(CastConvertUInt16(num2, 0) / 100.00);
                double mStd = (double)(CastConvertInt16(num3, 0) / 100.00);
                double mMax = (double)(CastConvertInt16(num4, 0) / 100.00);
                double mMin = (double)(CastConvertInt16(num5, 0) / 100.00);
                double mHss = (double)(CastConvertInt16(num6, 0) / 100.00);
                double mDur = (double)(CastConvertInt16(num7, 0) / 100.00);

                // The arguments go in as count, average, max, std, min, while the buffer holds std
                // before max. The argument order has to follow the constructor, not the wire
                // order.
                ret_recData = new HRPHSSRecoveredData(m_nNodeID,
                                                      m_dtRetrievalTime,
                                                      m_dtRecordTime,
                                                      mNp,
                                                      mAvg,
                                                      mMax,
                                                      mStd,
                                                      mMin,
                                                      mHss,
                                                      mDur);
            }
            
            nPos += 15;

            return ret_recData;
        }

        /// <summary>
        /// Three-byte record: a raw status byte, then a second byte in tenths, so 123 becomes 12.3
        /// and the range is 0 to 25.5.
        /// </summary>
        private RecoveredData DecodeBatteryStatus(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 3 <= bData.Length)
            {
                byte num = bData[nPos + 1];
                double num2 = (double)((double)bData[nPos + 2] / 10.00);

                ret_recData = new BatteryRecoveredData(m_nNodeID,
                                                       m_dtRetrievalTime,
                                                       m_dtRecordTime,
                                                       num,
                                                       num2);
            }

            nPos += 3;

            return ret_recData;
        }

        /// <summary>
        /// Six-byte record: an unsigned 16-bit value, then an unsigned 24-bit tick count.
        /// CastConvertUInt24 reads the tick count, so it is never negative and tops out at
        /// 16777215.
        /// </summary>
        private RecoveredData DecodeBaseline(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 6 <= bData.Length)
            {
                byte[] num = new byte[2];
                Array.Copy(bData, nPos + 1, num, 0, 2);

                byte[] num2 = new byte[3];
                Array.Copy(bData, nPos + 3, num2, 0, 3);

                ushort mPcMetre = (ushort)(CastConvertUInt16(num, 0));
                uint mTicks = (uint)(CastConvertUInt24(num2, 0));

                ret_recData = new BaselineRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        mPcMetre,
                                                        mTicks);
            }
            nPos += 6;
            return ret_recData;
        }

        /// <summary>
        /// Same seven-byte layout and temperature sentinel as DecodePressure, but it builds a
        /// PressureRecoveredData2 tagged with the value 2.
        /// </summary>
        private RecoveredData DecodePressure2(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 7 <= bData.Length)
            {
                //  Get 4 Byte Pressure...
                byte[] num = new byte[4];
                Array.Copy(bData, nPos + 1, num, 0, 4);

                //  Get 2 Byte Temperature...
                byte[] num2 = new byte[2];
                Array.Copy(bData, nPos + 5, num2, 0, 2);

                double mPressureKpa = (double)CastConvert4ByteDouble(num, 0);
                double mTemperatureCel = (double)(CastConvertInt16(num2, 0) / 100.0);

                if (mTemperatureCel == -300.00) mTemperatureCel = double.NaN;    //  Check for -3000

                ret_recData = new PressureRecoveredData2(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        mPressureKpa,
                                                        mTemperatureCel,
                                                        (byte)2);
            }

            nPos += 7;

            return ret_recData;
        }

        /// <summary>
        /// Eighteen-byte record. Offsets 1 to 12 hold three groups (A, B, C) of signed 16-bit
        /// velocity and deviation pairs. Then comes one amplitude byte per group, one byte kept as
        /// a char and one final byte. The 16-bit values are read straight from bData at their
        /// offsets, without copying, and none of them are scaled.
        /// </summary>
        private RecoveredData DecodeAquadopp1(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;
            if (nPos + 18 <= bData.Length)
            {
                Aquadopp1RecoveredData.AquadoppData MetreA = new Aquadopp1RecoveredData.AquadoppData();
                Aquadopp1RecoveredData.AquadoppData MetreB = new Aquadopp1RecoveredData.AquadoppData();
                Aquadopp1RecoveredData.AquadoppData MetreC = new Aquadopp1RecoveredData.AquadoppData();

                MetreA.Velocity = CastConvertInt16(bData, nPos + 1);
                MetreA.StdDev = CastConvertInt16(bData, nPos + 3);
                MetreB.Velocity = CastConvertInt16(bData, nPos + 5);
                MetreB.StdDev = CastConvertInt16(bData, nPos + 7);
                MetreC.Velocity = CastConvertInt16(bData, nPos + 9);
                MetreC.StdDev = CastConvertInt16(bData, nPos + 11);

                MetreA.Amplitude = bData[nPos + 13];
                MetreB.Amplitude = bData[nPos + 14];
                MetreC.Amplitude = bData[nPos + 15];

                // The byte is cast directly to char, giving the character with that code from 0 to
                // 255; no text encoding is involved.
                char chData = (char)bData[nPos + 16];

                byte StopPulse = bData[nPos + 17];

                ret_recData = new Aquadopp1RecoveredData(m_nNodeID,
                                                      m_dtRetrievalTime,
                                                      m_dtRecordTime,
                                                      MetreA,
                                                      MetreB,
                                                      MetreC,
                                                      chData,
                                                      StopPulse);
            }

            nPos += 18;

            return ret_recData;
        }

        /// <summary>
        /// Nineteen-byte record. After the type byte come a raw signed 16-bit field, a value in
        /// tenths, an unsigned 32-bit tick count, a value in thousandths and four values in tenths.
        /// Raw 123 becomes 12.3 under the 0.1 factor and 0.123 under the 0.001 factor.
        /// </summary>
        private RecoveredData DecodeAquadopp2(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            const double scaleFactor0p1 = 0.1;
            const double scaleFactor0p001 = 0.001;

            if (nPos + (1 + 2 + 4 + 2 + 10) <= bData.Length)
            {
                short num = CastConvertInt16(bData, nPos + 1);
                double amReading = CastConvertInt16(bData, nPos + 3) * scaleFactor0p1;
                uint auTicks = CastConvertUInt32(bData, nPos + 5);
                double auAmplitude = CastConvertInt16(bData, nPos + 9) * scaleFactor0p001;
                double amAverageVelocity = CastConvertInt16(bData, nPos + 11) * scaleFactor0p1;
                double amVelocity1 = CastConvertInt16(bData, nPos + 13) * scaleFactor0p1;
                double amVelocity2 = CastConvertInt16(bData, nPos + 15) * scaleFactor0p1;
                double amVelocity3 = CastConvertInt16(bData, nPos + 17) * scaleFactor0p1;

                ret_recData = new Aquadopp2RecoveredData(m_nNodeID,
                                                         m_dtRetrievalTime,
                                                         m_dtRecordTime,
                                                         num,
                                                         amReading,
                                                         auTicks,
                                                         auAmplitude,
                                                         amAverageVelocity,
                                                         amVelocity1,
                                                         amVelocity2,
                                                         amVelocity3);
            }
            nPos += 19;
            return ret_recData;
        }

        /// <summary>
        /// Variable-length record of 210 + 4×n bytes, where n is the point count at offset 198. It
        /// holds a timing header, an 8-byte block, six signed 16-bit values, a flag byte and more
        /// timing and temperature fields. Then come 14 and 25 single-precision calibration values,
        /// a reference value, n single-precision points and an 11-byte trailer. For n = 3 the
        /// trailer starts at offset 211 and the record spans 222 bytes.
        /// </summary>
        private RecoveredData DecodeSVPStart(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            // This first test covers the record with zero points, which is enough to read the
            // count byte at offset 198; the inner test then adds room for the points. If this test
            // fails, nPos is left unchanged and null is returned, so DecodeFrame's resynchronising
            // scan starts on this record's own type byte.
            if (nPos + 210 <= bData.Length)
            {
                uint uTStart = CastConvertUInt32(bData, nPos + 1);
                byte[] aBackupStart = new byte[8];
                Array.Copy(bData, nPos + 5, aBackupStart, 0, 8);

                short aGLDs0 = CastConvertInt16(bData, nPos + 13);
                short aGLDs1 = CastConvertInt16(bData, nPos + 15);
                short aGLDs2 = CastConvertInt16(bData, nPos + 17);
                short aGLDs3 = CastConvertInt16(bData, nPos + 19);
                short aGLDs4 = CastConvertInt16(bData, nPos + 21);
                short aGLDs5 = CastConvertInt16(bData, nPos + 23);
                byte bFreeFall = bData[nPos + 25];
                uint uTFreeFall = CastConvertUInt32(bData, nPos + 26);
                short sWaterTemperature = CastConvertInt16(bData, nPos + 30);
                uint uTWaterTemperature = CastConvertUInt32(bData, nPos + 32);
                short aBatteryOffset = CastConvertInt16(bData, nPos + 36);

                double[] aLLCal = new double[14];
                for (int i = 0; i < 14; i++)
                {
                    // The values follow each other every 4 bytes: the first array spans offsets 38
                    // to 93, and the second starts right after it at 94 and ends at 193.
                    aLLCal[i] = CastConvert4ByteDouble(bData, nPos + 38 + (i * 4));
                }

                double[] aIRCal = new double[25];
                for (int i = 0; i < 25; i++)
                {
                    aIRCal[i] = CastConvert4ByteDouble(bData, nPos + 94 + (i * 4));
                }

                double dReferenceTemperature = CastConvert4ByteDouble(bData, nPos + 194);

                // The count is one byte, so a record holds at most 255 points and spans at most
                // 210 + 1020 = 1230 bytes.
                byte nRecordedPoints = bData[nPos + 198];

                //  Check we have enough room in the buffer...
                if ((nPos + 210 + (nRecordedPoints * 4) <= bData.Length))
                {
                    double[] dstart =  new double[nRecordedPoints];
                    for (int i = 0; i < nRecordedPoints; i++)
                    {
                        dstart[i] = CastConvert4ByteDouble(bData, nPos + 199 + (i * 4));
                    }

                    byte[] aBackupEnd = new byte[11];
                    Array.Copy(bData, nPos + 199 + (nRecordedPoints * 4), aBackupEnd, 0, 11);

                    ret_recData = new SoundVelProfileStartRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        uTStart,
                                                        aBackupStart,
                                                        aGLDs0,
                                                        aGLDs1,
                                                        aGLDs2,
                                                        aGLDs3,
                                                        aGLDs4,
                                                        aGLDs5,
                                                        bFreeFall,
                                                        uTFreeFall,
                                                        sWaterTemperature,
                                                        uTWaterTemperature,
                                                        aBatteryOffset,
                                                        aLLCal,
                                                        aIRCal,
                                                        dReferenceTemperature,
                                                        nRecordedPoints,
                                                        dstart,
                                                        aBackupEnd);
                }

                // nPos moves over the whole claimed record even when the inner test failed and no
                // record was built, so the caller sees a null result with the position already
                // past it.
                nPos += 210 + (nRecordedPoints * 4);
            }
            return ret_recData;
        }

        /// <summary>
        /// Turns one wire record into n + 1 list entries: a header record followed by one log
        /// record per point. The layout is the type, a point count, a 4-byte packed timestamp and a
        /// valid-points byte, then n entries of 8 bytes each starting at offset 7. Each
        /// SVPLogDataRecoveredData receives the whole buffer by reference plus its entry offset,
        /// and reads the entry itself.
        /// </summary>
        private RecoveredData[] DecodeSVPData(ref byte[] bData, ref int nPos)
        {
            List<RecoveredData> recordedDataList = new List<RecoveredData>();

            RecoveredData ret_recData = null;

            if (nPos + 6 <= bData.Length)
            {
                // A count of zero fails the inner test, so no records are built. The empty array
                // makes DecodeFrame flag an error, while nPos still moves past the 7-byte header.
                byte nCount = bData[nPos + 1];

                byte[] buffer = new byte[4];
                Array.Copy(bData, nPos + 2, buffer, 0, 4);
                // Every entry shares the header's decoded timestamp, passed alongside the record
                // time held in the fields.
                DateTime dTimeData = DecodeCompressedTIMEDATE2DateTime(buffer, 0);

                byte mValidPoints = bData[nPos + 6];

                //  Check we have enough room in the buffer...
                if ((nPos + 6 + (nCount * 8) <= bData.Length) && nCount > 0)
                {
                    ret_recData = new SoundVelProfileDataRecoveredData(m_nNodeID,
                                                                       m_dtRetrievalTime,
                                                                       m_dtRecordTime,
                                                                       nCount,
                                                                       dTimeData,
                                                                       mValidPoints);
                    recordedDataList.Add(ret_recData);


                    for (int i = 0; i < nCount; ++i)
                    {
                        ret_recData = new SVPLogDataRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        dTimeData,
                                                        ref bData,
                                                        nPos + 7 + (i * 8),
                                                        SensorDataTypes.eSoundVelProfileLogSDT);
                        recordedDataList.Add(ret_recData);
                    }
                }

                // For n = 4 the position moves 7 + 32 = 39 bytes. When the outer test fails, nPos
                // is left unchanged and the returned array is empty.
                nPos += 7 + (nCount * 8);
            }
            return recordedDataList.ToArray();
        }

        /// <summary>
        /// Same framing as DecodeSVPData but with 10-byte entries and the version-2 record classes,
        /// so for n = 4 the record spans 7 + 40 = 47 bytes.
        /// </summary>
        private RecoveredData[] DecodeSVPData2(ref byte[] bData, ref int nPos)
        {
            List<RecoveredData> recordedDataList = new List<RecoveredData>();
            RecoveredData ret_recData = null;

            if (nPos + 6 <= bData.Length)
            {
                // As in DecodeSVPData, a zero count or a short buffer leaves the list empty, which
                // DecodeFrame treats as an error.
                byte nCount = bData[nPos + 1];

                byte[] buffer = new byte[4];
                Array.Copy(bData, nPos + 2, buffer, 0, 4);
                DateTime dTimeData = DecodeCompressedTIMEDATE2DateTime(buffer, 0);

                byte mValidPoints = bData[nPos + 6];

                //  Check we have enough room in the buffer...
                if ((nPos + 6 + (nCount * 10) <= bData.Length) && nCount > 0)
                {
                    ret_recData = new SoundVelProfileData2RecoveredData(m_nNodeID,
                                                                       m_dtRetrievalTime,
                                                                       m_dtRecordTime,
                                                                       nCount,
                                                                       dTimeData,
                                                                       mValidPoints);
                    recordedDataList.Add(ret_recData);


                    for (int i = 0; i < nCount; ++i)
                    {
                        ret_recData = new SVPLog2DataRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        dTimeData,
                                                        ref bData,
                                                        nPos + 7 + (i * 10));
                        recordedDataList.Add(ret_recData);
                    }
                }

                // The position moves 7 + 10×n bytes whenever the outer test passed, whether or not
                // any records were built.
                nPos += 7 + (nCount * 10);
            }
            return recordedDataList.ToArray();
        }

        /// <summary>
        /// Sixteen-byte record: a point count byte and 14 raw bytes passed through undecoded.
        /// Unlike the fixed-size decoders above, it advances nPos only when the record fits, so a
        /// truncated end record leaves the position on its own type byte for the caller's scan.
        /// </summary>
        private RecoveredData DecodeSVPEnd(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 16 <= bData.Length)
            {
                byte nPointRecorded = bData[nPos + 1];

                byte[] aData = new byte[14];
                Array.Copy(bData, nPos + 2, aData, 0, 14);

                ret_recData = new SoundVelProfileEndRecoveredData(m_nNodeID,
                                                            m_dtRetrievalTime,
                                                            m_dtRecordTime,
                                                            nPointRecorded,
                                                            aData);
                
                nPos += 16;
            }
            return ret_recData;
        }
        
        /// <summary>
        /// Nine-byte record: an unsigned 32-bit count divided by 1000 (raw 2500 gives 2.5), then a
        /// single-precision temperature.
        /// </summary>
        private RecoveredData DecodeSVTemp(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 9 <= bData.Length)
            {
                byte[] timeData = new byte[4];
                Array.Copy(bData, nPos + 1, timeData, 0, 4);

                double timeInMicroSeconds = (double)(CastConvertUInt32(timeData, 0) / 1000.0);

                byte[] tempData = new byte[4];
                Array.Copy(bData, nPos + 5, tempData, 0, 4);

                double temperature = CastConvert4ByteDouble(tempData, 0);

                ret_recData = new SVTempRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        timeInMicroSeconds,
                                                        temperature);
            }

            nPos += 9;

            return ret_recData;
        }

        /// <summary>
        /// Nineteen-byte record: four packed timestamps at offsets 1, 5, 9 and 13, each run through
        /// DecodeCompressedTIMEDATE2DateTime, then a signed 16-bit interval kept unscaled. A
        /// timestamp with unset fields comes back as the placeholder or a partial value, following
        /// the rules of that method.
        /// </summary>
        private RecoveredData DecodeLogSettings(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 19 <= bData.Length)
            {
                byte[] buffer = new byte[4];
                Array.Copy(bData, nPos + 1, buffer, 0, 4);
                DateTime dTimeData = DecodeCompressedTIMEDATE2DateTime(buffer, 0);

                byte[] num3 = new byte[4];
                Array.Copy(bData, nPos + 5, num3, 0, 4);
                DateTime dTimeData2 = DecodeCompressedTIMEDATE2DateTime(num3, 0);

                byte[] num5 = new byte[4];
                Array.Copy(bData, nPos + 9, num5, 0, 4);
                DateTime dTimeData3 = DecodeCompressedTIMEDATE2DateTime(num5, 0);

                byte[] num7 = new byte[4];
                Array.Copy(bData, nPos + 13, num7, 0, 4);
                DateTime dTimeData4 = DecodeCompressedTIMEDATE2DateTime(num7, 0);

                byte[] num9 = new byte[2];
                Array.Copy(bData, nPos + 17, num9, 0, 2);
                short mAvgInterval = CastConvertInt16(num9, 0);

                ret_recData = new LoggingSettingsRecoveredData(m_nNodeID,
                                                               m_dtRetrievalTime,
                                                               m_dtRecordTime,
                                                               dTimeData,
                                                               dTimeData2,
                                                               dTimeData3,
                                                               dTimeData4,
                                                               mAvgInterval);
            }

            nPos += 19;

            return ret_recData;
        }

        /// <summary>
        /// Ten-byte record: one raw byte, then four 16-bit fields. The second field is read
        /// big-endian and the other three little-endian, so bytes 0x01 0x02 give 258 in that field
        /// and 513 in the others; keep each field with its own converter.
        /// </summary>
        private RecoveredData DecodeSensorCfg(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 10 <= bData.Length)
            {
                byte mSensorStr = bData[nPos + 1];

                byte[] mData0 = new byte[2];
                Array.Copy(bData, nPos + 2, mData0, 0, 2);

                byte[] mData1 = new byte[2];
                Array.Copy(bData, nPos + 4, mData1, 0, 2);

                byte[] mData2 = new byte[2];
                Array.Copy(bData, nPos + 6, mData2, 0, 2);

                byte[] mData3 = new byte[2];
                Array.Copy(bData, nPos + 8, mData3, 0, 2);

                short mInterval = CastConvertInt16(mData0, 0);

                short mData1Decoded = CastConvertInt16BigEndian(mData1, 0);

                short mData2Decoded = CastConvertInt16(mData2, 0);

                ushort mData3Decoded = CastConvertUInt16(mData3, 0);

                ret_recData = new SensorConfigRecoveredData(m_nNodeID,
                                                            m_dtRetrievalTime,
                                                            m_dtRecordTime,
                                                            mSensorStr,
                                                            mInterval,
                                                            mData1Decoded,
                                                            mData2Decoded,
                                                            mData3Decoded);
            }
            nPos += 10;
            return ret_recData;
        }

        /// <summary>
        /// Length-prefixed record: the byte after the type counts the bytes that follow it, so the
        /// record spans that count plus 2. The fixed fields are an unsigned 16-bit value at offset
        /// 2 and a signed 16-bit reference at offset 4. Every following pair of bytes up to the
        /// record end becomes one signed 16-bit entry.
        /// </summary>
        private RecoveredData DecodeBaselineCfg(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            // When the length byte would lie beyond the buffer, mLen falls back to 2, so the
            // bounds test below still has a defined size to work with.
            int mLen = (nPos + 1 < bData.Length) ? bData[nPos + 1] + 2 : 2;

            if (nPos + mLen <= bData.Length)
            {
                byte[] num = new byte[2];
                Array.Copy(bData, nPos + 2, num, 0, 2);

                byte[] num2 = new byte[2];
                Array.Copy(bData, nPos + 4, num2, 0, 2);

                ushort mTicksToMetre = CastConvertUInt16(num, 0);

                short mBaselineReference = CastConvertInt16(num2, 0);

                List<short> mBaselineData = new List<short>();

                // For a length byte of 10, mLen is 12, and (12 - 6) / 2 = 3 entries are read from
                // offsets 6, 8 and 10. An odd leftover byte is dropped by the integer division but
                // is still consumed when nPos advances by mLen.
                for (int i = 0; i < (mLen - 6) / 2; i++)                    //  Take off 6 for contents 
                {
                    int mAddr = nPos + 6 + i * 2;

                    byte[] num5 = new byte[2];
                    Array.Copy(bData, mAddr, num5, 0, 2);

                    short num6 = CastConvertInt16(num5, 0);
                    mBaselineData.Add(num6);
                }

                ret_recData = new BaselineASettingsRecoveredData(m_nNodeID,
                                                                m_dtRetrievalTime,
                                                                m_dtRecordTime,
                                                                mTicksToMetre,
                                                                mBaselineReference,
                                                                mBaselineData);
            }
            nPos += mLen;
            return ret_recData;
        }

        /// <summary>
        /// One-byte marker with no payload. It always builds a record and never returns null, so it
        /// can never trigger the error scan.
        /// </summary>
        private RecoveredData DecodeStopLog(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            ret_recData = new StopLoggingRecoveredData(m_nNodeID,
                                                    m_dtRetrievalTime,
                                                    m_dtRecordTime);
            nPos++;
            return ret_recData;
        }

        /// <summary>
        /// Two-byte record: the type and one reason byte passed through raw. There is no length
        /// test, so the reason byte must lie inside the buffer; otherwise the index exception ends
        /// decoding in DecodeFrame's catch, which keeps the records already gathered.
        /// </summary>
        private RecoveredData DecodeStopLogReason(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            ret_recData = new StopLoggingReasonRecoveredData(m_nNodeID,
                                                    m_dtRetrievalTime,
                                                    m_dtRecordTime,
                                                    bData[nPos + 1]);

            nPos += 2;

            return ret_recData;
        }

        /// <summary>
        /// Length-prefixed raw payload: the second byte gives a count from 0 to 255, and that many
        /// bytes are copied unchanged, so the record spans count + 2. A count of 0 yields a record
        /// with an empty payload. With no length test, a count that runs past the buffer makes
        /// Array.Copy throw into DecodeFrame's catch.
        /// </summary>
        private RecoveredData DecodeVariableLengthData(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            byte nVarDataCount = bData[nPos + 1];
            byte[] vData = new byte[nVarDataCount];
            Array.Copy(bData, nPos + 2, vData, 0, nVarDataCount);

            ret_recData = new VariableRecoveredData(m_nNodeID,
                                                        m_dtRetrievalTime,
                                                        m_dtRecordTime,
                                                        vData);
            nPos += (2 + nVarDataCount);
            return ret_recData;
        }

        /// <summary>
        /// Nine-byte page marker: a packed timestamp, then an unsigned 32-bit page number. It sets
        /// m_nCurrentPage and m_dtRecordTime before building its own record. That way this record
        /// and every later one in the buffer carry the new time, and error messages report this
        /// page number.
        /// </summary>
        private RecoveredData DecodeTimePage(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 9 <= bData.Length)
            {
                byte[] num = new byte[4];
                Array.Copy(bData, nPos + 1, num, 0, 4);

                byte[] num2 = new byte[4];
                Array.Copy(bData, nPos + 5, num2, 0, 4);

                DateTime val = DecodeCompressedTIMEDATE2DateTime(num, 0);
                m_nCurrentPage = CastConvertUInt32(num2, 0);
                m_dtRecordTime = val;

                ret_recData = new PageNumRecoveredData(m_nNodeID,
                                                       m_dtRetrievalTime,
                                                       m_dtRecordTime,
                                                       m_nCurrentPage);
            }
           
            nPos += 9;
           
            return ret_recData;
        }

        /// <summary>
        /// Five-byte time marker: it updates m_dtRecordTime from the packed timestamp and leaves
        /// the page number as it was.
        /// </summary>
        private RecoveredData DecodeTime(ref byte[] bData, ref int nPos)
        {
            RecoveredData ret_recData = null;

            if (nPos + 5 <= bData.Length)
            {
                byte[] num = new byte[4];
                Array.Copy(bData, nPos + 1, num, 0, 4);
                DateTime val = DecodeCompressedTIMEDATE2DateTime(num, 0);
                m_dtRecordTime = val;

                ret_recData = new TimeRecoveredData(m_nNodeID,
                                                         m_dtRetrievalTime,
                                                         m_dtRecordTime);
            }

            nPos += 5;

            return ret_recData;
        }

        /// <summary>
        /// Keeps one entry per record type, in first-seen order, and ignores repeats. Nothing in
        /// this class removes entries, so the list grows across DecodeFrame calls on the same
        /// instance, and WriteColumnHeaders writes headers for all of them.
        /// </summary>
        private void SetType(SensorDataTypes sType)
        {
            if (!m_lsTypes.Contains(sType))
            {
                m_lsTypes.Add(sType);
            }
        }
        /*	Function to break up a Frame of data into the individual records
         *  Should be called whenever a frame has been recieved and saved + retrieval time calculated
         *  Each Class of data has a constructor that takes the basic information
         *  The actual data is then viewed as fields within the class. 
         *  These fields then need to be formatted into strings for display
         */
        public ArrayList DecodeFrame(DateTime RetrievalTime, byte[] data, ref string sErrorMsg, out bool bError)
        {
            // The returned list holds RecoveredData objects in buffer order, with each SVP data
            // record expanded into its header plus one entry per point. Records decoded before an
            // error stay in the list. bError only reports that some of the buffer was skipped or
            // decoding stopped early.
            ArrayList ret_ArrayList = new ArrayList();
            RecoveredData[] recordedDataList = null;

            bError = false;

            try
            {
                bool bErr = false;

                int nsize = data.Length;
                int nIncrement = 0;
                int nPos = 0;
                byte magic = 0;

                //  Search for 'Page' or 'Time' at nPos 0
                if ((data[0] != (byte)SensorDataTypes.ePageSDT)
                                && (data[0] != (byte)SensorDataTypes.eTimeSDT))
                {
                    // The caller's incoming sErrorMsg is used as context in this log line before
                    // it is replaced with the returned message. A frame has to start with a page
                    // or time marker so that the record time is set before any sensor record. An
                    // empty array makes the data[0] read throw, and the catch below then returns
                    // an empty list with bError set.
                    CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("Data::DecodeFrame error : DateTime byte[0] not found in {0}.", sErrorMsg));
                    sErrorMsg = string.Format("Page failed to decode as it was missing a Page header.");
                    bError = true;
                    return ret_ArrayList;
                }


                // Every case either advances nPos or leads to bErr, whose scan below moves the
                // position on. A case that did neither would keep re-reading the same byte.
                while (nPos < nsize)
                {
                    //  Magic contains the SensorDataType that should be in this page...
                    magic = data[nPos];

                    // Reset for each record: ret_recdaData carries one decoded record, and
                    // bAddedAlready marks cases that legitimately return no single record, either
                    // because they produce nothing or because they added a list themselves.
                    RecoveredData ret_recdaData = null;
                    bool bAddedAlready = false;

                    switch ((SensorDataTypes)magic)
                    {
                        case SensorDataTypes.eBlankSDT:
                            {
                                ret_recdaData = DecodeBlank(ref data, ref nPos);
                                bAddedAlready = true;
                                break;
                            }

                        case SensorDataTypes.eTemperatureSDT:
                            {
                                ret_recdaData = DecodeTemp(ref data, ref nPos);
                                SetType(SensorDataTypes.eTemperatureSDT);
                                break;
                            }

                        case SensorDataTypes.ePressureSDT:
                            {
                                ret_recdaData = DecodePressure(ref data, ref nPos);
                                SetType(SensorDataTypes.ePressureSDT);
                                break;
                            }

                        case SensorDataTypes.eSoundSpeedSDT:
                            {
                                ret_recdaData = DecodeSoundVelocity(ref data, ref nPos);
                                SetType(SensorDataTypes.eSoundSpeedSDT);
                                break;
                            }

                        case SensorDataTypes.eInclinometerSDT:
                            {
                                ret_recdaData = DecodeInclinometer(ref data, ref nPos);
                                SetType(SensorDataTypes.eInclinometerSDT);
                                break;
                            }

                        case SensorDataTypes.eAccelerometerSDT:
                            {
                                ret_recdaData = DecodeAccelerometer(ref data, ref nPos);
                                SetType(SensorDataTypes.eAccelerometerSDT);
                                break;
                            }

                        case SensorDataTypes.eAnalogueSDT:
                            {
                                ret_recdaData = DecodeAnalogue(ref data, ref nPos);
                                SetType(SensorDataTypes.eAnalogueSDT);
                                break;
                            }

                        case SensorDataTypes.eHrpSDT:
                            {
                                ret_recdaData = DecodeHrp(ref data, ref nPos);
                                SetType(SensorDataTypes.eHrpSDT);
                                break;
                            }

                        case SensorDataTypes.eHrphssSDT:
                            {
                                ret_recdaData = DecodeHrphss(ref data, ref nPos);
                                SetType(SensorDataTypes.eHrphssSDT);
                                break;
                            }

                        case SensorDataTypes.eBatterySDT:
                            {
                                ret_recdaData = DecodeBatteryStatus(ref data, ref nPos);
                                SetType(SensorDataTypes.eBatterySDT);
                                break;
                            }

                        case SensorDataTypes.eBaselineSDT:
                            {
                                ret_recdaData = DecodeBaseline(ref data, ref nPos);
                                SetType(SensorDataTypes.eBaselineSDT);
                                break;
                            }
                        
                        case SensorDataTypes.ePressure2SDT:
                            {
                                ret_recdaData = DecodePressure2(ref data, ref nPos);
                                SetType(SensorDataTypes.ePressure2SDT);
                                break;
                            }

                        case SensorDataTypes.eAquadopp1SDT:
                            {
                                ret_recdaData = DecodeAquadopp1(ref data, ref nPos);
                                SetType(SensorDataTypes.eAquadopp1SDT);
                                break;
                            }

                        case SensorDataTypes.eAquadopp2SDT:
                            {
                                ret_recdaData = DecodeAquadopp2(ref data, ref nPos);
                                SetType(SensorDataTypes.eAquadopp2SDT);
                                break;
                            }

                        case SensorDataTypes.eSoundVelProfileStartSDT:
                            {
                                ret_recdaData = DecodeSVPStart(ref data, ref nPos);
                                SetType(SensorDataTypes.eSoundVelProfileStartSDT);
                                break;
                            }

                        // The SVP data decoders return arrays that are appended directly. The log
                        // type is recorded too, so its CSV header is written. An empty array
                        // leaves bAddedAlready false, and with ret_recdaData still null the record
                        // counts as an error.
                        case SensorDataTypes.eSoundVelProfileDataSDT:
                            {
                                recordedDataList = DecodeSVPData(ref data, ref nPos);

                                if (recordedDataList != null && recordedDataList.Length > 0)
                                {
                                    // Adding through ICollection makes each element its own list
                                    // entry, with the header first and the point entries after it
                                    // in wire order.
                                    ret_ArrayList.AddRange((System.Collections.ICollection)recordedDataList);
                                    SetType(SensorDataTypes.eSoundVelProfileDataSDT);
                                    SetType(SensorDataTypes.eSoundVelProfileLogSDT);
                                    bAddedAlready = true;
                                }
                                break;
                            }

                        case SensorDataTypes.eSoundVelProfileEndSDT:
                            {
                                ret_recdaData = DecodeSVPEnd(ref data, ref nPos);
                                SetType(SensorDataTypes.eSoundVelProfileEndSDT);
                                break;
                            }

                        case SensorDataTypes.eSoundVelTempSDT:
                            {
                                ret_recdaData = DecodeSVTemp(ref data, ref nPos);
                                SetType(SensorDataTypes.eSoundVelTempSDT);
                                break;
                            }

                        // Same handling as the first SVP data format, with the version-2 data and
                        // log types recorded for the headers.
                        case SensorDataTypes.eSoundVelProfileData2SDT:
                            {
                                recordedDataList = DecodeSVPData2(ref data, ref nPos);

                                if (recordedDataList != null && recordedDataList.Length > 0)
                                {
                                    ret_ArrayList.AddRange((System.Collections.ICollection)recordedDataList);
                                    SetType(SensorDataTypes.eSoundVelProfileData2SDT);
                                    SetType(SensorDataTypes.eSoundVelProfileLog2SDT);
                                    bAddedAlready = true;
                                }
                                break;
                            }

                        case SensorDataTypes.eHiResTemperature:
                            {
                                ret_recdaData = DecodeHiResTemp(ref data, ref nPos);
                                SetType(SensorDataTypes.eHiResTemperature);
                                break;
                            }

                        case SensorDataTypes.eLoggingSetSDT:
                            {
                                ret_recdaData = DecodeLogSettings(ref data, ref nPos);
                                SetType(SensorDataTypes.eLoggingSetSDT);
                                break;
                            }

                        case SensorDataTypes.eSensorCfgSDT:
                            {
                                ret_recdaData = DecodeSensorCfg(ref data, ref nPos);
                                SetType(SensorDataTypes.eSensorCfgSDT);
                                break;
                            }

                        case SensorDataTypes.eBaselineASettingsSDT:
                            {
                                ret_recdaData = DecodeBaselineCfg(ref data, ref nPos);
                                SetType(SensorDataTypes.eBaselineASettingsSDT);
                                break;
                            }

                        case SensorDataTypes.eStopLoggingSDT:
                            {
                                ret_recdaData = DecodeStopLog(ref data, ref nPos);
                                SetType(SensorDataTypes.eStopLoggingSDT);
                                break;
                            }

                        case SensorDataTypes.eStopLoggingReasonSDT:
                            {
                                ret_recdaData = DecodeStopLogReason(ref data, ref nPos);
                                SetType(SensorDataTypes.eStopLoggingReasonSDT);
                                break;
                            }

                        case SensorDataTypes.eVariableLengthData:
                            {
                                ret_recdaData = DecodeVariableLengthData(ref data, ref nPos);
                                SetType(SensorDataTypes.eVariableLengthData);
                                break;
                            }

                        case SensorDataTypes.ePageSDT:
                            {
                                ret_recdaData = DecodeTimePage(ref data, ref nPos);
                                SetType(SensorDataTypes.ePageSDT);
                                break;
                            }

                        case SensorDataTypes.eTimeSDT:
                            {
                                ret_recdaData = DecodeTime(ref data, ref nPos);
                                SetType(SensorDataTypes.eTimeSDT);
                                break;
                            }

                        // This marker and the offset marker below are consumed as a single byte
                        // and produce no record. No type is recorded for them, so no header is
                        // written for them either.
                        case SensorDataTypes.eTime2SDT:
                            {
                                nPos++;
                                bAddedAlready = true;
                                break;
                            }

                        case SensorDataTypes.eOffsetSDT:
                            {
                                nPos++;
                                bAddedAlready = true;
                                break;
                            }

                        // An unknown type byte does not advance nPos; the error scan below is what
                        // moves past it.
                        default:
                            {
                                bErr = true;
                                break;
                            }
                    }

                    // A null result from a case not marked as handled signals a short or malformed
                    // record.
                    if (ret_recdaData != null)
                    {
                        ret_ArrayList.Add(ret_recdaData);
                    }
                    else if (!bAddedAlready)
                    {
                        bErr = true;
                    }
                    
                    //  Did we get an invalid record...
                    if (bErr)
                    {
                        // nPos here is where decoding stopped, which for the fixed-size decoders
                        // is already past the bad record.
                        sErrorMsg = string.Format("Invalid Record found at Page {0}, byte {1}", m_nCurrentPage, nPos);
                        CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", sErrorMsg);

                        bError = true;
                        
                        //  Scan Forward to look for Time Marker...
                        bool bFound = false;
                        // The scan accepts a page or time marker only when its timestamp bytes
                        // decode to something other than the placeholder, so a stray marker byte
                        // followed by all ones, an unset seconds field or an invalid date is
                        // stepped over. Once a marker is found, the outer loop resumes there and
                        // decodes it normally. If none is found, nPos reaches the end and the loop
                        // finishes with bError still set.
                        nIncrement = 1;

                        while ((nPos < nsize) && !bFound)
                        {
                            // nIncrement is 1, so every byte offset is tried in turn.
                            byte lastMagic = data[nPos];

                            //  Is this the time record...
                            if (lastMagic == (byte)SensorDataTypes.ePageSDT ||
                                lastMagic == (byte)SensorDataTypes.eTimeSDT)
                            {
                                byte[] buffer = new byte[4];
                                // Within four bytes of the end this copy can run past the buffer,
                                // and the exception then goes to the catch below, which returns
                                // the records already decoded.
                                Array.Copy(data, nPos+1, buffer, 0, 4);
                                DateTime dtTest = DecodeCompressedTIMEDATE2DateTime(buffer, 0);
                                // Compares against the same placeholder the decoder returns for
                                // unset or invalid fields. Any other value, including a partial
                                // time on the placeholder date, counts as a real marker.
                                if (dtTest != new DateTime(2000, 01, 01, 0, 0, 0))
                                {
                                    bFound = true;
                                    bErr = false;
                                }
                            }

                            if (!bFound)
                            {
                                nPos += nIncrement;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from a decoder or from the scan ends up here. The list built so
                // far is still returned, so callers get every record decoded before the failure.
                sErrorMsg = string.Format("[RALREVAN]:[DATA] Unexpected exception thrown when Decoding Frame. {0}" , ex);
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", sErrorMsg);
                bError = true;
            }

            return ret_ArrayList;

        }

        public ArrayList DecodeSectorZeroPageAsDataList(short NodeID, byte[] data)
        {
            // Unpacks a fixed-layout page into a flat list of boxed values: a packed timestamp,
            // then integer fields at fixed byte offsets up to 69, then 39 single-precision values
            // from offset 72. The values carry no names, only their position in the list, and the
            // string variant below keeps the same order. A failure partway through leaves the
            // values read so far in the list.
            ArrayList ret_ArrayList = new ArrayList();

            DateTime dbg_dtTestDateTime;
            int dbg_lGPSLatPoint;
            long dbg_lGPSLongPoint;
            short dbg_lUTCTime;
            short dbg_lTransducerOffsetZOdd;
            short dbg_lTransducerOffsetZEven;
            short dbg_lTransducerOffsetH;
            short dbg_lTransducerOffsetV;
            short dbg_lAccelerometerOffsetX;
            ushort dbg_uShelfLife;
            short dbg_lDeviceStatus;
            uint dbg_ulTimeStarted;
            uint dbg_ulTimeLastEncoded;
            ulong dbg_ulBackupIndexStart;
            uint dbg_ulTimeBackupInProgress;
            short dbg_lAquadoppCellSize;
            uint dbg_ulTimeAquadoppMisc;
                             
            double dbg_dPressureTemperatureDrift;

            // Scratch buffers reused for every field. Each value is converted before the next copy
            // overwrites them.
            byte[] aTemp = new byte[2];
            byte[] aTemp4 = new byte[4];
            byte[] aTemp8 = new byte[8];

            try
            {
                //  Test Date Time...
                Array.Copy(data, 0, aTemp4, 0, 4);
                dbg_dtTestDateTime = DecodeCompressedTIMEDATE2DateTime(aTemp4, 0);
                ret_ArrayList.Add(dbg_dtTestDateTime);

                // The converters read little-endian, so bytes 10 00 00 00 at offset 4 give 16.
                Array.Copy(data, 4, aTemp4, 0, 4);
                dbg_lGPSLatPoint = CastConvertInt32(aTemp4, 0);
                ret_ArrayList.Add(dbg_lGPSLatPoint);

                Array.Copy(data, 8, aTemp8, 0, 8);
                dbg_lGPSLongPoint = CastConvertInt64(aTemp8, 0);
                ret_ArrayList.Add(dbg_lGPSLongPoint);

                Array.Copy(data, 16, aTemp, 0, 2);
                dbg_lUTCTime = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lUTCTime);

                Array.Copy(data, 18, aTemp, 0, 2);
                dbg_lTransducerOffsetZOdd = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lTransducerOffsetZOdd);

                Array.Copy(data, 20, aTemp, 0, 2);
                dbg_lTransducerOffsetZEven = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lTransducerOffsetZEven);

                Array.Copy(data, 22, aTemp, 0, 2);
                dbg_lTransducerOffsetH = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lTransducerOffsetH);

                Array.Copy(data, 24, aTemp, 0, 2);
                dbg_lTransducerOffsetV = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lTransducerOffsetV);

                Array.Copy(data, 26, aTemp, 0, 2);
                dbg_uShelfLife = CastConvertUInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_uShelfLife);

                Array.Copy(data, 28, aTemp, 0, 2);
                dbg_lDeviceStatus = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lDeviceStatus);

                Array.Copy(data, 32, aTemp4, 0, 4);
                dbg_ulTimeStarted = CastConvertUInt32(aTemp4, 0);
                ret_ArrayList.Add(dbg_ulTimeStarted);

                Array.Copy(data, 36, aTemp4, 0, 4);
                dbg_ulTimeLastEncoded = CastConvertUInt32(aTemp4, 0);
                ret_ArrayList.Add(dbg_ulTimeLastEncoded);

                Array.Copy(data, 40, aTemp8, 0, 8);
                dbg_ulBackupIndexStart = CastConvertUInt64(aTemp8, 0);
                ret_ArrayList.Add(dbg_ulBackupIndexStart);

                Array.Copy(data, 48, aTemp4, 0, 4);
                dbg_ulTimeBackupInProgress = CastConvertUInt32(aTemp4, 0);
                ret_ArrayList.Add(dbg_ulTimeBackupInProgress);

                Array.Copy(data, 52, aTemp, 0, 2);
                dbg_lAquadoppCellSize = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lAquadoppCellSize);

                Array.Copy(data, 64, aTemp4, 0, 4);
                dbg_ulTimeAquadoppMisc = CastConvertUInt32(aTemp4, 0);
                ret_ArrayList.Add(dbg_ulTimeAquadoppMisc);

                Array.Copy(data, 68, aTemp, 0, 2);
                dbg_lAccelerometerOffsetX = CastConvertInt16(aTemp, 0);
                ret_ArrayList.Add(dbg_lAccelerometerOffsetX);

                //
                // Do hard calibration data !!!
                //
                short dbg_Position = 72;

                // 39 values of 4 bytes each cover offsets 72 through 227, so the page must be at
                // least 228 bytes long for the loop to finish. A shorter page makes Array.Copy
                // throw, and the catch below returns the partial list.
                for (int i = 0; i < 39; i++)
                {
                    Array.Copy(data, dbg_Position, aTemp4, 0, 4);
                    dbg_dPressureTemperatureDrift = CastConvert4ByteDouble(aTemp4, 0);
                    ret_ArrayList.Add(dbg_dPressureTemperatureDrift);

                    dbg_Position += 4;
                }
            }
            catch(Exception ex)
            {
                // Only logs the exception; the partial list is still returned, so a short page is
                // not distinguished from a full one by the result type.
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in DecodeSectorZeroPageAsDataList. {0}", ex));
            }
            return ret_ArrayList;
        }

        public ArrayList DecodeSectorZeroPageAsStringList(short NodeID, byte[] data)
        {
            // String form of the same list, converted with ToString, so the timestamp and
            // floating-point values follow the current culture's formatting. Failures inside the
            // data-list call are caught there, so this returns one string per value that was read.
            ArrayList ret_ArrayList = new ArrayList();
            try
            {
                if (ret_ArrayList != null)
                {
                    ArrayList ret_DecodedDataArray = DecodeSectorZeroPageAsDataList(NodeID, data);
                    foreach (object s in ret_DecodedDataArray)
                    {
                        ret_ArrayList.Add(s.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in DecodeSectorZeroPageAsStringList. {0}", ex));
            }
            return ret_ArrayList;
        }


        /// <summary>
        /// Writes one header line per type in m_lsTypes, in first-seen order, taken from each
        /// record class's static CsvColumns. A type with no case here writes nothing.
        /// </summary>
        private void WriteColumnHeaders(StreamWriter sw)
        {
            foreach (SensorDataTypes type in m_lsTypes)
            {
                switch (type)
                {
                    case SensorDataTypes.eTemperatureSDT:
                        {
                            sw.WriteLine(TemperatureRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eHiResTemperature:
                        {
                            sw.WriteLine(HighResTempRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.ePressureSDT:
                        {
                            sw.WriteLine(PressureRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.ePressure2SDT:
                        {
                            sw.WriteLine(PressureRecoveredData2.CsvColumns());
                            break;
                        }

                    case SensorDataTypes.eSoundSpeedSDT:
                        {
                            sw.WriteLine(SoundSpeedRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eInclinometerSDT:
                        {
                            sw.WriteLine(InclinometerRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eAccelerometerSDT:
                        {
                            sw.WriteLine(AccelerometerRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eAnalogueSDT:
                        {
                            sw.WriteLine(AnalogueRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eHrpSDT:
                        {
                            sw.WriteLine(HRPRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eHrphssSDT:
                        {
                            sw.WriteLine(HRPHSSRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eBatterySDT:
                        {
                            sw.WriteLine(BatteryRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eBaselineSDT:
                        {
                            sw.WriteLine(BaselineRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eAquadopp1SDT:
                        {
                            sw.WriteLine(Aquadopp1RecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eAquadopp2SDT:
                        {
                            sw.WriteLine(Aquadopp2RecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSoundVelProfileStartSDT:
                        {
                            sw.WriteLine(SoundVelProfileStartRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSoundVelProfileDataSDT:
                        {
                            sw.WriteLine(SoundVelProfileDataRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSoundVelProfileLogSDT:
                        {
                            sw.WriteLine(SVPLogDataRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSoundVelProfileEndSDT:
                        {
                            sw.WriteLine(SoundVelProfileEndRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSoundVelTempSDT:
                        {
                            sw.WriteLine(SVTempRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSoundVelProfileData2SDT:
                        {
                            sw.WriteLine(SoundVelProfileData2RecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSoundVelProfileLog2SDT:
                        {
                            sw.WriteLine(SVPLog2DataRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eLoggingSetSDT:
                        {
                            sw.WriteLine(LoggingSettingsRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eSensorCfgSDT:
                        {
                            sw.WriteLine(SensorConfigRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eBaselineASettingsSDT:
                        {
                            sw.WriteLine(BaselineASettingsRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eStopLoggingReasonSDT:
                        {
                            sw.WriteLine(StopLoggingReasonRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eStopLoggingSDT:
                        {
                            sw.WriteLine(StopLoggingRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.ePageSDT:
                        {
                            sw.WriteLine(PageNumRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eTimeSDT:
                        {
                            sw.WriteLine(TimeRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eOffsetSDT:
                        {
                            sw.WriteLine(OffsetRecoveredData.CsvColumns());
                            break;
                        }
                    case SensorDataTypes.eVariableLengthData:
                        {
                            sw.WriteLine(VariableRecoveredData.CsvColumns());
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Writes the header block, then two lines starting with # that separate it from the data,
        /// then one CsvData line per record in list order. Returns true only after everything is
        /// written and flushed.
        /// </summary>
        public bool CreateCSVExportFile(string sFileName, ref ArrayList records)
        {
            bool bRet = false;
            StreamWriter sw = null;
            try
            {
                // Passing false for append makes StreamWriter overwrite any existing file of that
                // name.
                sw = new StreamWriter(sFileName, false);
                WriteColumnHeaders(sw);
                sw.WriteLine("# ");
                sw.WriteLine("# Data");
                // The foreach casts each element to RecoveredData, so a list holding anything else
                // throws here. The catch then reports it and false is returned, leaving a partly
                // written file.
                foreach (RecoveredData r in records)
                {
                    sw.WriteLine(r.CsvData());
                }
                sw.Flush();
                bRet = true;
            }
            catch (Exception)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Export Data", "[RALREVAN]:[DATA] Unexpected exception thrown in CreateCSVExportFile.");
            }
            finally
            {
                // The writer is closed whether or not writing succeeded, releasing the file in
                // both cases.
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Unpacks a byte whose high nibble is a hundreds digit and whose low nibble is units: 0x23
        /// gives 2 × 100 + 3 = 203. Low nibbles 10 to 15 are added as they are, so 0x1F gives 115,
        /// and the largest result is 15 × 100 + 15 = 1515.
        /// </summary>
        public static ushort  DecodeCompressedAddress(byte byAddress)
        {
            int address = 0;

            try
            {
                int mCat = (byAddress & 0xF0) >> 4;
                short Hundreds = (short)mCat;

                short Units = (short)(byAddress & 0x0F);
                address = (Hundreds * 100) + Units;
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in DecodeCompressedAddress. {0}", ex));
            }
            
            return (ushort)address;

        }

        /// <summary>
        /// Inverse of DecodeCompressedAddress: the hundreds go into the high nibble and the
        /// remainder modulo 100 is added, so 203 gives 0x20 + 3 = 0x23. The pair round-trips only
        /// when both the hundreds and the remainder are below 16. With 250, the remainder 50 spills
        /// into the high nibble and the result is 0x52.
        /// </summary>
        public static byte EncodeAddress(short nAddress)
        {
            byte mRet = 0;

            try
            {
                byte mHundreds = (byte)(nAddress / 100);

                int mTemp = mHundreds << 4;
                mHundreds = (byte)mTemp;
                
                byte mUnits = (byte)(nAddress % 100);
                
                int mAddress = mHundreds + mUnits;
                
                mRet = (byte)mAddress;
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in EncodeAddress. {0}", ex));
            }
            
            return mRet;

        }


        /// <summary>
        /// Linear scaling with no offset: 0 kPa gives 0, and 200 kPa gives about 19.88.
        /// </summary>
        public static double ConvertKpaToDepth(double dPressureKpa)
        {
            double ret_dpresDepth = dPressureKpa * M_KPA_TO_DEP;

            return ret_dpresDepth;
        }

        #region Bit shift Helper Functions...

        /// <summary>
        /// Assembles eight bytes little-endian by repeated multiply-and-add, starting from the most
        /// significant byte, so bytes 01 00 … 00 give 1 and 00 01 00 … 00 give 256. As in all the
        /// helpers below, an index error is reported and 0 is returned, so a short buffer reads as
        /// zero.
        /// </summary>
        private long CastConvertInt64(byte[] byBuff, int nPos)
        {
            long num = 0;

            try
            {
                num = byBuff[nPos + 7];
                num = (num * 256) + byBuff[nPos + 6];
                num = (num * 256) + byBuff[nPos + 5];
                num = (num * 256) + byBuff[nPos + 4];
                num = (num * 256) + byBuff[nPos + 3];
                num = (num * 256) + byBuff[nPos + 2];
                num = (num * 256) + byBuff[nPos + 1];
                num = (num * 256) + byBuff[nPos];
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertInt64. {0}", ex));
            }
            return num;
        }

        /// <summary>
        /// Same assembly as CastConvertInt64, done in a signed long. When the top byte is 0x80 or
        /// more, the multiplication wraps in an unchecked context, and the final cast to ulong
        /// reinterprets the same 64 bits as the full unsigned value.
        /// </summary>
        private ulong CastConvertUInt64(byte[] byBuff, int nPos)
        {
            long num = 0;

            try
            {
                num = byBuff[nPos + 7];
                num = (num * 256) + byBuff[nPos + 6];
                num = (num * 256) + byBuff[nPos + 5];
                num = (num * 256) + byBuff[nPos + 4];
                num = (num * 256) + byBuff[nPos + 3];
                num = (num * 256) + byBuff[nPos + 2];
                num = (num * 256) + byBuff[nPos + 1];
                num = (num * 256) + byBuff[nPos];
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertUInt64. {0}", ex));
            }
            return (ulong)num;
        }

        /// <summary>
        /// Copies four bytes in order and lets BitConverter read them, which matches the wire's
        /// little-endian order on a little-endian machine; there, bytes 10 00 00 00 give 16.
        /// </summary>
        private int CastConvertInt32(byte[] byBuff, int nPoint)
        {
            int mRet = 0;

            try
            {
                //  Build a 4 byte array as Intel is in reverse order...
                byte[] num4 = new byte[4];

                num4[3] = byBuff[nPoint + 3];
                num4[2] = byBuff[nPoint + 2];
                num4[1] = byBuff[nPoint + 1];
                num4[0] = byBuff[nPoint];

                //  Convert bytes to a single value...
                mRet = BitConverter.ToInt32(num4, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertInt32. {0}", ex));
            }
            return mRet;
        }

        /// <summary>
        /// Unsigned form of CastConvertInt32: bytes FF FF FF FF give 4294967295 rather than -1.
        /// </summary>
        private uint CastConvertUInt32(byte[] byBuff, int nPoint)
        {
            uint mRet = 0;

            try
            {
                //  Build a 4 byte array as Intel is in reverse order...
                byte[] num4 = new byte[4];

                num4[3] = byBuff[nPoint + 3];
                num4[2] = byBuff[nPoint + 2];
                num4[1] = byBuff[nPoint + 1];
                num4[0] = byBuff[nPoint];

                //  Convert bytes to a single value...
                mRet = BitConverter.ToUInt32(num4, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertUInt32. {0}", ex));
            }
            return mRet;
        }

        /// <summary>
        /// Reads three bytes with the top byte forced to zero. The result therefore runs from 0 to
        /// 16777215 and is never negative, even when the third byte has its high bit set: bytes FF
        /// FF FF give 16777215.
        /// </summary>
        private int CastConvertInt24(byte[] byBuff, int nPoint)
        {
            int num = 0;

            try
            {
                //  Build a 4 byte array as Intel is in reverse order...
                byte[] num4 = new byte[4];

                num4[3] = 0;                        //  zero
                num4[2] = byBuff[nPoint + 2];
                num4[1] = byBuff[nPoint + 1];
                num4[0] = byBuff[nPoint];

                //  Convert these bytes to a single value...
                num = BitConverter.ToInt32(num4, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertInt24. {0}", ex));
            }

            return num;
        }

        /// <summary>
        /// Same bytes and result range as CastConvertInt24, typed as unsigned.
        /// </summary>
        private uint CastConvertUInt24(byte[] byBuff, int nPoint)
        {
            uint num = 0;

            try
            {
                //  Build a 4 byte array as Intel is in reverse order...
                byte[] num4 = new byte[4];

                num4[3] = 0;                        //  zero
                num4[2] = byBuff[nPoint + 2];
                num4[1] = byBuff[nPoint + 1];
                num4[0] = byBuff[nPoint];

                //  Convert these bytes to a single value...
                num = BitConverter.ToUInt32(num4, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertUInt24. {0}", ex));
            }

            return num;
        }

        /// <summary>
        /// Signed 16-bit little-endian read: bytes 18 FC give 0xFC18 = -1000, which a decoder
        /// scaling by hundredths turns into -10.00.
        /// </summary>
        private short CastConvertInt16(byte[] byBuff, int nPoint)
        {
            short num = 0;

            try
            {
                //  Build a 2 byte array as Intel is in reverse order...
                byte[] num2 = new byte[2];

                num2[1] = byBuff[nPoint + 1];
                num2[0] = byBuff[nPoint];

                //  Convert bytes to a single value...
                num = BitConverter.ToInt16(num2, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertInt16. {0}", ex));
            }
            return num;
        }

        /// <summary>
        /// Swaps the two bytes before conversion, so the first byte is the high one: 01 02 gives
        /// 258 here, against 513 in CastConvertInt16.
        /// </summary>
        private short CastConvertInt16BigEndian(byte[] byBuff, int nPoint)
        {
            short num = 0;

            try
            {
                //  Build a 2 byte array...
                byte[] num2 = new byte[2];

                num2[1] = byBuff[nPoint];
                num2[0] = byBuff[nPoint + 1];

                //  Convert bytes to a single value...
                num = BitConverter.ToInt16(num2, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertInt16BigEndian. {0}", ex));
            }
            return num;
        }

        /// <summary>
        /// Unsigned 16-bit little-endian read: bytes 18 FC give 64536 rather than -1000.
        /// </summary>
        private ushort CastConvertUInt16(byte[] byBuff, int nPoint)
        {
            ushort num = 0;

            try
            {
                //  Build a 2 byte array as Intel is in reverse order...
                byte[] num2 = new byte[2];

                num2[1] = byBuff[nPoint + 1];
                num2[0] = byBuff[nPoint];

                //  Convert bytes to a single value...
                num = BitConverter.ToUInt16(num2, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvertUInt16. {0}", ex));
            }
            return num;
        }

        /// <summary>
        /// Reads four bytes as an IEEE single in machine byte order and widens it to double. The
        /// widening is exact, but the value keeps single precision, so 0.1 stored on the wire reads
        /// back as about 0.100000001.
        /// </summary>
        private double CastConvert4ByteDouble(byte[] byBuff, int nPoint)
        {
            double num = 0.0;

            try
            {
                num = BitConverter.ToSingle(new byte[] { byBuff[nPoint], byBuff[nPoint + 1], byBuff[nPoint + 2], byBuff[nPoint + 3] }, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvert4ByteDouble. {0}", ex));
            }
            return num;
        }

        /// <summary>
        /// Eight-byte IEEE double read in machine byte order, returning 0.0 after reporting an
        /// index error, like the other helpers.
        /// </summary>
        private double CastConvert8ByteDouble(byte[] byBuff, int nPoint)
        {
            double num = 0.0;

            try
            {
                //  Build a 8 byte array as Intel is in reverse order...
                byte[] num8 = new byte[8];

                num8[7] = byBuff[nPoint + 7];
                num8[6] = byBuff[nPoint + 6];
                num8[5] = byBuff[nPoint + 5];
                num8[4] = byBuff[nPoint + 4];
                num8[3] = byBuff[nPoint + 3];
                num8[2] = byBuff[nPoint + 2];
                num8[1] = byBuff[nPoint + 1];
                num8[0] = byBuff[nPoint];

                //  Convert bytes to a single value...
                num = BitConverter.ToDouble(num8, 0);
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in CastConvert8ByteDouble. {0}", ex));
            }
            return num;
        }

        /// <summary>
        /// Unpacks a 32-bit little-endian word into bit fields: seconds in bits 0 to 5, minutes in
        /// 6 to 11, hours in 12 to 16, day in 17 to 21, month in 22 to 25, and a 6-bit year offset
        /// from 2000 in bits 26 to 31. A field at its all-ones value means not set. Unset or
        /// invalid input yields the placeholder: the year-2000 value with month 1, day 1 and zero
        /// time, sometimes with whatever time fields survive.
        /// </summary>
        private DateTime DecodeCompressedTIMEDATE2DateTime(byte[] buffer, int nPos)
        {
            // Returned unchanged only when an exception escapes the inner try, in which case the
            // caller gets the local current time rather than the placeholder.
            DateTime dtTestDateTime = DateTime.Now;

            try
            {
                // num is an int, so a top byte of 0x80 or more makes it negative. The right shifts
                // then copy the sign bit down, but every field is masked, so the year still comes
                // out as the top six bits.
                int num = (int)buffer[nPos + 3];
                num *= 256;

                num = (num + (int)buffer[nPos + 2]);
                num *= 256;

                num = (num + (int)buffer[nPos + 1]);
                num *= 256;

                num = (num + (int)buffer[nPos]);

                // For num = 1000: seconds = 1000 & 63 = 40, the shift leaves 15 for minutes, and
                // every later field is 0. The final constructor then rejects month 0, and the
                // inner catch returns the placeholder.
                int seconds = num & 0x3F;
                num = num >> 6;

                int minute = num & 0x3F;
                num = num >> 6;

                int hour = num & 0x1F;
                num = num >> 5;

                int day = num & 0x1F;
                num = num >> 5;

                int month = num & 0x0F;
                num = num >> 4;

                int year = num & 0x3F;

                //  Bodge for devices which supply 0xFF values when there is 
                //  no GPS location...
                if ((hour == 31) && (minute == 63) && (seconds == 63) && (day == 31)
                   && (month == 15) && (month == 15) && (year == 63))
                {
                    // Fill with Zero
                    dtTestDateTime = new DateTime(2000, 1, 1, 0, 0, 0);

                }
                else
                {
                    // Actual decode
                    int iZYear = 2000 + year;

                    // The checks go from the smallest unit up, and the first unset field decides
                    // how much of the value survives. Seconds 63 keeps nothing, minutes 63 keeps
                    // only the seconds, and hours 31 keeps minutes and seconds; the date parts are
                    // dropped in all three cases.
                    if (seconds == 63)
                    {
                        // Fill with Zero
                        dtTestDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
                    }
                    else if (minute == 63)
                    {
                        // Fill with Zero and seconds
                        dtTestDateTime = new DateTime(2000, 1, 1, 0, 0, (int)seconds);
                    }
                    else if (hour == 31)
                    {
                        // Fill with Zero, minutes and seconds
                        dtTestDateTime = new DateTime(2000, 1, 1, 0, (int)minute, (int)seconds);
                    }
                    else
                    {
                        // Day 31 with month 2, 4, 6, 9, 11 or 15 cannot form a date, so only the
                        // time of day is kept, on the placeholder date. Day 31 with any other
                        // month continues to the branches below.
                        if ( 
                            (day == 31) && ((month == 2) || (month == 4) || (month == 6) || (month == 9) || (month == 11) || (month == 15))
                           )
                        {
                            dtTestDateTime = new DateTime(2000, 1, 1, (int)hour, (int)minute, (int)seconds);
                        }
                        else if (month == 15)   // Missing month, use January.
                        {
                            // Month 15 with a real day keeps that day in month 1, which has 31
                            // days. A day field of 0 makes this constructor throw into the outer
                            // catch, which returns the current time.
                            dtTestDateTime = new DateTime(2000, 1, (int)day, (int)hour, (int)minute, (int)seconds);
                        }
                        else if (iZYear == (2063))               // Missing Year
                        {
                            // Year field 63 keeps the month, day and time in year 2000. Month 0 or
                            // 13, or a day past the month's end, throws to the outer catch here as
                            // well.
                            dtTestDateTime = new DateTime(2000, (int)month, (int)day, (int)hour, (int)minute, (int)seconds);
                        }
                        else
                        {
                            try
                            {
                                // Out-of-range combinations that reach this point, such as month
                                // 0, day 0, month 13, hour 24 or a day past the month's end, are
                                // caught just below and become the placeholder.
                                dtTestDateTime = new DateTime(iZYear, (int)month, (int)day, (int)hour, (int)minute, (int)seconds);
                            }
                            catch (Exception ex)
                            {
                                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", "DecodeData::DecodeCompressedTIMEDATE2DateTime() FAILED: {0}" + ex.ToString());
                                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("Invalid Date ((YYYY={0:D4})(MM={1:D2})(DD={2:D2})(HH={3:D2})(MM={4:D2})(SS={5:D2})", iZYear, month, day, hour, minute, seconds));
                                dtTestDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches constructor failures from the fallback branches, such as a seconds field
                // of 60 to 62 with minutes unset. dtTestDateTime then still holds its initial
                // DateTime.Now.
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in DecodeCompressedTIMEDATE2DateTime. {0}", ex));
            }
            return dtTestDateTime;
        }

        #endregion

        #region Debug functions...
        /// <summary>
        /// Writes the buffer to a new text file as a hex dump: two hex digits and a space per byte,
        /// a carriage return after every 16 bytes, and an extra one after every 512 bytes to
        /// separate blocks.
        /// </summary>
        private void LogDataToFile(byte[] databuffer, int nPageCount)
        {
            string sFileName = String.Format(@"C:\Temp\Bin\DecodeFrame{0}_{1}.txt", nPageCount, DateTime.Now.ToString("yyyyMMddHHmmss"));

            Monitor.TryEnter(this, 2000);
            try
            {
                // The page counter in the name is bumped until an unused name is found, so
                // repeated dumps within the same second do not collide. FileMode.CreateNew would
                // throw on an existing file.
                while (File.Exists(sFileName))
                {
                    sFileName = String.Format(@"C:\Temp\Bin\DecodeFrame{0}_{1}.txt", ++nPageCount, DateTime.Now.ToString("yyyyMMddHHmmss"));
                }

                FileStream fileLog = new FileStream(sFileName, FileMode.CreateNew);
                if (fileLog != null)
                {
                    //  Set the FileStream to write to the end 
                    fileLog.Seek(0, SeekOrigin.End);

                    //  Add the data this time...
                    string strBuff = string.Empty;
                    for (int i = 0; i < databuffer.Length; i++)
                    {
                        //  Output as hex
                        byte thisbyte = (byte)databuffer[i];
                        strBuff = strBuff + string.Format("{0:X2} ", thisbyte);
                        if (((i + 1) % 16) == 0)
                        {
                            //need \r as \n messes up wordpad
                            strBuff = strBuff + "\r";
                        }
                        // When i + 1 is a multiple of 512, it is also a multiple of 16, so this
                        // adds a second carriage return and leaves a blank line between blocks.
                        if (((i + 1) % 512) == 0)
                        {
                            //need \r as \n messes up wordpad
                            strBuff = strBuff + "\r";
                        }
                    }

                    //  Write the data to file...
                    if (!string.IsNullOrEmpty(strBuff))
                    {
                        // The number of bytes written is the string length, which matches the
                        // encoded length because the dump holds only hex digits, spaces and
                        // carriage returns, each encoding to one byte.
                        Encoding enc = Encoding.Default;
                        fileLog.Write(enc.GetBytes(strBuff), 0, strBuff.Length);
                    }

                    //  Close the log file
                    fileLog.Close();
                }
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.DBG_LEVEL_VB_ERROR, "Decode Data", string.Format("[RALREVAN]:[DATA] Unexpected exception thrown in LogDataToFile. {0}", ex));
            }

            Monitor.Exit(this);
        }
        #endregion
    }
}
