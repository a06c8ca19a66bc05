using System;
using System.Globalization;

namespace TordeRel
{
    public static class CalendarWeek
    {
        /// <summary>Today's ISO 8601 week, as "2024-W05" (weeks start on Monday; week 1 holds the year's first Thursday).</summary>
        public static string GetCalendarWeekString()
        {
            DateTime today = DateTime.Today;
            return ISOWeek.GetYear(today).ToString("0000") + "-W" + ISOWeek.GetWeekOfYear(today).ToString("00");
        }
    }
}
