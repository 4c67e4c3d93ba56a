/*
 * Holds the client's in-memory game state: currency, player profile, four pack slots, selected
 * powerups, cached server responses and read-only views onto a loaded GameData. SetGameData must
 * run before any of the GameData-backed properties (Cards, Leagues, Powerups and the rest) are
 * read, because each one dereferences the gameData field. UpdateCurrency and UpdateXp change state
 * and then raise events carrying the old and new values. The nested updater instead overwrites the
 * shared Currency and pack slot objects in place from JSON, and raises no event.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Localization;
using Commons;

namespace Game.Model
{
	using Client;
	using Shared;

	public sealed class GameModel
	{
		// An achievement row's look; the value indexes AchievementInfo's sprite arrays.
		public enum AchievementSkins { Collect, Completed, Unlocked }

		private GameData gameData;

		public readonly Currency Currency = new Currency(0, 0);
		public readonly PlayerProfile Profile = new PlayerProfile("PLAYER");
		/// <summary>
		/// Filled in the constructor with slot indices 1 to 4, so slot index n lives at position n
		/// - 1; UpdatePackSlot relies on this mapping.
		/// </summary>
		public readonly PackSlot[] PackSlots = new PackSlot[4];

		public readonly IDictionary<PackType, PackInfo> PackInfo =
			new Dictionary<PackType, PackInfo>(4);

		/// <summary>
		/// Three entries, all left null by this class.
		/// </summary>
		public readonly Powerup[] SelectedPowerups = new Powerup[3];

		public readonly System.Func<int, int, int, string> XpTextFormatter;

		public RewardSpecificationCollection PackRewards;

		public FreePackSlot FreePackSlot;

		public DailyPackSlot DailyPackSlot;

		public ActiveGame ActiveGame;

		public PlayedGameResults LastPlayedGameResults;

		public SeasonState SeasonState;
		public int UnlockCostPerHour = 6;
		public Currency PreRewardCurrency;

		public RewardPack PendingRewardPack;
		public VersionedData<string, LastCompetitions> Competitions = new VersionedData<string, LastCompetitions>(null, null);
		public VersionedData<string, AllLeaderboards> Leaderboards = new VersionedData<string, AllLeaderboards>(null, null);
		public TimedCache<AvailableOffers> ShopSpec = new TimedCache<AvailableOffers>(10);
		public TimedCache<IList<OfferSpec>> Offers = new TimedCache<IList<OfferSpec>>(10);

		public IList<LeagueSpec> LeaguesCollection;
		public MentorCollection MentorsCollection;

		public bool SpecialOfferSlideIn = true;
		public bool CompetitionNotificationSlideIn = true;

		public PackSlot PackSlot1 { get { return PackSlots[0]; } }

		public PackSlot PackSlot2 { get { return PackSlots[1]; } }

		public PackSlot PackSlot3 { get { return PackSlots[2]; } }

		public PackSlot PackSlot4 { get { return PackSlots[3]; } }
		/// <summary>
		/// Each of these getters throws NullReferenceException until SetGameData has assigned
		/// gameData.
		/// </summary>
		public GameIcons GameIcons { get { return gameData.GameIcons; } }
		public GameSounds GameSounds { get { return gameData.GameSounds; } }
		public PowerupDataMap Powerups { get { return gameData.Powerups; } }

		public LeagueDataMap Leagues { get { return gameData.Leagues; } }

		public BundledAvatarMap Avatars { get { return gameData.Avatars; } }

		public MentorDataMap MentorsData { get { return gameData.Mentors; } }

		public CardMap Cards { get { return gameData.Cards; } }

		public ShopItems ShopItems { get { return gameData.ShopItems; } }

		public readonly IGameModelUpdater Updater;

		public GameModel()
		{
			PackSlots[0] = PackSlot.CreateEmpty(1);
			PackSlots[1] = PackSlot.CreateEmpty(2);
			PackSlots[2] = PackSlot.CreateEmpty(3);
			PackSlots[3] = PackSlot.CreateEmpty(4);
			// The culture is captured once here, so a formatter built now keeps this CultureInfo
			// object even if the localization manager later hands out a different one.
			System.Globalization.CultureInfo formatProvider = Services.Services.Current.LocalizationManager.FormatProvider;
			// The start argument is ignored; for (0, 1500, 3000) in a culture that groups with
			// commas, the result is "1,500/3,000".
			XpTextFormatter = (int start, int value, int end) => {
				return string.Format(formatProvider, "{0:#,##0}/{1:#,##0}", value, end);
			};
			// Built last and keeps a reference to this model, so its JSON updates write into the
			// same Currency and PackSlots instances.
			Updater = new GameModelUpdater(this);
		}
		public void SetGameData(GameData gameData)
		{
			this.gameData = gameData;
			// Each map gets its OnLoad call only after gameData is assigned, because these
			// properties read through that field.
			Leagues.OnLoad();
			Avatars.OnLoad();
			MentorsData.OnLoad();
			Cards.OnLoad();
			Powerups.OnLoad();
		}

		public event System.Action<Currency, Currency> OnCurrencyChanged;
		public event System.Action<XpState, XpState> OnXpChanged;

		public void UpdateCurrency(Currency currency)
		{
			// A copy is taken before Update mutates the shared Currency instance, so handlers
			// receive two distinct objects for the old and new values.
			Currency old = new Currency(Currency.Coins, Currency.Gems);
			Currency.Update(currency);

			if (OnCurrencyChanged != null) OnCurrencyChanged(old, Currency);
		}

		public void UpdateXp(XpState xpOld, XpState xpNew)
		{
			// The profile is updated before the event fires, so handlers that read Profile already
			// see the new XP.
			Profile.Update(xpNew);
			if (OnXpChanged != null) OnXpChanged(xpOld, xpNew);
		}

		/// <summary>
		/// Fires OnXpChanged with fixed states (20 then 75 out of 100) and leaves Profile
		/// unchanged.
		/// </summary>
		public void UpdateXpTest()
		{
			XpState xpOld = new XpState(20, 100, 2, null);
			XpState xpNew = new XpState(75, 100, 2, null);
			if (OnXpChanged != null) OnXpChanged(xpOld, xpNew);
		}

		/// <summary>
		/// Computed once when the class is initialized, so this value does not advance as time
		/// passes.
		/// </summary>
		private static readonly long epochMillisNow = (long)(System.DateTime.UtcNow - UnixEpoch.Zero).TotalMilliseconds;

		private class GameModelUpdater : IGameModelUpdater
		{
			private GameModel gameModel;

			public GameModelUpdater(GameModel gameModel)
			{
				this.gameModel = gameModel;
			}

			public void UpdateCurrency(string jsonData)
			{
				// Overwrites the existing Currency object, so every holder of that reference sees
				// the new values, but OnCurrencyChanged is not raised.
				JsonUtility.FromJsonOverwrite(jsonData, gameModel.Currency);
			}

			public void UpdatePackSlot(string jsonData)
			{
				// The JSON is parsed twice: first only for its 1-based Index, then onto the chosen
				// slot. Index 1 selects PackSlots[0], and any index outside 1 to 4 throws
				// IndexOutOfRangeException.
				var indexValue = JsonUtility.FromJson<IndexValue>(jsonData);

				var slot = gameModel.PackSlots[indexValue.Index - 1];

				JsonUtility.FromJsonOverwrite(jsonData, slot);
			}
		}
	}
}
