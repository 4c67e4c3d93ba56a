/*
 * Loads the game data file through Player.Scenes.LoadGameData into Model.SetGameData, then checks
 * that every id treated as valid resolves to data and that unknown ids are refused. xUnit creates
 * a new instance for each fact, so the constructor reloads the data before every test. The first
 * fact derives card ids from the English localization keys and walks the fixed id ranges of
 * powerups, leagues, mentors and shop slots. The second fact checks the two ways a lookup refuses
 * an id: null for id 0, and KeyNotFoundException for an id past the loaded range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Tests.ServiceTests;
using Xunit;

namespace Game.Tests.ModelTests
{
    /// <summary>
    /// The shipped data file, read into the model by SetGameData.
    /// </summary>
    public class GameDataTests : ServicesTest
    {
        public GameDataTests()
        {
            Model.SetGameData(Player.Scenes.LoadGameData());
        }

        [Fact]
        public void EveryIdTheServerCanSendResolves()
        {
            // The server hands out the cards that have a title.
            var cardIds = EnglishLocalization.Strings.Keys.Select(key => key.ToString())
                .Where(name => Regex.IsMatch(name, @"^CARD_\d+$")).Select(name => int.Parse(name.Substring(5))).ToList();
            // A key named CARD_1106 passes the regex, and Substring(5) turns it into 1106;
            // requiring that id keeps Assert.All from passing on an empty list if no key matched.
            Assert.Contains(1106, cardIds);
            Assert.All(cardIds, id =>
            {
                var card = Model.Cards.Get(id);
                Assert.InRange((int) card.Rarity, 1, 3);
                Assert.InRange((int) card.LeagueId, 1, 7);
                Assert.True(card.Prefab);
            });
            for (var id = 1; id <= 9; id++)
            {
                // Each powerup's name string is its id plus 13, so id 1 expects string 14 and id 9
                // expects string 22.
                Assert.Equal((LocalizedString) (id + 13), Model.Powerups.Get(id).Data.NameLocalizationString);
            }
            // PowerupId.None gives null rather than throwing.
            Assert.Null(Model.Powerups.Get(PowerupId.None));
            for (var id = 1; id <= 7; id++)
            {
                Assert.Equal((LeagueId) id, Model.Leagues.Get(id).Data.Id);
            }
            for (var id = 1; id <= 8; id++)
            {
                var mentor = Model.MentorsData.Get(id);
                // Mentor names come from keys offset by 10000, so mentor 1 must match the English
                // text for key 10001.
                Assert.Equal(EnglishLocalization.Strings[(LocalizedString) (10000 + id)], mentor.Name);
                Assert.NotEqual(MentorStatType.None, mentor.Stat2Type);
            }
            Assert.NotNull(Model.Avatars.Get("avatar://1"));
            // Only slots from Pack1 upward are checked; each must give shop data whose Slot is
            // that same slot.
            foreach (var slot in Enum.GetValues<ShopItemSlot>().Where(slot => slot >= ShopItemSlot.Pack1))
            {
                Assert.Equal(slot, Model.ShopItems.GetDataForSlot(slot).Slot);
            }
        }

        [Fact]
        public void UnknownIdsAreRefusedAsCardMapDoes()
        {
            // Id 0 gives null for cards, leagues and mentors, while the ids past each loaded range
            // below throw instead.
            Assert.Null(Model.Cards.Get(0));
            Assert.Null(Model.Leagues.Get(0));
            Assert.Null(Model.MentorsData.Get(0));
            Assert.Throws<KeyNotFoundException>(() => Model.Cards.Get(9999));
            Assert.Throws<KeyNotFoundException>(() => Model.Powerups.Get(10));
            Assert.Throws<KeyNotFoundException>(() => Model.Leagues.Get(8));
            Assert.Throws<KeyNotFoundException>(() => Model.MentorsData.Get(MentorId.Mentor12));
        }
    }
}
