/*
 * Reads and writes keys in semtype.ini, located under ConnectionStr.GetPath(), through the
 * kernel32 private-profile functions; the path is fixed once, on first use of the class.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace DB.Common
{
    public class IniOperator
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString
            (string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString
            (string section, string key, string val, string filePath);

        static string inipath = ConnectionStr.GetPath() + "\\semtype.ini";

        public static string IniReadValue(string Section, string Key)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(500);
            // Values longer than 499 characters are cut off, and a missing section or key yields
            // an empty string.
            GetPrivateProfileString(Section, Key, "", sb, 500, inipath);
            return sb.ToString();
        }

        public static void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, inipath);
        }
    }
}
