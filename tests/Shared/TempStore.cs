using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// A site folder in a temp directory named by the registry value path (in a registry of the run's own, not the
/// machine's), with both stores made from 003_DataDB/sql/schema.sql by its mkstore.sh (copied into the output's sql/).
/// </summary>
public class TempStore : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "store-" + Guid.NewGuid().ToString("N"));
    public readonly string Site;

    public TempStore()
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Site = Path.Combine(Root, "site");
        Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\alrenoWebServer", "path", Site);
        Process sh = Process.Start(new ProcessStartInfo("sh", "sql/mkstore.sh \"" + Site + "\"")
        { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
        sh.WaitForExit();
        Assert.Equal(0, sh.ExitCode);
    }

    public void Dispose()
    {
        Directory.Delete(Root, true);
    }
}
