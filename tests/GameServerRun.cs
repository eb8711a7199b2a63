using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

/// <summary>
/// The game server stand-in (stubs/GameServer) run for a test class on a port that was free when
/// the tests loaded, which is where every test's game is pointed; stopped when the class's tests
/// are done.
/// </summary>
public sealed class GameServerRun : IDisposable
{
    /// <summary>What the server's country lookup answers.</summary>
    public const string Country = "VN";

    private static int _port;
    private readonly Process _process;

    /// <summary>The game reads the setting into its addresses when its classes load, so it is set
    /// before any test runs.</summary>
    [ModuleInitializer]
    internal static void PointTheGameAtAFreePort()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        _port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + _port);
    }

    public GameServerRun()
    {
        // Built beside the tests: tests/bin/<configuration>/<framework> and stubs/GameServer/bin/...
        string dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "GameServer", "bin")), "GameServer.dll");
        var start = new ProcessStartInfo("dotnet") { ArgumentList = { dll }, RedirectStandardOutput = true };
        start.Environment["GAME_SERVER_PORT"] = _port.ToString();
        start.Environment["GAME_SERVER_COUNTRY"] = Country;
        start.Environment.Remove("GAME_SERVER_DATA");
        _process = Process.Start(start);
        // Its first line says it is listening; the rest of its log is read and dropped.
        _process.StandardOutput.ReadLine();
        _ = _process.StandardOutput.ReadToEndAsync();
    }

    public void Dispose()
    {
        _process.Kill();
        _process.Dispose();
    }
}
