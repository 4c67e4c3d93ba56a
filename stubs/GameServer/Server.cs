// The game's server stand-in (the real server can't be had): starts the REST side (Kestrel) and the
// quiz side (TcpListener), both on 127.0.0.1 only, and holds every player's state in memory.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http.Features;

namespace GameServer;

/// <summary>Timings and odds of the quiz matches; read when a match starts, so tests may shorten them.</summary>
public sealed class QuizSettings
{
    public int Rounds { get; set; } = 7;
    /// <summary>Round length sent in PREP (the game's timer).</summary>
    public int RoundSeconds { get; set; } = 10;
    /// <summary>From the client's TIME to GAME (the "matchmaking").</summary>
    public int MatchmakingMs { get; set; } = 300;
    /// <summary>From PREP to the moment the question shows (PREP's start time).</summary>
    public int IntermissionMs { get; set; } = 1000;
    /// <summary>The opponent answers this long after the question shows.</summary>
    public int OpponentMinMs { get; set; } = 500;
    public int OpponentMaxMs { get; set; } = 2000;
    public int OpponentCorrectPercent { get; set; } = 65;
    /// <summary>How often the opponent gives no answer at all; the rest of the time it answers wrong.</summary>
    public int OpponentSilentPercent { get; set; } = 10;
    /// <summary>How often the opponent attacks in a round (a freeze, blackout or rush at random, halfway to its answer).</summary>
    public int OpponentAttackPercent { get; set; } = 20;
    /// <summary>From the end of a round (THEY) to the next PREP; the game gives up after 6 s.</summary>
    public int BetweenRoundsMs { get; set; } = 500;

    internal QuizSettings Copy() => (QuizSettings)MemberwiseClone();
}

public sealed partial class Server : IDisposable
{
    private readonly WebApplication http;
    private readonly TcpListener tcp;
    private readonly CancellationTokenSource stopping = new CancellationTokenSource();
    private readonly ConcurrentDictionary<string, int> forcedStatus = new ConcurrentDictionary<string, int>();
    private readonly int tutorialStep;
    private readonly long seasonMs;

    /// <summary>Guards all player and match state; REST calls and match updates take it in turn.</summary>
    internal readonly object Gate = new object();

    private Server(int httpPort, int tcpPort, int tutorialStep, double seasonMinutes, QuizSettings quiz)
    {
        this.tutorialStep = tutorialStep;
        seasonMs = (long)(seasonMinutes * 60_000);
        seasonEnds = Clock.Now + seasonMs;
        Quiz = quiz ?? new QuizSettings();
        tcp = new TcpListener(IPAddress.Loopback, tcpPort);
        tcp.Start();
        TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;

        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = Array.Empty<string>() });
        builder.Logging.ClearProviders();
        builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
        builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, httpPort));
        http = builder.Build();
        http.Run(HandleAsync); // every request to HandleAsync (the terminal middleware, not WebApplication.Run)
        try
        {
            http.StartAsync().GetAwaiter().GetResult();
        }
        catch
        {
            tcp.Stop();
            throw;
        }
        var address = http.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        HttpPort = new Uri(address).Port;
        _ = Task.Run(ServeTcpAsync);
    }

    public int HttpPort { get; }

    public int TcpPort { get; }

    /// <summary>The game's REST base: http://127.0.0.1:{HttpPort}/v1</summary>
    public Uri BaseUri => new Uri($"http://127.0.0.1:{HttpPort}/v1");

    public QuizSettings Quiz { get; }

    /// <summary>
    /// Port 0 picks a free loopback port; tutorialStep is where new players start (default 0, the first; 3 = done);
    /// seasonMinutes is each season's length (default 14 days); quiz the match settings (default QuizSettings).
    /// </summary>
    public static Server Start(int httpPort = 0, int tcpPort = 0, int? tutorialStep = null, double? seasonMinutes = null, QuizSettings quiz = null) =>
        new Server(httpPort, tcpPort, tutorialStep ?? 0, seasonMinutes ?? 14 * 24 * 60, quiz);

    /// <summary>Every REST path starting with pathPrefix (relative to /v1, e.g. "/online"; "/" = all) answers status with an empty body.</summary>
    public void ForceStatus(string pathPrefix, int status) => forcedStatus[Normalize(pathPrefix)] = status;

    /// <summary>Clears one forced prefix, or all of them when pathPrefix is null.</summary>
    public void ClearForcedStatus(string pathPrefix = null)
    {
        if (pathPrefix == null)
            forcedStatus.Clear();
        else
            forcedStatus.TryRemove(Normalize(pathPrefix), out _);
    }

    public void Dispose()
    {
        stopping.Cancel();
        tcp.Stop();
        http.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)http).Dispose();
        lock (Gate)
        {
            foreach (var match in matches.Values)
                match.Cancel();
            matches.Clear();
        }
    }

    private static string Normalize(string prefix)
    {
        prefix = "/" + (prefix ?? string.Empty).TrimStart('/');
        return prefix.StartsWith("/v1/") || prefix == "/v1" ? prefix[3..] : prefix;
    }

    private async Task HandleAsync(HttpContext context)
    {
        var request = context.Request;
        var response = context.Response;
        string body;
        using (var reader = new StreamReader(request.Body, Encoding.UTF8))
            body = await reader.ReadToEndAsync();
        var path = request.Path.Value ?? string.Empty;
        Reply reply;
        if (path != "/v1" && !path.StartsWith("/v1/"))
            reply = new Reply(404);
        else
        {
            path = path[3..];
            var forced = forcedStatus.Where(f => path.StartsWith(f.Key)).OrderByDescending(f => f.Key.Length).Select(f => f.Value).FirstOrDefault();
            reply = forced != 0 ? new Reply(forced) : Dispatch(request.Method, path, name => request.Headers[name].ToString(), body);
        }
        response.StatusCode = reply.Status;
        if (reply.Status == 209)
            context.Features.Get<IHttpResponseFeature>().ReasonPhrase = "Conflict Resolution";
        if (reply.Header != null)
            response.Headers[reply.Header] = reply.HeaderValue;
        if (reply.Body != null)
        {
            response.ContentType = reply.ContentType;
            response.ContentLength = Encoding.UTF8.GetByteCount(reply.Body);
            await response.WriteAsync(reply.Body);
        }
    }

    private async Task ServeTcpAsync()
    {
        while (!stopping.IsCancellationRequested)
        {
            TcpClient client;
            try
            {
                client = await tcp.AcceptTcpClientAsync(stopping.Token);
            }
            catch (Exception) when (stopping.IsCancellationRequested)
            {
                return;
            }
            catch (SocketException)
            {
                continue;
            }
            _ = Task.Run(() => QuizMatch.ServeAsync(this, client, stopping.Token));
        }
    }

    /// <summary>Leaves Ctrl-C and SIGTERM to the program (and the test process) instead of the web host.</summary>
    private sealed class QuietLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
