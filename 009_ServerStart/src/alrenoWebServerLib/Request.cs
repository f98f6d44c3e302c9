/*
 * Adapts one HttpListenerContext to SimpleWorkerRequest so that HttpRuntime can run the page.
 * Request data is read from the context when ASP.NET asks for it, and status, headers and body go
 * straight into the HttpListenerResponse. Host creates one of these per request, and EndOfRequest
 * closes the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace alrenoWebServerLib
{
    /// <summary>
    /// One request of HttpListener as ASP.NET's worker request; the whole path is the file's (no path info).
    /// </summary>
    internal class Request : SimpleWorkerRequest
    {
        /// <summary>
        /// Code page 28591 is ISO-8859-1, whose chars 0–255 match bytes 0–255 one to one, so the
        /// UTF-8 bytes survive GetString unchanged.
        /// </summary>
        private static readonly Encoding latin1 = Encoding.GetEncoding(28591);
        private HttpListenerContext context;

        /// <summary>
        /// The base gets the URL path with the virtual path and its slash cut off. With "/app",
        /// "/app/x/y.aspx" gives "x/y.aspx"; with "/" (trimmed to ""), "/x/y.aspx" gives the same.
        /// The query loses its "?".
        /// </summary>
        public Request(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.Substring(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length + 1),
                   context.Request.Url.Query.TrimStart('?'), null)
        {
            this.context = context;
            context.Response.ContentEncoding = latin1;
        }

        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + context.Request.ProtocolVersion; }
        public override string GetRawUrl() { return context.Request.RawUrl; }
        /// <summary>
        /// URL-decoded and still holding the virtual path, so "/app/a%20b.aspx" gives "/app/a
        /// b.aspx". MapPath receives this through GetFilePath.
        /// </summary>
        public override string GetUriPath() { return HttpUtility.UrlDecode(context.Request.Url.AbsolutePath); }
        public override string GetFilePath() { return GetUriPath(); }
        public override string GetPathInfo() { return ""; }
        public override string GetFilePathTranslated() { return MapPath(GetFilePath()); }
        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
        public override string GetKnownRequestHeader(int index) { return context.Request.Headers[GetKnownRequestHeaderName(index)]; }
        public override string GetUnknownRequestHeader(string name) { return context.Request.Headers[name]; }

        /// <summary>
        /// Only headers without an ASP.NET index are listed, since known ones come through
        /// GetKnownRequestHeader. When there are none, the array is empty.
        /// </summary>
        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> headers = new List<string[]>();
            foreach (string name in context.Request.Headers.AllKeys)
                if (GetKnownRequestHeaderIndex(name) < 0)
                    headers.Add(new[] { name, context.Request.Headers[name] });
            return headers.ToArray();
        }

        /// <summary>
        /// Nothing is preloaded, so ASP.NET reads the whole body through ReadEntityBody, which
        /// returns 0 once the stream is used up.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() { return false; }
        public override byte[] GetPreloadedEntityBody() { return null; }
        public override int ReadEntityBody(byte[] buffer, int size) { return context.Request.InputStream.Read(buffer, 0, size); }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            context.Response.StatusCode = statusCode;
            context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            // Content-Length goes to ContentLength64 rather than a header, and a non-numeric value
            // makes long.Parse throw.
            if (index == HeaderContentLength)
                context.Response.ContentLength64 = long.Parse(value);
            else
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        /// <summary>
        /// Transfer-Encoding is never forwarded, whatever ASP.NET sets.
        /// </summary>
        public override void SendUnknownResponseHeader(string name, string value)
        {
            // HttpListener takes header characters up to 255 only: hand it the value's UTF-8 bytes, written as they are
            // (the ContentEncoding set in the constructor), as ASP.NET's header encoding sends them.
            if (!string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                context.Response.AppendHeader(name, latin1.GetString(Encoding.UTF8.GetBytes(value)));
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            context.Response.OutputStream.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                byte[] data = new byte[length];
                // The whole range is buffered at once, and only the count that this one Read
                // returns is sent, which may be fewer than length bytes.
                SendResponseFromMemory(data, file.Read(data, 0, data.Length));
            }
        }

        /// <summary>
        /// finalFlush is ignored: every call flushes.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { context.Response.OutputStream.Flush(); }
        public override void EndOfRequest() { context.Response.Close(); }
    }
}
