/*
 * Listens on loopback and hands each request, wrapped as Request, to HttpRuntime.ProcessRequest
 * inside the application's AppDomain. Start must run before Stop, which closes the listener and so
 * ends the accept loop.
 */
using System;
using System.Net;
using System.Web;

namespace alrenoWebServerLib
{
    /// <summary>
    /// Lives in the site's AppDomain: listens on loopback and hands each request to ASP.NET.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        private HttpListener listener;

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                // The next accept is queued before this request is handled, so requests can
                // overlap. After Close, EndGetContext throws and the catch ends the loop.
                listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }
            HttpRuntime.ProcessRequest(new Request(context));
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the cross-domain proxy keeps
        /// working for as long as the server runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
