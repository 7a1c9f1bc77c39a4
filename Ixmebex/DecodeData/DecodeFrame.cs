using System;
using System.Collections.Generic;
using System.IO;

namespace Ixmebex.DecodeData
{
    using Ixmebex.CommsLib6G;

    public class DecodeFrame
    {
        #region Static Members
        /// <summary>
        /// Maps a record's type byte to one shared instance, which decodes every record of that
        /// type and adds new objects through RecoveredData.Add.
        /// </summary>
        protected static Dictionary<byte, RecoveredData> s_dicDecode;

        /// <summary>
        /// Only these enum values can be matched by CvtStringToSDT.
        /// </summary>
        public static object[] s_SensorDataTypes = new object[]{
            SensorDataTypes.eAccelerometerSDT
            ,    SensorDataTypes.eAnalogueSDT
            ,    SensorDataTypes.eAquadopp1SDT
            ,    SensorDataTypes.eAquadopp2SDT
            ,    SensorDataTypes.eBaselineASettingsSDT
            ,    SensorDataTypes.eBaselineSDT
            ,    SensorDataTypes.eBatterySDT
            ,    SensorDataTypes.eDummySDT
            ,    SensorDataTypes.eHrphssSDT
            ,    SensorDataTypes.eHrpSDT
            ,    SensorDataTypes.eInclinometerSDT
            ,    SensorDataTypes.eInterrogateSDT
            ,    SensorDataTypes.eLoggingSetSDT
            ,    SensorDataTypes.eOffsetSDT
            ,    SensorDataTypes.ePageSDT
            ,    SensorDataTypes.ePressure2SDT
            ,    SensorDataTypes.ePressureSDT
            ,    SensorDataTypes.eSensorCfgSDT
            ,    SensorDataTypes.eSoundSpeedSDT
            ,    SensorDataTypes.eSoundVelProfileData2SDT
            ,    SensorDataTypes.eSoundVelProfileDataSDT
            ,    SensorDataTypes.eSoundVelProfileEndSDT
            ,    SensorDataTypes.eSoundVelProfileLog2SDT
            ,    SensorDataTypes.eSoundVelProfileLogSDT
            ,    SensorDataTypes.eSoundVelProfileStartSDT
            ,    SensorDataTypes.eSoundVelTempSDT
            ,    SensorDataTypes.eStopLoggingSDT
            ,    SensorDataTypes.eTemperatureSDT
            ,    SensorDataTypes.eTimeSDT
            ,    SensorDataTypes.eHiResTemperature
            ,    SensorDataTypes.ePies
            ,    SensorDataTypes.eUnknownSDT
        };

        /// <summary>
        /// Returns the appropriate typeCode value for a given string
        /// </summary>
        /// <param name="s">String used to the sensor data type, e.g temp == "TMP"</param>
        /// <returns>sensor Data type or unknown if no match</returns>
        public static SensorDataTypes CvtStringToSDT(string s)
        {
            SensorDataTypes match = SensorDataTypes.eUnknownSDT;
            foreach (SensorDataTypes stype in s_SensorDataTypes)
            {
                // This compares against the enum member name, such as "eTemperatureSDT", not the
                // three-letter sTypeString.
                if (stype.ToString() == s)
                {
                    match = stype;
                    break;
                }
            }
            return match;
        }
        /// <summary>
        /// Groups all supported sensor data wrappers into a dictionary.
        /// This contains the byte key (unique so only added once) for 
        ///  each wrapper in this DLLs current version
        /// No wrapper = no supported data record = no data decoded
        /// </summary>
        static DecodeFrame()
        {
            s_dicDecode = new Dictionary<byte, RecoveredData>();
            Initialise();
        }

        /// <summary>
        /// Registers a new sensor data decoder/interpreter
        /// </summary>
        /// <param name="bType">byte value used to identify the sensor data to be encoded</param>
        /// <param name="dType">RecoveredData type wrapper used to decode the sensor data</param>
        public static void registerDecoder(byte bType, RecoveredData dType)
        {
            if (s_dicDecode.ContainsKey(bType))
            {
                // A new decoder replaces any existing one for the same byte rather than throwing.
                s_dicDecode.Remove(bType);
            }
            s_dicDecode.Add(bType, dType);
        }

        /// <summary>
        /// Attempts to match the sensor type to its corresponding record and return the size of the 
        /// associated record.
        /// </summary>
        /// <param name="eType">Sesornt record type to have the associated record size found for</param>
        /// <returns>The record size</returns>
        public static int getRecordSize(SensorDataTypes eType)
        {
            // Returns 0 when no registered wrapper has the type; the first match wins.
            int size = 0;
            foreach (RecoveredData rec in s_dicDecode.Values)
            {
                if (rec.DataType == eType)
                {
                    size = rec.getSize();
                    break;
                }
            }
            return size;
        }

        /// <summary>
        /// Initliase the supported sensor data wrappers dictionary to it's original state.
        /// </summary>
        protected static void Initialise()
        {
            // Clear first, because Add throws on a duplicate key; every bType registered below
            // must be unique.
            s_dicDecode.Clear();
            s_dicDecode.Add(DummyData.bType, new DummyData());
            s_dicDecode.Add(TemperatureData.bType, new TemperatureData());
            s_dicDecode.Add(PressureData.bType, new PressureData());
            s_dicDecode.Add(SoundSpeedData.bType, new SoundSpeedData());
            s_dicDecode.Add(InclinometerData.bType, new InclinometerData());
            s_dicDecode.Add(AccelerometerData.bType, new AccelerometerData());
            s_dicDecode.Add(AnalogueData.bType, new AnalogueData());
            s_dicDecode.Add(HRPData.bType, new HRPData());
            s_dicDecode.Add(HRPHSSData.bType, new HRPHSSData());
            s_dicDecode.Add(BatteryData.bType, new BatteryData());
            s_dicDecode.Add(Pressure2Data.bType, new Pressure2Data());
            s_dicDecode.Add(Aquadopp1Data.bType, new Aquadopp1Data());
            s_dicDecode.Add(Aquadopp2Data.bType, new Aquadopp2Data());
            s_dicDecode.Add(SVPStartData.bType, new SVPStartData());
            s_dicDecode.Add(SVPData.bType, new SVPData());
            s_dicDecode.Add(SVPEndData.bType, new SVPEndData());
            s_dicDecode.Add(SVTempData.bType, new SVTempData());
            s_dicDecode.Add(SVP2Data.bType, new SVP2Data());
            s_dicDecode.Add(HiResTemperatureData.bType, new HiResTemperatureData());
            s_dicDecode.Add(PIESData.bType, new PIESData());
            
            s_dicDecode.Add(LoggingSettingsData.bType, new LoggingSettingsData());
            s_dicDecode.Add(SensorConfigData.bType, new SensorConfigData());
            s_dicDecode.Add(BaselineSettingsData.bType, new BaselineSettingsData());
            s_dicDecode.Add(StopLoggingData.bType, new StopLoggingData());
            s_dicDecode.Add(StopLogReasonData.bType, new StopLogReasonData());
                                    
            s_dicDecode.Add(VariableData.bType, new VariableData());
            s_dicDecode.Add(PageNumData.bType, new PageNumData());
            s_dicDecode.Add(TimeData.bType, new TimeData());
            // Bytes 255 and 0 also map to DummyData, so blank or zeroed filler is skipped one byte
            // at a time.
            s_dicDecode.Add(DummyData.bTypeBlank, new DummyData());
            s_dicDecode.Add(DummyData.bTypeNul, new DummyData());            
        }
        #endregion

        #region Initialisation
        public DecodeFrame()
        {
        }
        #endregion

        #region Non Static Members
        private string m_sErrorMsg = "";
        public string sError
        {
            get { return m_sErrorMsg; }
        }
        private bool m_bError;
        public bool isError
        {
            get { return m_bError; }
        }

        /// <summary>
        /// Takes a data (byte array) structured according to the iFrida sensor data specification
        /// </summary>
        /// <param name="data">Byte structured data set.</param>
        /// <returns>Array of recovered data wrappers for all supported data encoded in the source.</returns>
        public virtual RecoveredData[] decodeData(byte[] data)
        {
            // The record store and validity flag are static, so each call discards the records of
            // the previous call and concurrent decodes share state.
            RecoveredData.Clear();
            m_sErrorMsg = "";
            m_bError = false;

            // decode data

            bool bError = false;
            int iCurrentPos = 0;
            int nLength = data.Length;

            // SHOULD ALWAYS START WITH A PAGE DATE/TIME RECORD, isnt does something is wrong.
            byte type = data[iCurrentPos];
            // A page must open with a time or page-number record; otherwise nothing is decoded and
            // an empty result is returned.
            if (type == TimeData.bType || type == PageNumData.bType)
            {
                // Expected, nothing to do. Following records will be decoded untill the next date/time record is encountered. 
            }
            else
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", string.Format("Data::DecodeFrame error : DateTime byte[0] not found in {0}.", m_sErrorMsg));
                m_sErrorMsg = string.Format("Page failed to decode as it was missing a Page header.");
                m_bError = true;
            }

            #region Page Decode
            // Loop around all data within a page.
            while ((iCurrentPos < nLength) && (m_bError == false))
            {
                // Each decoder returns the position of the next record. An unknown type byte or an
                // invalid decode ends the loop, but records decoded before that are still
                // returned.
                type = data[iCurrentPos];
                if (s_dicDecode.ContainsKey(type))
                { iCurrentPos = s_dicDecode[type].Decode(data, iCurrentPos); }
                else
                { bError = true; }

                // This relies on each decoder setting s_bValid. DummyData leaves it untouched, so
                // a skipped byte keeps the previous record's result.
                if (RecoveredData.isValid == false)
                { bError = true; }

                if (bError)
                {
                    // For an unknown type, iCurrentPos is that byte; for an invalid record, it is
                    // the position after the failed decode.
                    m_sErrorMsg = string.Format("Invalid Record found at Page {0}, byte {1}", RecoveredData.currentPage, iCurrentPos);
                    CommsLib.Report(DbgLevel.DBG_ERROR, "Decode Data", m_sErrorMsg);
                    m_bError = true;
                }
            }
            #endregion Page Decode

            //Write out the current records collected.
            return RecoveredData.getRecords();
        }

        // write data to external file.
        public bool CreateCSVExportFile(string sFileName, RecoveredData[] records)
        {
            bool bRetn = false;
            StreamWriter swFile = null;
            // The records format their values with the current culture; the invariant culture
            // keeps a period as the decimal separator, so no value splits across two columns.
            System.Globalization.CultureInfo ciOld = System.Threading.Thread.CurrentThread.CurrentCulture;
            
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                // false overwrites any existing file.
                swFile = new StreamWriter(sFileName, false/* file append option */);
                // The header lines come first, then the "# Data" marker, then one line per record.
                WriteColumnHeaders(swFile, records);
                swFile.WriteLine("# ");
                swFile.WriteLine("# Data");
                foreach (RecoveredData rec in records)
                {
					swFile.WriteLine(rec.CsvData());
                }
                swFile.Flush();
                bRetn = true;

            }
            catch (Exception)
            {
                // Any exception is reported and swallowed, so the method returns false and a
                // partly written file may remain.
                CommsLib.Report(DbgLevel.DBG_ERROR, "Export Data", "[MTL]:[DATA] Unexpected exception thrown in CreateCSVExportFile.");
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = ciOld;
                // Closing in finally releases the file even when writing fails.
                if (swFile != null)
                    swFile.Close();
            }

            return bRetn;
        }

        protected virtual void WriteColumnHeaders(StreamWriter swFile, RecoveredData[] records)
        {
            // One header line per distinct data type present in the records.
            Dictionary<SensorDataTypes, string> headers = new Dictionary<SensorDataTypes,string>();
            foreach (RecoveredData rec in records)
			{
                if (!headers.ContainsKey(rec.DataType))
                {
                	headers.Add(rec.DataType, rec.getColumnHeader());
                }
			} 
            foreach (string s in headers.Values)
            {
                swFile.WriteLine(s);
            }
        }
        #endregion
    }
}
