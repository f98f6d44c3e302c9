using System;
using System.Globalization;

namespace DB.Common
{
/// <summary>
/// 提供DateTime的静态扩展方法。
/// </summary>
public static partial class DateTimeInfo
{
    /// <summary>
    /// 将日期转换为MySQL格式字符串，形如：yyyy-MM-dd。
    /// </summary>
    /// <param name="date">日期</param>
    /// <returns>形如yyyy-MM-dd的字符串</returns>
    public static string ToMySQLDateString(this DateTime date)
    {
        // Uses the invariant culture's Gregorian calendar; the result has no time part, e.g. 2014-03-05 14:20
        // gives "2014-03-05".
        return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
}
