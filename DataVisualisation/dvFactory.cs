/*
 * Maps a sensor data type to a new view object, so callers can pick the right chart handling
 * without knowing the concrete classes. Each call builds a fresh instance, so state held per view,
 * such as a collected error list, is not shared between calls. Types with no case here fall to the
 * default branch and yield null. A caller therefore has to check the result before calling Init or
 * ViewData.
 */
using DalneTo;

namespace DataVisualisation
{
    public class dvFactory
    {
        /// <summary>
        /// Returns the matching dvBase subclass, or null when eType has no case below.
        /// </summary>
        public static dvBase getDv(SensorDataTypes eType)
        {
            dvBase db = null;
            switch(eType)
            {
                case SensorDataTypes.temperature:
                    db = new DataVisualisation.dvTemp();
                    break;
                case SensorDataTypes.pressure:
                    db = new DataVisualisation.dvPressure();
                    break;
                case SensorDataTypes.pressure2:
                    db = new DataVisualisation.dvPressure2();
                    break;
                case SensorDataTypes.soundspeed:
                    db = new DataVisualisation.dvSoundSpeed();
                    break;
                case SensorDataTypes.inclinometer:
                    db = new DataVisualisation.dvInclinometer();
                    break;
                case SensorDataTypes.accelerometer:
                    db = new DataVisualisation.dvAccelerometer();
                    break;
                case SensorDataTypes.hrp:
                    db = new DataVisualisation.dvHRP();
                    break;
                case SensorDataTypes.HRPHSS:
                    db = new DataVisualisation.dvHRPHSS();
                    break;

                case SensorDataTypes.battery:
                    db = new DataVisualisation.dvBattery();
                    break;
                case SensorDataTypes.baseline:
                    db = new DataVisualisation.dvBaseline();
                    break;
                case SensorDataTypes.m_page:
                    db = new DataVisualisation.dvPages();
                    break;
                case SensorDataTypes.profiledata:
                    db = new DataVisualisation.dvSVProfile();
                    break;
                case SensorDataTypes.SVTemp:
                    db = new DataVisualisation.dvSVTemp();
                    break;
                // Leaves db null for any type not listed above.
                default:
                    break;
            }
            return db;
        }
    }
}
