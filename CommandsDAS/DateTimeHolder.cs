/*
 * Reads two-character fields for day, month, two-digit year, day of week, hour, minute and second,
 * where -1 leaves a field unset. From these it either builds an absolute DateTime or moves a given
 * time forward to the next moment that matches the set fields. applyDaysAndTime adjusts seconds,
 * then minutes, then hours, each against the result of the step before, and applies the day of
 * week last.
 */
using System;

namespace CommandsDAS
{
    class DateTimeHolder
    {
        private int Day = -1;
        private int Month = -1;
        private int Year = -1;
        private int DayCount = -1;
        private int Hour = -1;
        private int Minute = -1;
        private int Second = -1;
        bool Valid = false;

        public DateTimeHolder(string sTime)
        {
            // Only the first 14 characters are read. Parsing stops at the first field that fails,
            // which leaves that field at 0 and the later ones at -1, and isValid stays false.
            if (!string.IsNullOrEmpty(sTime) && sTime.Length >= 14)
            {
                Valid = int.TryParse(sTime.Substring(0, 2), out Day) &&
                        int.TryParse(sTime.Substring(2, 2), out Month) &&
                        int.TryParse(sTime.Substring(4, 2), out Year) &&
                        int.TryParse(sTime.Substring(6, 2), out DayCount) &&
                        int.TryParse(sTime.Substring(8, 2), out Hour) &&
                        int.TryParse(sTime.Substring(10, 2), out Minute) &&
                        int.TryParse(sTime.Substring(12, 2), out Second);
            }
        }

        public bool isValid {get { return Valid; }}

        public bool hasDateAndTime()
        {
            // A year of 00 counts as set because getDateTime adds 2000, while day and month must
            // be 1 or more.
            return Day > 0 && Month > 0 && Year > -1 && Hour > -1 && Minute > -1 && Second > -1;
        }

        public DateTime getDateTime()
        {
            // Throws ArgumentOutOfRangeException when a field is out of range, such as an unset
            // hour of -1, so check hasDateAndTime first.
            DateTime dt = new DateTime(2000 + Year, Month, Day, Hour, Minute, Second);
            return dt;
        }

        public bool hasDaysOrTime()
        {
            return (DayCount > -1) || (Hour > -1) || (Minute > -1) || (Second > -1);
        }

        public DateTime applyDaysAndTime(DateTime dt)
        {
            DateTime newTime = dt;
            // Example: fields of 15 minutes and 0 seconds applied to 10:50:30 give 10:51:00 after
            // this step (30 seconds forward), then 11:15:00 after the minute step (24 minutes
            // forward).
            newTime = applySecondCount(newTime);
            newTime = applyMinuteCount(newTime);
            newTime = applyHourCount(newTime);
            // If the hour step has already carried into a later date that falls on the wanted
            // weekday, no further days are added.
            if (!(newTime.Date > dt.Date && DayCount == (int)newTime.DayOfWeek + 1))
            {
                newTime = applyDayCount(newTime);
            }
            return newTime;
        }

        private DateTime applyDayCount(DateTime dt)
        {
            DateTime ret = dt;
            if (DayCount > -1)
            {
                int daysToAdd = DayCount - ((int)dt.DayOfWeek + 1);
                // The wanted weekday uses the same count as DayOfWeek plus 1. A target equal to
                // the current weekday gives 0 and then 7, so the result always lands 1 to 7 days
                // ahead.
                if (daysToAdd < 1)
                {
                    daysToAdd += 7;
                }
                ret = ret.AddDays(daysToAdd);
            }
            return ret;
        }

        private DateTime applyHourCount(DateTime dt)
        {
            DateTime ret = dt;
            if (Hour > -1 && Hour != dt.Hour)
            {
                Hour -= dt.Hour;
                // Negative differences wrap forward: a target hour of 2 from hour 22 adds 4 hours
                // and crosses midnight.
                if (Hour < 0)
                {
                    Hour += 24;
                }
                ret = dt.AddHours(Hour);
            }

            return ret;
        }

        private DateTime applySecondCount(DateTime dt)
        {
            DateTime ret = dt;
            if (Second > -1 && Second != dt.Second)
            {
                Second -= dt.Second;
                if (Second < 0)
                {
                    Second += 60;
                }
                ret = dt.AddSeconds(Second);
            }
            return ret;
        }

        private DateTime applyMinuteCount(DateTime dt)
        {
            DateTime ret = dt;
            if (Minute > -1 && Minute != dt.Minute)
            {
                Minute -= dt.Minute;
                if (Minute < 0)
                {
                    Minute += 60;
                }
                ret = dt.AddMinutes(Minute);
            }
            return ret;
        }

    }
}
