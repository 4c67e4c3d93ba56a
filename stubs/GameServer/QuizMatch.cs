// The game's server stand-in (the real server can't be had): one quiz match over the game's TCP
// protocol. After AUTH and TIME it answers TIME, sends GAME, then per round PREP, QUIZ, the
// opponent's attack (AT01..AT03, now and then) and ANSW, TRUE and THEY, and at the end OVER; it
// plays the opponent itself.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading.Channels;

namespace GameServer;

internal sealed class QuizMatch
{
    private const int Answer = 0; // event kind; 1..9 are the powerup ids

    private readonly Server server;
    private readonly Player player;
    private readonly string opponentName, opponentAvatar;
    private readonly Channel<(int Kind, int Round, int Value)> events = Channel.CreateUnbounded<(int, int, int)>();
    private readonly CancellationTokenSource cancel = new CancellationTokenSource();
    private readonly object sendLock = new object();
    private readonly Random random = new Random();
    private QuizSettings settings;
    private Stream stream;
    private bool started, gameSent;
    private int score, opponentScore, correctCount;

    public QuizMatch(Server server, Player player, long gameId, bool single, string opponentName, string opponentAvatar)
    {
        this.server = server;
        this.player = player;
        GameId = gameId;
        PlayerId = player.Id;
        Single = single;
        this.opponentName = single ? string.Empty : opponentName;
        this.opponentAvatar = single ? string.Empty : opponentAvatar;
    }

    public long GameId { get; }

    public long PlayerId { get; }

    public bool Single { get; }

    public void Cancel() => cancel.Cancel();

    /// <summary>GONE before GAME: the player left the queue, so the match is cancelled and nothing is scored.</summary>
    private void Leave()
    {
        lock (server.Gate)
        {
            if (gameSent)
                return;
            Cancel();
            if (player.Game == this)
                player.Game = null;
            server.MatchEnded(this);
        }
    }

    /// <summary>Serves one connection: AUTH names the match, TIME is answered at once, then the client's ANSW and PUxx feed the match until GONE.</summary>
    public static async Task ServeAsync(Server server, TcpClient client, CancellationToken stopping)
    {
        using var _ = client;
        var network = client.GetStream();
        QuizMatch match = null;
        try
        {
            while (true)
            {
                var (tag, body) = await WireReader.ReadAsync(network, stopping);
                switch (tag)
                {
                    case null:
                        return;
                    case "GONE":
                        match?.Leave();
                        return;
                    case "AUTH":
                        match = server.FindMatch(BinaryPrimitives.ReadInt64BigEndian(body), BinaryPrimitives.ReadInt64BigEndian(body.AsSpan(8)));
                        if (match == null)
                            return;
                        break;
                    case "TIME":
                        if (match == null)
                            return;
                        match.Attach(network, new WireMessage("TIME").I64(Clock.Now).U8(body[0]));
                        break;
                    case "ANSW":
                        match?.events.Writer.TryWrite((Answer, body[0], body[1] > 3 ? -1 : body[1]));
                        break;
                    case "HERE":
                        break;
                    default: // PU01..PU09
                        var id = (tag[2] - '0') * 10 + tag[3] - '0';
                        if (id is >= 1 and <= 9)
                            match?.events.Writer.TryWrite((id, body[0], 0));
                        break;
                }
            }
        }
        catch (Exception exception) when (exception is IOException or InvalidDataException or OperationCanceledException or ObjectDisposedException)
        {
        }
        finally
        {
            match?.Detach(network);
        }
    }

    /// <summary>The (first or a later) connection of this match: TIME goes out first, then the match starts or GAME is sent again.</summary>
    private void Attach(Stream network, WireMessage time)
    {
        bool start;
        lock (sendLock)
        {
            stream = network;
            start = !started;
            started = true;
        }
        Send(time);
        if (start)
            _ = Task.Run(RunAsync);
        else
            SendGame();
    }

    private void Detach(Stream network)
    {
        lock (sendLock)
        {
            if (stream == network)
                stream = null;
        }
    }

    /// <summary>Writes to the current connection; with none (or a broken one) the message is dropped and the match plays on.</summary>
    private void Send(WireMessage message)
    {
        var bytes = message.ToArray();
        lock (sendLock)
        {
            try
            {
                stream?.Write(bytes);
            }
            catch (Exception exception) when (exception is IOException or ObjectDisposedException)
            {
                stream = null;
            }
        }
    }

    private void SendGame()
    {
        string name, avatar;
        lock (server.Gate)
        {
            name = player.Name;
            avatar = player.Avatar;
        }
        Send(new WireMessage("GAME").Str(name).Str(avatar).U16(score).Str(opponentName).Str(opponentAvatar).U16(opponentScore));
    }

    private async Task RunAsync()
    {
        settings = server.Quiz.Copy();
        try
        {
            await Task.Delay(settings.MatchmakingMs, cancel.Token);
            lock (server.Gate)
            {
                if (cancel.IsCancellationRequested)
                    return;
                gameSent = true;
            }
            SendGame();
            for (int round = 0; round < settings.Rounds; round++)
            {
                await PlayRoundAsync(round);
                await Task.Delay(settings.BetweenRoundsMs, cancel.Token);
            }
            // The results are in place before OVER, so the game's /game/last right after it finds them.
            lock (server.Gate)
            {
                server.CloseSeason();
                player.FinishMatch(Single, score, correctCount, settings.Rounds, opponentScore, opponentName, opponentAvatar);
                if (player.Game == this)
                    player.Game = null;
                server.MatchEnded(this);
            }
            Send(new WireMessage("OVER"));
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>Points for a right answer: 5 plus the whole seconds left, e.g. 15 at once and 5 at the buzzer of a 10 s round.</summary>
    private int Points(long elapsedMs) =>
        (int)Math.Ceiling(5 + settings.RoundSeconds - Math.Clamp(elapsedMs / 1000.0, 0, settings.RoundSeconds));

    private async Task PlayRoundAsync(int round)
    {
        // A made-up question: four distinct sums, the right one at a random place.
        int a = random.Next(2, 50), b = random.Next(2, 50), correct = random.Next(4), step = random.Next(1, 6);
        var answers = Enumerable.Range(0, 4).Select(i => (a + b + (i - correct) * step).ToString()).ToArray();
        long start = Clock.Now + settings.IntermissionMs, end = start + settings.RoundSeconds * 1000L;

        int assists, attacks, defences;
        lock (server.Gate)
        {
            assists = player.Powerups[player.Assist];
            attacks = player.Powerups[player.Attack];
            defences = player.Powerups[player.Defence];
        }
        Send(new WireMessage("PREP").U8(round).I64(start).U8(settings.RoundSeconds).U8(round % 6 + 1).U8(assists).U8(attacks).U8(defences));
        var quiz = new WireMessage("QUIZ").U8(round).I64(GameId * 100 + round).Str($"Made-up question {round + 1}: what is {a} + {b}?").U8(answers.Length);
        foreach (var answer in answers)
            quiz.Str(answer);
        Send(quiz);

        // The opponent's plan for this round: right, wrong or silent, after a short delay.
        var roll = random.Next(100);
        var opponentAnswer = roll < settings.OpponentCorrectPercent ? correct
            : roll < settings.OpponentCorrectPercent + settings.OpponentSilentPercent ? -1
            : (correct + random.Next(1, 4)) % 4;
        var opponentAt = opponentAnswer < 0 ? long.MaxValue : start + random.Next(settings.OpponentMinMs, settings.OpponentMaxMs + 1);
        // Now and then the opponent attacks (AttackFreeze, AttackBlackout or AttackTimewarp), halfway to its answer or through the round.
        var attack = !Single && random.Next(100) < settings.OpponentAttackPercent ? random.Next(4, 7) : 0;
        var attackAt = start + (Math.Min(opponentAt, end) - start) / 2;
        bool playerDone = false, opponentDone = Single, secondChance = false;
        int defence = 0; // the player's defence this round, as DefenseType: 1 Protect, 2 Duplicate, 3 Reflect
        var playerEnd = end;
        var removed = new List<int>();

        while (!(playerDone && opponentDone))
        {
            var now = Clock.Now;
            if (now >= end)
                break;
            if (!playerDone && now >= playerEnd)
            {
                playerDone = true;
                Send(new WireMessage("TRUE").U8(round).U8(correct).I8(-1).U16(score));
                continue;
            }
            if (attack != 0 && now >= attackAt)
            {
                // A defence takes the attack: Protect blocks it, Duplicate lets it land and sends it back too, Reflect sends it back.
                if (!playerDone)
                {
                    if (attack == 6 && defence is 0 or 2)
                        playerEnd = now + (playerEnd - now) * 65 / 100;
                    if (attack != 6 && defence is 2 or 3 && !opponentDone && opponentAt != long.MaxValue)
                        opponentAt += 3000;
                    Send(attack == 6 ? new WireMessage("AT03").U8(round).U8(defence).I64(playerEnd) : new WireMessage("AT0" + (attack - 3)).U8(round).U8(defence).U8(3));
                    defence = 0;
                }
                attack = 0;
                continue;
            }
            if (!opponentDone && now >= opponentAt)
            {
                opponentDone = true;
                if (opponentAnswer == correct)
                    opponentScore += Points(now - start);
                Send(new WireMessage("ANSW").U8(round).Bool(true).I8((int)((now - start) / 1000)).U16(opponentScore));
                continue;
            }
            var next = await NextEventAsync(Math.Min(Math.Min(playerDone ? end : playerEnd, opponentDone ? end : opponentAt), attack != 0 ? attackAt : end) - now);
            if (next is not { } e || e.Round != round)
                continue;
            now = Clock.Now;
            if (e.Kind == Answer)
            {
                if (playerDone || e.Value < 0)
                    continue;
                if (e.Value != correct && secondChance)
                {
                    secondChance = false;
                    Send(new WireMessage("PU03").U8(round).I8(e.Value));
                    continue;
                }
                playerDone = true;
                if (e.Value == correct)
                {
                    score += Points(now - start);
                    correctCount++;
                }
                Send(new WireMessage("TRUE").U8(round).U8(correct).I8(e.Value).U16(score));
            }
            else if (UsePowerup(e.Kind))
            {
                var wrong = Enumerable.Range(0, 4).Where(i => i != correct && !removed.Contains(i)).OrderBy(_ => random.Next()).ToList();
                switch (e.Kind)
                {
                    case 1:
                        removed.Add(wrong[0]);
                        Send(new WireMessage("PU01").U8(round).U8(wrong[0]));
                        break;
                    case 2:
                        removed.AddRange(wrong.Take(2));
                        Send(new WireMessage("PU02").U8(round).U8(wrong[0]).U8(wrong.Count > 1 ? wrong[1] : wrong[0]));
                        break;
                    case 3:
                        secondChance = true;
                        Send(new WireMessage("PU03").U8(round).I8(-1));
                        break;
                    case 4:
                    case 5:
                    case 6:
                        // The opponent has no defence: the attack lands (outcome 0) and a freeze or blackout holds it back 3 s.
                        if (e.Kind != 6 && !opponentDone && opponentAt != long.MaxValue)
                            opponentAt += 3000;
                        Send(new WireMessage("PU0" + e.Kind).U8(round).U8(0).Bool(true));
                        break;
                    default:
                        defence = e.Kind - 6;
                        Send(new WireMessage("PU0" + e.Kind).U8(round));
                        break;
                }
            }
        }
        if (!playerDone)
            Send(new WireMessage("TRUE").U8(round).U8(correct).I8(-1).U16(score));
        if (!Single)
            Send(new WireMessage("THEY").U8(round).U8(1).I8(opponentDone ? opponentAnswer : -1));
    }

    /// <summary>Takes one of the powerup from the player's stock; without stock nothing happens.</summary>
    private bool UsePowerup(int id)
    {
        lock (server.Gate)
        {
            if (player.Powerups[id] <= 0)
                return false;
            player.Powerups[id]--;
            player.PowerupsUsed++;
            return true;
        }
    }

    /// <summary>The next client event, or null when waitMs passes first.</summary>
    private async Task<(int Kind, int Round, int Value)?> NextEventAsync(long waitMs)
    {
        using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token);
        timeout.CancelAfter(TimeSpan.FromMilliseconds(Math.Max(1, waitMs)));
        try
        {
            return await events.Reader.ReadAsync(timeout.Token);
        }
        catch (OperationCanceledException) when (!cancel.IsCancellationRequested)
        {
            return null;
        }
    }
}
