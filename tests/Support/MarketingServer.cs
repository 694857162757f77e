// The cross-promotion server for a test, started as the README starts it for runs: python3's static
// file server on 127.0.0.1, serving the record and the image in stubs/MarketingServer.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

public sealed class MarketingServer : IDisposable
{
    public const int Port = 8642;
    // The button's url setting; the game adds its id ("02").
    public const string Url = "http://localhost:8642/data.g";

    public static string Folder
    {
        get
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "stubs", "MarketingServer"))) return Path.Combine(d.FullName, "stubs", "MarketingServer");
            throw new DirectoryNotFoundException("stubs/MarketingServer");
        }
    }

    readonly Process process;

    public MarketingServer()
    {
        ProcessStartInfo start = new ProcessStartInfo("python3") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string arg in new[] { "-m", "http.server", "--bind", "127.0.0.1", Port.ToString(), "--directory", Folder }) start.ArgumentList.Add(arg);
        process = Process.Start(start);
        process.OutputDataReceived += (s, e) => { };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("localhost", Port)) return; }
            catch (SocketException) { Thread.Sleep(50); }
        }
        Dispose();
        throw new InvalidOperationException("the marketing server did not start");
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
        process.Dispose();
    }
}
