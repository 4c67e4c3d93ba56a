// The engine's part, and no more: registers the game's scenes with the engine stand-in, points the game at a
// command server, loads the first scene and runs frames in real time. What the screens show is printed as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Commons.Unity.UI;
using Game.Model;
using Game.Model.Client;
using Game.Services;
using Scripts;
using Scripts.Competitions;
using Scripts.Debugging;
using Scripts.Leaderboards;
using Scripts.Museum;
using Scripts.PowerupSelection;
using Scripts.Quiz;
using Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameServices = Game.Services.Services;
using Scene = Game.Services.Scene;

namespace Player
{
    /// <summary>
    /// The root components each of the game's Unity scenes holds, registered with the engine stand-in.
    /// </summary>
    public static class Scenes
    {
        private static readonly Dictionary<Scene, Type[]> roots = new Dictionary<Scene, Type[]>
        {
            // The first scene: the game's start pieces, which stay (UnityServices, FacebookAPI) or hand on.
            [Scene.Loading] = new[]
            {
                typeof(InitializationScript), typeof(UnityServices), typeof(FacebookAPI), typeof(PurchaseManager),
                typeof(LoadingScene), typeof(EventSystem)
            },
            // The multi-scene parent and the screens it loads into itself.
            [Scene.ParentHome] = new[] { typeof(MultiSceneManager), typeof(EventSystem) },
            [Scene.Home] = new[] { typeof(HomeScene) },
            [Scene.Shop] = new[] { typeof(ShopItemManager) },
            [Scene.Museum] = new[] { typeof(MuseumScript) },
            [Scene.Powerups] = new[] { typeof(PowerupsManager) },
            [Scene.Leaderboards] = new[] { typeof(LeaderboardsScript) },
            [Scene.Results] = new[] { typeof(ResultsScene) },
            // Standalone screens; those without their own back handling have a SceneSwitcher.
            [Scene.Quiz] = new[] { typeof(QuizManager), typeof(EventSystem) },
            [Scene.Settings] = Standalone(typeof(SettingScene)),
            [Scene.Nickname] = Standalone(typeof(NicknameSettings), typeof(NicknamePopup)),
            [Scene.PackOpening] = Standalone(typeof(PackOpening)),
            [Scene.Mentor] = Standalone(typeof(MentorManager)),
            [Scene.Leagues] = Standalone(typeof(LeagueScript)),
            [Scene.Competitions] = Standalone(typeof(CompetitionsScript)),
            [Scene.Debug] = Standalone(typeof(DebugSettings), typeof(DebugDevButtons)),
        };

        /// <summary>The Unity scenes the Debug screen loads by name (no screens of the game's), with their roots.</summary>
        private static readonly Dictionary<string, Type[]> debugScenes = new Dictionary<string, Type[]>
        {
            ["TestScene"] = new[] { typeof(DebugTestScript), typeof(DebugCardSection), typeof(EventSystem) },
            // Two quizzes side by side, played by DebugPvpGame as two players.
            ["QuizPvp"] = new[] { typeof(QuizManager), typeof(QuizManager), typeof(DebugPvpGame), typeof(EventSystem) },
        };

        /// <summary>The root components of every scene loaded so far (destroyed ones compare equal to null).</summary>
        public static readonly List<Component> Loaded = new List<Component>();

        /// <summary>
        /// Registers every Unity scene that SceneManager.Scenes names, and the test scenes the Debug screen loads.
        /// Besides the placeholders, a root gets the values its scene file would give it: the game data asset, each
        /// ParentHome screen's Scene and SceneRoot (its own object, so that it is hidden until switched to and
        /// OnEnable runs on each show), the manager's back screen and screens to load, and the parts (children,
        /// prefabs) that the screens look up.
        /// </summary>
        public static void Register(GameData gameData)
        {
            Loaded.Clear();
            foreach (var scene in GameServices.Current.SceneManager.Scenes)
            {
                Action<Component> configure = component =>
                {
                    Loaded.Add(component);
                    if (component is InitializationScript initialization)
                    {
                        initialization.GameData = gameData;
                    }
                    if (component is MultiScene screen)
                    {
                        screen.Scene = scene.Key;
                        screen.SceneRoot = screen.gameObject;
                    }
                    if (component is HomeScene home)
                    {
                        // The banners Home's start copies: prefabs, which a blank placeholder can't be.
                        home.CompetitionNotificationPrefab = Prefab(typeof(CompetitionNotification));
                        home.SpecialOfferButtonPrefab = Prefab(typeof(SpecialOfferButton));
                        // The pack slots, inside Home's screen so that they start when it first shows; over it, the
                        // invisible keypad whose code opens the Debug screen.
                        Child<SlotManager>(home, "SlotManager");
                        Child<DebugPanel>(home, "DebugPanel").EntryCode = "3179";
                    }
                    if (component is QuizManager quiz)
                    {
                        // Labelled answer buttons and the round indicators: children a placeholder doesn't have.
                        quiz.AnswerButton0 = Child<AnswerButton>(quiz, "AnswerButton0", "Text");
                        quiz.AnswerButton1 = Child<AnswerButton>(quiz, "AnswerButton1", "Text");
                        quiz.AnswerButton2 = Child<AnswerButton>(quiz, "AnswerButton2", "Text");
                        quiz.AnswerButton3 = Child<AnswerButton>(quiz, "AnswerButton3", "Text");
                        quiz.QuizProgressBar = Child<QuizProgressBar>(quiz, "QuizProgressBar");
                        quiz.QuizProgressBar.ProgressIndicators = Enumerable.Range(1, 7)
                            .Select(round => (Graphic)Child<Image>(quiz.QuizProgressBar, "Round" + round)).ToArray();
                    }
                    if (component is UnityServices services)
                    {
                        // The spinner with what ShowSpinnerScreen looks up, and the header (a private serialized field).
                        services.SpinnerScreen = Child<CanvasGroup>(services, "SpinnerScreen").gameObject;
                        services.SpinnerScreen.AddComponent<Animator>();
                        typeof(UnityServices).GetField("header", BindingFlags.NonPublic | BindingFlags.Instance)
                            .SetValue(services, Part<HeaderScript>(services, "Header", Header));
                        // The effects' audio sources; the achievements screen, hidden until Home opens it, with its row
                        // prefab (a medal a level and a plate sprite a skin, GameModel.AchievementSkins); the
                        // notification's medal for each level reached, none to all three.
                        services.SoundAudioSource = Enumerable.Range(1, 4)
                            .Select(source => Child<AudioSource>(services, "SoundAudioSource" + source)).ToArray();
                        // Home's screen is in a scene of its own, which this one can't point at: HomeScene stays
                        // empty. The row prefab is kept across loads, as this object is.
                        var achievementsScreen = new GameObject("AchievementsScreen");
                        achievementsScreen.transform.SetParent(services.transform, false);
                        achievementsScreen.SetActive(false);
                        var achievements = achievementsScreen.AddComponent<AchievementsInfoScreen>();
                        achievements.ScrollContent = new GameObject("ScrollContent").transform;
                        achievements.ScrollContent.SetParent(achievementsScreen.transform, false);
                        var achievementRow = Prefab(typeof(AchievementInfo)).GetComponent<AchievementInfo>();
                        UnityEngine.Object.DontDestroyOnLoad(achievementRow.transform.parent.gameObject);
                        achievementRow.Medals = Enumerable.Range(1, 3)
                            .Select(level => Child<Image>(achievementRow.MedalsContainer.transform, "Medal" + level)).ToArray();
                        achievementRow.MedalImages = Sprites(3);
                        achievementRow.RewardPlanesSprites = Sprites(3);
                        achievementRow.TextPlaneSprites = Sprites(3);
                        achievements.AchievementPrefab = achievementRow.gameObject;
                        services.AchievementsScreen = achievementsScreen;
                        services.AchievementNotification = Child<AchievementNotification>(services, "AchievementNotification");
                        services.AchievementNotification.medalImages = Sprites(4);
                    }
                    if (component is SettingScene settings)
                    {
                        settings.CountryPopup = CountryPopup(settings).gameObject;
                    }
                    if (component is MuseumScript museum)
                    {
                        // The card view's story rows fade their words in.
                        museum.CardView = Part<CardView>(museum, "CardView", view =>
                        {
                            view.MuseumManager = museum;
                            var section = Prefab<TextSection>(view, "TextSection");
                            section.gameObject.AddComponent<TextFadeIn>().m_text = section.Content;
                            view.TextSectionPrefab = section.gameObject;
                            view.UpgradeToLearnMore = Child<Text>(view, "UpgradeToLearnMore");
                            view.UpgradeToLearnMore.gameObject.AddComponent<Shadow>();
                        });
                    }
                    if (component is ShopItemManager shop)
                    {
                        // Each tile knows its slot.
                        T Tile<T>(ShopItemSlot slot) where T : ShopItem
                        {
                            return Part<T>(shop, slot.ToString(), tile => tile.slot = slot);
                        }
                        shop.Cards1 = Tile<ShopCardsItem>(ShopItemSlot.Card1);
                        shop.Cards2 = Tile<ShopCardsItem>(ShopItemSlot.Card2);
                        shop.Cards3 = Tile<ShopCardsItem>(ShopItemSlot.Card3);
                        shop.Packs1 = Tile<ShopPacksItem>(ShopItemSlot.Pack1);
                        shop.Packs2 = Tile<ShopPacksItem>(ShopItemSlot.Pack2);
                        shop.Packs3 = Tile<ShopPacksItem>(ShopItemSlot.Pack3);
                        shop.Coins1 = Tile<ShopCoinsItem>(ShopItemSlot.Coins1);
                        shop.Coins2 = Tile<ShopCoinsItem>(ShopItemSlot.Coins2);
                        shop.Coins3 = Tile<ShopCoinsItem>(ShopItemSlot.Coins3);
                        shop.Gems1 = Tile<ShopGemsItem>(ShopItemSlot.Gems1);
                        shop.Gems2 = Tile<ShopGemsItem>(ShopItemSlot.Gems2);
                        shop.Gems3 = Tile<ShopGemsItem>(ShopItemSlot.Gems3);
                        shop.Gems4 = Tile<ShopGemsItem>(ShopItemSlot.Gems4);
                        shop.Gems5 = Tile<ShopGemsItem>(ShopItemSlot.Gems5);
                        shop.Gems6 = Tile<ShopGemsItem>(ShopItemSlot.Gems6);
                    }
                    if (component is LeaderboardsScript boards)
                    {
                        // The boards, their row prefabs (first, the player's, the others), the season row and the pickers.
                        boards.GlobalLeaderboards = Board(boards, "GlobalLeaderboards");
                        boards.CountryLeaderboards = Board(boards, "CountryLeaderboards");
                        boards.FriendsLeaderboards = Board(boards, "FriendsLeaderboards");
                        boards.LegendaryLeaderboards = Board(boards, "LegendaryLeaderboards");
                        boards.PreviousSeasonLeaderboards = Board(boards, "PreviousSeasonLeaderboards");
                        boards.LeaderboardsDefaultRows = new[] { "FirstRow", "PlayerRow", "DefaultRow" }.Select(name => Row<BoardRankScript>(boards, name)).ToArray();
                        boards.LeaderboardsLegendaryRows = new[] { "FirstRow", "PlayerRow", "DefaultRow" }.Select(name => Row<BoardRankScript>(boards, name)).ToArray();
                        boards.LeaderboardsSeasonRow = Prefab<SeasonEndTimer>(boards, "LeaderboardsSeasonRow", "Season Text").gameObject;
                        boards.SeasonSelect = Part<SeasonSelect>(boards, "SeasonSelect", select => select.SeasonRow = Prefab<Button>(select, "SeasonRow", "Text").gameObject);
                        boards.CountrySelect = CountryPopup(boards);
                    }
                    if (component is CompetitionsScript competitions)
                    {
                        // The standings, their row prefabs, the claim button's image and the reward pool's slots.
                        competitions.CompetitionLeaderboard = Board(competitions, "CompetitionLeaderboard");
                        competitions.FirstRank = Row<CompetitionBoardRankScript>(competitions, "FirstRank");
                        competitions.PlayerRank = Row<CompetitionBoardRankScript>(competitions, "PlayerRank");
                        competitions.DefaultRank = Row<CompetitionBoardRankScript>(competitions, "DefaultRank");
                        competitions.ClaimRewardButton = Child<Image>(competitions, "ClaimRewardButton").gameObject.AddComponent<Button>();
                        competitions.RewardSlots = Enumerable.Range(1, 3)
                            .Select(slot => Child<IconWithBackgroundAndText>(competitions, "RewardSlot" + slot)).ToArray();
                    }
                    if (component is MultiSceneManager manager)
                    {
                        manager.BackToScene = Scene.Home;
                        manager.RequiredScenes = GameServices.Current.SceneManager.Scenes
                            .Where(other => other.Value.Holder == Scene.ParentHome && other.Key != Scene.ParentHome)
                            .Select(other => other.Key).ToArray();
                        // The footer, with the badges of its screens that the notification manager counts for; a
                        // badge's count shows on its icon.
                        manager.Footer = Child<Image>(manager, "Footer");
                        foreach (var location in new[] { IngameNotificationLocation.Museum, IngameNotificationLocation.Powerups, IngameNotificationLocation.Shop })
                        {
                            var badge = Child<NotificationBadge>(manager.Footer, location + "Badge");
                            badge.NotificationLocation = location.ToString();
                            badge.badgeText.transform.SetParent(badge.badgeIcon.transform, false);
                        }
                    }
                    if (component is PowerupsManager powerups)
                    {
                        // Three selection buttons a group, given their powerups in this order by Start.
                        powerups.Assists = Enumerable.Range(1, 3).Select(i => Child<PowerupSelectionButton>(powerups, "Assist" + i)).ToArray();
                        powerups.Attacks = Enumerable.Range(1, 3).Select(i => Child<PowerupSelectionButton>(powerups, "Attack" + i)).ToArray();
                        powerups.Defences = Enumerable.Range(1, 3).Select(i => Child<PowerupSelectionButton>(powerups, "Defence" + i)).ToArray();
                        // A button's powerup icon has no quiz to point at here: its QuizManager (a quiz scene's) is empty.
                        foreach (var button in powerups.Assists.Concat(powerups.Attacks).Concat(powerups.Defences))
                        {
                            UnityEngine.Object.DestroyImmediate(button.PowerupButton.QuizManager.gameObject);
                            button.PowerupButton.QuizManager = null;
                        }
                    }
                    if (component is ResultsScene results)
                    {
                        // The level-up popup, hidden until a level-up is continued from, with its unlock row prefabs.
                        results.LevelUpScript = Child<LevelUpScript>(results, "LevelUpScript");
                        results.LevelUpScript.gameObject.SetActive(false);
                        results.LevelUpScript.MentorUnlockPrefab = Prefab(typeof(MentorUnlock));
                        results.LevelUpScript.PowerupUnlockPrefab = Prefab(typeof(PowerupUnlock));
                    }
                    if (component is DebugTestScript testScript)
                    {
                        // Labelled answer buttons, as the quiz's.
                        testScript.AnswerButton1 = Child<AnswerButton>(testScript, "AnswerButton1", "Text");
                        testScript.AnswerButton2 = Child<AnswerButton>(testScript, "AnswerButton2", "Text");
                        testScript.AnswerButton3 = Child<AnswerButton>(testScript, "AnswerButton3", "Text");
                        testScript.AnswerButton4 = Child<AnswerButton>(testScript, "AnswerButton4", "Text");
                    }
                    if (component is DebugCardSection cardSection)
                    {
                        // A card shown big and small, from the game data held by the scene's InitializationScript.
                        cardSection.CardId = 1101;
                        cardSection.InitScript = Child<InitializationScript>(cardSection, "InitializationScript");
                        cardSection.InitScript.GameData = gameData;
                    }
                    if (component is DebugPvpGame pvpGame)
                    {
                        // The scene's two quizzes, built before it.
                        var pvpQuizzes = Loaded.OfType<QuizManager>().ToArray();
                        pvpGame.QuizManager1 = pvpQuizzes[pvpQuizzes.Length - 2];
                        pvpGame.QuizManager2 = pvpQuizzes[pvpQuizzes.Length - 1];
                    }
                };
                EngineLoop.RegisterScene(scene.Value.SceneName, roots[scene.Key], configure);
                if (scene.Key == Scene.Debug)
                {
                    foreach (var debugScene in debugScenes)
                    {
                        EngineLoop.RegisterScene(debugScene.Key, debugScene.Value, configure);
                    }
                }
            }
        }

        /// <summary>A prefab held by a scene: the component (with an Animator) under an inactive holder, inert.</summary>
        private static GameObject Prefab(Type type)
        {
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            return EngineLoop.CreateSceneObject(type, component =>
            {
                component.transform.SetParent(holder.transform, false);
                component.gameObject.AddComponent<Animator>();
            }).gameObject;
        }

        /// <summary>A T on a new child of parent, filled as a scene object; with a child Text if label is given.</summary>
        private static T Child<T>(Component parent, string name, string label = null) where T : Component
        {
            return (T)EngineLoop.CreateSceneObject(typeof(T), component =>
            {
                component.name = name;
                component.transform.SetParent(parent.transform, false);
                if (label != null)
                {
                    new GameObject(label).AddComponent<Text>().transform.SetParent(component.transform, false);
                }
            });
        }

        /// <summary>A T on a new child of parent, given its parts before the rest are filled as a scene object's.</summary>
        private static T Part<T>(Component parent, string name, Action<T> parts) where T : Component
        {
            return (T)EngineLoop.CreateSceneObject(typeof(T), component =>
            {
                component.name = name;
                component.transform.SetParent(parent.transform, false);
                parts((T)component);
            });
        }

        /// <summary>A prefab held by owner: a T (with a child Text if label is given) under an inactive holder, inert.</summary>
        private static T Prefab<T>(Component owner, string name, string label = null) where T : Component
        {
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            holder.transform.SetParent(owner.transform, false);
            return Child<T>(holder.transform, name, label);
        }

        /// <summary>A row prefab that a tap opens: a T with a Button.</summary>
        private static T Row<T>(Component owner, string name) where T : Component
        {
            var row = Prefab<T>(owner, name);
            row.gameObject.AddComponent<Button>();
            return row;
        }

        /// <summary>A board: its rows are the scroll content, laid out vertically.</summary>
        private static LeaderboardsScrollView Board(Component parent, string name)
        {
            var view = Child<LeaderboardsScrollView>(parent, name);
            view.LeaderboardsContents = view.ScrollRect.content;
            view.LeaderboardsContents.gameObject.AddComponent<VerticalLayoutGroup>();
            return view;
        }

        /// <summary>The country popup: a row is a Button with its name as first child; the selected row's highlight.</summary>
        private static CountrySelect CountryPopup(Component parent)
        {
            return Part<CountrySelect>(parent, "CountryPopup", select =>
            {
                select.CountryRow = Prefab<Button>(select, "Country", "Text").gameObject;
                select.CountryRowSelected = Prefab<Image>(select, "Country Selected").gameObject;
            });
        }

        /// <summary>
        /// The header: its coin and gem emitters count on its currency texts and its XP emitter fills its XP bar; each
        /// emits coins; the profile panel (with its Animator) that the avatar and leaderboard rows open.
        /// </summary>
        private static void Header(HeaderScript header)
        {
            header.CoinsCurrency = Child<Text>(header, "CoinsCurrency");
            header.GemsCurrency = Child<Text>(header, "GemsCurrency");
            header.XpBar = Child<ProgressBarScript>(header, "XpBar");
            header.CurrencyEmitterCoins = Part<EmitterCurrency>(header, "CurrencyEmitterCoins", emitter =>
            {
                emitter.currencyPrefab = Prefab<EmittedItem>(emitter, "Coin").gameObject;
                emitter.poppingText = header.CoinsCurrency;
            });
            header.CurrencyEmitterGems = Part<EmitterCurrency>(header, "CurrencyEmitterGems", emitter =>
            {
                emitter.currencyPrefab = Prefab<EmittedItem>(emitter, "Gem").gameObject;
                emitter.poppingText = header.GemsCurrency;
            });
            header.XpEmitter = Part<EmitterXp>(header, "XpEmitter", emitter =>
            {
                emitter.currencyPrefab = Prefab<EmittedItem>(emitter, "Xp").gameObject;
                emitter.poppingText = header.XpBar.ValueText;
                emitter.levelText = header.XpBar.LevelText;
                emitter.barScript = header.XpBar;
            });
            header.PlayerProfileScreen = Prefab<PlayerInfoPanel>(header, "PlayerProfileScreen").gameObject;
            header.PlayerProfileScreen.AddComponent<Animator>();
        }

        /// <summary>Blank sprites, the art a scene's arrays hold.</summary>
        private static Sprite[] Sprites(int count)
        {
            return Enumerable.Range(0, count).Select(_ => new Sprite()).ToArray();
        }

        private static Type[] Standalone(params Type[] screen)
        {
            return screen.Concat(new[] { typeof(SceneSwitcher), typeof(EventSystem) }).ToArray();
        }

        /// <summary>
        /// The program's start: points the game at the command server, registers the scenes with the shipped game
        /// data and loads the first scene (built at the start of the next frame).
        /// </summary>
        public static IServices Start(Uri server)
        {
            IServices services = GameServices.Current;
            services.SwitchCommandServer(server);
            Register(LoadGameData());
            UnityEngine.SceneManagement.SceneManager.LoadScene(services.SceneManager.Scenes[Scene.Loading].SceneName);
            return services;
        }

        /// <summary>
        /// The game data asset as the engine loads it: the data file shipped in the game's assembly, its art blank.
        /// </summary>
        public static GameData LoadGameData()
        {
            using (var stream = typeof(GameData).Assembly.GetManifestResourceStream("GameData.json"))
            using (var reader = new System.IO.StreamReader(stream))
            {
                return EngineLoop.LoadAsset<GameData>(reader.ReadToEnd());
            }
        }

        /// <summary>Each active Text under the loaded scenes, as (path, text).</summary>
        public static List<(string Path, string Text)> Texts()
        {
            Loaded.RemoveAll(root => root == null);
            return Loaded.Where(root => root.gameObject.activeInHierarchy)
                .SelectMany(root => root.GetComponentsInChildren<Text>())
                .Select(text => (PathOf(text.transform), text.text))
                .ToList();
        }

        private static string PathOf(Transform transform)
        {
            return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var server = new Uri("http://127.0.0.1:5080/v1");
            double seconds = double.PositiveInfinity;
            bool log = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--server" && i + 1 < args.Length && Uri.TryCreate(args[i + 1], UriKind.Absolute, out var uri) && uri.IsLoopback)
                {
                    server = uri;
                    i++;
                }
                else if (args[i] == "--seconds" && i + 1 < args.Length && double.TryParse(args[i + 1], out seconds))
                {
                    i++;
                }
                else if (args[i] == "--log")
                {
                    log = true;
                }
                else
                {
                    Console.Error.WriteLine("usage: Player [--server http://127.0.0.1:PORT/v1] [--seconds N] [--log]  (the server must be on loopback)");
                    return 2;
                }
            }

            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };

            IServices services = Scenes.Start(server);
            // The game turns its log off; --log turns it back on (to standard error).
            Debug.unityLogger.logEnabled = log;
            Console.WriteLine($"Player: server {server}, first scene {Scene.Loading}");

            // A screen has settled when its set of shown texts has not changed for 1.5 s; it is printed once then,
            // and again after each scene change.
            string shown = null, last = null;
            DateTime lastChange = DateTime.UtcNow;
            services.SceneManager.OnSceneChanged += (from, to) =>
            {
                Console.WriteLine($"[scene] {from} -> {to}");
                shown = null;
                lastChange = DateTime.UtcNow;
            };
            EngineLoop.RunUntil(() =>
            {
                var texts = Scenes.Texts();
                string layout = string.Join("\n", texts.Select(t => t.Path));
                if (layout != last)
                {
                    last = layout;
                    lastChange = DateTime.UtcNow;
                }
                else if (layout != shown && (DateTime.UtcNow - lastChange).TotalSeconds >= 1.5)
                {
                    shown = layout;
                    Console.WriteLine($"[screen] {services.SceneManager.CurrentScene}");
                    foreach (var (path, text) in texts.Where(t => !string.IsNullOrEmpty(t.Text)))
                    {
                        Console.WriteLine($"  {path}: {text.Replace("\n", " / ")}");
                    }
                }
                return stopped.IsSet;
            }, seconds);
            return 0;
        }
    }
}
