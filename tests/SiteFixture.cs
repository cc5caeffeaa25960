/*
 * Launches the site's run script on a free local port, passes the port in PORT, and waits until
 * ProductManage.aspx answers 200. Seed reloads the database, and Dispose kills the process.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

/// <summary>Starts the site with ./run on a free port for the test run and stops it at the end.</summary>
public class SiteFixture : IDisposable
{
    public static readonly string Root = FindRoot(AppContext.BaseDirectory);
    public readonly string BaseUrl;
    private readonly Process run;

    public SiteFixture()
    {
        int port = FreePort();
        BaseUrl = "http://127.0.0.1:" + port + "/";
        var start = new ProcessStartInfo(Path.Combine(Root, "run")) { UseShellExecute = false };
        start.Environment["PORT"] = port.ToString();
        run = Process.Start(start);
        using var client = new HttpClient();
        // Tries up to 180 times, one second apart. A refused connection surfaces from .Result as
        // an AggregateException and is retried.
        for (int i = 0; i < 180; i++)
        {
            try
            {
                if (client.GetAsync(BaseUrl + "ProductManage.aspx").Result.StatusCode == HttpStatusCode.OK) return;
            }
            catch (AggregateException) { }
            Thread.Sleep(1000);
        }
        // Stops the started process before throwing, so it is not left running.
        Dispose();
        throw new TimeoutException("the site did not answer on " + BaseUrl);
    }

    /// <summary>Replaces the rows of the site's database with tests/seed.sql.</summary>
    public void Seed()
    {
        var sqlite = Process.Start("sqlite3", new[] { Path.Combine(Root, "src/App_Data/site.db"), ".read " + Path.Combine(Root, "tests/seed.sql") });
        sqlite.WaitForExit();
        if (sqlite.ExitCode != 0) throw new InvalidOperationException("seed.sql failed");
    }

    public void Dispose()
    {
        Process.Start("kill", run.Id.ToString()).WaitForExit();
        run.WaitForExit();
    }

    private static string FindRoot(string dir)
    {
        // Walks up parent directories until one holds run. The trim is needed because
        // GetDirectoryName of "a/b/" returns "a/b".
        return File.Exists(Path.Combine(dir, "run")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
    }

    /// <summary>A port that is free, with the next one (the FastCGI server's) free too.</summary>
    private static int FreePort()
    {
        while (true)
        {
            // Port 0 lets the system pick a free port. The loop repeats until the port above it
            // can also be bound.
            var first = new TcpListener(IPAddress.Loopback, 0);
            first.Start();
            int port = ((IPEndPoint)first.LocalEndpoint).Port;
            try
            {
                var next = new TcpListener(IPAddress.Loopback, port + 1);
                next.Start();
                next.Stop();
                return port;
            }
            catch (SocketException) { }
            finally { first.Stop(); }
        }
    }
}
