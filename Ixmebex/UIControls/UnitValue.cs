/*
 * Lists units of measure numbered by hundreds per quantity, so dividing a value by 100 gives its
 * UnitType number: 1xx distance, 2xx speed, 3xx temperature, 4xx angle.
 */
namespace Ixmebex.UIControls
{
    public enum UnitValue 
    {
        None                        = 0,

        DistanceMetres              = 100,
        DistanceUSSurveyFeet        = 101,
        DistanceMilliMetres         = 102,
        DistanceInternationalFeet   = 103,

        SpeedMetresPerSecond        = 200,
        SpeedUSSurveyFeetPerSecond  = 201,

        TemperatureCelsius          = 300,
        TemperatureFarenheit        = 301,

        Deg                         = 400,
    }
}
