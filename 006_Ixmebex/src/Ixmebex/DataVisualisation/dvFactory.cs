using Ixmebex.DecodeData;

namespace Ixmebex.DataVisualisation
{
    public class dvFactory
    {
        /// <summary>
        /// Returns null for analogue, analogue2, live_sv_profile, pc_raw, pc_summary, ast_raw,
        /// ast_analyse and any type not listed here. Callers must check for null before using the
        /// result.
        /// </summary>
        public static dvBase getDv(SensorDataTypes eType)
        {
            dvBase dv = null;

            switch (eType)
            {
                case SensorDataTypes.temperature:
                    dv = new dvTemperature();
                    break;
                case SensorDataTypes.pressure:
                    dv = new dvPressure();
                    break;
                // dvAnalogue exists but is not returned for this type, so analogue data gets no
                // plotter from this factory.
                case SensorDataTypes.analogue:
                    break;
                case SensorDataTypes.secondary_pressure:
                    dv = new dvPressure2();
                    break;
                case SensorDataTypes.sound_speed:
                    dv = new dvSoundSpeed();
                    break;
                case SensorDataTypes.inclinometer:
                    dv = new dvInclinometer();
                    break;
                case SensorDataTypes.accelerometer:
                    dv = new dvAccelerometer();
                    break;
                case SensorDataTypes.analogue2:
                    break;
                case SensorDataTypes.hrp:
                    dv = new dvHRP();
                    break;
                case SensorDataTypes.hrp_hss:
                    dv = new dvHRPHSS();
                    break;
                case SensorDataTypes.battery:
                    dv = new dvBattery();
                    break;
                case SensorDataTypes.baseline:
                    dv = new dvBaseline();
                    break;
                case SensorDataTypes.pages:
                    dv = new dvPages();
                    break;
                case SensorDataTypes.live_sv_profile:
                    break;
                case SensorDataTypes.sv_profile:
                    dv = new dvSVProfile();
                    break;
                case SensorDataTypes.sv_profile2:
                    dv = new dvSVProfile2();
                    break;
                case SensorDataTypes.pc_raw:
                    break;
                case SensorDataTypes.pc_summary:
                    break;
                case SensorDataTypes.ast_raw:
                    break;
                case SensorDataTypes.ast_analyse:
                    break;
                case SensorDataTypes.sv_sensor_temp:
                    dv = new dvSVTemp();
                    break;
                case SensorDataTypes.internal_temp_sensor:
                    dv = new dvHiResTemp();
                    break;
                case SensorDataTypes.pies:
                    dv = new dvPies();
                    break;
                case SensorDataTypes.pies4:
                    dv = new dvPies4Diagnostics();
                    break;
                default:
                    break;
            }
            return dv;
        }
    }
}
