using System;
using System.Web.Hosting;

namespace alrenoWebServerLib
{
    /// <summary>
    /// The embedded ASP.NET server that symeNex starts: serves physicalPath under virtualPath on
    /// loopback:port through System.Web's hosting. The host runs in the site's own AppDomain, so
    /// this assembly must stand in the site's bin/ (the build puts it there); when it is missing,
    /// Start throws FileNotFoundException.
    /// </summary>
    public class Server
    {
        private int port;
        private string virtualPath;
        private string physicalPath;
        private Host host;

        public Server(int port, string virtualPath, string physicalPath)
        {
            this.port = port;
            this.virtualPath = virtualPath;
            this.physicalPath = physicalPath;
        }

        /// <summary>
        /// Returns once listening; throws when the port is taken.
        /// </summary>
        public void Start()
        {
            host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), virtualPath, physicalPath);
            host.Start(port);
        }

        public void Stop()
        {
            if (host != null)
                host.Stop();
            host = null;
        }
    }
}
