/*
 * Exercises the shop, museum, leaderboards, competitions, mentors, pack opening and some shared
 * widgets by building each screen's root on the stepped frame loop and calling its handlers as
 * taps would. Most tests log in and load server data first, then compare the model's currency,
 * profile and collections with what the screens show once the replies arrive. Screen builds a root
 * as the named scene would, and OpenShop adds the purchase manager beside the shop. The last tests
 * drive retries, the daily slot, the text fade-in, currency emission and the XP bar on their own.
 */
using System;
using System.Linq;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Game.Tests.ServiceTests;
using Scripts;
using Scripts.Competitions;
using Scripts.Leaderboards;
using Scripts.Museum;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Screens
{
    /// <summary>
    /// The other screens (shop, museum, leaderboards, competitions, mentors, pack
    /// opening) through their scripts, created as a scene load creates them, on the frame loop,
    /// against the game server stand-in.
    /// </summary>
    public class OtherScreensTests : ServerTest
    {
        /// <summary>
        /// A screen's root as the player's scene holds it.
        /// </summary>
        private static T Screen<T>(string scene) where T : Component => (T)EngineLoop.CreateSceneObject(scene, typeof(T));

        /// <summary>
        /// Logging in and loading data first means the model is filled before the shop runs its
        /// first frame.
        /// </summary>
        private ShopItemManager OpenShop()
        {
            LogIn();
            LoadServerData();
            Make<PurchaseManager>();
            var shop = Screen<ShopItemManager>("Shop");
            EngineLoop.RunFrame(0.1f);
            return shop;
        }

        /// <summary>
        /// Rows come back in hierarchy order, so index 0 is the top row of the board.
        /// </summary>
        private static string[] Names(LeaderboardsScrollView view) =>
            view.GetComponentsInChildren<BoardRankScript>().Select(r => r.PlayerNameText.text).ToArray();

        [Fact]
        public void ShopSellsCoinsForGemsAndAPackThatIsOpenedAndShowsTooFewGems()
        {
            // PackOpening is registered with no components, so the pack bought below can change
            // scene without building the opening screen.
            EngineLoop.RegisterScene("PackOpening", new Type[0]);
            var shop = OpenShop();
            var header = Services.UnityServices.Header;

            shop.Coins1.OnTap();
            // Coins1 is paid in gems: from 100 gems and 2000 coins it leaves 90 gems and 2100
            // coins, 10 gems for 100 coins.
            Assert.True(Frames(() => Model.Currency.Gems == 90));
            Assert.Equal(2100, Model.Currency.Coins);
            // The header counts up to the new balance.
            Assert.True(Frames(() => header.CurrencyEmitterCoins.poppingText.text == 2100.FormatAsLargeNumber()));

            shop.Packs1.OnTap();
            Assert.True(Frames(() => Services.SceneManager.CurrentScene == Scene.PackOpening));
            Assert.NotNull(Model.PendingRewardPack);
            // Packs1 costs 30 gems, so 90 - 30 = 60 remain, plus whatever gems the pack itself
            // held.
            Assert.Equal(60 + Model.PendingRewardPack.Gems, Model.Currency.Gems);

            // 250 gems for the epic pack: refused, shown as too few gems.
            shop.Packs3.OnTap();
            var popup = Services.UnityServices.GetMorePopup;
            Assert.True(Frames(() => popup.MessageText.text == LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS.Get()));
            Assert.True(popup.gameObject.activeSelf && Services.UnityServices.Overlay.activeSelf);
            // The refused purchase leaves the balance as it was after the first pack.
            Assert.Equal(60 + Model.PendingRewardPack.Gems, Model.Currency.Gems);
        }

        [Fact]
        public void ShopTileKeepsOneItemCopyWhenShownAgain()
        {
            var shop = OpenShop();
            shop.gameObject.SetActive(false);
            shop.gameObject.SetActive(true);
            EngineLoop.RunFrame(0.1f);
            // Hiding and showing the shop runs the tile's setup again; a single child under Item
            // shows the earlier copy was not kept beside a new one.
            Assert.Equal(1, shop.Coins1.Item.transform.childCount);
        }

        [Fact]
        public void GemsBoughtInTheStoreAnswerUnpaid()
        {
            var shop = OpenShop();
            Assert.Equal("0.99 $", shop.Gems1.FormattedPrice.text);

            shop.Gems1.OnTap();
            EngineLoop.RunFrame(0.1f);

            var toast = Services.UnityServices.MessageToast;
            Assert.True(toast.gameObject.activeSelf);
            Assert.Equal("PURCHASE FAILED", toast.MessageText.text);
            // The failed store purchase is reported in a toast and leaves the starting 100 gems
            // untouched.
            Assert.Equal(100, Model.Currency.Gems);
        }

        [Fact]
        public void MuseumOpensAnOwnedCardAndUpgradesItButNotWithTooFewCardsOrCoins()
        {
            LogIn();
            LoadServerData();
            var museum = Screen<MuseumScript>("Museum");
            var view = museum.CardView;
            EngineLoop.RunFrame(0.1f);
            // Tiles are searched including inactive ones and matched by card id.
            MuseumCard Tile(int id) => museum.CardSectionsTransform.GetComponentsInChildren<MuseumCard>(true).First(t => t.Card.Id == id);
            // Card 1106 is upgraded later in the test; 1101 holds one card of the two an upgrade
            // needs.
            Card card = Tile(1106).Card, few = Tile(1101).Card;

            // A locked card stays shut; an owned one opens with its story.
            Tile(2101).OnClick();
            // The locked card 2101 does not open the card view.
            Assert.False(view.gameObject.activeSelf);
            Tile(1106).OnClick();
            Assert.True(view.gameObject.activeSelf);
            Assert.True(Frames(() => view.CardStory.transform.childCount == 1));
            Assert.Equal("Made-up story of card 1106, chapter 1.", view.LastAddedTextSection.Content.text);

            // 409 (one card of two) and 402 (too few coins) change nothing.
            Tile(1101).OnClick();
            view.UpgradeCard();
            Server.ForceStatus("/cards/1106/upgrade", 402);
            Tile(1106).OnClick();
            view.UpgradeCard();
            // Awaiting a further request lets the two refused upgrades play out before the forced
            // status is cleared.
            Assert.True(Await<bool>(done => Game.GetCardTexts(few, () => done(true))));
            Server.ClearForcedStatus();
            // Neither refusal changed the levels, the card count or the 2000 coins.
            Assert.Equal((1, 1, 1, 2000), (few.Progress.Level, few.Progress.Count, card.Progress.Level, Model.Currency.Coins));

            view.UpgradeCard();
            Assert.True(Frames(() => card.Progress.Level == 2));
            // The upgrade costs 2000 - 1995 = 5 coins.
            Assert.Equal(1995, Model.Currency.Coins);
            // The new chapter is added and faded in to its last word.
            Assert.True(Frames(() => view.UpgradeToLearnMore.GetComponent<Shadow>().enabled));
            Assert.Equal(2, view.CardStory.transform.childCount);
            // The chapter ends with a space, as the word-by-word fade-in leaves every word
            // followed by one.
            Assert.Equal("Made-up story of card 1106, chapter 2. ", view.LastAddedTextSection.Content.text);
            // The header's bar counts up to the new XP.
            Assert.True(Frames(() => Services.UnityServices.Header.XpBar.ValueText.text == Model.Profile.Xp + "/" + Model.Profile.XpLvlUp));
            // The upgrade also grants XP, so the header bar has counted to a nonzero value.
            Assert.NotEqual(0, Model.Profile.Xp);
        }

        [Fact]
        public void LeaderboardsShowTheBoardsAndAnArchivedSeason()
        {
            LogIn();
            LoadServerData();
            Make<FacebookAPI>();
            var boards = Screen<LeaderboardsScript>("Leaderboards");
            var select = boards.SeasonSelect;

            // Global: the ten best and the player, last, under the profile's name.
            Assert.True(Frames(() => Names(boards.GlobalLeaderboards).Length == 11));
            Assert.Equal("QUIZ WIZARD", Names(boards.GlobalLeaderboards)[0]);
            Assert.Equal(Model.Profile.Name, Names(boards.GlobalLeaderboards)[10]);
            // The player's row unpins to the top of its place in the list and pins at the board's inset.
            var global = boards.GlobalLeaderboards;
            var own = global.GetComponentsInChildren<BoardRankScript>()[10].GetComponent<RectTransform>();
            (global.PinnedInset, global.ScrollRect.content.sizeDelta, global.ScrollRect.viewport.sizeDelta) = (5, new Vector2(100, 3000), new Vector2(100, 500));
            global.OnScrollChanged(new Vector2(0, 0.6f));
            // Scrolled to 0.6, the player's row stays in the list at y 0.
            Assert.Equal(0f, own.anchoredPosition.y);
            global.OnScrollChanged(Vector2.zero);
            // Scrolled to the bottom, 0, the row is moved under the viewport at y = -PinnedInset,
            // here -5.
            Assert.Equal((global.ScrollRect.viewport, -5f), (own.parent, own.anchoredPosition.y));
            // A row opens that player's profile.
            boards.GlobalLeaderboards.GetComponentsInChildren<BoardRankScript>()[0].GetComponent<Button>().onClick.Invoke();
            PlayerInfoPanel profile = null;
            // The panel is captured inside the condition, and the wait ends only once its content
            // is active.
            Assert.True(Frames(() => (profile = UnityEngine.Object.FindObjectOfType<PlayerInfoPanel>())?.Content.activeSelf == true));
            Assert.Equal(("QUIZ WIZARD", "30"), (profile.PlayerName.text, profile.PlayerLevel.text));
            Assert.Equal(LocalizedString.GLOBAL.Get(), boards.LeaderboardsTitle.text);
            boards.OnNextButtonPressed();
            Assert.Equal("UNITED KINGDOM", boards.LeaderboardsTitle.text);
            Assert.True(boards.CountryLeaderboards.gameObject.activeSelf && !boards.GlobalLeaderboards.gameObject.activeSelf);
            // The country board lists its players in rank order, with the player last.
            Assert.Equal(new[] { "QUIZ WIZARD", "THE PROFESSOR", "BRAINBOX", "ROOKIE", Model.Profile.Name }, Names(boards.CountryLeaderboards));

            // The archive: its season is picked from the list and loaded.
            boards.OnPrevButtonPressed();
            // From the country board, two steps back pass the global board and land on the
            // archive.
            boards.OnPrevButtonPressed();
            Assert.Equal(LocalizedString.ARCHIVE.Get(), boards.LeaderboardsTitle.text);
            // The archive holds ten rows and no row for the player.
            Assert.Equal(10, Names(boards.PreviousSeasonLeaderboards).Length);
            var archive = boards.PreviousSeasonLeaderboards.ScrollRect.content.GetComponentInChildren<ArchiveTopRowScript>();
            Assert.Equal("Season 1", archive.SeasonText.text);
            archive.OnButtonPressed();
            Assert.True(select.gameObject.activeSelf);
            var rows = select.SeasonsContent.GetComponentsInChildren<Button>();
            Assert.Equal(new[] { "Season 1" }, rows.Select(r => r.GetComponentInChildren<Text>().text));
            rows[0].onClick.Invoke();
            // Picking the season row and then Choose loads that season and closes the picker.
            select.OnChooseButtonPressed();
            Assert.True(Frames(() => !select.gameObject.activeSelf));
            Assert.Equal(10, Names(boards.PreviousSeasonLeaderboards).Length);
            Assert.Equal("Season 1", boards.PreviousSeasonLeaderboards.ScrollRect.content.GetComponentInChildren<ArchiveTopRowScript>().SeasonText.text);
        }

        [Fact]
        public void LeaderboardsWithNoPastSeasonYetShowTheSeasonRow()
        {
            LogIn();
            LoadServerData();
            Make<FacebookAPI>();
            // Boards as the game reads them before a first season has ended; the server then answers not modified.
            Assert.NotNull(Await<AllLeaderboards>(done => Game.GetLeaderboards(done, done, _ => done(null))));
            // FromJsonOverwrite touches only the two season fields named here, so the rest of the
            // loaded boards stay as they were.
            JsonUtility.FromJsonOverwrite("{\"previousSeason\":null,\"pastSeasons\":null}", Model.Leaderboards.Data);
            var boards = Screen<LeaderboardsScript>("Leaderboards");

            Assert.True(Frames(() => Names(boards.GlobalLeaderboards).Length == 11));
            // The season timer row is searched among inactive children too.
            Assert.NotNull(boards.GlobalLeaderboards.ScrollRect.content.GetComponentInChildren<SeasonEndTimer>(true));
            Assert.Empty(Names(boards.PreviousSeasonLeaderboards));
        }

        [Fact]
        public void CompetitionIsJoinedForItsFeeAndThePreviousOnesRewardClaimed()
        {
            LogIn();
            LoadServerData();
            var screen = Screen<CompetitionsScript>("Competitions");
            // Join is pressed only once the fee button shows and the spinner is gone.
            Assert.True(Frames(() => screen.JoinWithFeeButton.activeSelf && !Services.UnityServices.SpinnerScreen.activeSelf));
            Assert.Equal("10", screen.EntryFeeText.text);

            screen.OnJoinPressed();
            // Joining costs a fee, so it waits for the message popup to be confirmed.
            Services.UnityServices.MessagePopup.OnConfirmPressed();
            Assert.True(Frames(() => screen.PlayButton.gameObject.activeSelf));
            Assert.True(Model.Competitions.Data.Last.Entered);

            // The previous one ranked the player 4th: 100 coins and 5 gems to claim, once.
            screen.OnNextButtonPressed();
            Assert.Equal(LocalizedString.PREVIOUS_COMPETITION.Get(), screen.LeaderboardsTitle.text);
            Assert.Contains(screen.RewardSlots, slot => slot.gameObject.activeSelf && slot.Text.text != "");
            Assert.True(screen.ClaimRewardButton.gameObject.activeSelf && screen.ClaimRewardButton.interactable);
            screen.OnClaimRewardsPressed();
            // From 2000 coins the 100-coin reward gives 2100.
            Assert.True(Frames(() => Model.Currency.Coins == 2100));
            // The balance the server answers, the entry fee taken.
            Assert.Equal(95, Model.Currency.Gems);
            Assert.True(Frames(() => Model.Competitions.Data.Previous.Claimed && !Services.UnityServices.SpinnerScreen.activeSelf));
            screen.OnNextButtonPressed();
            Assert.False(screen.ClaimRewardButton.interactable);
            // Shown again, the claimed competition keeps its claim button disabled, and its timer
            // text reads already claimed.
            Assert.Equal(LocalizedString.ALREADY_CLAIMED.Get(), screen.Timer.TimerText.text);
        }

        [Fact]
        public void MentorIsBoughtAndChanged()
        {
            LogIn();
            LoadServerData();
            // A rare pack's cards upgraded until level 2, where mentor 2 can be bought.
            Assert.NotNull(Await<RewardPack>(done => Game.BuyPackItem(2, done, () => done(null))));
            while (Model.Profile.Level < 2)
            {
                // Picks any card that has progress, is below its maximum and holds enough copies
                // to upgrade; each upgrade grants XP toward level 2.
                var card = Model.Cards.AllCards.First(c => c.Progress != null && !c.Progress.Max && c.Progress.Count >= c.Progress.Required);
                // Any of the three failure callbacks ends the wait with null, so a refused upgrade
                // fails the test instead of repeating.
                Assert.NotNull(Await<CardUpgraded>(done => Game.UpgradeCard(card, done, () => done(null), () => done(null), _ => done(null))));
            }
            var mentors = Make<MentorManager>();
            EngineLoop.RunFrame(0.1f);
            var items = mentors.ContentTransform.GetComponentsInChildren<MentorItem>();
            int coins = Model.Currency.Coins;
            // Items are in mentor order: index 0 is mentor 1 and index 1 is mentor 2.
            Assert.Equal(8, items.Length);
            Assert.True(items[1].BuyButton.activeSelf);

            items[1].OnTap();
            Services.UnityServices.MessagePopup.OnConfirmPressed();
            Assert.True(Frames(() => items[1].SelectButtonText.text == LocalizedString.ACTIVE.Get()));
            Assert.Equal((MentorId)2, Model.MentorsCollection.CurrentMentor);
            // Mentor 2 costs 500 coins, confirmed through the message popup.
            Assert.Equal(coins - 500, Model.Currency.Coins);
            Assert.Equal(LocalizedString.SELECT.Get(), items[0].SelectButtonText.text);

            items[0].OnTap();
            // Selecting an owned mentor takes no confirmation and costs nothing.
            Assert.True(Frames(() => Model.MentorsCollection.CurrentMentor == (MentorId)1));
            Assert.Equal(LocalizedString.ACTIVE.Get(), items[0].SelectButtonText.text);
            Assert.Equal(LocalizedString.SELECT.Get(), items[1].SelectButtonText.text);
        }

        [Fact]
        public void PackIsOpenedCardByCard()
        {
            EngineLoop.RegisterScene("PackOpening", new[] { typeof(PackOpening) });
            EngineLoop.RegisterScene("ParentHome", new Type[0]);
            LogIn();
            LoadServerData();
            // A pack as a claim leaves it: coins, then a powerup, then a card.
            Model.PendingRewardPack = JsonUtility.FromJson<RewardPack>(
                "{\"type\":1,\"coins\":100,\"powerups\":[{\"id\":1,\"count\":2,\"order\":0}],\"cards\":[{\"id\":1106,\"count\":2,\"order\":1}]}");
            Services.SceneManager.ChangeScene(Scene.PackOpening, Scene.Home);
            PackOpening opening = null;
            Assert.True(Frames(() => (opening = UnityEngine.Object.FindObjectOfType<PackOpening>()) != null));
            EngineLoop.RunFrame(0.1f);
            // Three entries are left before the first tap: the coins, the powerup and the card.
            Assert.Equal("3", opening.SlotsLeft.text);

            opening.OnNextCard();
            // The coins show first with the amount as a large number, leaving two entries.
            Assert.Equal((LocalizedString.COINS.Get(), "+" + 100.FormatAsLargeNumber(), "2"), (opening.Title.text, opening.CardBottomText.text, opening.SlotsLeft.text));
            Assert.False(opening.PowerupFront.activeSelf);

            opening.OnNextCard();
            Assert.True(opening.PowerupFront.activeSelf);
            Assert.Equal((Model.Powerups.Get(PowerupId.AssistRemoveOne).Data.Name, "x2"), (opening.Title.text, opening.CardCountText.text));

            // The card shows without the powerup's front over it.
            opening.OnNextCard();
            Assert.False(opening.PowerupFront.activeSelf);
            // The card is the last entry, so no entries are left.
            Assert.Equal((LocalizedString.CARD_1106.Get(), "x2", "0"), (opening.Title.text, opening.CardCountText.text, opening.SlotsLeft.text));
            Assert.True(opening.CardUpgradeBar.gameObject.activeSelf);

            opening.OnNextCard();
            // One tap past the last entry leaves the opening and returns to Home.
            Assert.Equal(Scene.Home, Services.SceneManager.CurrentScene);
        }

        [Fact]
        public void RetryTriesAgainWithGrowingWaitsUntilStopped()
        {
            var times = new System.Collections.Generic.List<float>();
            // With these arguments the callback runs three times, after waits that double from 0.5
            // s.
            var retry = new Commons.Unity.Retry(0.5f, 2f, 3, r =>
            {
                times.Add(Time.time);
                return true;
            });
            retry.Start();
            Assert.True(Frames(() => times.Count == 3));
            Frames(() => false, 0.2);
            // Running on afterwards adds no fourth try.
            Assert.Equal(3, times.Count);
            // Waits of 0.5, 1 and 2 s, give or take a frame.
            Assert.InRange(times[0], 0.5, 0.65);
            Assert.InRange(times[1] - times[0], 0.95, 1.15);
            Assert.InRange(times[2] - times[1], 1.95, 2.15);

            times.Clear();
            retry.Start();
            retry.Stop();
            Frames(() => false, 0.2);
            // Stopping straight after Start cancels the first try before its wait ends.
            Assert.Empty(times);
        }

        [Fact]
        public void DailySlotCountdownEndsInWinsToOpen()
        {
            LogIn();
            var slot = Make<DailySlot>();
            // The slot's start lies 1 s ahead, so it begins Empty.
            long start = DateTimeOffset.UtcNow.AddSeconds(1).ToUnixTimeMilliseconds();
            slot.SetPack(JsonUtility.FromJson<DailyPackSlot>("{\"type\":5,\"current\":1,\"total\":3,\"startTime\":" + start + "}"));
            Assert.Equal(DailySlot.State.Empty, slot.GetState());

            Assert.True(Frames(() =>
            {
                // UpdateTick is called by the test each frame, and the loop ends once the start
                // time has passed and the slot is Locked.
                slot.UpdateTick();
                return slot.GetState() == DailySlot.State.Locked;
            }, 5));
            Assert.Equal("WINS\nTO OPEN", slot.MessageText.text);
            // The progress bar shows the current 1 of the total 3 wins.
            Assert.True(slot.ProgressBar.gameObject.activeSelf);
        }

        [Fact]
        public void OneWordStoryFadesInToTheEnd()
        {
            var fade = Make<TextFadeIn>();
            fade.m_text.text = "Goal!";
            bool done = false;

            fade.StartTextFadeIn(fade.m_text, () => done = true);

            Assert.True(Frames(() => done, 2));
            // The single word is shown again with a trailing space, as every faded-in word is
            // followed by one.
            Assert.Equal("Goal! ", fade.m_text.text);
        }

        [Fact]
        public void CoinsFlyFromTheirStartObject()
        {
            var emitter = Services.UnityServices.Header.CurrencyEmitterCoins;
            var start = new GameObject("Start").transform;
            start.localPosition = new Vector3(300, 0, 0);

            Services.UnityServices.Header.StartEmittingCoins(10, start, Vector3.zero, null, 1);
            EngineLoop.RunFrame(0.1f);
            var coin = emitter.emittedItemsContainer.GetComponentInChildren<EmittedItem>();
            // The coin's local x equals the start object's position converted into the end
            // object's space, so coins leave from the start object rather than from the end.
            Assert.Equal(emitter.endPositionObject.InverseTransformPoint(start.position).x, coin.transform.localPosition.x);
        }

        [Fact]
        public void EmissionWithoutTheHeaderEffectCallsBackWhenDone()
        {
            bool done = false;
            Services.UnityServices.Header.CurrencyEmitterGems.StartEmitting(100, 5, new GameObject().transform, Vector3.zero, 10, null, false, () => done = true);
            // The completion callback still runs when the emission does not use the header effect.
            Assert.True(Frames(() => done, 5));
        }

        [Fact]
        public void XpBarCountsToTheNewValueOverALevelUp()
        {
            var emitter = Make<EmitterXp>();
            XpState Xp(int xp, int next, int level) => JsonUtility.FromJson<XpState>($"{{\"xp\":{xp},\"xpNext\":{next},\"level\":{level}}}");
            float most = 0;

            // 80 of 100 plus 50 is level 2 with 30 of 200: the new level's bar never passes 30.
            Model.UpdateXp(Xp(80, 100, 1), Xp(30, 200, 2));
            Frames(() =>
            {
                if (emitter.levelText.text == "2")
                {
                    most = Math.Max(most, emitter.barScript.Bar.fillAmount);
                }
                return false;
            }, 1);
            // 30 of 200 at level 2 fills 0.15 of the bar.
            Assert.Equal(0.15f, emitter.barScript.Bar.fillAmount);
            // The largest fill seen while level 2 showed stays within 0.15, and reaching above
            // 0.01 shows a counting frame at the new level was sampled.
            Assert.InRange(most, 0.01f, 0.15f);
        }
    }
}
