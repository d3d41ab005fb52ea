/*
 * Each test runs against a python3 server started from mmlog.py on a free loopback port, which the
 * app reaches through MMLOG_URL, and begins on LoginPage with the tutorial done and no email
 * stored. The tests type into the email entry and tap OK, then judge the result by the lines of
 * mmlog.log, the app's saved data file and the text gathered in Screen.Out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Dr.SybeLia;
using Phone;
using Xunit;

/// <summary>Through LoginPage as the app opens it, against the log server's replacement in stubs/mmlog.</summary>
public class LoginTests : IDisposable
{
    static readonly string ServerFolder = Path.Combine(FindRepository(AppContext.BaseDirectory), "stubs", "mmlog");
    static readonly string Log = Path.Combine(ServerFolder, "mmlog.log");
    readonly Process _server;

    public LoginTests()
    {
        // Port 0 lets the system pick a free port, and the listener is stopped at once so the
        // server can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        _server = Process.Start("python3", $"\"{Path.Combine(ServerFolder, "mmlog.py")}\" {port}");
        Environment.SetEnvironmentVariable("MMLOG_URL", $"http://127.0.0.1:{port}/app/mmLog.php");
        // Polls every 100 ms until the server accepts a connection; after 100 retries the filter
        // no longer holds and the SocketException escapes the constructor.
        for (int attempt = 0; ; attempt++)
        {
            try { using (new TcpClient("127.0.0.1", port)) break; }
            catch (SocketException) when (attempt < 100) { Thread.Sleep(100); }
        }

        User.Launch(tutorialDone: true, emailStored: false);
        Assert.IsType<LoginPage>(Screen.Current);
    }

    public void Dispose()
    {
        _server.Kill();
        Environment.SetEnvironmentVariable("MMLOG_URL", null);
    }

    /// <summary>
    /// Walks up from the build folder to the first folder holding stubs/mmlog; if none has it, the
    /// root's parent is null and Path.Combine throws.
    /// </summary>
    static string FindRepository(string folder) =>
        Directory.Exists(Path.Combine(folder, "stubs", "mmlog")) ? folder : FindRepository(Path.GetDirectoryName(folder));

    static bool Logged(string address) => File.Exists(Log) && File.ReadAllLines(Log).Contains(address);

    /// <summary>Taps OK and waits for the main page; fails, rather than hangs, if the app hangs on it.</summary>
    static void TapOkAndWaitForMainPage()
    {
        Assert.True(Task.Run(() => User.Does("tap", "button: OK")).Wait(10000), "the app hangs on OK");
        User.WaitFor<MainPage>();
    }

    [Fact]
    public void ValidAddressIsLoggedStoredAndOpensMainPage()
    {
        // The N format gives 32 hex digits, so each run posts an address that no earlier run left
        // in the log.
        string address = $"user{Guid.NewGuid():N}@example.info";
        User.Does("type", "entry: (Email)", address);
        TapOkAndWaitForMainPage();

        Assert.True(DataHolder.Instance.eMailStored);
        Assert.True(Logged(address));
        Assert.IsType<MainPage>(Screen.Current);
        Assert.NotNull(User.Stored("eMailStored", true));
    }

    [Fact]
    public void UnreachableServerRecordsTheEmailAsNotStoredAndOpensMainPage()
    {
        // Waiting for the exit ensures nothing listens on the port when the app posts.
        _server.Kill();
        _server.WaitForExit();
        User.Does("type", "entry: (Email)", "offline@example.com");
        TapOkAndWaitForMainPage();

        Assert.Contains("\"eMailStored\":false", User.Stored("email", "offline@example.com"));
    }

    [Fact]
    public void InvalidAddressShowsAnAlertAndPostsNothing()
    {
        User.Does("type", "entry: (Email)", "name@");
        User.Does("tap", "button: OK");

        Assert.Contains("alert: Invalid email | Please use a valid email address | [OK]", Screen.Out.ToString());
        Assert.False(Logged("name@"));
        Assert.IsType<LoginPage>(Screen.Current);
    }
}
