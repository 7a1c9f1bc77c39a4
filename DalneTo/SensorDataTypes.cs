/*
 * Numbers the record types found in sensor data, each with a display label in a
 * DescriptionAttribute. Values are set explicitly in bands: 0 to 19 for measurement records, 128
 * to 132 and 0xFB to 0xFE for logging, config, time and dummy records, and 997 to 1000 for the
 * remaining kinds.
 */
namespace DalneTo
{
    using System.ComponentModel;

    /// <summary>
    /// Because every value is explicit, adding a member does not shift the others, but changing one
    /// changes which name a given number maps to.
    /// </summary>
    public enum SensorDataTypes
    {
        [Description("Unknown")]
        eUnknownSDT = 0,

        [Description("Temperature")]
        eTemperatureSDT = 1,

        [Description("Pressure and Temperature")]
        ePressureSDT = 2,

        [Description("Sound Velocity")]
        eSoundSpeedSDT = 3,

        [Description("Inclinometer")]
        eInclinometerSDT = 4,

        [Description("Accelerometer")]
        eAccelerometerSDT = 5,

        [Description("Analogue")]
        eAnalogueSDT = 6,

        [Description("HRP")]
        eHrpSDT = 7,

        [Description("HRPHSS")]
        eHrphssSDT = 8,        

        [Description("Battery Status")]
        eBatterySDT = 9,

        [Description("Baseline")]
        eBaselineSDT = 10,        

        [Description("Pressure2")]
        ePressure2SDT = 11,

        [Description("AquadoppP1")]
        eAquadopp1SDT = 12,

        [Description("AquadoppP2")]
        eAquadopp2SDT = 13,

        [Description("Sound Velocity Profile Start")]
        eSoundVelProfileStartSDT = 14,

        [Description("Sound Velocity Profile Data")]
        eSoundVelProfileDataSDT = 15,

        [Description("Sound Velocity Profile End")]
        eSoundVelProfileEndSDT = 16,

        [Description("Sound Velocity and Temp")]
        eSoundVelTempSDT = 17,

        [Description("Sound Velocity Profile Data2")]
        eSoundVelProfileData2SDT = 18,

        [Description("High Resolution Temperature")]
        eHiResTemperature = 19,

        [Description("Start Logging Config")]
        eLoggingSetSDT = 128,

        /// <summary>
        /// 0x81 is 129, so this sits between eLoggingSetSDT at 128 and eBaselineASettingsSDT at
        /// 130.
        /// </summary>
        [Description("Sensor Config")]
        eSensorCfgSDT = 0x81,

        [Description("Baseline Config")]
        eBaselineASettingsSDT = 130,

        [Description("Stop Logging Info")]
        eStopLoggingSDT = 131,

        [Description("Stop Logging with Reason")]
        eStopLoggingReasonSDT = 132,

        [Description("Variable length Data")]
        eVariableLengthData = 0xfb,

        [Description("Time and Page Info")]
        ePageSDT = 0xfc,

        [Description("Time Info")]
        eTimeSDT = 0xfd,

        [Description("Dummy record")]
        eDummySDT = 0xfe,

        /// <summary>
        /// The values from here on exceed 255, so unlike the members above they cannot fit in a
        /// single byte.
        /// </summary>
        [Description("Interrogation record")]
        eInterrogateSDT = 997,

        [Description("Sound Velocity Profile Log")]
        eSoundVelProfileLogSDT = 998,

        /// <summary>
        /// 0x3E7 is 999 and the next member's 0x3E8 is 1000, continuing the run that starts at 997.
        /// </summary>
        [Description("Sound Velocity Profile Log2")]
        eSoundVelProfileLog2SDT = 0x3e7,

        [Description("Offset")]
        eOffsetSDT = 0x3e8
    }
}
