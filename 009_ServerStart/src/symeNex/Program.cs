/*
 * Starts an embedded web server rooted at a physical path read from the registry value "path". It
 * first tries the port stored under "port". If that fails, it tries random ports until one starts,
 * then saves the working port back to the registry. Every outcome is appended to log.txt in the
 * physical path using GB2312 encoding. Stop does nothing until Start has loaded a path.
 */
using System;
using alrenoWebServerLib;
using System.IO;

namespace symeNex
{
    public class ServerStart
    {
        private string physicalPath;

        private alrenoWebServerLib.Server server = null;

        private bool createServer(Random random, string virtualPath, out int Port)
        {
            bool check = false;
            // The upper bound of Random.Next is exclusive, so ports range from 1000 to 65534.
            Port = random.Next(1000, 65535);
            try
            {
                server = new Server(Port, virtualPath, physicalPath);
                server.Start();
                WLog("开启服务成功，端口" + Port);
                check = true;
            }
            catch (Exception e)
            {
                WLog("开启服务失败，端口" + Port + e.ToString());
                check = false;
            }
            return check;
        }

        /// <summary>
        /// Returns false when the stored port is missing or not an integer (GetRegistData yields
        /// "", which TryParse rejects) or when the server throws, which makes Start fall back to
        /// random ports.
        /// </summary>
        private bool createServerL(RegistData.RegistData reg, string virtualPath, out int port)
        {
            bool check = false;
            port = -1;
            try
            {
                string sport = reg.GetRegistData("port");
                if (int.TryParse(sport, out port))
                {
                    server = new Server(port, virtualPath, physicalPath);
                    server.Start();
                    WLog("开启服务成功，端口" + port);
                    check = true;
                }
                else
                {
                    WLog("没有从注册表中读取到端口");
                }
            }
            catch (FileNotFoundException)
            {
                WLog("文件被删除");
                // Counts as success, so Start skips the random-port loop and leaves the stored
                // port unchanged.
                check = true;
            }
            catch (Exception e)
            {
                WLog("开启服务失败，端口" + port + e.ToString());
            }
            return check;
        }

        private void WLog(string content)
        {
            File.AppendAllText(physicalPath + "\\log.txt", DateTime.Now.ToString() + " " + content + "\r\n"
                    , System.Text.Encoding.GetEncoding("gb2312"));
        }

        public void Start()
        {
            RegistData.RegistData r = new RegistData.RegistData();
            string virtualPath = "/";
            physicalPath = r.GetRegistData("path");//从注册表中读取物理路径
            // With no registered path, nothing starts, and Stop later returns at once.
            if (string.IsNullOrEmpty(physicalPath))
            {
                return;
            }
            bool check = false;
            int port = 0;
            check = createServerL(r, virtualPath, out port);
            if (!check)
            {
                Random random = new Random();
                // Keeps drawing a new random port until one server starts. The empty body is
                // intentional, because all the work happens in the condition.
                while (createServer(random, virtualPath, out port) == false)
                {
                    ;
                }
                // Written only after the fallback succeeds, so the next Start tries this port
                // first.
                r.WTRegedit("port", port.ToString());//将端口保存到注册表
            }
        }

        public void Stop()
        {
            if (string.IsNullOrEmpty(physicalPath))
            {
                return;
            }
            try
            {
                if (server != null)
                    server.Stop();
                RegistData.RegistData r = new RegistData.RegistData();
                // Logs the port read from the registry, which can differ from the running server's
                // port when that read fails.
                WLog("停止服务"+r.GetRegistData("port"));
            }
            catch (Exception e)
            {
                WLog("停止服务失败" + e.ToString());
            }
        }
    }
}
