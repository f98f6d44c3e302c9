/*
 * Turns an enum type into int/display-text pairs for binding by reading the value and display
 * columns of the table from BindHelper<T>.Instance, trimming each display text.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZalvoVex
{
    public static class EnumHelper
    {
        public static IList<KeyValuePair<int, string>> GetEnumBindingData<T>()
            where T : struct    // T 必须是结构体
        {
            // The struct constraint still admits non-enum structs such as int; this runtime check
            // rejects them.
            if (!typeof(T).IsEnum)  // 目标类型是否为枚举类型
            {
                throw new TypeLoadException("T should be enum type");
            }

            List<KeyValuePair<int, string>> kvList = new List<KeyValuePair<int, string>>();
            DataTable dt = BindHelper<T>.Instance.GetBindingDataObject() as DataTable;

            foreach (DataRow dr in dt.Rows)
            {
                // The (int) cast unboxes, so the value column must hold int.
                kvList.Add(new KeyValuePair<int, string>((int)dr["value"], dr["display"].ToString().Trim()));
            }

            return kvList;
        }
    }
}
