/*
 * Maps a sensor data type to a new chart view object for that type. Each call builds a fresh
 * instance, so state held inside a view, such as dvBaseline's node-to-series map, is not shared
 * between callers. In every view class whose code is shown, the constructor sets eType to the same
 * value as the case label that creates it.
 */
using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvFactory
    {
        /// <summary>
        /// Returns null for analogue and any type not listed here. Callers must check for null
        /// before using the result.
        /// </summary>
        public static dvBase getDv(SensorDataTypes eType)
        {
            dvBase dv = null;

            // Each view's ViewData casts every element to its own decoded record type. The
            // returned view must therefore only receive lists of records that match eType.
            switch (eType)
            {
                case SensorDataTypes.eTemperatureSDT:
                    dv = new dvTemperature();
                    break;
                case SensorDataTypes.ePressureSDT:
                    dv = new dvPressure();
                    break;
                case SensorDataTypes.eAnalogueSDT:
                    break;
                case SensorDataTypes.ePressure2SDT:
                    dv = new dvPressure2();
                    break;
                case SensorDataTypes.eSoundSpeedSDT:
                    dv = new dvSoundSpeed();
                    break;
                case SensorDataTypes.eInclinometerSDT:
                    dv = new dvInclinometer();
                    break;
                case SensorDataTypes.eAccelerometerSDT:
                    dv = new dvAccelerometer();
                    break;
                case SensorDataTypes.eHrpSDT:
                    dv = new dvHRP();
                    break;
                case SensorDataTypes.eHrphssSDT:
                    dv = new dvHRPHSS();
                    break;
                case SensorDataTypes.eBatterySDT:
                    dv = new dvBattery();
                    break;
                case SensorDataTypes.eBaselineSDT:
                    dv = new dvBaseline();
                    break;
                case SensorDataTypes.ePageSDT:
                    dv = new dvPages();
                    break;
                case SensorDataTypes.eSoundVelProfileLogSDT:
                    dv = new dvSVProfile();
                    break;
                case SensorDataTypes.eSoundVelProfileLog2SDT:
                    dv = new dvSVProfile2();
                    break;
                case SensorDataTypes.eSoundVelTempSDT:
                    dv = new dvSVTemp();
                    break;
                // These last three labels lack the SDT suffix but are handled exactly like the
                // others.
                case SensorDataTypes.eHiResTemperature:
                    dv = new dvHiResTemp();
                    break;
                case SensorDataTypes.ePies:
                    dv = new dvPies();
                    break;
                case SensorDataTypes.ePies4Diagnostics:
                    dv = new dvPies4Diagnostics();
                    break;
                default:
                    break;
            }
            return dv;
        }
    }
}
