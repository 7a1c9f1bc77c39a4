/*
 * Lists the record type codes used by the decoders in this namespace, each with a Description
 * attribute holding its display name. The classes here derive their one-byte type code by casting
 * a member to byte, which works for members up to 254. ePies4Diagnostics and the members from 997
 * to 1000 lie beyond a byte's range. The codes fall in runs: 0–20 sensor data, 128–132 logging
 * configuration, 251–254 time, page and dummy records, and 996–1000 other records.
 */
namespace Ixmebex.DecodeData
{
    #region Sensor data records enum

    /// <summary>
    /// Each member has an explicit value, so inserting a member leaves the others unchanged.
    /// SVTempData hard-codes 17 instead of casting eSoundVelTempSDT, so changing that member's
    /// value needs a matching change there.
    /// </summary>
    public enum SensorDataTypes : int
    {
        /// <summary>
        /// Zero is the default value of any uninitialised SensorDataTypes field, so such a field
        /// reads as eUnknownSDT.
        /// </summary>
        [System.ComponentModel.Description("Unknown")]
            eUnknownSDT = 0,
        [System.ComponentModel.Description("Temperature")]
            eTemperatureSDT = 1,
        [System.ComponentModel.Description("Pressure and Temperature")]
            ePressureSDT = 2,
        [System.ComponentModel.Description("Sound Velocity")]
            eSoundSpeedSDT = 3,
        [System.ComponentModel.Description("Inclinometer")]
            eInclinometerSDT = 4,
        [System.ComponentModel.Description("Accelerometer")]
            eAccelerometerSDT = 5,
        [System.ComponentModel.Description("Analogue")]
            eAnalogueSDT = 6,
        [System.ComponentModel.Description("HRP")]
            eHrpSDT = 7,
        [System.ComponentModel.Description("HRPHSS")]
            eHrphssSDT = 8,
        [System.ComponentModel.Description("Battery Status")]
            eBatterySDT = 9,
        [System.ComponentModel.Description("Baseline")]
            eBaselineSDT = 10,
        [System.ComponentModel.Description("Pressure2")]
            ePressure2SDT = 11,
        [System.ComponentModel.Description("AquadoppP1")]
            eAquadopp1SDT = 12,
        [System.ComponentModel.Description("AquadoppP2")]
            eAquadopp2SDT = 13,


        [System.ComponentModel.Description("Sound Velocity Profile Start")]
            eSoundVelProfileStartSDT = 14,
        [System.ComponentModel.Description("Sound Velocity Profile Data")]
            eSoundVelProfileDataSDT = 15,
        [System.ComponentModel.Description("Sound Velocity Profile End")]
            eSoundVelProfileEndSDT = 16,
        [System.ComponentModel.Description("Sound Velocity and Temp")]
            eSoundVelTempSDT = 17,
        [System.ComponentModel.Description("Sound Velocity Profile Data2")]
            eSoundVelProfileData2SDT = 18,
        [System.ComponentModel.Description("High Resolution Temperature")]
            eHiResTemperature = 19,
        [System.ComponentModel.Description("PIES Data")]
            ePies = 20,
        /// <summary>
        /// Although it sits among the sensor records, 996 is outside the 0–20 run and cannot be
        /// held in a one-byte type code.
        /// </summary>
        [System.ComponentModel.Description("PIES Data with 4 Diagnostic fields")]
            ePies4Diagnostics = 996,


        // Logging configuration records
        [System.ComponentModel.Description("Start Logging Config")]
            eLoggingSetSDT = 128,
        [System.ComponentModel.Description("Sensor Config")]
            eSensorCfgSDT = 129,
        [System.ComponentModel.Description("Baseline Config")]
            eBaselineASettingsSDT = 130,
        [System.ComponentModel.Description("Stop Logging Info")]
            eStopLoggingSDT = 131,
        [System.ComponentModel.Description("Stop Logging with Reason")]
            eStopLoggingReasonSDT = 132,


        // Time data records
        [System.ComponentModel.Description("Variable length Data")]
            eVariableLengthData = 251,
        [System.ComponentModel.Description("Time and Page Info")]
            ePageSDT = 252,
        [System.ComponentModel.Description("Time Info")]
            eTimeSDT = 253,
        [System.ComponentModel.Description("Dummy record")]
            eDummySDT = 254,

        // Ngt2 record
        [System.ComponentModel.Description("Interrogation record")]
            eInterrogateSDT = 997,
        /// <summary>
        /// Unlike the profile members 14–18, these log members sit in the 997–1000 run and exceed a
        /// byte.
        /// </summary>
        [System.ComponentModel.Description("Sound Velocity Profile Log")]
            eSoundVelProfileLogSDT = 998,
        [System.ComponentModel.Description("Sound Velocity Profile Log2")]
            eSoundVelProfileLog2SDT = 999,
        [System.ComponentModel.Description("Offset")]
            eOffsetSDT = 1000,
    }
    #endregion
}
