/*
 * Cuts a string to a width counted in GB2312 bytes, where a Chinese character takes two bytes and
 * ASCII one, and appends end only when it cuts.
 */
using System.Text;

namespace DB.Common
{
    /// <summary>
    /// 按显示宽度截取字符串(同SydeRa.COM_App_Class.cutStr)
    /// </summary>
    public static class SubStrBeautiful
    {
        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="str">需要截取的字符串</param>
        /// <param name="strlen">需要截取的长度（汉字算两个长度）</param>
        /// <param name="end">截取后加字符结尾表示</param>
        public static string cutStr(string str, int strlen, string end)
        {
            //去掉html中的换行
            str = str.Replace("\r", "").Replace("\n", "");
            Encoding encoding = Encoding.GetEncoding("gb2312");
            byte[] strByte = encoding.GetBytes(str);
            if (strByte.Length <= strlen) return str;
            // Decoding the first strlen bytes gives the character count to keep. A half character
            // at the cut decodes as one replacement character: "ab中文" with strlen 3 keeps "ab中".
            string cutstr = encoding.GetString(strByte, 0, strlen);
            cutstr = str.Substring(0, cutstr.Length) + end; //使结尾显示为...
            return cutstr;
        }
    }
}
