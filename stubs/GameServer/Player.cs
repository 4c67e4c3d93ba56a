// The game's server stand-in (the real server can't be had): one player's state and the plain rules
// applied to it. Objects returned here are serialized as they are: their member names are the
// [SerializeField] names of the game's Model/Shared classes, enums are numbers, times Unix ms.
namespace GameServer;

internal static class Clock
{
    public const long Hour = 3_600_000, Day = 24 * Hour;

    public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>Fixed anchor for the competition dates, so their JSON (and ETag) stays put.</summary>
    public static readonly long Started = Now / Hour * Hour;
}

/// <summary>Fixed game data: card ids that have a title in the game's LocalizedString, prices and tables.</summary>
internal static class Catalog
{
    public static readonly int[] Cards = new[] { (1101, 27), (1201, 11), (1301, 18), (1401, 17), (1501, 11), (1601, 6), (2101, 2), (2401, 3) }
        .SelectMany(range => Enumerable.Range(range.Item1, range.Item2)).ToArray();

    /// <summary>1 Common, 2 Rare, 3 Epic: the 2xxx cards are epic, ids whose last two digits divide by 4 rare.</summary>
    public static int Rarity(int card) => card >= 2000 ? 3 : card % 4 == 0 ? 2 : 1;

    public static int MaxLevel(int card) => Rarity(card) switch { 3 => 7, 2 => 10, _ => 12 };

    public static int League(int card) => card >= 2000 ? 5 : 1;

    private static readonly int[] required = { 2, 4, 10, 20, 50, 100, 200, 400, 800, 1000, 2000 };
    private static readonly int[] cost = { 5, 20, 50, 150, 400, 1000, 2000, 4000, 8000, 20000, 50000 };

    public static int Required(int level) => required[Math.Clamp(level, 1, required.Length) - 1];

    public static int Cost(int card, int level) => cost[Math.Clamp(level, 1, cost.Length) - 1] * Rarity(card);

    public static int XpReward(int card, int level) => 4 * level * Rarity(card);

    /// <summary>Per PackType (1 Common, 2 Rare, 3 Epic, 4 Free, 5 Daily): coins min/max, gems min/max, cards, epics, rares, powerups.</summary>
    public static readonly int[][] Packs =
    {
        null,
        new[] { 80, 120, 1, 2, 50, 0, 1, 1 },
        new[] { 200, 500, 1, 3, 100, 1, 5, 3 },
        new[] { 500, 1200, 2, 4, 300, 3, 10, 5 },
        new[] { 20, 50, 0, 1, 10, 0, 0, 1 },
        new[] { 200, 500, 1, 3, 100, 1, 5, 3 },
    };

    /// <summary>Trophies above the cap turn into legendary trophies when a season ends.</summary>
    public const int TrophyCap = 4000;

    /// <summary>A season's reward by the league it ended in: gems and a PackType.</summary>
    public static (int Gems, int Pack) SeasonReward(int league) => (10 * league, league >= 5 ? 3 : league >= 3 ? 2 : 1);

    public static int SlotSeconds(int packType) => packType switch { 3 => 43200, 2 => 28800, _ => 10800 };

    /// <summary>Index = LeagueId 1..7; the trophies a league starts at.</summary>
    public static readonly int[] LeagueTrophies = { 0, 0, 30, 300, 800, 1500, 2500, 4000 };

    /// <summary>Index = PowerupId 1..9 (1-3 assists, 4-6 attacks, 7-9 defences).</summary>
    public static readonly int[] PowerupUnlockLevel = { 0, 1, 3, 5, 2, 4, 6, 2, 4, 6 };

    public static int RestockCoins(int powerup) => 100 * ((powerup - 1) % 3 + 1);

    public const int UnlockCostPerHour = 6, RestockAmount = 3, DailyWins = 3, CompetitionFeeGems = 10, WelcomeCoins = 5000, WelcomeGems = 500;

    public static int MentorUnlockLevel(int mentor) => mentor;

    public static int MentorPrice(int mentor) => 500 * (mentor - 1);

    public static readonly int[] ShopPackGems = { 0, 30, 90, 250 };
    public static readonly (int Coins, int Gems)[] ShopCoins = { (100, 10), (500, 40), (1000, 60), (5000, 280), (10000, 500), (100000, 4500) };
    public static readonly (int Gems, string IapId)[] ShopGems = { (80, "gems1"), (500, "gems2"), (1200, "gems3"), (2500, "gems4"), (6500, "gems5"), (14000, "gems6") };

    public static readonly (string Code, string Name)[] Countries = { ("GB", "United Kingdom"), ("IE", "Ireland"), ("US", "United States"), ("TR", "Türkiye"), ("DE", "Germany"), ("ES", "Spain"), ("NO", "Norway") };

    public static object Country(string code) =>
        new { code, flagIcon = "flag://" + code.ToLowerInvariant(), name = Countries.FirstOrDefault(c => c.Code == code).Name ?? code };

    /// <summary>Made-up players for boards, competitions and as quiz opponents.</summary>
    public static readonly (string Name, int Trophies, int Level, string Country)[] Bots =
    {
        ("QUIZ WIZARD", 4200, 30, "GB"), ("NIGHT OWL", 3500, 27, "US"), ("FAST FINGERS", 2900, 24, "TR"), ("THE PROFESSOR", 2300, 21, "GB"),
        ("LUCKY GUESS", 1800, 18, "DE"), ("SHARPSHOOTER", 1200, 14, "IE"), ("BRAINBOX", 800, 10, "GB"), ("TRIVIA ACE", 400, 7, "ES"),
        ("QUICK QUILL", 150, 4, "NO"), ("ROOKIE", 40, 2, "GB"),
    };

    public static string BotAvatar(int bot) => "avatar://" + (bot % 12 + 1);
}

internal sealed class OwnedCard
{
    public int Count;
    public int Level = 1;
}

/// <summary>A player's result in an ended season (Name is its number) and the reward for it.</summary>
internal sealed record SeasonResult(string Name, int Position, int TrophiesOld, int TrophiesNew, int LegendaryOld, int LegendaryNew, int Gems, int Pack)
{
    public static readonly SeasonResult None = new SeasonResult(string.Empty, 0, 0, 0, 0, 0, 0, 0);
}

internal sealed class SlotState
{
    public int Type;
    public int State = 1; // PackSlot.State: 1 Empty, 2 Locked, 3 Unlocking, 4 Unlocked
    public long Time;
    public int Seconds;
    public int League = 1;
}

internal sealed class Player
{
    public long Id;
    public string Token;
    public string Name;
    public string Avatar = "avatar://1";
    public string Country = "GB";
    public int Coins = 2000, Gems = 100, Level = 1, Xp, Trophies, MaxTrophies, MaxLeague = 1, LegendaryTrophies;
    /// <summary>The last ended season the player was in, until its reward is claimed.</summary>
    public SeasonResult LastSeason;
    public bool SeasonClaimed;
    /// <summary>0..2 = the tutorial step the player is in; 3 = tutorial done.</summary>
    public int TutorialStep;
    public bool FirstRun = true;
    public readonly DateTime Joined = DateTime.UtcNow;
    public int Mentor = 1;
    public readonly HashSet<int> Mentors = new HashSet<int> { 1 };
    public readonly SortedDictionary<int, OwnedCard> Cards = new SortedDictionary<int, OwnedCard>();
    public readonly int[] Powerups = new int[10];
    public int Assist = 1, Attack, Defence;
    public readonly SlotState[] Slots = { new SlotState(), new SlotState(), new SlotState(), new SlotState() };
    public long FreeAt, DailyStart;
    public int DailyWinCount;
    public readonly int[] ShopCards = new int[3], ShopAvailable = new int[3];
    public long ShopExpires;
    public bool WelcomeBought;
    public bool Entered, PreviousClaimed;
    public int Team, CompetitionWins;
    public int Played, Wins, Streak, BestStreak, PerfectWins, PowerupsUsed, CardsCollected, Upgrades;
    public readonly int[] AchievementClaimed = new int[12], AchievementSeen = new int[12];
    public QuizMatch Game;
    public object LastResults;

    public Player(long id, int tutorialStep)
    {
        Id = id;
        Token = Guid.NewGuid().ToString("N");
        Name = "PLAYER" + id;
        TutorialStep = tutorialStep;
        // What the game's tutorial hands out: card 1106 ready to upgrade, three "remove one" hints.
        Cards[1106] = new OwnedCard { Count = 2 };
        Cards[1101] = new OwnedCard { Count = 1 };
        Cards[1301] = new OwnedCard { Count = 1 };
        Powerups[1] = 3;
        Slots[0] = new SlotState { Type = 1, State = 2, Seconds = Catalog.SlotSeconds(1) };
        FreeAt = Clock.Now;
        DailyStart = Clock.Now;
    }

    public int League => Enumerable.Range(1, 7).Last(l => Catalog.LeagueTrophies[l] <= Trophies);

    public int XpNext => 50 * Level;

    public object Currency() => new { coins = Coins, gems = Gems };

    public object XpState(List<int> mentors = null, List<int> powerups = null) =>
        new { xp = Xp, xpNext = XpNext, level = Level, unlocks = new { mentors = mentors ?? new List<int>(), powerups = powerups ?? new List<int>() } };

    public object TrophiesState() => new { trophies = Trophies, league = League, unlocks = new { cards = Array.Empty<object>() } };

    /// <summary>Adds xp, levelling up as often as it fills; the answer lists what the new levels unlock.</summary>
    public object AddXp(int xp)
    {
        var mentors = new List<int>();
        var powerups = new List<int>();
        for (Xp += xp; Xp >= XpNext; )
        {
            Xp -= XpNext;
            Level++;
            mentors.AddRange(Enumerable.Range(2, 7).Where(m => Catalog.MentorUnlockLevel(m) == Level));
            powerups.AddRange(Enumerable.Range(1, 9).Where(p => Catalog.PowerupUnlockLevel[p] == Level));
        }
        return XpState(mentors, powerups);
    }

    public object Profile() => new
    {
        name = Name, avatar = Avatar, level = Level, xp = Xp, xpLvlUp = XpNext, cardsFound = Cards.Count, cardsTotal = Catalog.Cards.Length,
        leagueId = League, maxLeagueId = MaxLeague, trophies = Trophies,
    };

    public object FullProfile(int rank) => new
    {
        name = Name, avatar = Avatar, level = Level, xp = Xp, xpLvlUp = XpNext, cardsFound = Cards.Count, cardsTotal = Catalog.Cards.Length,
        leagueId = League, maxLeagueId = MaxLeague, trophies = Trophies, maxTrophies = MaxTrophies, joinedMonth = Joined.Month, joinedYear = Joined.Year,
        wins = Wins, perfectWins = PerfectWins, country = Catalog.Country(Country), legendaryTrophies = LegendaryTrophies, rank,
        previousSeasonRank = LastSeason?.Position ?? 0,
    };

    public object Conflict() => new
    {
        selectionToken = Token, currency = Currency(), name = Name, avatar = Avatar, level = Level, xp = Xp, xpLvlUp = XpNext,
        cardsFound = Cards.Count, cardsTotal = Catalog.Cards.Length, leagueId = League, trophies = Trophies,
    };

    public object CardProgress(int id)
    {
        var card = Cards[id];
        var max = card.Level >= Catalog.MaxLevel(id);
        return new
        {
            id, count = card.Count, required = max ? 0 : Catalog.Required(card.Level), level = card.Level, league = Catalog.League(id), max,
            coins = max ? 0 : Catalog.Cost(id, card.Level), xpReward = max ? 0 : Catalog.XpReward(id, card.Level),
        };
    }

    /// <summary>The first copy of a card unlocks it at level 1; every copy counts towards the next level.</summary>
    public void AddCards(int id, int count)
    {
        if (Cards.TryGetValue(id, out var card))
            card.Count += count;
        else
            Cards[id] = new OwnedCard { Count = count };
        CardsCollected += count;
    }

    public static object EmptyPack(object currency) => new
    {
        type = 0, coins = 0, gems = 0, cards = Array.Empty<object>(), powerups = Array.Empty<object>(), charms = Array.Empty<object>(),
        state = new { currency, charms = Array.Empty<object>(), cards = Array.Empty<object>() },
    };

    /// <summary>Pays out a pack of the given PackType into this player's state and answers the RewardPack.</summary>
    public object OpenPack(int type)
    {
        var spec = Catalog.Packs[type];
        var random = Random.Shared;
        int coins = random.Next(spec[0], spec[1] + 1), gems = random.Next(spec[2], spec[3] + 1), order = 0;
        var cards = new List<object>();
        var touched = new List<int>();
        void Give(int rarity, int count)
        {
            if (count <= 0)
                return;
            var pool = Catalog.Cards.Where(c => Catalog.Rarity(c) == rarity && !touched.Contains(c)).ToArray();
            var id = pool[random.Next(pool.Length)];
            AddCards(id, count);
            touched.Add(id);
            cards.Add(new { id, count, order = order++ });
        }
        Give(3, spec[5]);
        Give(2, spec[6]);
        var commons = spec[4] - spec[5] - spec[6];
        Give(1, commons / 2);
        Give(1, commons / 3);
        Give(1, commons - commons / 2 - commons / 3);

        var powerups = new List<object>();
        if (spec[7] > 0)
        {
            var unlocked = Enumerable.Range(1, 9).Where(p => Catalog.PowerupUnlockLevel[p] <= Level).ToArray();
            var id = unlocked[random.Next(unlocked.Length)];
            Powerups[id] += spec[7];
            powerups.Add(new { id, count = spec[7], order = order++ });
        }
        Coins += coins;
        Gems += gems;
        return new
        {
            type, coins, gems, cards, powerups, charms = Array.Empty<object>(),
            state = new { currency = Currency(), charms = Array.Empty<object>(), cards = touched.Select(CardProgress).ToList() },
        };
    }

    /// <summary>Slot 1..4; an unlocking slot whose time has come is unlocked here.</summary>
    public SlotState Slot(int index)
    {
        var slot = Slots[index - 1];
        if (slot.State == 3 && slot.Time <= Clock.Now)
            slot.State = 4;
        return slot;
    }

    public object SlotJson(int index)
    {
        var slot = Slot(index);
        return new { index, type = slot.Type, time = slot.Time, seconds = slot.Seconds, state = slot.State, league = slot.League };
    }

    public static int UnlockPrice(SlotState slot)
    {
        var seconds = slot.State == 3 ? Math.Max(0, (slot.Time - Clock.Now) / 1000.0) : slot.Seconds;
        return (int)Math.Ceiling(Catalog.UnlockCostPerHour / 60.0 * Math.Ceiling(seconds / 60.0));
    }

    public object PowerupQuantity(int id) => new
    {
        type = id, unlocked = Level >= Catalog.PowerupUnlockLevel[id], unlockLvl = Catalog.PowerupUnlockLevel[id], amount = Powerups[id],
        restockAmount = Catalog.RestockAmount, restockPrice = new { coins = Catalog.RestockCoins(id), gems = 0 },
    };

    public object PowerupSelection() => new { offense = Attack, defence = Defence, assistance = Assist };

    public object MentorCollection() => new
    {
        currentMentor = Mentor,
        mentors = Enumerable.Range(1, 8).Select(id => MentorJson(id)).ToList(),
    };

    public object MentorJson(int id) => new
    {
        id, state = Mentors.Contains(id) ? 3 : Level >= Catalog.MentorUnlockLevel(id) ? 2 : 1, unlockLvl = Catalog.MentorUnlockLevel(id),
        price = new { coins = Catalog.MentorPrice(id), gems = 0 },
    };

    public int DailyCurrent => Math.Min(DailyWinCount, Catalog.DailyWins);

    public void RefreshShop()
    {
        if (ShopExpires > Clock.Now)
            return;
        var picks = Catalog.Cards.Where(c => c < 2000).OrderBy(_ => Random.Shared.Next()).Take(3).ToArray();
        for (int i = 0; i < 3; i++)
        {
            ShopCards[i] = picks[i];
            ShopAvailable[i] = Catalog.Rarity(picks[i]) == 1 ? 10 : 5;
        }
        ShopExpires = Clock.Now + 2 * Clock.Hour;
    }

    public static int ShopCardPrice(int card) => Catalog.Rarity(card) == 1 ? 20 : 100;

    public object ShopCard(int index)
    {
        var card = ShopCards[index - 1];
        var one = ShopCardPrice(card);
        return new
        {
            id = (long)index, card, available = ShopAvailable[index - 1],
            priceAll = new { coins = one * ShopAvailable[index - 1], gems = 0 }, priceOne = new { coins = one, gems = 0 },
        };
    }

    public List<object> Offers() => WelcomeBought ? new List<object>() : new List<object>
    {
        new
        {
            offerId = 1L, type = "welcome pack 1", iapId = "welcome1", expires = (new DateTimeOffset(Joined).ToUnixTimeMilliseconds() + 7 * Clock.Day) / 1000,
            currencyOffer = new { currency = new { coins = Catalog.WelcomeCoins, gems = Catalog.WelcomeGems } },
            packOffer = new { currency = new { coins = Catalog.WelcomeCoins, gems = Catalog.WelcomeGems }, pack = 3 },
        },
    };

    private static readonly int[][] achievementLevels =
    {
        null, new[] { 1, 10, 50 }, new[] { 1, 10, 50 }, new[] { 2, 5, 10 }, new[] { 1, 5, 20 }, new[] { 5, 25, 100 }, new[] { 100, 500, 2000 },
        new[] { 10, 30, 60 }, new[] { 1, 10, 50 }, new[] { 1, 5, 10 }, new[] { 1, 5, 10 }, new[] { 1, 3, 5 },
    };

    public static readonly int[] AchievementGems = { 5, 10, 25 };

    public static int[] AchievementLevels(int id) => achievementLevels[id];

    /// <summary>AchievementId 1..11: played, won, win streak, perfect wins, powerups, cards, card kinds, upgrades, maxed, friends, level-3 achievements.</summary>
    public int AchievementProgress(int id) => id switch
    {
        1 => Played, 2 => Wins, 3 => BestStreak, 4 => PerfectWins, 5 => PowerupsUsed, 6 => CardsCollected, 7 => Cards.Count, 8 => Upgrades,
        9 => Cards.Count(c => c.Value.Level >= Catalog.MaxLevel(c.Key)), 10 => 0,
        _ => Enumerable.Range(1, 10).Count(a => AchievementLevel(a) >= 3),
    };

    public int AchievementLevel(int id) => achievementLevels[id].Count(level => AchievementProgress(id) >= level);

    /// <summary>Applies a finished match and keeps its PlayedGameResults for /game/last.</summary>
    public void FinishMatch(bool single, int score, int correct, int rounds, int opponentScore, string opponentName, string opponentAvatar)
    {
        var outcome = single ? (correct * 2 > rounds ? 3 : 1) : score > opponentScore ? 3 : score == opponentScore ? 2 : 1;
        var won = outcome == 3;
        var coins = won ? 50 : outcome == 2 ? 20 : 10;
        Coins += coins;
        var xpOld = XpState();
        var xpNew = AddXp(won ? 20 : outcome == 2 ? 10 : 5);
        var trophiesOld = TrophiesState();
        if (!single)
            Trophies = Math.Max(0, Trophies + (won ? 30 : outcome == 1 ? -10 : 0));
        MaxTrophies = Math.Max(MaxTrophies, Trophies);
        MaxLeague = Math.Max(MaxLeague, League);
        var trophiesNew = TrophiesState();

        Played++;
        Streak = won ? Streak + 1 : 0;
        BestStreak = Math.Max(BestStreak, Streak);
        int pack = 0, slotIndex = 0;
        if (won)
        {
            Wins++;
            if (correct == rounds)
                PerfectWins++;
            if (Clock.Now >= DailyStart)
                DailyWinCount++;
            if (Entered && Clock.Now < Clock.Started + 6 * Clock.Day)
                CompetitionWins++;
            var empty = Array.FindIndex(Slots, s => s.State == 1);
            if (empty >= 0)
            {
                var roll = Random.Shared.Next(100);
                pack = roll < 5 ? 3 : roll < 30 ? 2 : 1;
                slotIndex = empty + 1;
                Slots[empty] = new SlotState { Type = pack, State = 2, Seconds = Catalog.SlotSeconds(pack), League = League };
            }
        }
        LastResults = new
        {
            outcome, score, coins, currency = Currency(), xpOld, xpNew, trophiesOld, trophiesNew, pack, slot = slotIndex,
            opponent = new { name = opponentName, avatar = opponentAvatar, score = opponentScore },
        };
    }
}
