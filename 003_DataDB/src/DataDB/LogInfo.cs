/*
 * Appends timestamped gb2312 lines to log files in a caller-given folder and restores a DLL under
 * its cs subfolder from a saved copy; every method swallows exceptions, so failures go unreported.
 */
using System;
using System.Text;
using System.IO;

namespace DataDB
{
	//逻辑帮助类
	public static class LogInfo
	{
		//写入日志
		public static void WLlog(string content, string path)
		{
			try
			{
			    // One call writes one line: local time, two spaces, content, a space, then CRLF.
			    content = DateTime.Now.ToString() + "  " + content + " " + "\r\n";
			    File.AppendAllText(path + "\\weblog.txt", content,Encoding.GetEncoding("gb2312"));
			}
			catch (Exception)
			{
			}
		}
		//写入历史日志
		public static void WLHislog(string content, string path)
		{
			try
			{
			    content = DateTime.Now.ToString() + "  " + content + " " + "\r\n";
			    File.AppendAllText(path + "\\webhislog.txt", content, Encoding.GetEncoding("gb2312"));
			}
			catch (Exception)
			{
			}
		}

        public static void EXlog(string content, string path)
        {
            try
            {
                // Only if the saved copy exists is the current jbs.dll, when present, copied to a
                // yyyyMMddHHmmss-stamped backup and then overwritten.
                bool isbk = File.Exists(path + "\\cs\\jbs.dll.alreno.bak");
                if (isbk)
                {
                    //备份
                    bool isfile = File.Exists(path + "\\cs\\jbs.dll");
                    if (isfile)
                    {
                        File.Copy(path + "\\cs\\jbs.dll", path + "\\cs\\jbs.dll." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak", true);
                    }
                    //还原
                    File.Copy(path + "\\cs\\jbs.dll.alreno.bak", path + "\\cs\\jbs.dll", true);
                }
            }
			catch (Exception)
			{
			}
        }

		public static bool MessageType = true;
	}
}
