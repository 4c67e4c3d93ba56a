// The game's server stand-in (the real server can't be had): the REST endpoints the game's
// GameManager calls, under /v1, answered from each player's in-memory state.
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer;

internal sealed record Reply(int Status, string Body = null, string ContentType = "application/json; charset=utf-8", string Header = null, string HeaderValue = null);

public sealed partial class Server
{
    private static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private readonly List<Player> players = new List<Player>();
    private readonly Dictionary<string, Player> byToken = new Dictionary<string, Player>();
    private readonly Dictionary<string, Player> byDevice = new Dictionary<string, Player>();
    private readonly Dictionary<string, Player> byFacebook = new Dictionary<string, Player>();
    private readonly Dictionary<long, QuizMatch> matches = new Dictionary<long, QuizMatch>();
    private readonly HashSet<string> receipts = new HashSet<string>();
    private long lastGameId;
    private int season = 2;
    private long seasonEnds;

    private static Reply Json(object value, int status = 200) => new Reply(status, JsonSerializer.Serialize(value, json));

    private static Reply Text(string text, int status = 200) => new Reply(status, text, "text/plain; charset=utf-8");

    private static Reply Status(int status) => new Reply(status);

    /// <summary>Answers with an ETag of the body, or 304 when If-None-Match names it.</summary>
    private static Reply Tagged(object value, Func<string, string> header)
    {
        var body = JsonSerializer.Serialize(value, json);
        var tag = "\"" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(body)), 0, 8) + "\"";
        return header("If-None-Match") == tag ? new Reply(304, null, Header: "ETag", HeaderValue: tag) : new Reply(200, body, Header: "ETag", HeaderValue: tag);
    }

    private Reply Dispatch(string method, string path, Func<string, string> header, string body)
    {
        var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        var numbers = new List<int>();
        var shape = new StringBuilder(method).Append(' ');
        foreach (var segment in segments)
        {
            var numeric = int.TryParse(segment, out var number);
            if (numeric)
                numbers.Add(number);
            shape.Append(numeric ? "#" : segment).Append('/');
        }
        int a = numbers.Count > 0 ? numbers[0] : 0, b = numbers.Count > 1 ? numbers[1] : 0;

        lock (Gate)
        {
            CloseSeason();
            switch (shape.ToString().TrimEnd('/'))
            {
                case "POST online": return Online(body);
                case "GET time": return Text(Clock.Now.ToString());
            }
            if (!byToken.TryGetValue(header("X-Authenticate"), out var p))
                return Status(401);
            if (method == "GET" && segments.Length == 2 && segments[0] == "player" && segments[1] != "detect-country")
                return PlayerInfo(p, segments[1]);

            switch (shape.ToString().TrimEnd('/'))
            {
                case "GET state": return Json(StateOf(p));
                case "GET cards": return Json(new { cards = p.Cards.Keys.Select(p.CardProgress).ToList() });
                case "GET shop": return Json(Shop(p));
                case "GET shop/offers": return p.Offers().Count == 0 ? Status(404) : Json(p.Offers());
                case "GET competitions": return Tagged(new { last = Competition(p, false), previous = Competition(p, true) }, header);
                case "POST debuglog":
                case "POST push-token":
                    return Status(200);
                case "POST player/check-nickname": return Nickname(p, body, false);
                case "POST player/change-nickname": return Nickname(p, body, true);
                case "GET mentor": return Json(p.MentorCollection());
                case "POST mentor/#": return ChangeMentor(p, a);
                case "GET game": return p.Game == null ? Status(404) : Json(ActiveGame(p));
                case "GET game/last": return p.LastResults == null ? Status(404) : Json(p.LastResults);
                case "DELETE game/last":
                    p.LastResults = null;
                    return Status(200);
                case "POST game/pvp": return Json(NewGame(p, false));
                case "POST game/single": return Json(NewGame(p, true));
                case "POST seasons/last": return ClaimSeason(p);
                case "POST tutorial/#":
                    p.TutorialStep = Math.Max(p.TutorialStep, a + 1);
                    return Status(200);
                case "POST slots/#/advance": return a is < 1 or > 4 ? Status(404) : AdvanceSlot(p, a);
                case "POST slots/#/unlock": return a is < 1 or > 4 ? Status(404) : UnlockSlot(p, a);
                case "POST slots/#/claim": return a is < 1 or > 4 ? Status(404) : ClaimSlot(p, a);
                case "POST slots/free/claim": return ClaimFree(p);
                case "POST slots/daily/claim": return ClaimDaily(p);
                case "GET cards/#/text": return CardTexts(p, a);
                case "POST cards/#/upgrade": return UpgradeCard(p, a);
                case "POST powerups/select/#": return SelectPowerup(p, a);
                case "POST powerups/restock/#": return RestockPowerup(p, a);
                case "POST shop/cards/#/one": return BuyShopCard(p, a);
                case "POST shop/packs/#": return BuyShopPack(p, a);
                case "POST shop/coins/#": return BuyCoins(p, a);
                case "POST shop/store": return StoreProduct(p, header("X-Product-Id"), body);
                case "POST competitions/#/enter":
                case "POST competitions/#/enter/#":
                    return EnterCompetition(p, a, b);
                case "POST competitions/#/claim": return ClaimCompetition(p, a);
                case "GET boards/all": return Tagged(Boards(p), header);
                case "GET boards/previous/#": return a == 1 ? Json(Board(PreviousSeason(), null)) : Status(404);
                case "GET countries": return Json(new { countries = Catalog.Countries.Select(c => Catalog.Country(c.Code)).ToList() });
                case "POST player/change-country":
                    if (!Catalog.Countries.Any(c => c.Code == body.Trim().ToUpperInvariant()))
                        return Status(404);
                    p.Country = body.Trim().ToUpperInvariant();
                    return Status(200);
                case "GET player/detect-country": return Json(Catalog.Country("GB"));
                case "GET achievements": return Achievements(p);
                case "GET achievements/rewards": return AchievementRewards();
                case "POST achievements/#/claim": return ClaimAchievement(p, a);
                default: return Status(404);
            }
        }
    }

    /// <summary>Finds the player by app token or device id, or creates one; a Facebook token tied to another profile answers 209.</summary>
    private Reply Online(string body)
    {
        using var document = JsonDocument.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body);
        string Read(string key) =>
            document.RootElement.TryGetProperty(key, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : string.Empty;
        string appToken = Read("appToken"), device = Read("deviceToken"), facebook = Read("facebookToken"), selection = Read("selectionToken");

        if (!byToken.TryGetValue(selection, out var p))
        {
            p = byToken.GetValueOrDefault(appToken) ?? (device != string.Empty ? byDevice.GetValueOrDefault(device) : null);
            var linked = facebook != string.Empty ? byFacebook.GetValueOrDefault(facebook) : null;
            if (p != null && linked != null && linked != p)
                return Json(new { leftProfile = p.Conflict(), rightProfile = linked.Conflict() }, 209);
            p ??= linked ?? NewPlayer();
        }
        if (device != string.Empty)
            byDevice[device] = p;
        if (facebook != string.Empty)
            byFacebook[facebook] = p;
        var firstRun = p.FirstRun;
        p.FirstRun = false;
        return Json(new
        {
            appToken = p.Token, firstRun, mentorSelected = true, tutorialStep = p.TutorialStep, tutorialComplete = p.TutorialStep >= 3,
            leagues = Enumerable.Range(1, 7).Select(l => new { leagueId = l, trophies = Catalog.LeagueTrophies[l] }).ToList(),
            playerIdentifier = p.Id.ToString(),
        });
    }

    private Player NewPlayer()
    {
        var p = new Player(players.Count + 1, tutorialStep);
        p.RefreshShop();
        players.Add(p);
        byToken[p.Token] = p;
        return p;
    }

    private object StateOf(Player p)
    {
        object Specs(int type) => Enumerable.Range(1, 7).Select(league =>
        {
            var s = Catalog.Packs[type];
            return new { cards = s[4], minCoins = s[0], maxCoins = s[1], minGems = s[2], maxGems = s[3], minRares = s[6], minEpics = s[5] };
        }).ToList();
        // The ended season shows until its reward is claimed; the all-zero ending is the game's "none".
        var ending = (p.SeasonClaimed ? null : p.LastSeason) ?? SeasonResult.None;
        return new
        {
            unread = 0,
            unlockCostPerHour = Catalog.UnlockCostPerHour,
            currency = p.Currency(),
            mentors = p.MentorCollection(),
            packRewards = new { common = Specs(1), rare = Specs(2), epic = Specs(3) },
            powerups = new { selected = p.PowerupSelection(), owned = Enumerable.Range(1, 9).Select(p.PowerupQuantity).ToList() },
            profile = p.Profile(),
            slots = new
            {
                free = new { time = p.FreeAt },
                daily = new { type = 5, current = p.DailyCurrent, total = Catalog.DailyWins, startTime = p.DailyStart },
                slot1 = p.SlotJson(1), slot2 = p.SlotJson(2), slot3 = p.SlotJson(3), slot4 = p.SlotJson(4),
            },
            season = new
            {
                endsOn = seasonEnds, seasonName = "Season " + season, trophyCap = Catalog.TrophyCap,
                seasonEnding = new
                {
                    position = ending.Position, trophiesOld = ending.TrophiesOld, trophiesNew = ending.TrophiesNew, legendaryTrophiesNew = ending.LegendaryNew,
                    legendaryTrophiesOld = ending.LegendaryOld, name = ending.Name, reward = new { currency = new { coins = 0, gems = ending.Gems }, pack = ending.Pack },
                },
            },
        };
    }

    /// <summary>
    /// Once the season's end has passed: keeps each player's result (rank, trophies, reward), turns trophies above the cap
    /// into legendary ones and starts the next season, which runs for the season's length from now.
    /// </summary>
    internal void CloseSeason()
    {
        if (Clock.Now < seasonEnds)
            return;
        var ranked = Ranking();
        foreach (var p in players)
        {
            var (gems, pack) = Catalog.SeasonReward(p.League);
            var trophies = Math.Min(p.Trophies, Catalog.TrophyCap);
            var legendary = p.LegendaryTrophies + p.Trophies - trophies;
            var position = ranked.FindIndex(r => r.Id == p.Id.ToString()) + 1;
            p.LastSeason = new SeasonResult(season.ToString(), position, p.Trophies, trophies, p.LegendaryTrophies, legendary, gems, pack);
            p.SeasonClaimed = false;
            p.Trophies = trophies;
            p.LegendaryTrophies = legendary;
        }
        season++;
        seasonEnds = Clock.Now + seasonMs;
    }

    /// <summary>The last ended season's reward, once: its gems and a pack of its type; 409 when there is none or it was claimed.</summary>
    private static Reply ClaimSeason(Player p)
    {
        if (p.LastSeason == null || p.SeasonClaimed)
            return Status(409);
        p.SeasonClaimed = true;
        p.Gems += p.LastSeason.Gems;
        var pack = p.OpenPack(p.LastSeason.Pack);
        return Json(new
        {
            currencyReward = new { currency = new { coins = 0, gems = p.LastSeason.Gems }, newCurrency = p.Currency() },
            packReward = new { currency = new { coins = 0, gems = 0 }, pack, newCurrency = p.Currency() },
        });
    }

    private Reply PlayerInfo(Player p, string id)
    {
        var ranked = Ranking();
        var other = id == "self" ? p : players.FirstOrDefault(x => x.Id.ToString() == id);
        if (other != null)
            return Json(other.FullProfile(ranked.FindIndex(r => r.Id == other.Id.ToString()) + 1));
        var index = ranked.FindIndex(r => r.Id == id);
        if (index < 0)
            return Status(404);
        var r = ranked[index];
        var league = Enumerable.Range(1, 7).Last(l => Catalog.LeagueTrophies[l] <= r.Trophies);
        return Json(new
        {
            name = r.Name, avatar = r.Avatar, level = r.Level, xp = 0, xpLvlUp = 50 * r.Level, cardsFound = 40, cardsTotal = Catalog.Cards.Length,
            leagueId = league, maxLeagueId = league, trophies = r.Trophies, maxTrophies = r.Trophies, joinedMonth = 1, joinedYear = 2024,
            wins = r.Level * 10, perfectWins = r.Level, country = Catalog.Country(r.Country), legendaryTrophies = 0, rank = index + 1, previousSeasonRank = 0,
        });
    }

    /// <summary>Upper-cased, 1 to 15 letters, digits, spaces, '-' or '_'; 403 otherwise, 409 when someone else has it.</summary>
    private Reply Nickname(Player p, string body, bool change)
    {
        var name = body.Trim().ToUpperInvariant();
        if (name.Length is 0 or > 15 || !name.All(c => char.IsLetterOrDigit(c) || c is ' ' or '-' or '_'))
            return Status(403);
        if (players.Any(x => x != p && x.Name == name) || Catalog.Bots.Any(x => x.Name == name))
            return Status(409);
        if (!change)
            return Status(200);
        p.Name = name;
        return Text(name);
    }

    private static Reply ChangeMentor(Player p, int id)
    {
        if (id is < 1 or > 8 || p.Level < Catalog.MentorUnlockLevel(id))
            return Status(404);
        if (!p.Mentors.Contains(id))
        {
            if (p.Coins < Catalog.MentorPrice(id))
                return Status(409);
            p.Coins -= Catalog.MentorPrice(id);
            p.Mentors.Add(id);
        }
        p.Mentor = id;
        return Json(new { id, mentor = p.MentorJson(id), currency = p.Currency() });
    }

    private object ActiveGame(Player p) =>
        new { endpoint = $"tcp://127.0.0.1:{TcpPort}", gameId = p.Game.GameId, playerId = p.Id, singlePlayer = p.Game.Single };

    /// <summary>A new match replaces the player's previous one; it starts when the game connects and sends AUTH.</summary>
    private object NewGame(Player p, bool single)
    {
        if (p.Game != null)
        {
            p.Game.Cancel();
            matches.Remove(p.Game.GameId);
        }
        var bot = Random.Shared.Next(Catalog.Bots.Length);
        p.Game = new QuizMatch(this, p, ++lastGameId, single, Catalog.Bots[bot].Name, Catalog.BotAvatar(bot));
        matches[p.Game.GameId] = p.Game;
        return ActiveGame(p);
    }

    internal QuizMatch FindMatch(long gameId, long playerId)
    {
        lock (Gate)
            return matches.TryGetValue(gameId, out var match) && match.PlayerId == playerId ? match : null;
    }

    internal void MatchEnded(QuizMatch match)
    {
        matches.Remove(match.GameId);
    }

    /// <summary>Only one slot unlocks at a time: starting a second one answers 409.</summary>
    private static Reply AdvanceSlot(Player p, int index)
    {
        var slot = p.Slot(index);
        if (slot.State == 1)
            return Status(404);
        if (slot.State == 2)
        {
            if (Enumerable.Range(1, 4).Any(i => p.Slot(i).State == 3))
                return Status(409);
            slot.State = 3;
            slot.Time = Clock.Now + slot.Seconds * 1000L;
        }
        return Json(p.SlotJson(index));
    }

    private static Reply UnlockSlot(Player p, int index)
    {
        var slot = p.Slot(index);
        if (slot.State == 1)
            return Status(404);
        if (slot.State == 4)
            return Json(p.SlotJson(index));
        var price = Player.UnlockPrice(slot);
        if (p.Gems < price)
            return Status(409);
        p.Gems -= price;
        slot.State = 4;
        slot.Time = 0;
        return Json(new { currency = p.Currency(), slot = p.SlotJson(index) }, 201);
    }

    private static Reply ClaimSlot(Player p, int index)
    {
        var slot = p.Slot(index);
        if (slot.State == 1)
            return Status(404);
        if (slot.State != 4)
            return Status(409);
        p.Slots[index - 1] = new SlotState();
        return Json(p.OpenPack(slot.Type));
    }

    private static Reply ClaimFree(Player p)
    {
        if (p.FreeAt > Clock.Now)
            return Status(409);
        p.FreeAt = Clock.Now + 4 * Clock.Hour;
        return Json(p.OpenPack(4));
    }

    private static Reply ClaimDaily(Player p)
    {
        if (Clock.Now < p.DailyStart || p.DailyCurrent < Catalog.DailyWins)
            return Status(409);
        p.DailyWinCount = 0;
        p.DailyStart = (Clock.Now / Clock.Day + 1) * Clock.Day;
        return Json(p.OpenPack(5));
    }

    private static Reply CardTexts(Player p, int id)
    {
        if (!Catalog.Cards.Contains(id))
            return Status(404);
        var level = p.Cards.TryGetValue(id, out var card) ? card.Level : 0;
        return Json(new { maxLevel = Catalog.MaxLevel(id), texts = Enumerable.Range(1, level).Select(l => CardText(id, l)).ToList() });
    }

    private static object CardText(int id, int level) => new { level, text = $"Made-up story of card {id}, chapter {level}." };

    /// <summary>201 upgraded, 200 already at the top level, 409 too few cards, 402 too few coins.</summary>
    private static Reply UpgradeCard(Player p, int id)
    {
        if (!p.Cards.TryGetValue(id, out var card))
            return Status(404);
        if (card.Level >= Catalog.MaxLevel(id))
            return Json(p.CardProgress(id));
        var required = Catalog.Required(card.Level);
        if (card.Count < required)
            return Status(409);
        var cost = Catalog.Cost(id, card.Level);
        if (p.Coins < cost)
            return Status(402);
        p.Coins -= cost;
        card.Count -= required;
        card.Level++;
        p.Upgrades++;
        var xpOld = p.XpState();
        var xpNew = p.AddXp(Catalog.XpReward(id, card.Level - 1));
        return Json(new { currency = p.Currency(), card = p.CardProgress(id), text = CardText(id, card.Level), xpOld, xpNew }, 201);
    }

    private static Reply SelectPowerup(Player p, int id)
    {
        if (id is < 1 or > 9)
            return Status(404);
        if (p.Level < Catalog.PowerupUnlockLevel[id])
            return Status(409);
        if (id <= 3)
            p.Assist = id;
        else if (id <= 6)
            p.Attack = id;
        else
            p.Defence = id;
        return Json(p.PowerupSelection());
    }

    private static Reply RestockPowerup(Player p, int id)
    {
        if (id is < 1 or > 9 || p.Level < Catalog.PowerupUnlockLevel[id])
            return Status(404);
        if (p.Coins < Catalog.RestockCoins(id))
            return Status(409);
        p.Coins -= Catalog.RestockCoins(id);
        p.Powerups[id] += Catalog.RestockAmount;
        return Json(new { inventory = p.PowerupQuantity(id), currency = p.Currency() });
    }

    private static object Shop(Player p)
    {
        p.RefreshShop();
        object Pack(int i) => new { id = (long)i, type = i, league = p.League, price = new { coins = 0, gems = Catalog.ShopPackGems[i] } };
        object Coins(int i) => new { id = (long)i, rewardCoins = Catalog.ShopCoins[i - 1].Coins, priceGems = Catalog.ShopCoins[i - 1].Gems };
        object Gems(int i) => new { id = (long)i, rewardGems = Catalog.ShopGems[i - 1].Gems, iapId = Catalog.ShopGems[i - 1].IapId };
        return new
        {
            cards = new { expires = p.ShopExpires / 1000, card1 = p.ShopCard(1), card2 = p.ShopCard(2), card3 = p.ShopCard(3) },
            packs = new { pack1 = Pack(1), pack2 = Pack(2), pack3 = Pack(3) },
            coins = new { coins1 = Coins(1), coins2 = Coins(2), coins3 = Coins(3), coins4 = Coins(4), coins5 = Coins(5), coins6 = Coins(6) },
            gems = new { gems1 = Gems(1), gems2 = Gems(2), gems3 = Gems(3), gems4 = Gems(4), gems5 = Gems(5), gems6 = Gems(6) },
            offers = p.Offers(),
        };
    }

    private static Reply BuyShopCard(Player p, int index)
    {
        p.RefreshShop();
        if (index is < 1 or > 3)
            return Status(404);
        if (p.ShopAvailable[index - 1] == 0)
            return Status(410);
        var card = p.ShopCards[index - 1];
        if (p.Coins < Player.ShopCardPrice(card))
            return Status(409);
        p.Coins -= Player.ShopCardPrice(card);
        p.ShopAvailable[index - 1]--;
        p.AddCards(card, 1);
        return Json(new
        {
            currency = p.Currency(), shopCard = p.ShopCard(index), cardCount = new { id = card, count = p.Cards[card].Count }, cardProgress = p.CardProgress(card),
        });
    }

    private static Reply BuyShopPack(Player p, int type)
    {
        if (type is < 1 or > 3)
            return Status(404);
        if (p.Gems < Catalog.ShopPackGems[type])
            return Status(409);
        p.Gems -= Catalog.ShopPackGems[type];
        return Json(p.OpenPack(type));
    }

    private static Reply BuyCoins(Player p, int index)
    {
        if (index is < 1 or > 6)
            return Status(404);
        var (coins, gems) = Catalog.ShopCoins[index - 1];
        if (p.Gems < gems)
            return Status(409);
        p.Gems -= gems;
        p.Coins += coins;
        return Json(p.Currency());
    }

    /// <summary>An in-app purchase: X-Product-Id names it, the body is the store receipt; a receipt seen before answers 410.</summary>
    private Reply StoreProduct(Player p, string productId, string receipt)
    {
        if (string.IsNullOrEmpty(productId))
            return Status(400);
        if (!string.IsNullOrEmpty(receipt) && receipts.Contains(receipt))
            return Status(410);
        var gemsIndex = Array.FindIndex(Catalog.ShopGems, g => g.IapId == productId);
        Reply reply;
        if (gemsIndex >= 0)
        {
            var awarded = Catalog.ShopGems[gemsIndex].Gems;
            p.Gems += awarded;
            reply = Json(new { coins = p.Coins, gems = p.Gems, awardedGems = awarded, offerIndex = gemsIndex + 1 }) with { Header = "X-Purchase-Type", HeaderValue = "gems_offer" };
        }
        else if (productId == "welcome1")
        {
            if (p.WelcomeBought)
                return Status(410);
            p.WelcomeBought = true;
            p.Coins += Catalog.WelcomeCoins;
            p.Gems += Catalog.WelcomeGems;
            var bonus = new { coins = Catalog.WelcomeCoins, gems = Catalog.WelcomeGems };
            var pack = p.OpenPack(3);
            reply = Json(new
            {
                currencyReward = new { currency = bonus, newCurrency = p.Currency() },
                packReward = new { currency = bonus, pack, newCurrency = p.Currency() },
            }) with { Header = "X-Purchase-Type", HeaderValue = "welcome pack 1" };
        }
        else
            return Status(404);
        if (!string.IsNullOrEmpty(receipt))
            receipts.Add(receipt);
        return reply;
    }

    private sealed record Entry(string Id, string Name, int Trophies, int Level, string Avatar, string Country, int Amount);

    private List<Entry> Ranking() => Catalog.Bots.Select((b, i) => new Entry("bot-" + (i + 1), b.Name, b.Trophies, b.Level, Catalog.BotAvatar(i), b.Country, 0))
        .Concat(players.Select(x => new Entry(x.Id.ToString(), x.Name, x.Trophies, x.Level, x.Avatar, x.Country, 0)))
        .OrderByDescending(r => r.Trophies).ToList();

    private List<Entry> PreviousSeason() =>
        Catalog.Bots.Select((b, i) => new Entry("bot-" + (i + 1), b.Name, b.Trophies * 9 / 10, b.Level, Catalog.BotAvatar(i), b.Country, 0)).ToList();

    private static object RankJson(Entry r, int rank) =>
        new { rank, trophies = r.Trophies, name = r.Name, level = r.Level, avatar = r.Avatar, profileId = r.Id };

    /// <summary>A Leaderboard: the top ten and the player's neighbours (two either side) with the player's rank (0 = not in it).</summary>
    private static object Board(List<Entry> ranked, Player p)
    {
        var index = p == null ? -1 : ranked.FindIndex(r => r.Id == p.Id.ToString());
        return new
        {
            rank = index + 1,
            top = ranked.Take(10).Select((r, i) => RankJson(r, i + 1)).ToList(),
            neighbours = index < 0 ? new List<object>() : ranked.Select((r, i) => (r, i)).Where(x => Math.Abs(x.i - index) <= 2).Select(x => RankJson(x.r, x.i + 1)).ToList(),
        };
    }

    private object Boards(Player p)
    {
        var ranked = Ranking();
        var self = ranked.First(r => r.Id == p.Id.ToString());
        return new
        {
            global = Board(ranked, p),
            legendary = Board(ranked.Where(r => r.Trophies >= Catalog.LeagueTrophies[7]).ToList(), p),
            previousSeason = Board(PreviousSeason(), p),
            country = new { country = Catalog.Country(p.Country), leaderboard = Board(ranked.Where(r => r.Country == p.Country).ToList(), p) },
            friends = new { rank = 1, players = new[] { new { online = true, player = RankJson(self, 1) } } },
            pastSeasons = new { seasons = new[] { new { id = 1, name = "Season 1" } } },
        };
    }

    /// <summary>id 2 is the running "most wins" competition (10 gems to enter); id 1 ended two days ago, every player took part and may claim once.</summary>
    private static object Competition(Player p, bool previous)
    {
        long start = Clock.Started - (previous ? 9 : 1) * Clock.Day, end = Clock.Started + (previous ? -2 : 6) * Clock.Day;
        var entered = previous || p.Entered;
        var ranked = CompetitionRanks(p, previous);
        var rank = entered ? ranked.FindIndex(r => r.Id == p.Id.ToString()) + 1 : 0;
        return new
        {
            id = previous ? 1 : 2, type = 1,
            rewardPool = new
            {
                coins = 10000, gems = 500, packs = new[] { new { amount = 3, type = 3 } }, externalRewards = Array.Empty<object>(), hasPhysicalRewards = false,
                teamLeadersRewards = new { amount = 0, type = string.Empty },
            },
            startTime = start, endTime = end, claimTime = end + 7 * Clock.Day, canJoinAfterStart = true,
            entryFee = new { coins = 0, gems = Catalog.CompetitionFeeGems }, entered, claimed = previous && p.PreviousClaimed,
            teams = Array.Empty<object>(), memberOfTeam = p.Team,
            leaderboard = new
            {
                rank,
                top = ranked.Select((r, i) => CompetitionRankJson(r, i + 1)).ToList(),
                neighbours = ranked.Select((r, i) => (r, i)).Where(x => rank > 0 && Math.Abs(x.i + 1 - rank) <= 2).Select(x => CompetitionRankJson(x.r, x.i + 1)).ToList(),
                teams = Array.Empty<object>(),
            },
        };
    }

    private static List<Entry> CompetitionRanks(Player p, bool previous)
    {
        var amounts = previous ? new[] { 30, 20, 15, 8, 4 } : new[] { 25, 18, 12, 7, 3 };
        var ranked = amounts.Select((amount, i) => new Entry("bot-" + (i + 1), Catalog.Bots[i].Name, 0, Catalog.Bots[i].Level, Catalog.BotAvatar(i), "GB", amount)).ToList();
        if (previous || p.Entered)
            ranked.Add(new Entry(p.Id.ToString(), p.Name, 0, p.Level, p.Avatar, p.Country, previous ? 12 : p.CompetitionWins));
        return ranked.OrderByDescending(r => r.Amount).ToList();
    }

    private static (int Coins, int Gems, int Pack) CompetitionReward(int rank) => rank switch
    {
        1 => (5000, 200, 3), 2 => (2500, 100, 2), 3 => (1000, 50, 1), _ => (100, 5, 0),
    };

    private static object CompetitionRankJson(Entry r, int rank)
    {
        var reward = CompetitionReward(rank);
        return new
        {
            rank, name = r.Name, level = r.Level, avatar = r.Avatar, profileId = r.Id, amount = r.Amount,
            reward = new { coins = reward.Coins, gems = reward.Gems, pack = reward.Pack, externalReward = new { type = 0 }, teamLeaderReward = string.Empty },
            team = 0, doubleGems = false,
        };
    }

    private static Reply EnterCompetition(Player p, int id, int team)
    {
        if (id != 2)
            return Status(404);
        if (p.Entered)
            return Status(400);
        if (p.Gems < Catalog.CompetitionFeeGems)
            return Status(409);
        p.Gems -= Catalog.CompetitionFeeGems;
        p.Entered = true;
        p.Team = team;
        return Status(200);
    }

    private static Reply ClaimCompetition(Player p, int id)
    {
        if (id != 1)
            return Status(404);
        if (p.PreviousClaimed)
            return Status(409);
        p.PreviousClaimed = true;
        var rank = CompetitionRanks(p, true).FindIndex(r => r.Id == p.Id.ToString()) + 1;
        var reward = CompetitionReward(rank);
        p.Coins += reward.Coins;
        p.Gems += reward.Gems;
        var pack = reward.Pack > 0 ? p.OpenPack(reward.Pack) : Player.EmptyPack(p.Currency());
        return Json(new
        {
            externalReward = new { type = 0 },
            currencyReward = new { currency = new { coins = reward.Coins, gems = reward.Gems }, newCurrency = p.Currency() },
            packReward = new { currency = new { coins = 0, gems = 0 }, pack, newCurrency = p.Currency() },
        });
    }

    private static Reply Achievements(Player p)
    {
        var list = Enumerable.Range(1, 11).Select(id => new
        {
            id, currentProgress = p.AchievementProgress(id), lastSeenProgress = p.AchievementSeen[id], levelClaimed = p.AchievementClaimed[id],
            progressLevels = Player.AchievementLevels(id),
        }).ToList();
        foreach (var achievement in list)
            p.AchievementSeen[achievement.id] = achievement.currentProgress;
        return Json(new { achievements = list });
    }

    private static Reply AchievementRewards() => Json(new
    {
        achievements = Enumerable.Range(1, 11).Select(id => new
        {
            id, progressLevels = Player.AchievementLevels(id).Select((progress, i) => new { progress, rewardGems = Player.AchievementGems[i], rewardPack = 0 }).ToList(),
        }).ToList(),
    });

    /// <summary>Claims the next reached level: answers the gems it adds.</summary>
    private static Reply ClaimAchievement(Player p, int id)
    {
        if (id is < 1 or > 11)
            return Status(404);
        if (p.AchievementLevel(id) <= p.AchievementClaimed[id])
            return Status(409);
        var gems = Player.AchievementGems[p.AchievementClaimed[id]++];
        p.Gems += gems;
        return Json(new { gems, rewardPack = Player.EmptyPack(p.Currency()) });
    }
}
