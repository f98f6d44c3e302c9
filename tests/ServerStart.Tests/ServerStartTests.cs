/*
 * Starts ServerStart on a site folder built in the static constructor. It checks that the server
 * answers a posted page on the port read from the registry, logs that port and stops. When the
 * stored port is taken, the server must pick another one and save it back. Both tests share the
 * folder and the registry, and each writes its own port value first.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Xunit;

public class ServerStartTests
{
    static readonly string site = Path.Combine(Path.GetTempPath(), "symeNexSite" + Guid.NewGuid().ToString("N"));
    static readonly RegistData.RegistData reg;

    /// <summary>
    /// The registry path is set before the first registry access. The server library is copied into
    /// the site's bin, and p.aspx echoes the form field a.
    /// </summary>
    static ServerStartTests()
    {
        // Mono keeps HKLM in files: point it at a folder of this run's own.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", site + "-registry");
        Directory.CreateDirectory(Path.Combine(site, "bin"));
        File.Copy(typeof(alrenoWebServerLib.Server).Assembly.Location, Path.Combine(site, "bin", "alrenoWebServerLib.dll"));
        File.WriteAllText(Path.Combine(site, "p.aspx"), "<%@ Page Language=\"C#\" %><%= Request.Form[\"a\"] %>");
        reg = new RegistData.RegistData();
        reg.WTRegedit("path", site);
    }

    static int FreePort()
    {
        // Port 0 lets the OS pick a free port, which is released again for the server to claim.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string Post(int port)
    {
        using (HttpClient client = new HttpClient())
            return client.PostAsync("http://127.0.0.1:" + port + "/p.aspx", new StringContent("a=42", Encoding.ASCII, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
    }

    [Fact]
    public void ServesOnTheRegistryPortLogsAndStops()
    {
        int port = FreePort();
        reg.WTRegedit("port", port.ToString());
        symeNex.ServerStart server = new symeNex.ServerStart();
        server.Start();
        Assert.Equal("42", Post(port));
        // log.txt in the site folder is read as gb2312 and must name the port after 端口.
        Assert.Contains("端口" + port, File.ReadAllText(Path.Combine(site, "log.txt"), Encoding.GetEncoding("gb2312")));
        server.Stop();
        Assert.ThrowsAny<Exception>(() => Post(port));
    }

    [Fact]
    public void FallsBackToAnotherPortWhenTakenAndSavesIt()
    {
        TcpListener taken = new TcpListener(IPAddress.Loopback, 0);
        taken.Start();
        int port = ((IPEndPoint)taken.LocalEndpoint).Port;
        reg.WTRegedit("port", port.ToString());
        symeNex.ServerStart server = new symeNex.ServerStart();
        server.Start();
        int saved = int.Parse(reg.GetRegistData("port"));
        Assert.NotEqual(port, saved);
        Assert.Equal("42", Post(saved));
        server.Stop();
        taken.Stop();
    }
}
