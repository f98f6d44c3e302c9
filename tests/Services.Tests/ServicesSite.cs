using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// Starts the stand-in of the maker's services (stubs/Services) from a copy in a temp folder, so what the tests
    /// send is kept there, on the port of the doWebServices setting; stops it at the end. The client's store is made
    /// there too from 003_DataDB/sql/schema.sql by its mkstore.sh, named by the registry value path (in a registry of
    /// the tests' own).
    /// </summary>
    public sealed class ServicesSite : IDisposable
    {
        readonly Process process;
        readonly string root = Path.Combine(Path.GetTempPath(), "services-tests-" + Guid.NewGuid().ToString("N"));

        public ServicesSite()
        {
            string site = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(site, "stubs", "Services", "Services.csproj")))
                site = Path.GetDirectoryName(site.TrimEnd('/', '\\'));
            site = Path.Combine(site, "stubs", "Services");
            Copy(site, root, "*.asmx", "web.config");
            Copy(Path.Combine(site, "bin"), Path.Combine(root, "bin"), "*");
            Copy(Path.Combine(site, "App_Data"), Path.Combine(root, "App_Data"), "users.xml");

            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\alrenoWebServer", "path", Path.Combine(root, "store"));
            Process sh = Process.Start(new ProcessStartInfo("sh", "sql/mkstore.sh \"" + Path.Combine(root, "store") + "\"")
            { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            sh.WaitForExit();
            Assert.Equal(0, sh.ExitCode);

            Uri url = new Uri(ConfigurationManager.AppSettings["doWebServices"]);
            process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(root, "bin", "Services.exe") + "\" " + url.Port + " \"" + root + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            for (int i = 0; ; i++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                        client.DownloadString(url + "?wsdl");
                    return;
                }
                catch (WebException) when (i < 120 && !process.HasExited)
                {
                    Thread.Sleep(500);
                }
            }
        }

        static void Copy(string from, string to, params string[] patterns)
        {
            Directory.CreateDirectory(to);
            foreach (string pattern in patterns)
                foreach (string file in Directory.GetFiles(from, pattern))
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
            Directory.Delete(root, true);
        }
    }

    [CollectionDefinition("services")]
    public class ServicesCollection : ICollectionFixture<ServicesSite>
    {
    }
}
