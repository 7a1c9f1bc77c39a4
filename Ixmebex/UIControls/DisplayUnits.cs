/*
 * Keeps the display units for distance, speed and temperature in static fields and converts values
 * between them and the internal units: metres, metres per second and degrees Celsius, which pass
 * through unchanged. It also writes unit abbreviations into WinForms labels and WPF text blocks.
 * Each property setter accepts only the units of its own kind and throws on anything else. Setting
 * a property does not raise ChangedEvent; the event fires only through FireChangedEvent. The
 * overloads that take only a UnitType look up the current unit through
 * GetCurrentUnitValueForUnitType and then call the overloads that take an explicit UnitValue. A
 * shape file name can carry a suffix that selects a distance unit.
 */
using System;
using System.Windows.Forms;
using WPFControls = System.Windows.Controls;
using Ixmebex.Helpers;
using System.Text.RegularExpressions;
using System.IO;

namespace Ixmebex.UIControls
{
    public static class DisplayUnits
    {
        #region Events 
        /// <summary>
        /// Handlers receive the kind of unit and the unit value that is now in effect for it.
        /// </summary>
        public delegate void UnitChangedDelegate(UnitType unitType, UnitValue newUnits);

        /// <summary>
        /// Raised only from FireChangedEvent; none of the property setters below invoke it.
        /// </summary>
        public static event UnitChangedDelegate ChangedEvent = null;
        #endregion

        #region Properties & Fields
        /// <summary>
        /// Starts at metres, the internal unit, so distance conversions are identity until this
        /// changes.
        /// </summary>
        private static UnitValue m_CurrentDistanceUnits = UnitValue.DistanceMetres;
        public static UnitValue CurrentDistanceUnits
        {
            get { return m_CurrentDistanceUnits; }
            set
            {
                // Only the four distance units pass; a speed or temperature value, or None, throws
                // below and keeps the previous unit.
                if ((value == UnitValue.DistanceMetres) ||
                    (value == UnitValue.DistanceUSSurveyFeet) ||
                    (value == UnitValue.DistanceMilliMetres) ||
                    (value == UnitValue.DistanceInternationalFeet))
                {
                    m_CurrentDistanceUnits = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("CurrentDistanceUnits", "Cannot set value " + value.ToString());
                }
            }
        }

        private static UnitValue m_CurrentSpeedUnits = UnitValue.SpeedMetresPerSecond;
        public static UnitValue CurrentSpeedUnits
        {
            get { return m_CurrentSpeedUnits; }
            set
            {
                // Only the two listed speed units are accepted; any other value throws and leaves
                // the current speed unit as it was.
                if ((value == UnitValue.SpeedMetresPerSecond) || (value == UnitValue.SpeedUSSurveyFeetPerSecond))
                {
                    m_CurrentSpeedUnits = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("CurrentSpeedUnits", "Cannot set value " + value.ToString());
                }
            }
        }

        private static UnitValue m_CurrentTemperatureUnits = UnitValue.TemperatureCelsius;
        public static UnitValue CurrentTemperatureUnits
        {
            get { return m_CurrentTemperatureUnits; }
            set
            {
                // Celsius and Fahrenheit only; anything else throws and the previous setting
                // stays.
                if ((value == UnitValue.TemperatureCelsius) || (value == UnitValue.TemperatureFarenheit))
                {
                    m_CurrentTemperatureUnits = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("CurrentTemperatureUnits", "Cannot set value " + value.ToString());
                }
            }
        }
        #endregion

        #region Methods
        // should really be private
        public static void FireChangedEvent(UnitType unitType, UnitValue newUnit)
        {
            // A handler that throws is logged, not propagated. Because a multicast invocation
            // stops at the throwing handler, subscribers after it are not called for that change.
            try
            {
                if (ChangedEvent != null)
                {
                    ChangedEvent(unitType, newUnit);
                }
            }
            catch (Exception ex)
            {
                WindowsEvent.Log(ex);
            }
        }

        public static void UpdateUnitTextLabel(System.Windows.Forms.Label unitLabel, UnitValue unitValue)
        {
            if (unitLabel == null)
                return;

            UpdateUnitTextLabel(string.Empty, unitLabel, unitValue);
        }

        /// <summary>
        /// Writes the prefix followed by the abbreviation. For example, prefix "Depth " with
        /// DistanceMilliMetres gives "Depth mm". A null label is ignored.
        /// </summary>
        public static void UpdateUnitTextLabel(string prefix, System.Windows.Forms.Label unitLabel, UnitValue unitValue)
        {
            if (unitLabel == null)
                return;

            unitLabel.Text = prefix + ConvertUnitValueToString(unitValue);
        }

        public static void UpdateUnitTextBlock(System.Windows.Controls.TextBlock unitLabel, UnitValue unitValue)
        {
            if (unitLabel == null)
                return;

            UpdateUnitTextBlock(string.Empty, unitLabel, unitValue);
        }

        /// <summary>
        /// WPF counterpart of the prefixed UpdateUnitTextLabel, setting TextBlock.Text in the same
        /// way.
        /// </summary>
        public static void UpdateUnitTextBlock(string prefix, System.Windows.Controls.TextBlock unitLabel, UnitValue unitValue)
        {
            if (unitLabel == null)
                return;

            unitLabel.Text = prefix + ConvertUnitValueToString(unitValue);
        }

        /// <summary>
        /// Example: with CurrentSpeedUnits set to SpeedUSSurveyFeetPerSecond, UnitType.Speed yields
        /// "ft/s"; UnitType.None yields an empty string.
        /// </summary>
        public static string GetCurrentDisplayUnitAsString(UnitType unitType)
        {
            UnitValue unitValue = GetCurrentUnitValueForUnitType(unitType);
            return ConvertUnitValueToString(unitValue);
        }

        public static string ConvertUnitValueToString(UnitValue unitValue)
        {
            // Stays empty for None or any unlisted value, so a label updated with such a value
            // shows only its prefix.
            string result = String.Empty;

            switch (unitValue)
            {
                case UnitValue.DistanceMetres:
                    result = "m";
                    break;
                case UnitValue.DistanceUSSurveyFeet:
                    result = "ft";
                    break;
                case UnitValue.DistanceMilliMetres:
                    result = "mm";
                    break;
                // Both foot units display as "ft", so the abbreviation alone does not tell US
                // survey feet from international feet.
                case UnitValue.DistanceInternationalFeet:
                    result = "ft";
                    break;
                case UnitValue.SpeedMetresPerSecond:
                    result = "m/s";
                    break;
                case UnitValue.SpeedUSSurveyFeetPerSecond:
                    result = "ft/s";
                    break;
                case UnitValue.TemperatureCelsius:
                    result = "°C";
                    break;
                case UnitValue.TemperatureFarenheit:
                    result = "°F";
                    break;
            }

            return result;
        }

        public static UnitValue ConvertStringToUnitValue(string sUnit)
        {
            UnitValue result = UnitValue.None;

            switch (sUnit)
            {
                case "m":
                    result = UnitValue.DistanceMetres;
                    break;
                // "ft" always parses to US survey feet, so text produced for
                // DistanceInternationalFeet comes back as DistanceUSSurveyFeet.
                case "ft":
                    result = UnitValue.DistanceUSSurveyFeet;
                    break;
                case "mm":
                    result = UnitValue.DistanceMilliMetres;
                    break;
                case "m/s":
                    result = UnitValue.SpeedMetresPerSecond;
                    break;
                case "ft/s":
                    result = UnitValue.SpeedUSSurveyFeetPerSecond;
                    break;
                case "°C":
                    result = UnitValue.TemperatureCelsius;
                    break;
                case "°F":
                    result = UnitValue.TemperatureFarenheit;
                    break;
                // Matching is case-sensitive, so "M" or "FT" give None, and so does a null string.
                default:
                    result = UnitValue.None;
                    break;
            }

            return result;
        }

        public static void UpdateUnitTextLabelFromCurrentUnits(System.Windows.Forms.Label unitLabel, UnitType unitType)
        {
            if (unitLabel == null)
                return;

            UpdateUnitTextLabelFromCurrentUnits(string.Empty, unitLabel, unitType);
        }

        public static void UpdateUnitTextLabelFromCurrentUnits(string prefix, System.Windows.Forms.Label unitLabel, UnitType unitType)
        {
            if (unitLabel == null)
                return;

            // The unit is read at call time, so refreshing a label after a unit change shows the
            // new abbreviation.
            UnitValue unitValue = GetCurrentUnitValueForUnitType(unitType);
            UpdateUnitTextLabel(prefix, unitLabel, unitValue);
        }

        public static void UpdateUnitTextBlockFromCurrentUnits(System.Windows.Controls.TextBlock unitLabel, UnitType unitType)
        {
            if (unitLabel == null)
                return;

            UpdateUnitTextBlockFromCurrentUnits(string.Empty, unitLabel, unitType);
        }

        public static void UpdateUnitTextBlockFromCurrentUnits(string prefix, System.Windows.Controls.TextBlock unitLabel, UnitType unitType)
        {
            if (unitLabel == null)
                return;

            UnitValue unitValue = GetCurrentUnitValueForUnitType(unitType);
            UpdateUnitTextBlock(prefix, unitLabel, unitValue);
        }

        #region Unit conversion
        /// <summary>
        /// 3937/1200 ≈ 3.2808333 US survey feet per metre, against 1/0.3048 ≈ 3.2808399
        /// international feet per metre.
        /// </summary>
        static double USSurveyFeetPerMetre = 3.2808333333333333;
        static double InternationalFeetPerMetre = 3.280839895013123;

        public static double ConvertInternalToDisplayValue(UnitType unitType, double internalNumber)
        {
            // Uses whatever unit is current for the kind at the moment of the call.
            return ConvertInternalToDisplayValue(unitType, GetCurrentUnitValueForUnitType(unitType), internalNumber);
        }

        public static double ConvertInternalToDisplayValue(UnitType unitType, UnitValue unitValue, double internalNumber)
        {
            // Any pairing not matched below returns the input unchanged: metres, metres per
            // second, Celsius, None, or a unit of the wrong kind.
            double result = internalNumber;

            try
            {
                // Distance and speed share one branch, so the US survey foot factor serves both ft
                // and ft/s. The millimetre and international foot cases are reached only with
                // distance unit values.
                if ((unitType == UnitType.Distance) || (unitType == UnitType.Speed))
                {
                    if ((unitValue == UnitValue.DistanceUSSurveyFeet) || (unitValue == UnitValue.SpeedUSSurveyFeetPerSecond))
                    {
                        // 10 m gives 3.2808333 × 10 ≈ 32.808 US survey feet.
                        result = USSurveyFeetPerMetre * internalNumber;
                    }
                    else if (unitValue == UnitValue.DistanceMilliMetres)
                    {
                        // 2.5 m gives 2500 mm.
                        result = 1000 * internalNumber;
                    }
                    else if (unitValue == UnitValue.DistanceInternationalFeet)
                    {
                        result = InternationalFeetPerMetre * internalNumber;
                    }
                }
                else if (unitType == UnitType.Temperature)
                {
                    if (unitValue == UnitValue.TemperatureFarenheit)
                    {
                        // 25 °C gives 32 + 1.8 × 25 = 77 °F.
                        result = 32 + 1.8 * internalNumber;
                    }
                }
            }
            catch (Exception ex)
            {
                WindowsEvent.Log(ex);
            }

            return result;
        }

        public static double ConvertDisplayToInternalValue(UnitType unitType, double displayValue)
        {
            return ConvertDisplayToInternalValue(unitType, GetCurrentUnitValueForUnitType(unitType), displayValue);
        }

        /// <summary>
        /// Inverse of ConvertInternalToDisplayValue with the same branches. A value converted there
        /// and back returns the original apart from floating-point rounding.
        /// </summary>
        public static double ConvertDisplayToInternalValue(UnitType unitType, UnitValue unitValue, double displayValue)
        {
            double result = displayValue;

            try
            {
                if ((unitType == UnitType.Distance) || (unitType == UnitType.Speed))
                {
                    if ((unitValue == UnitValue.DistanceUSSurveyFeet) || (unitValue == UnitValue.SpeedUSSurveyFeetPerSecond))
                    {
                        result = displayValue / USSurveyFeetPerMetre;
                    }
                    else if (unitValue == UnitValue.DistanceMilliMetres)
                    {
                        // 2500 mm gives 2.5 m.
                        result = displayValue / 1000;
                    }
                    else if (unitValue == UnitValue.DistanceInternationalFeet)
                    {
                        result = displayValue / InternationalFeetPerMetre;
                    }
                }
                else if (unitType == UnitType.Temperature)
                {
                    if (unitValue == UnitValue.TemperatureFarenheit)
                    {
                        // 77 °F gives (77 − 32) / 1.8 = 25 °C.
                        result = (displayValue - 32) / 1.8;
                    }
                }
            }
            catch (Exception ex)
            {
                WindowsEvent.Log(ex);
            }

            return result;
        }

        public static UnitValue GetCurrentUnitValueForUnitType(UnitType unitType)
        {
            // An unlisted UnitType falls through the switch and keeps None. The conversions treat
            // None as no change, and ConvertUnitValueToString turns it into an empty abbreviation.
            UnitValue result = UnitValue.None;

            switch (unitType)
            {
                case UnitType.None:
                    result = UnitValue.None;
                    break;
                case UnitType.Distance:
                    result = CurrentDistanceUnits;
                    break;
                case UnitType.Speed:
                    result = CurrentSpeedUnits;
                    break;
                case UnitType.Temperature:
                    result = CurrentTemperatureUnits;
                    break;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Captures a trailing mm, m or ft after an underscore that has at least one character
        /// before it, so a name that is only "_m" does not match.
        /// </summary>
        private static Regex s_SuffixRegex = new Regex(".+_(mm|m|ft)$", RegexOptions.Singleline);

        public static UnitValue GetUnitValueFromShapeFileName(String sShapeFileName)
        {
            // Metres remain the result when the name has no recognised suffix or the lookup
            // throws.
            UnitValue unitValue = UnitValue.DistanceMetres;

            try
            {
                // Folders and extension are stripped, so only the base name is tested. For
                // example, "roads_mm.shp" is tested as "roads_mm".
                String sFileMinusExtension = Path.GetFileNameWithoutExtension(Path.GetFileName(sShapeFileName));
                foreach (Match match in s_SuffixRegex.Matches(sFileMinusExtension))
                {
                    // The pattern has exactly one capture group, so every successful match has two
                    // groups.
                    if (match.Success && (match.Groups.Count == 2))
                    {
                        String matchResult = match.Groups[1].Value;
                        // "roads_mm" gives DistanceMilliMetres and "roads_ft" gives
                        // DistanceUSSurveyFeet; "ROADS_M" does not match because the pattern is
                        // case-sensitive.
                        unitValue = ConvertStringToUnitValue(matchResult);
                        break;  // should only be one match
                    }
                }
            }
            catch(Exception ex)
            {
                // A null name reaches Regex.Matches as null and throws, so the error is logged and
                // metres are returned.
                WindowsEvent.Log(ex);
            }

            return unitValue;
        }

        #endregion
    }
}
