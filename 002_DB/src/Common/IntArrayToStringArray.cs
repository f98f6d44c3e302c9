/*
 * Converts arrays element by element with Array.ConvertAll. The string-to-number overloads trim
 * each entry and throw on a blank or non-numeric one; for example {" 5","x"} fails at "x".
 */
using System;

namespace DB.Common
{
    /// <summary>
    /// 数字数组与字符串数组互转
    /// </summary>
    public static class IntArrayToStringArray
    {
        public static string[] ConvertTo(int[] arr)
        {
            return Array.ConvertAll(arr, i => i.ToString());
        }

        public static string[] ConvertTo(long[] arr)
        {
            return Array.ConvertAll(arr, i => i.ToString());
        }

        public static long[] ConvertTo(string[] arr)
        {
            return Array.ConvertAll(arr, s => long.Parse(s.Trim()));
        }

        public static int[] ConvertToIntFromStrArr(string[] arr)
        {
            return Array.ConvertAll(arr, s => int.Parse(s.Trim()));
        }
    }
}
