/*
 * Turns dates and durations into strings of two-character fields: day, month, year, day of week,
 * hour, minute and second. A -1 marks a field as unset, which is the same layout that
 * DateTimeHolder reads back.
 */
using System;

namespace CommandsDAS
{
    public class DasHelper
    {
        public static string ConvertTimeToString(DateTime dt)
        {
            // DayOfWeek counts Sunday as 0, so this field runs from 01 for Sunday to 07 for
            // Saturday; its digits appear in the format string as literal text.
            int dayCnt = Convert.ToInt32(dt.DayOfWeek) + 1;
            string sFormat = string.Format("ddMMyy{0:D2}HHmmss", dayCnt);
            string sSetting = dt.ToString(sFormat);
            return sSetting;
        }

        public static string ConvertMinutesToString(int nMinutes)
        {
            int nHours = nMinutes / 60;
            int nMins = nMinutes % 60;
            int nDays = nHours / 24;
            string sRet = "";
            // 1500 minutes is 1 day, 1 hour and 0 minutes, giving -1-1-101010000; 90 minutes gives
            // -1-1-1-1013000, and 45 minutes gives -1-1-1-1-14500.
            if (nDays > 0)
            {
                nHours = nHours % 24;
                sRet = string.Format("-1-1-1{0:D2}{1:D2}{2:D2}00", nDays, nHours, nMins);
            }
            else if (nHours == 0)
            {
                sRet = string.Format("-1-1-1-1-1{0:D2}00", nMins);
            }
            else
            {
                sRet = string.Format("-1-1-1-1{0:D2}{1:D2}00", nHours, nMins);
            }
            return sRet;
        }
        public static string ConvertSecondsToString(int nSeconds)
        {
            int nHours = (nSeconds / 3600) % 24;
            int nMins = (nSeconds / 60) % 60;
            int nSecs = nSeconds % 60;
            int nDays = nSeconds / 86400;
            // A field becomes -1 only while it and every larger unit are zero: 3725 seconds gives
            // -1-1-1-1010205, 3600 gives -1-1-1-1010000, 45 gives -1-1-1-1-1-145, and 0 gives
            // seven -1 fields.
            string sDays = nDays > 0 ? nDays.ToString("D2") : "-1";
            string sHours = nDays == 0 && nHours == 0 ? "-1" : nHours.ToString("D2");
            string sMins = nDays == 0 && nHours == 0 && nMins == 0 ? "-1" : nMins.ToString("D2");
            string sSecs = nDays == 0 && nHours == 0 && nMins == 0 && nSecs == 0 ? "-1" : nSecs.ToString("D2");
            string sRet =  string.Format("-1-1-1{0}{1}{2}{3}", sDays, sHours, sMins, sSecs);
            return sRet;
        }
    }
}
