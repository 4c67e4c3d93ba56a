// The game's server stand-in (the real server can't be had): command line; serves REST and the quiz
// protocol on 127.0.0.1 until Ctrl-C.
using GameServer;

int httpPort = 5080, tcpPort = 5081;
int? tutorialStep = null, seasonMinutes = null;
for (int i = 0; i < args.Length; i++)
{
    if (i + 1 < args.Length && int.TryParse(args[i + 1], out var value))
    {
        switch (args[i])
        {
            case "--http-port": httpPort = value; i++; continue;
            case "--tcp-port": tcpPort = value; i++; continue;
            case "--tutorial-step": tutorialStep = value; i++; continue;
            case "--season-minutes": seasonMinutes = value; i++; continue;
        }
    }
    Console.Error.WriteLine("usage: GameServer [--http-port N] [--tcp-port N] [--tutorial-step N] [--season-minutes N]  (tutorial step 0 = first, 3 = done; a season lasts 14 days)");
    return 2;
}

using var server = Server.Start(httpPort, tcpPort, tutorialStep, seasonMinutes);
Console.WriteLine($"GameServer: http://127.0.0.1:{server.HttpPort} (REST base {server.BaseUri}), tcp 127.0.0.1:{server.TcpPort}");

var stopped = new ManualResetEventSlim();
Console.CancelKeyPress += (sender, e) =>
{
    e.Cancel = true;
    stopped.Set();
};
stopped.Wait();
return 0;
