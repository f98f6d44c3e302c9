/*
 * Takes the calendar, week rule and first day of the week from the current culture, so the same
 * date can get a different week number under cultures whose weeks start on different days.
 */
using System;
using System.Globalization;

namespace DB.Common
{
    /// <summary>
    /// 日期的辅助方法
    /// </summary>
    public static partial class DateTimeInfo
    {
        /// <summary>
        /// 日期是当年的第几周(按当前区域的日历和周规则)
        /// </summary>
        public static int WeekOfYear(DateTime date)
        {
            DateTimeFormatInfo dfi = CultureInfo.CurrentCulture.DateTimeFormat;
            return dfi.Calendar.GetWeekOfYear(date, dfi.CalendarWeekRule, dfi.FirstDayOfWeek);
        }
    }
}
