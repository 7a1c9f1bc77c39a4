/*
 * Converts between DateTime values or durations and a 14-character string of seven two-digit
 * fields: day, month, year, day-of-week, hour, minute and second, where "-1" marks a field left
 * unset. DasHelper builds these strings. DateTimeHolder parses one back and either builds an
 * absolute DateTime or moves a given time forward to the next moment matching the set second,
 * minute, hour and weekday, applied in that order.
 */
using System;
using Ixmebex.CommsLib6G;
using Ixmebex.UIControls;

namespace Ixmebex.CommandsDAS
{
    public class DasHelper
    {
        /// <summary>
        /// Convert a date to a string of format indicating {dayofMonth}{monthofYear}{Year}{dayofWeek}{hh}{mm}{ss}, with dayOfWeek = SUN = 0 thru SAT = 6
        /// But this is incremented to SUN = 1 thru SAT = 7.
        /// </summary>
        /// <param name="dt">time in dat and time format</param>
        /// <returns>string convertion</returns>
        public static string ConvertTimeToString(DateTime dt)
        {
            // DayOfWeek counts Sunday as 0, so this gives 1 to 7; a Wednesday gives 4.
            int nDow = 1 + Convert.ToInt32(dt.DayOfWeek);

            // The weekday number is placed into the pattern first, so its digits pass through
            // ToString as literal characters between the year and the hour.
            string sFormat = string.Format("ddMMyy{0:D2}HHmmss", nDow);

            return dt.ToString(sFormat);
        }

        /// <summary>
        /// Fills only the weekday-slot, hour and minute fields and always ends with "00" seconds.
        /// Example: 1500 minutes gives 25 hours, so 1 day and 1 hour, and the result is
        /// "-1-1-101010000".
        /// </summary>
        public static string ConvertMinutesToString(int nMinutes)
        {
            int nHrs = nMinutes / 60;
            int nMins = nMinutes % 60;
            int nDays = nHrs / 24;

            string sTime = "";

            if (nDays > 0)
            {
                nHrs = nHrs % 24;
                sTime = string.Format("-1-1-1{0:D2}{1:D2}{2:D2}00", nDays, nHrs, nMins);
            }
            else if (nHrs == 0)
            {
                sTime = string.Format("-1-1-1-1-1{0:D2}00", nMins);
            }
            else
            {
                sTime = string.Format("-1-1-1-1{0:D2}{1:D2}00", nHrs, nMins);
            }

            return sTime;
        }
        
        public static string ConvertSecondsToString(int nSeconds)
        {
            // Fields above the first non-zero unit stay "-1", while fields below it are always
            // written. Example: 90 seconds gives "-1-1-1-1-10130".
            int nHrs = (nSeconds / 3600) % 24;
            int nMins = (nSeconds / 60) % 60;
            int nSecs = nSeconds % 60;
            int nDays = nSeconds / 86400;

            string DayWhen = nDays > 0 ? nDays.ToString("D2") : "-1";
            string HourWhen = nDays==0 && nHrs==0 ? "-1" : nHrs.ToString("D2");
            string MinuteWhen = nDays==0 && nHrs==0 && nMins==0 ? "-1" : nMins.ToString("D2");
            string SecondWhen = nDays==0 && nHrs==0 && nMins==0 && nSecs==0 ? "-1" : nSecs.ToString("D2");

            return string.Format("-1-1-1{0}{1}{2}{3}",DayWhen,HourWhen,MinuteWhen,SecondWhen);
        }
    }

    internal class DateTimeHolder
    {
        private int Day = -1;
        private int Month = -1;
        private int Year = -1;
        private bool Valid;
        private int DayCount = -1;
        private int Hour = -1;
        private int Minute = -1;
        private int Second = -1;

        public DateTimeHolder(string sTime)
        {
            // Null or short input leaves Valid false and every field at -1.
            if (!string.IsNullOrEmpty(sTime) && sTime.Length >= 14)
            {
                // "-1" parses to -1, so unset fields survive. A failed parse sets that field to 0
                // and skips the parsing of every later field.
                Valid = int.TryParse(sTime.Substring(0, 2), out Day);
                Valid = Valid && int.TryParse(sTime.Substring(2, 2), out Month);
                Valid = Valid && int.TryParse(sTime.Substring(4, 2), out Year);
                Valid = Valid && int.TryParse(sTime.Substring(6, 2), out DayCount);
                Valid = Valid && int.TryParse(sTime.Substring(8, 2), out Hour);
                Valid = Valid && int.TryParse(sTime.Substring(10, 2), out Minute);
                Valid = Valid && int.TryParse(sTime.Substring(12, 2), out Second);
            }
        }

        public bool isValid { get { return Valid; } }

        public bool hasDateAndTime()
        {
            // The year may be 0, meaning 2000 in getDateTime. Day and Month must be positive.
            return Day > 0 && Month > 0 && Year > -1 && Hour > -1 && Minute > -1 && Second > -1;
        }

        public DateTime getDateTime()
        {
            // DateTime throws ArgumentOutOfRangeException for an out-of-range field, such as Month
            // 13, even when hasDateAndTime is true.
            return new DateTime(2000 + Year, Month, Day, Hour, Minute, Second);
        }

        public bool hasDaysOrTime()
        {
            return DayCount > -1 || Hour > -1 || Minute > -1 || Second > -1;
        }

        public DateTime applyDaysAndTime(DateTime dt)
        {
            DateTime dtResult = dt;

            // Each step compares against the time already moved by the smaller units, so a carry
            // into the next unit is counted.
            dtResult = applySecondCount(dtResult);
            dtResult = applyMinuteCount(dtResult);
            dtResult = applyHourCount(dtResult);
            // If the time steps already rolled onto a later date that is the requested weekday,
            // the day step is skipped, because it would add another week.
            if (!(dtResult.Date > dt.Date && DayCount == (int)dtResult.DayOfWeek + 1))
            {
                dtResult = applyDayCount(dtResult);
            }

            return dtResult;
        }

        private DateTime applyDayCount(DateTime dt)
        {
            DateTime dtResult = dt;
            if (DayCount > -1)
            {
                int nDOW = (int)(dt.DayOfWeek) + 1;
                int nDayCount = DayCount - nDOW;

                // A result below 1 wraps by a week, so the same weekday moves 7 days ahead.
                // Example: target Monday (2) on a Monday gives 0, so 7 days are added.
                if (nDayCount < 1)
                {
                    nDayCount += 7;
                }

                dtResult = dtResult.AddDays(nDayCount);
            }

            return dtResult;
        }

        private DateTime applyHourCount(DateTime dt)
        {
            DateTime dtResult = dt;
            if (Hour > -1 && Hour != dt.Hour)
            {
                // Example: a target of 3 at 22:00 gives -19, then 5, so the time moves 5 hours
                // ahead. The field keeps this offset afterwards.
                Hour -= dt.Hour;

                if (Hour < 0)
                {
                    Hour += 24;
                }

                dtResult = dt.AddHours(Hour);
            }

            return dtResult;
        }

        private DateTime applySecondCount(DateTime dt)
        {
            DateTime dtResult = dt;
            if (Second > -1 && Second != dt.Second)
            {
                Second -= dt.Second;

                if (Second < 0)
                {
                    Second += 60;
                }

                dtResult = dt.AddSeconds(Second);
            }

            return dtResult;
        }

        private DateTime applyMinuteCount(DateTime dt)
        {
            DateTime dtResult = dt;

            if (Minute > -1 && Minute != dt.Minute)
            {

                Minute -= dt.Minute;

                if (Minute < 0)
                {
                    Minute += 60;
                }

                dtResult = dt.AddMinutes(Minute);
            }

            return dtResult;
        }
    }
}
