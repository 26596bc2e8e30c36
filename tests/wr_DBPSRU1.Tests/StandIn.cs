using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;
using wr_DBPSRU1;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the stand-in web service on a free loopback port with a fresh data folder, and writes the
// Server.dat that wr_WS1 reads from the working directory.
public class StandIn : IDisposable
{
    public string cData = Path.Combine(Path.GetTempPath(), "wr_DBPSRU1-" + Guid.NewGuid().ToString("N"));
    public string cHost;
    Process pServer;

    public StandIn()
    {
        cHost = "127.0.0.1:" + FreePort();
        // The service gets only the port number and the data folder, and both paths are quoted so
        // spaces survive.
        ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WS_JALVORO2.exe") + "\" " + cHost.Split(':')[1] + " \"" + cData + "\"");
        psi.UseShellExecute = false;
        psi.RedirectStandardOutput = true;
        pServer = Process.Start(psi);
        // Blocks until the service prints a first line; null means its output closed first, which
        // is taken as a failed start.
        if (pServer.StandardOutput.ReadLine() == null)
        {
            throw new Exception("The stand-in web service did not start.");
        }
        File.WriteAllText("Server.dat", cHost + "\n");
    }

    public void Dispose()
    {
        pServer.Kill();
        File.Delete("Server.dat");
        Directory.Delete(cData, true);
    }

    public static int FreePort()
    {
        // Port 0 lets the system pick an unused port; the listener stops at once and only the
        // number is kept.
        TcpListener tl = new TcpListener(IPAddress.Loopback, 0);
        tl.Start();
        int nPort = ((IPEndPoint)tl.LocalEndpoint).Port;
        tl.Stop();
        return nPort;
    }

    // Sets on a DB_ELBEDEX1 or DatabaseBridge what Connect sets behind the licence check.
    public static T Behind<T>(T oCaller, string cClass)
    {
        BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
        // A field missing on T makes GetField return null and SetValue throw; a cClass of "X"
        // gives "wr_DBPSRU1.X_WS".
        typeof(T).GetField("cClassName", bf).SetValue(oCaller, "wr_DBPSRU1." + cClass + "_WS");
        typeof(T).GetField("cPortType", bf).SetValue(oCaller, "0");
        typeof(T).GetField("_obj1", bf).SetValue(oCaller, Activator.CreateInstance(typeof(wr_WS1).Assembly.GetType("wr_DBPSRU1." + cClass + "_WS")));
        return oCaller;
    }

    // Serves one page on 127.0.0.1: each request gets the answer built from it, until the listener stops.
    public static HttpListener Page(string cPath, Func<HttpListenerRequest, string> fAnswer)
    {
        HttpListener hl = new HttpListener();
        hl.Prefixes.Add(cPath);
        hl.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    // Stopping or disposing the listener makes GetContext throw, and the empty
                    // catch turns that into the end of the loop.
                    HttpListenerContext ctx = hl.GetContext();
                    byte[] bOut = Encoding.UTF8.GetBytes(fAnswer(ctx.Request));
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(bOut, 0, bOut.Length);
                    ctx.Response.Close();
                }
            }
            catch
            {
            }
        }) { IsBackground = true }.Start();
        return hl;
    }
}

/// <summary>
/// xUnit makes one StandIn for all classes in this collection and disposes it after the last of
/// them.
/// </summary>
[CollectionDefinition("stand-in")]
public class StandInCollection : ICollectionFixture<StandIn>
{
}
