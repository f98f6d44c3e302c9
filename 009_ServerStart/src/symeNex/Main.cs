using System;
using System.Threading;
using Mono.Unix;
using Mono.Unix.Native;

namespace symeNex
{
    public static class Program
    {
        /// <summary>
        /// Starts the server and runs until a line arrives on standard input or SIGTERM/SIGINT.
        /// </summary>
        public static void Main()
        {
            ServerStart server = new ServerStart();
            server.Start();
            ManualResetEvent stop = new ManualResetEvent(false);
            new Thread(() => { if (Console.ReadLine() != null) stop.Set(); }) { IsBackground = true }.Start();
            new Thread(() => { UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGTERM), new UnixSignal(Signum.SIGINT) }); stop.Set(); }) { IsBackground = true }.Start();
            stop.WaitOne();
            server.Stop();
        }
    }
}
