/*
 * Maps a report metric to its column name by passing it straight to Function.GetTargetName and
 * adding nothing of its own.
 */
using DB.BU.Report;

namespace DB.Lib
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class commonFun
    {
        /// <summary>
        /// 报表指标对应的列名
        /// </summary>
        public static string GetColFieldFromName(SEMComReportField field)
        {
            return Function.GetTargetName(field);
        }
    }
}
