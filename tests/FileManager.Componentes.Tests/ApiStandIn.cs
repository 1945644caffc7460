using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using FileManager.Componentes.Services.Autenticacion;

namespace FileManager.Componentes.Tests;

/// <summary>
/// Starts the FileManager API stand-in (stubs/FileManagerApi, built beside the tests) on a free
/// loopback port, and points ApiUrlFileManager at it through the environment, where ApiBaseService
/// reads it.
/// </summary>
public sealed class ApiStandIn : IDisposable
{
    private static long _ultimaReferencia = 1000;
    private readonly Process _proceso;

    public ApiStandIn()
    {
        var puerto = new TcpListener(IPAddress.Loopback, 0);
        puerto.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)puerto.LocalEndpoint).Port}";
        puerto.Stop();
        var inicio = new ProcessStartInfo("dotnet", $"FileManagerApi.dll --urls {url}") { WorkingDirectory = AppContext.BaseDirectory };
        inicio.Environment["Logging__LogLevel__Default"] = "Warning";
        _proceso = Process.Start(inicio)!;
        Environment.SetEnvironmentVariable("ApiUrlFileManager", url);
        using var cliente = new HttpClient();
        for (var intento = 0; ; intento++)
        {
            try
            {
                cliente.GetAsync(url).Wait();
                return;
            }
            catch (AggregateException) when (intento < 100)
            {
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>A token service with a token, as a host hands the components one.</summary>
    public static TokenService Tokens()
    {
        var tokens = new TokenService();
        tokens.SetToken("prueba");
        return tokens;
    }

    /// <summary>A reference that no other test uses, so each test has its own case file.</summary>
    public static long NuevaReferencia() => Interlocked.Increment(ref _ultimaReferencia);

    public void Dispose() => _proceso.Kill();
}

[CollectionDefinition("API")]
public class ApiCollection : ICollectionFixture<ApiStandIn>
{
}
