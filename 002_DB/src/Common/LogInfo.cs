/*
 * Provides file helpers rooted in the directory returned by ConnectionStr.GetPath(), joined with a
 * backslash: a timestamped append log, plain append, overwrite and read helpers, a Base64 file
 * reader, a byte writer and a login record store. Each helper catches its own exceptions. Failures
 * either vanish or are written to weblog.txt through WLlog, and readers return an empty string
 * instead of throwing. UserCheckWrite and UserCheckGet share the fixed file "infobak", so a record
 * read back is only what the last write stored, within seven days.
 */
using System;
using System.Text;
using System.IO;
using DB.BU;

namespace DB.Common
{
    public static class LogInfo
    {
        /// <summary>
        /// 写log文件。weblog
        /// </summary>
        /// <param name="content"></param>
        public static void WLlog(string content)
        {
            try
            {
                // Each entry becomes one line: for content "x" the text is the current time, two
                // spaces, "x", a space and CRLF.
                content = DateTime.Now.ToString() + "  " + content + " \r\n";
                // Appends in gb2312 and creates weblog.txt if needed; other helpers report their
                // errors here, and a failure here is silently dropped.
                File.AppendAllText(ConnectionStr.GetPath()+"\\weblog.txt", content, Encoding.GetEncoding("gb2312"));
            }
            catch(Exception e)
            { }
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filename"></param>
        public static void DeleteFile(string filename)
        {
            try
            {
                // A missing file is not an error for File.Delete; other failures such as a locked
                // file are swallowed.
                File.Delete(ConnectionStr.GetPath() + "\\" + filename);
            }
            catch(Exception e)
            {
            }
        }

        /// <summary>
        /// 在role下写日志
        /// </summary>
        /// <param name="content"></param>
        /// <param name="filename"></param>
        public static void WRoleServer(string content,string filename)
        {
            try
            {
                // Appends the content as given in UTF-8, with no timestamp or line break added, so
                // callers must supply their own separators.
                File.AppendAllText(ConnectionStr.GetPath() + "\\" + filename, content, Encoding.GetEncoding("utf-8"));
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 在role下写日志
        /// </summary>
        /// <param name="content"></param>
        /// <param name="filename"></param>
        public static void WLlogQue(string content, string filename)
        {
            try
            {
                // Unlike WRoleServer, this replaces the whole file each time.
                File.WriteAllText(ConnectionStr.GetPath() + "\\" + filename, content, Encoding.GetEncoding("utf-8"));
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 读取本地log文件信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string queLog(string filename)
        {
            try 
            {
                // A missing or unreadable file yields "", so callers cannot tell it apart from an
                // empty file.
                using (StreamReader reader = File.OpenText(ConnectionStr.GetPath() + "\\" + filename))
                {
                    return reader.ReadToEnd();
                } 
            }
            catch (Exception e)
            {
                return "";
            }
        }

        /// <summary>
        /// 记录用户登录信息
        /// </summary>
        /// <param name="str"></param>
        public static void UserCheckWrite(string str)
        {
            try
            {
                // The stored text is passed through DESencrypt.Encrypt_DES first, and UserCheckGet
                // applies Decrypt_DES to read it back.
                str = DESencrypt.Encrypt_DES(str);
                File.WriteAllText(ConnectionStr.GetPath() + "\\infobak", str);
            }
            catch (Exception e)
            {
                WLlog(e.ToString());
            }
        }

        /// <summary>
        /// 读取用户登录记录信息。七天后自动申请登录。
        /// </summary>
        /// <returns></returns>
        public static string UserCheckGet()
        {
            try
            {
                if (File.Exists(ConnectionStr.GetPath() + "\\infobak"))
                {
                    // The file's last write time ages the record: one written eight days ago is
                    // earlier than now minus seven days, so "" is returned and a new login is
                    // required.
                    if(DateTime.Now.AddDays(-7) > File.GetLastWriteTime(ConnectionStr.GetPath() + "\\infobak"))
                    {
                        WLlog("文件过期，重新登录");
                        return "";
                    }
                    string decribe = DESencrypt.Decrypt_DES(File.ReadAllText(ConnectionStr.GetPath() + "\\infobak"));
                    return decribe;
                }
                else
                {
                    WLlog("文件读取不存在");
                    return "";
                }
            }
            catch (Exception e)
            {
                WLlog(e.ToString());
                return "";
            }
        }

        /// <summary>
        /// 获取文件转字节码
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string filebyte(string filename)
        {
            try
            {
                // Returns the whole file as Base64, or "" after logging the error.
                return Convert.ToBase64String(File.ReadAllBytes(ConnectionStr.GetPath() + "\\" + filename));

            }
            catch (Exception e)
            {
                WLlog(e.ToString());
                return "";
            }
        }

        /// <summary>
        /// 字节转换成文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="bytefile"></param>
        public static void CreateFile(string filename, byte[] bytefile)
        {
            try
            {
                // Creates or overwrites the target file with exactly the given bytes.
                File.WriteAllBytes(ConnectionStr.GetPath() + "\\" + filename, bytefile);
            }
            catch (Exception e)
            {
                WLlog(e.ToString());
            }
        }

        /// <summary>
        /// 写类型
        /// </summary>
        /// <param name="content"></param>
        public static void semtype(string content)
        {
            try
            {
                // Overwrites semtype.ini in gb2312; errors are ignored.
                File.WriteAllText(ConnectionStr.GetPath() + "\\semtype.ini", content, Encoding.GetEncoding("gb2312"));
            }
            catch (Exception e)
            {
            }
        }
    }
}
