/*
 * Sets the Windows local clock through kernel32 SetLocalTime. The eight ushort fields must keep
 * the SYSTEMTIME order because the layout is sequential. The wrapper passes its copy by ref and
 * returns false when Windows refuses the change.
 */
using System.Runtime.InteropServices;

namespace DB.Common
{
    /// <summary>
    /// 系统时间(Windows SYSTEMTIME)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SystemTime
    {
        public ushort vYear;
        public ushort vMonth;
        public ushort vDayOfWeek;
        public ushort vDay;
        public ushort vHour;
        public ushort vMinute;
        public ushort vSecond;
        public ushort vMilliseconds;
    }

    /// <summary>
    /// 设置本机时间(Windows kernel32)
    /// </summary>
    public static class SetSystemDateTime
    {
        [DllImport("kernel32.dll", EntryPoint = "SetLocalTime")]
        private static extern bool SetLocalTime(ref SystemTime st);

        public static bool SetLocalTime(SystemTime st)
        {
            return SetLocalTime(ref st);
        }
    }
}
