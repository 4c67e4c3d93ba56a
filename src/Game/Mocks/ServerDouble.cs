/*
 * Stands in for a game server in memory: each public request method reads or rewrites a
 * server-side GameModel and returns a MockResponse carrying either a payload with an HTTP-style
 * status or a failure code and message. The constructor subscribes to the client model's currency
 * and XP change events, so those values are copied into the server model whenever the client
 * changes them. Pack-slot requests work on four slots addressed 1 to 4 and move a slot from Locked
 * to Unlocking, from Locked or Unlocking to Unlocked, and from Unlocked to Empty. The nested
 * PackManagerDouble finds the slot being unlocked and prices an early unlock in gems.
 */
using System;
using System.Collections.Generic;
using CI.HttpClient;
using Commons;
using Commons.Logging;
using Game.Model;
using Game.Model.Shared;
using UnityEngine;
using Commons.Unity;

namespace Game.Mocks
{
    public sealed class ServerDouble
    {
        private const string TAG = "ServerDouble";

        /// <summary>
        /// League written into every PackSlot this class creates, whatever league the replaced slot
        /// had.
        /// </summary>
        private const LeagueId defaultLeague = LeagueId.TalentLeague;

        private readonly DebugLogger Log;

        /// <summary>
        /// Model that responses are computed from and written to; the GameModel property exposes
        /// this same instance.
        /// </summary>
        private readonly GameModel serverGameModel;
        /// <summary>
        /// Client-side model, used here only to subscribe to its change events and to compare
        /// totals in AssertEqualState.
        /// </summary>
        private readonly GameModel clientGameModel;

        private readonly PackManagerDouble packManager;

        public ServerDouble(GameModel serverGameModel, GameModel clientGameModel, DebugLogger logger)
        {
            this.serverGameModel = serverGameModel;
            this.clientGameModel = clientGameModel;
            // The event's new values are pushed into the server model, so later requests such as
            // ChangeCurrency start from the totals the client last reported.
            this.clientGameModel.OnCurrencyChanged += (oldCurrency, newCurrency) => this.serverGameModel.Currency.Update(newCurrency);
            this.clientGameModel.OnXpChanged += (oldXp, newXp) => this.serverGameModel.Profile.Update(newXp);

            this.Log = logger;
            // Shares the server model, so its slot scan and pricing see the slot replacements the
            // request methods make.
            this.packManager = new PackManagerDouble(serverGameModel);
        }

        public GameModel GameModel
        {
            get
            {
                return serverGameModel;
            }
        }

        public void OnGameDataLoaded(GameData data)
        {
            serverGameModel.SetGameData(data);
            AssertEqualState();
        }

        public MockResponse GetCards()
        {
            // Fixed set of eight progress entries; the server model is neither read nor changed,
            // so every call returns the same collection.
            CardProgressCollection cards = new CardProgressCollection(
                new List<CardProgress> {
                    new CardProgress(9101, 1, 30, 1, 1, false, 0, 10),
                    new CardProgress(9102, 0, 100, 2, 1, false, 0, 10),
                    new CardProgress(9103, 293, 500, 3, 1, false, 0, 10),
                    new CardProgress(9110, 2, 0, 5, 1, true, 0, 10),
                    new CardProgress(9201, 1, 3, 1, 1, false, 0, 10),
                    new CardProgress(9301, 1, 15, 2, 1, false, 0, 10),
                    new CardProgress(9401, 1, 2, 1, 1, false, 0, 10),
                    new CardProgress(9402, 1, 10, 2, 1, false, 0, 10)
                });

            return MockResponse.From(cards, 200, "OK");
        }

        /// <summary>
        /// Packs 1 to 3 trade gems for coins through ChangeCurrency, which refuses when the gem
        /// total would go below zero; for example pack 1 with 50 gems gives 50 - 60 = -10 and a 409
        /// failure. Any other ID yields a 404.
        /// </summary>
        public MockResponse BuyCoinsPack(int packId)
        {
            switch (packId)
            {
                case 1:
                    return ChangeCurrency(1000, -60);
                case 2:
                    return ChangeCurrency(10000, -500);
                case 3:
                    return ChangeCurrency(100000, -4500);
                default:
                    return MockResponse.Failure(404, "Wrong pack ID");
            }
        }

        /// <summary>
        /// Gem packs add gems at no coin cost, so ChangeCurrency can fail here only if a total is
        /// already below zero; unknown IDs yield a 404.
        /// </summary>
        public MockResponse BuyGemsPack(int packId)
        {
            switch (packId)
            {
                case 1:
                    return ChangeCurrency(0, 500);
                case 2:
                    return ChangeCurrency(0, 2500);
                case 3:
                    return ChangeCurrency(0, 14000);
                default:
                    return MockResponse.Failure(404, "Wrong pack ID");
            }
        }

        /// <summary>
        /// Returns a fixed global leaderboard made of a top list of six entries and a nearby list
        /// of five.
        /// </summary>
        public MockResponse GetLeaderboardsGlobal()
        {
            List<PlayerRank> allPlayers = new List<PlayerRank>();
            allPlayers.Add(new PlayerRank(1, 169800, "Sample Player Alpha", 30, "avatar://1", string.Empty));
            allPlayers.Add(new PlayerRank(2, 150912, "Sample Player Bravo", 28, "avatar://9", string.Empty));
            allPlayers.Add(new PlayerRank(3, 133215, "Sample Player Charlie", 26, "avatar://2", string.Empty));
            allPlayers.Add(new PlayerRank(4, 114426, "Oy Matey", 23, "avatar://3", string.Empty));
            allPlayers.Add(new PlayerRank(5, 84794, "Sample Player Delta", 20, "avatar://4", string.Empty));
            allPlayers.Add(new PlayerRank(6, 68184, "Hacienda Ole", 18, "avatar://6", string.Empty));

            List<PlayerRank> nearbyPlayers = new List<PlayerRank>();
            nearbyPlayers.Add(new PlayerRank(2565, 11, "Someone before 2", 1, "avatar://8", string.Empty));
            nearbyPlayers.Add(new PlayerRank(2566, 9, "Someone before 1", 1, "avatar://9", string.Empty));
            nearbyPlayers.Add(new PlayerRank(2567, 8, "Me", 1, "avatar://10", string.Empty));
            nearbyPlayers.Add(new PlayerRank(2568, 6, "Someone after 1", 1, "avatar://11", string.Empty));
            nearbyPlayers.Add(new PlayerRank(2569, 1, "Someone after 2", 1, "avatar://12", string.Empty));

            // The first argument equals the first value of the Me entry in the nearby list.
            Leaderboard leaderboardsGlobal = new Leaderboard(2567, allPlayers, nearbyPlayers);

            return MockResponse.From(leaderboardsGlobal, 200, "OK");
        }

        /// <summary>
        /// Starts the unlock timer of a locked slot. The index is 1-based; values outside 1 to 4
        /// are rejected before the array is indexed, so the model's slot array is read only at 0 to
        /// 3.
        /// </summary>
        public MockResponse PackSlotAdvance(int packSlotIndex)
        {
            if (packSlotIndex < 1 || packSlotIndex > 4)
            {
                return MockResponse.Failure(404, "No Content");
            }

            PackSlot currentSlot = serverGameModel.PackSlots[packSlotIndex - 1];
            switch (currentSlot.CurrentState)
            {
                case PackSlot.State.Empty:
                    return MockResponse.Failure(404, "Slot is empty");
                case PackSlot.State.Locked:
                    // Only one slot may be unlocking at a time; ActiveSlot returns -1 when none
                    // is.
                    if (packManager.ActiveSlot == -1)
                    {
                        // Unlock deadline in milliseconds since Commons.UnixEpoch.Zero. The cast
                        // applies to TotalSeconds before the multiply, so the value drops any
                        // fraction of a second: with TotalUnlockSeconds of 3600 the deadline is
                        // now, cut to the whole second, plus 3,600,000 ms. GetUnlockPrice compares
                        // against this in the same unit.
                        long unlockTime = (long)(DateTime.UtcNow.AddSeconds(currentSlot.TotalUnlockSeconds) - Commons.UnixEpoch.Zero).TotalSeconds * 1000L;
                        PackSlot nextSlot = new PackSlot(currentSlot.Index, currentSlot.PackType, unlockTime, currentSlot.TotalUnlockSeconds, PackSlot.State.Unlocking, defaultLeague);
                        // The slot is replaced rather than changed in place; its own Index, also
                        // 1-based, picks the array entry.
                        serverGameModel.PackSlots[nextSlot.Index - 1] = nextSlot;

                        return MockResponse.From(nextSlot, 200, "OK");
                    }
                    return MockResponse.Failure(409, "Maxiumum number of unlocking packs reached");
                case PackSlot.State.Unlocking:
                    return MockResponse.Failure(409, "Cannot Progress");
                case PackSlot.State.Unlocked:
                    // A slot that is already unlocked comes back unchanged with a success status
                    // rather than an error.
                    return MockResponse.From(currentSlot, 200, "OK");
                default:
                    return MockResponse.Failure(500, "Internal Server Error");
            }
        }

        /// <summary>
        /// Finishes an unlock at once for gems, from either the Locked or the Unlocking state.
        /// </summary>
        public MockResponse PackSlotUnlock(int packSlotIndex)
        {
            if (packSlotIndex < 1 || packSlotIndex > 4)
            {
                return MockResponse.Failure(404, "No Content");
            }

            PackSlot currentSlot = serverGameModel.PackSlots[packSlotIndex - 1];
            switch (currentSlot.CurrentState)
            {
                case PackSlot.State.Empty:
                    return MockResponse.Failure(404, "Slot is empty");
                case PackSlot.State.Locked:
                case PackSlot.State.Unlocking:
                    Currency currentCurrency = serverGameModel.Currency;
                    // The price comes from the remaining time for an unlocking slot or from the
                    // full unlock time for a locked one; see GetUnlockPrice.
                    int price = packManager.GetUnlockPrice(currentSlot);
                    if (price <= currentCurrency.Gems)
                    {
                        PackSlot nextSlot = new PackSlot(currentSlot.Index, currentSlot.PackType, 0L, currentSlot.TotalUnlockSeconds, PackSlot.State.Unlocked, defaultLeague);
                        // The gem total after payment is carried in the response, while only the
                        // slot is written to the server model on this path.
                        SlotUnlocked result = new SlotUnlocked(new Currency(currentCurrency.Coins, currentCurrency.Gems - price), nextSlot);
                        serverGameModel.PackSlots[nextSlot.Index - 1] = nextSlot;
                        // Status 201 tells a paid unlock apart from the 200 returned for a slot
                        // that was already unlocked.
                        return MockResponse.From(result, 201, "Unlocked");
                    }
                    return MockResponse.Failure(409, "Not enough funds");
                case PackSlot.State.Unlocked:
                    return MockResponse.From(currentSlot, 200, "Already Unlocked");
                default:
                    return MockResponse.Failure(500, "Internal Server Error");
            }
        }

        /// <summary>
        /// Opens an unlocked slot by emptying it and returning a coin and gem reward; any other
        /// state gives a 409.
        /// </summary>
        public MockResponse PackSlotReceiveReward(int packSlotIndex)
        {
            if (packSlotIndex < 1 || packSlotIndex > 4)
            {
                return MockResponse.Failure(404, "No Content");
            }

            PackSlot currentSlot = serverGameModel.PackSlots[packSlotIndex - 1];
            if (currentSlot.CurrentState == PackSlot.State.Unlocked)
            {
                // The empty slot keeps its index but gets PackType.Empty and zero time, freeing it
                // for a new pack.
                PackSlot emptySlot = new PackSlot(currentSlot.Index, PackType.Empty, 0L, 0, PackSlot.State.Empty, defaultLeague);
                serverGameModel.PackSlots[emptySlot.Index - 1] = emptySlot;

                // Random.value lies in 0 to 1 inclusive, so coins range from 130 to 180; for
                // example 0.5 gives 130 + 25 = 155.
                int coins = Mathf.RoundToInt(130f + 50f * UnityEngine.Random.value);
                int gems = 1;
                // New totals are built from the server model's currency and returned inside the
                // reward state; the model's Currency is not updated here.
                Currency newCurrency = new Currency(serverGameModel.Currency.Coins + coins, serverGameModel.Currency.Gems + gems);

                RewardPack_State state = new RewardPack_State(newCurrency, null, null);
                // The pack type comes from currentSlot, which still holds the slot as it was
                // before emptying.
                RewardPack rewards = new RewardPack(currentSlot.PackType, coins, gems, null, null, null, state);

                return MockResponse.From(rewards, 200, "OK");
            }
            return MockResponse.Failure(409, "Conflict");
        }

        /// <summary>
        /// Applies a signed coin and gem change to the server totals; a total below zero fails with
        /// 409 and leaves the model untouched.
        /// </summary>
        private MockResponse ChangeCurrency(int coins, int gems)
        {
            AssertEqualState();

            // Coins, Gems
            int newCoins = serverGameModel.Currency.Coins + coins;
            int newGems = serverGameModel.Currency.Gems + gems;
            if (newCoins < 0 || newGems < 0)
            {
                return MockResponse.Failure(409, "Not enough funds");
            }

            Currency currency = new Currency(newCoins, newGems);
            MockResponse response = MockResponse.From(currency, 200, "OK");
            // JsonUtility.FromJsonOverwrite writes the response's JSON data into the existing
            // Currency object, so the server model keeps the same instance while its values
            // change.
            JsonUtility.FromJsonOverwrite(response.Data, serverGameModel.Currency);

            return response;
        }

        private void AssertEqualState()
        {
            if (serverGameModel.Currency.Coins != clientGameModel.Currency.Coins)
            {
            }

            if (serverGameModel.Currency.Gems != clientGameModel.Currency.Gems)
            {
            }
        }

        /// <summary>
        /// Helper that shares the outer server model; it reads slots but never replaces them.
        /// </summary>
        private class PackManagerDouble
        {
            private GameModel serverGameModel;

            public PackManagerDouble(GameModel serverGameModel)
            {
                this.serverGameModel = serverGameModel;
            }

            /// <summary>
            /// Scans all four slots and returns the 1-based Index of an unlocking one, or -1 if
            /// none is; if several were unlocking, the last in array order would win.
            /// </summary>
            public int ActiveSlot
            {
                get
                {
                    int activeSlotIndex = -1;
                    for (int i = 0; i < 4; i++)
                    {
                        PackSlot slot = serverGameModel.PackSlots[i];
                        if (slot.CurrentState == PackSlot.State.Unlocking)
                        {
                            activeSlotIndex = slot.Index;
                        }
                    }

                    return activeSlotIndex;
                }
            }

            /// <summary>
            /// Charges one gem per started minute of unlock time. A locked slot uses its full
            /// TotalUnlockSeconds, so 3600 gives 60. An unlocking slot uses the time left until
            /// UnlockTime, rounded up to whole seconds: 90.2 s left gives 91 s and ceil(91 / 60) =
            /// 2 gems. A deadline that has already passed gives a negative figure, which is clamped
            /// to 0.
            /// </summary>
            public int GetUnlockPrice(PackSlot packSlot)
            {
                int unlockSeconds = packSlot.TotalUnlockSeconds;
                if (packSlot.CurrentState == PackSlot.State.Unlocking)
                {
                    // Milliseconds since the same reference that PackSlotAdvance uses for
                    // UnlockTime.
                    double unixNow = (DateTime.UtcNow - Commons.UnixEpoch.Zero).TotalMilliseconds;
                    unlockSeconds = (int)System.Math.Ceiling((packSlot.UnlockTime - unixNow) / 1000d);
                }

                return System.Math.Max(0, (int)System.Math.Ceiling(unlockSeconds / 60d));
            }
        }
    }
}
