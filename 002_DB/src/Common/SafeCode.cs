/*
 * Both filters delete the matched text instead of escaping it, so "O'Brien" becomes "OBrien"; null
 * passes through unchanged. FilterSpecial also trims, so a value made only of removed characters
 * and spaces ends up empty.
 */
using System.Text.RegularExpressions;

namespace DB.Common
{
    /// <summary>
    /// 输入文字的过滤
    /// </summary>
    public static class SafeCode
    {
        /// <summary>
        /// 去掉可用于SQL注入的字符和语句片段(单引号、分号、注释)
        /// </summary>
        public static string Check_SQLINJECTION(string str)
        {
            if (str == null) return null;
            return Regex.Replace(str, @"'|;|--|/\*|\*/", "");
        }

        /// <summary>
        /// 去掉关键词/标签中的特殊字符(控制字符和 &lt; &gt; " ' \ ; % &amp; |),并去掉首尾空白
        /// </summary>
        public static string FilterSpecial(string str)
        {
            if (str == null) return null;
            return Regex.Replace(str, @"[\x00-\x1f<>""'\\;%&|]", "").Trim();
        }
    }
}
