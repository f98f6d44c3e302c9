/*
 * Sorts tags by TagName using one shared, case-sensitive zh-CN string comparer; the order of Han
 * characters follows the runtime's collation data for that culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IxnoFen;

namespace DB.BU
{
    /// <summary>
    /// 标签按名称的拼音排序
    /// </summary>
    public class NameComparer : IComparer<MKW_BDO_Tag>
    {
        private static readonly StringComparer comparer = StringComparer.Create(new CultureInfo("zh-CN"), false);

        public int Compare(MKW_BDO_Tag x, MKW_BDO_Tag y)
        {
            return comparer.Compare(x.TagName, y.TagName);
        }
    }
}
