using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web3.Tests
{
    /// <summary>
    /// The running site for the page tests: a copy of the site root (010_Web3/src/Web3/_0 with its bin/) in a temp
    /// folder with a store of its own (003's mkstore.sh), named by the registry value `path` in a registry of the tests'
    /// own (MONO_REGISTRY_PATH), served by the program's start (symeNex.ServerStart) on a free loopback port, with the
    /// services stand-in (stubs/Services) on another, signed in through Login.aspx as the stand-in's user "demo".
    /// </summary>
    public sealed class SiteFixture : IDisposable
    {
        public readonly string Root;                  // the site folder (registry `path`); the store is Root/cs/jbs.dll
        public readonly string Url;                   // http://127.0.0.1:<port>/
        public readonly HttpClient Client;            // signed in; keeps its cookies; does not follow redirects
        readonly string temp = Path.Combine(Path.GetTempPath(), "web3-tests-" + Guid.NewGuid().ToString("N"));
        readonly Process services;
        readonly symeNex.ServerStart server;

        public SiteFixture()
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "010_Web3")))
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            Root = Path.Combine(temp, "site");
            // Mono writes its registry again at exit: keep it beside the tests, not in the temp folder deleted at the end
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));

            string svc = Path.Combine(temp, "services"), svcFrom = Path.Combine(repo, "stubs", "Services");
            Copy(svcFrom, svc, d => d == "bin" || d == "App_Data", f => f.EndsWith(".asmx") || f.EndsWith(".config") || f.EndsWith(".dll") || f.EndsWith(".exe") || f == "users.xml");
            int svcPort = FreePort();
            services = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(svc, "bin", "Services.exe") + "\" " + svcPort + " \"" + svc + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });

            Copy(Path.Combine(repo, "010_Web3", "src", "Web3", "_0"), Root, d => d != "cs" && d != "obj", f => !f.EndsWith(".cs") && !f.EndsWith(".txt"));
            string config = Path.Combine(Root, "web.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:8091/", "http://127.0.0.1:" + svcPort + "/"));
            Process mk = Process.Start(new ProcessStartInfo("sh", "\"" + Path.Combine(repo, "003_DataDB", "sql", "mkstore.sh") + "\" \"" + Root + "\"") { UseShellExecute = false });
            mk.WaitForExit();
            Assert.Equal(0, mk.ExitCode);

            RegistData.RegistData reg = new RegistData.RegistData();
            reg.WTRegedit("path", Root);
            int port = FreePort();
            reg.WTRegedit("port", port.ToString());
            server = new symeNex.ServerStart();
            server.Start();
            Url = "http://127.0.0.1:" + reg.GetRegistData("port") + "/";

            for (int i = 0; ; i++)
                try { using (WebClient wc = new WebClient()) wc.DownloadString("http://127.0.0.1:" + svcPort + "/do.asmx?wsdl"); break; }
                catch (WebException) when (i < 120 && !services.HasExited) { Thread.Sleep(500); }

            Client = NewClient();
            HttpResponseMessage r = SignIn(Client, "demo", "demo123");
            Assert.Equal(HttpStatusCode.Found, r.StatusCode);
        }

        /// <summary>t_account ids of the stand-in user's accounts (demo_baidu 132, demo_sogou 1901)</summary>
        public int BaiduId { get { return Convert.ToInt32(Sql("select id from t_account where username='demo_baidu'").Rows[0][0]); } }
        public int SogouId { get { return Convert.ToInt32(Sql("select id from t_account where username='demo_sogou'").Rows[0][0]); } }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static void Copy(string from, string to, Func<string, bool> dir, Func<string, bool> file)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                if (file(Path.GetFileName(f)))
                    File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                if (dir(Path.GetFileName(d)))
                    Copy(d, Path.Combine(to, Path.GetFileName(d)), dir, file);
        }

        /// <summary>a client of its own (a new session), keeping cookies, not following redirects</summary>
        public HttpClient NewClient()
        {
            return new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
            { BaseAddress = new Uri(Url), Timeout = TimeSpan.FromMinutes(2) };
        }

        /// <summary>signs in through Login.aspx (the page's postback of its image button)</summary>
        public HttpResponseMessage SignIn(HttpClient client, string user, string pwd)
        {
            return PostBack("Login.aspx", client, "txtUserName", user, "txtPass", pwd, "BtnImg_dbtnOk.x", "1", "BtnImg_dbtnOk.y", "1");
        }

        public HttpResponseMessage Get(string url, HttpClient client = null)
        {
            return (client ?? Client).GetAsync(url).Result;
        }

        /// <summary>a plain form POST of name/value pairs</summary>
        public HttpResponseMessage Post(string url, HttpClient client, params string[] fields)
        {
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < fields.Length; i += 2)
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return (client ?? Client).PostAsync(url, new FormUrlEncodedContent(form)).Result;
        }

        /// <summary>a postback: GETs the page, then posts its hidden fields (view state, event validation) with these</summary>
        public HttpResponseMessage PostBack(string url, HttpClient client, params string[] fields)
        {
            return PostBackFrom(Text(Get(url, client)), url, client, fields);
        }

        /// <summary>a postback of a page already answered: posts its hidden fields with these</summary>
        public HttpResponseMessage PostBackFrom(string page, string url, HttpClient client, params string[] fields)
        {
            List<string> all = new List<string>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                if (name != "" && !fields.Contains(name))
                    all.AddRange(new[] { name, WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value) });
            }
            all.AddRange(fields);
            return Post(url, client, all.ToArray());
        }

        /// <summary>calls an [AjaxMethod] through the AjaxPro handler; answers its {"value":...,"error":...}</summary>
        public JObject Ajax(string type, string method, object args, HttpClient client = null)
        {
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "ajaxpro/" + type + ",Web3.ashx")
            { Content = new StringContent(JsonConvert.SerializeObject(args ?? new { }), Encoding.UTF8, "application/json") };
            req.Headers.Add("X-AjaxPro-Method", method);
            return JObject.Parse(Text((client ?? Client).SendAsync(req).Result));
        }

        public static string Text(HttpResponseMessage r)
        {
            return r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>reads the store</summary>
        public DataTable Sql(string sql)
        {
            return DataDB.GetData.GetDataSet(sql, Root).Tables[0];
        }

        /// <summary>fills the store; rows affected</summary>
        public int Exec(string sql)
        {
            return DataDB.GetData.ExecNoQ(sql, Root);
        }

        public void Dispose()
        {
            server.Stop();
            if (!services.HasExited)
                services.Kill();
            services.WaitForExit();
            try { Directory.Delete(temp, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
