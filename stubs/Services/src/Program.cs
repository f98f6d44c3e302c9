// Stand-in for the maker's web services: serves this ASMX site on loopback through the program's own embedded
// server (alrenoWebServerLib, 009_ServerStart).
// Usage: mono bin/Services.exe [port=8091] [root=the folder above bin/]; runs until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace Services
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8091;
            string root = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            new alrenoWebServerLib.Server(port, "/", root).Start();
            Console.WriteLine("Services stand-in: http://127.0.0.1:{0}/ from {1}", port, root);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
