/*
 * Drives a leaderboards panel with five boards (global, country, friends, legendary and previous
 * season), one visible at a time, stepped through with previous and next buttons and remembered
 * across runs in PlayerPrefs. Data arrives asynchronously from GetLeaderboards. The changed
 * callback rebuilds every board, while the not-modified callback builds only when nothing is
 * cached yet. Each board is built by Init, which creates one row per ranked player and hands the
 * rows to a LeaderboardsScrollView together with the index of the row to pin. Header rows and
 * footers are then inserted into the same scroll content, and a new request is made on enable once
 * the last response is over thirty seconds old.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Commons.Unity.Logging;
using Game;
using Game.Localization;
using Game.Logic;
using Game.Model.Shared;
using Game.Services;
using Scripts.Tutorial;
using Scripts.UI;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Leaderboards
{
	/// <summary>
	/// LeaderboardsScript controls the leaderboards panel.
	/// </summary>
	public class LeaderboardsScript : MultiScene
	{
		/// <summary>
		/// Minimum number of seconds between the last received response and a new request made from
		/// OnEnable.
		/// </summary>
		const float REQUEST_FREQUENCY_SECONDS = 30.0f;

		const string TAG = "Leaderboards";

		private readonly UnityDebugLogger Log = Services.Current.UnityDebugLogger;
		/// <summary>
		/// Season captured from the game model each time the boards are built; its name labels the
		/// season rows.
		/// </summary>
		private SeasonState seasonState;

		[Header("Scene Bindings")]
		public Text LeaderboardsTitle;

		/// <summary>
		/// These views are copied into the leaderboards array in Awake, at the slot given by their
		/// LeaderboardsType value.
		/// </summary>
		public LeaderboardsScrollView GlobalLeaderboards;
		public LeaderboardsScrollView CountryLeaderboards;
		public LeaderboardsScrollView FriendsLeaderboards;
		public LeaderboardsScrollView LegendaryLeaderboards;
		public LeaderboardsScrollView PreviousSeasonLeaderboards;

		[Header("Prefabs")]
		public BoardRankScript DefaultRank;

		public BoardRankScript FirstRank;
		public BoardRankScript PlayerRank;

		public FooterRowScript FooterRow;

		public CountrySelect CountrySelect;
		public SeasonSelect SeasonSelect;

		public ArchiveTopRowScript ArchiveTopRow;
		public GameObject LegendaryTopRow;

		public GameObject PlayerProfileScreen;

		public GameObject LeaderboardsSeasonRow;

		/// <summary>
		/// Three prefabs indexed by Init: 0 for the top-ranked row, 1 for the local player's row
		/// and 2 for every other row.
		/// </summary>
		public BoardRankScript[] LeaderboardsDefaultRows = new BoardRankScript[3];
		public BoardRankScript[] LeaderboardsLegendaryRows = new BoardRankScript[3];

		/// <summary>
		/// Read at the same index as leaderboards and titleProviders, so its order follows the
		/// LeaderboardsType values.
		/// </summary>
		static string[] analyticsNames = new string [5] { "Global", "Country", "Friends", "Legendary", "PreviousSeason" };

		/// <summary>
		/// These are functions rather than fixed strings so that the country title can change once
		/// the player's country is known.
		/// </summary>
		Func<string>[] titleProviders =
			new Func<string>[analyticsNames.Length];

		LeaderboardsScrollView[] leaderboards = 
			new LeaderboardsScrollView[analyticsNames.Length];

		WrapCounter leaderboardIndex = new WrapCounter(0, analyticsNames.Length - 1);

		/// <summary>
		/// Null until the first response arrives; OnEnable and both button handlers treat null as
		/// no data yet.
		/// </summary>
		AllLeaderboards allLeaderboards = null;
		/// <summary>
		/// Set only when a response arrives, so a failed request leaves it unchanged and the next
		/// enable tries again.
		/// </summary>
		float lastRequestTime;
		/// <summary>
		/// Upper-cased country name, or empty so that the title falls back to the localized country
		/// label.
		/// </summary>
		string countryName = string.Empty;

		/// <summary>
		/// Bound from the scene rather than called in code.
		/// </summary>
		[UsedImplicitly]
		public void OnPrevButtonPressed()
		{
			leaderboardIndex.Decrease();
			// Landing on the archive board when it has no top rows takes one more step, so
			// stepping backwards passes over an empty archive.
			if (leaderboardIndex.Value == (int)LeaderboardsType.PreviousSeason)
			{
				if (allLeaderboards == null || allLeaderboards.PreviousSeason == null || allLeaderboards.PreviousSeason.Top == null || allLeaderboards.PreviousSeason.Top.Count == 0)
				{
					leaderboardIndex.Decrease();
				}
			}
			// The saved index is read back in Awake, so the panel reopens on the same board.
			PlayerPrefs.SetInt("LastLeaderboardsIndex", leaderboardIndex.Value);
			PlayerPrefs.Save ();
			ShowCurrentLeaderboard();
			Services.Current.AnalyticsManager.LogEvent(TAG, "ChangeLeaderboards", analyticsNames[leaderboardIndex.Value]);
		}

		[UsedImplicitly]
		public void OnNextButtonPressed()
		{
			// Same rule as the previous button, but stepping forward past an empty archive board.
			leaderboardIndex.Increase();
			if (leaderboardIndex.Value == (int)LeaderboardsType.PreviousSeason)
			{
				if (allLeaderboards == null || allLeaderboards.PreviousSeason == null || allLeaderboards.PreviousSeason.Top == null || allLeaderboards.PreviousSeason.Top.Count == 0)
				{
					leaderboardIndex.Increase();
				}
			}
			PlayerPrefs.SetInt("LastLeaderboardsIndex", leaderboardIndex.Value);
			PlayerPrefs.Save ();
			ShowCurrentLeaderboard();
			Services.Current.AnalyticsManager.LogEvent(TAG, "ChangeLeaderboards", analyticsNames[leaderboardIndex.Value]);
		}

		protected override void Awake() 
		{
			base.Awake();

			leaderboards[(int)LeaderboardsType.Global] = GlobalLeaderboards;
			leaderboards[(int)LeaderboardsType.Country] = CountryLeaderboards;
			leaderboards[(int)LeaderboardsType.Friends] = FriendsLeaderboards;
			leaderboards[(int)LeaderboardsType.Legendary] = LegendaryLeaderboards;
			leaderboards[(int)LeaderboardsType.PreviousSeason] = PreviousSeasonLeaderboards;

			titleProviders[(int)LeaderboardsType.Global] = () => LocalizedString.GLOBAL.Get();
			titleProviders[(int)LeaderboardsType.Country] = () => string.IsNullOrEmpty(countryName) ? LocalizedString.COUNTRY.Get() : countryName;
			titleProviders[(int)LeaderboardsType.Friends] = () => LocalizedString.FRIENDS.Get();
			titleProviders[(int)LeaderboardsType.Legendary] = () => LocalizedString.LEGENDARY.Get();
			titleProviders[(int)LeaderboardsType.PreviousSeason] = () => LocalizedString.ARCHIVE.Get();


			// Restores the board last chosen with either button; with no saved value, the global
			// board is used.
			leaderboardIndex.SetValue(PlayerPrefs.GetInt("LastLeaderboardsIndex", 0));
			LeaderboardsTitle.text = LocalizedString.GLOBAL.Get();
			// Requested here and possibly again in OnEnable, because allLeaderboards stays null
			// until a callback arrives.
			RefreshLeaderboards();
			ShowCurrentLeaderboard();
		}

		void OnEnable()
		{
			var scene = TutorialScript.Current;
			if (scene != null)
			{
				scene.OnSceneEnter(Game.Services.Scene.Leaderboards);
			}
			// Refreshes when no data has arrived yet or when more than thirty seconds have passed
			// since the last response. For example, after a response at 100 s, re-enabling at 120
			// s reuses the boards, while re-enabling at 131 s requests again.
			if (allLeaderboards == null || Time.realtimeSinceStartup > lastRequestTime + REQUEST_FREQUENCY_SECONDS)
			{
				RefreshLeaderboards();
			}
		}

		private void ShowCurrentLeaderboard()
		{
			LeaderboardsTitle.text =  titleProviders[leaderboardIndex.Value].Invoke();
			// Activates only the view whose index matches the current value and deactivates the
			// others.
			foreach (int index in leaderboardIndex)
			{
				leaderboards[index].gameObject.SetActive (index == leaderboardIndex.Value);
			}
		}

		private void RefreshLeaderboards()
		{
			// Failures are ignored, which leaves the boards as they were.
			Services.Current.GameManager.Parallel.GetLeaderboards(OnLeaderboardsChanged, OnLeaderboardsNotModified,
				(reason) =>
				{
				}
			);
		}

		/// <summary>
		/// Set in OnDestroy so that callbacks arriving after the panel is gone return without
		/// touching destroyed objects.
		/// </summary>
		bool destroyed;

		void OnDestroy()
		{
			destroyed = true;
		}

		void OnLeaderboardsChanged(AllLeaderboards leaderboards)
		{
			if (destroyed) return;

			lastRequestTime = Time.realtimeSinceStartup;
			seasonState = Services.Current.GameModel.SeasonState;
			allLeaderboards = leaderboards;

			// The season row's height is passed as the top offset because that row is inserted
			// above the ranked rows, and the pin position has to include it.
			Init(GlobalLeaderboards,
				leaderboards.Global.Rank,
				leaderboards.Global.Top,
				leaderboards.Global.Neighbours,
				LeaderboardsDefaultRows,
				rowPrefabTopOffset: LeaderboardsSeasonRow.GetComponent<RectTransform>().rect.height
			);

			InitCountryLeaderboards(allLeaderboards.Country);
			InitFriendsLeaderboards(allLeaderboards.Friends);
			InitLegendaryLeaderboards();
			InitPreviousLeaderboards();

			// Added after each board's Init so the row sits above the freshly built rows; the
			// archive and legendary boards get their own header rows instead.
			AddSeasonRowToLeaderboards(GlobalLeaderboards);
			AddSeasonRowToLeaderboards(CountryLeaderboards);
			AddSeasonRowToLeaderboards(FriendsLeaderboards);

			ShowCurrentLeaderboard();
		}

		/// <summary>
		/// When boards already exist, nothing is rebuilt and the visible board is only shown again;
		/// the first not-modified reply still builds everything.
		/// </summary>
		void OnLeaderboardsNotModified(AllLeaderboards leaderboards)
		{
			if (destroyed) return;

			lastRequestTime = Time.realtimeSinceStartup;
			if (allLeaderboards == null)
			{
				seasonState = Services.Current.GameModel.SeasonState;
				allLeaderboards = leaderboards;
				Init(GlobalLeaderboards,
					leaderboards.Global.Rank,
					leaderboards.Global.Top,
					leaderboards.Global.Neighbours,
					LeaderboardsDefaultRows,
					rowPrefabTopOffset: LeaderboardsSeasonRow.GetComponent<RectTransform>().rect.height
				);

				InitCountryLeaderboards(allLeaderboards.Country);
				InitFriendsLeaderboards(allLeaderboards.Friends);
				InitLegendaryLeaderboards();
				InitPreviousLeaderboards();

			   AddSeasonRowToLeaderboards(GlobalLeaderboards);
			   AddSeasonRowToLeaderboards(CountryLeaderboards);
			   AddSeasonRowToLeaderboards(FriendsLeaderboards);
			}
			ShowCurrentLeaderboard();
		}

		void AddSeasonRowToLeaderboards(LeaderboardsScrollView leaderboardsScrollView)
		{
			// Placed in the scroll content and then moved to the first sibling slot so that it
			// sits above the ranked rows.
			var row = Instantiate(LeaderboardsSeasonRow, leaderboardsScrollView.ScrollRect.content, false);
			// The boards not shown are inactive, so the row's timer is looked up among inactive ones too.
			row.GetComponentInChildren<SeasonEndTimer>(true).StartTimer( () => Seasons.ShowNewSeasonPopup());
			var text = row.transform.Find("Season Text").GetComponent<Text>();
			// Uses the season captured in the same callback that built the boards.
			text.text = LocalizedString.LEADERBOARDS_SEASON.Get() + " " + this.seasonState.SeasonName;
			row.transform.SetSiblingIndex(0);
		}

		void InitCountryLeaderboards(CountryLeaderboard countryLeaderboard)
		{
			Init(CountryLeaderboards,
				countryLeaderboard.Leaderboard.Rank,
				countryLeaderboard.Leaderboard.Top, 
				countryLeaderboard.Leaderboard.Neighbours, 
				LeaderboardsDefaultRows,
				rowPrefabTopOffset: LeaderboardsSeasonRow.GetComponent<RectTransform>().rect.height
			);
			// Instantiated after Init, so the footer follows the ranked rows.
			var row = Instantiate(FooterRow, CountryLeaderboards.ScrollRect.content, false);
			// With a known country, the title shows its name and the footer offers sharing.
			// Otherwise the title falls back to the localized label and the footer opens the
			// country picker.
			if (countryLeaderboard.Country != null && !string.IsNullOrEmpty(countryLeaderboard.Country.Name))
			{
				countryName = countryLeaderboard.Country.Name.ToUpperInvariant();
				row.Init(
					LocalizedString.LEADERBOARDS_COUNTRY_SHARE.Get(), 
					LocalizedString.SHARE.Get(), 
					() => 
					{ 
						Services.Current.AnalyticsManager.LogEvent(TAG, "SharePressed_C_" + countryLeaderboard.Country.Code);
						NativePluginsManager.ShareViaShareSheet(LocalizedString.LEADERBOARDS_COUNTRY_SHARE_BODY.Get());
					}
				);
			}
			else
			{
				countryName = string.Empty;
				row.Init(
					LocalizedString.LEADERBOARDS_COUNTRY_SELECT.Get(),
					LocalizedString.SET_COUNTRY.Get(),
					() =>
					{
						Services.Current.AnalyticsManager.LogEvent(TAG, "SetCountry");
						CountrySelect.gameObject.SetActive(true);
						CountrySelect.ShowCountriesPopup
						(
							(country) =>
							{
								// The chosen country is not used here; the whole set of boards is
								// requested again and rebuilt from the reply.
								RefreshLeaderboards();
							}
						);
					}
				);
			}
		}

		private void InitFriendsLeaderboards(FriendsLeaderboard friendsLeaderboard)
		{
			// Friends have no separate neighbour list, so only their listed players become rows,
			// and the player's row is found among them by rank.
			Init(FriendsLeaderboards,
				friendsLeaderboard.Rank,
				friendsLeaderboard.Players.Select(it => it.Player).ToList(),
				new List<PlayerRank>(),
				LeaderboardsDefaultRows,
				rowPrefabTopOffset: LeaderboardsSeasonRow.GetComponent<RectTransform>().rect.height
			);
			var row = Instantiate(FooterRow, FriendsLeaderboards.ScrollRect.content, false);
			var fbAPI = Services.Current.FacebookAPI;
			// The footer depends on the login state at build time and does not change until the
			// boards are rebuilt.
			if (!fbAPI.IsLoggedIn)
			{
				row.Init(
					LocalizedString.LEADERBOARDS_FRIENDS_LOGIN.Get(),
					LocalizedString.LOGIN.Get(),
					() =>
					{
						Services.Current.AnalyticsManager.LogEvent("Auth", "FBLoginPressed");
						// The login result is ignored here.
						fbAPI.Login((result) => { });
					}
				);
			}
			else
			{
				row.Init(
					LocalizedString.LEADERBOARDS_FRIENDS_SHARE.Get(),
					LocalizedString.SHARE.Get(),
					() =>
					{
						Services.Current.AnalyticsManager.LogEvent(TAG, "SharePressed");
						NativePluginsManager.ShareViaShareSheet(LocalizedString.LEADERBOARDS_FRIENDS_SHARE_BODY.Get());
						Services.Current.UnityServices.ShowAchievementNotifications(0.0f);
					}
				);
		}
		}

		/// <summary>
		/// With no board given, the latest archived season from allLeaderboards is shown (no
		/// rows when there is none), and its name is taken from the first entry of PastSeasons.
		/// </summary>
		public void InitPreviousLeaderboards(Leaderboard leaderboard = null, string seasonName = "")
		{
			if (leaderboard == null)
			{
				Init(PreviousSeasonLeaderboards, 
					allLeaderboards.PreviousSeason?.Rank ?? 0, 
					allLeaderboards.PreviousSeason?.Top ?? new List<PlayerRank>(), 
					allLeaderboards.PreviousSeason?.Neighbours, 
					LeaderboardsDefaultRows,
					rowPrefabTopOffset: ArchiveTopRow.GetComponent<RectTransform>().rect.height
				);
			}
			else
			{
				Init(PreviousSeasonLeaderboards, 
					leaderboard.Rank, 
					leaderboard.Top, 
					leaderboard.Neighbours, 
					LeaderboardsDefaultRows,
					rowPrefabTopOffset: ArchiveTopRow.GetComponent<RectTransform>().rect.height
				);
			}
			// The archive header is inserted as the first child; its height was passed to Init as
			// the top offset so that pinning accounts for it.
			ArchiveTopRowScript row = Instantiate(ArchiveTopRow, PreviousSeasonLeaderboards.ScrollRect.content, false);
			row.transform.SetSiblingIndex(0);
			// An empty name means the caller wants the first past season's name; with no past
			// season yet it stays empty.
			if (seasonName == string.Empty && allLeaderboards.PastSeasons.Seasons.Count > 0)
			{
				seasonName = allLeaderboards.PastSeasons.Seasons[0].Name;
			}
			// The header's callback opens the season picker listing every past season.
			row.Init(seasonName, 
				() => 
				{
					SeasonSelect.gameObject.SetActive(true);
					SeasonSelect.CreateSeasonsList(allLeaderboards.PastSeasons.Seasons);
				}
			);
		}

		public void InitLegendaryLeaderboards()
		{
			// Passes -1 as the pin index, so no row is pinned unless the player's own rank appears
			// among the rows.
			Init(LegendaryLeaderboards, 
				allLeaderboards.Legendary.Rank,
				allLeaderboards.Legendary.Top,
				allLeaderboards.Legendary.Neighbours,
				LeaderboardsLegendaryRows,
				rowPrefabTopOffset: LegendaryTopRow.GetComponent<RectTransform>().rect.height,
				pinnedRowIndex: -1
			);
			// Header row inserted first; its height is the offset passed to Init above.
			var row = Instantiate(LegendaryTopRow, LegendaryLeaderboards.ScrollRect.content, false);
			row.transform.SetSiblingIndex(0);
		}

		/// <summary>
		/// Builds the rows for one board: the top ranks in order, then the neighbour ranks below
		/// the last top rank. It then hands the rows to the view along with the index of the row to
		/// pin.
		/// </summary>
		void Init(LeaderboardsScrollView leaderboard, int playerRank, IList<PlayerRank> topRanks, IList<PlayerRank> closeRanks, BoardRankScript[] rowPrefabs,
			int pinnedRowIndex = 0,
			float rowPrefabTopOffset = 0.0f)
		{
			List<BoardRankScript> rows = new List<BoardRankScript>();

			// The default of 0 pins the first row when the player's rank is not among the rows;
			// finding the player's row replaces it.
			int pinnedIndex = pinnedRowIndex;

			if (topRanks.Count > 0)
			{
				// Rows are only built when there are top ranks; with none, the neighbours are
				// skipped too and an empty list is set.
				PlayerRank firstTopRank = topRanks[0];
				PlayerRank lastTopRank = topRanks[topRanks.Count - 1];

				foreach (var rank in topRanks)
				{
					BoardRankScript row;

					var name = rank.Name;

					// Any row sharing the first rank uses the first prefab, even the player's. In
					// that case the name stays as sent and the pin index keeps its default.
					if (rank.Rank == firstTopRank.Rank)
					{
						// Rows start under this panel; SetItems moves each one into its own
						// wrapper in the board's content.
						row = Instantiate(rowPrefabs[0], this.transform, false);
					}
					else if (rank.Rank == playerRank)
					{
						// Records the position of the player's row so the view pins that row. For
						// example, top ranks 1, 2 and 3 with the player at rank 2 give index 1.
						pinnedIndex = rows.Count;
						row = Instantiate(rowPrefabs[1], this.transform, false);
						// The player's own row shows the local profile name instead of the name in
						// the data.
						name = Services.Current.GameModel.Profile.Name;
					}
					else
					{
						row = Instantiate(rowPrefabs[2], this.transform, false);
					}

					// Each row opens the profile of the player it shows.
					row.GetComponent<Button>().onClick.AddListener(() =>  ShowPlayerInfo(rank.ProfileId));
					row.SetData(rank.Rank, rank.Trophies, rank.Level, name);
					if (rank.Avatar != null)
					{
						row.Avatar.SetAvatar(rank.Avatar);
					}
					rows.Add(row);
				}

				if (closeRanks != null)
				{
					foreach (var rank in closeRanks)
					{
						// Skips neighbours already in the top list. For example, with top ranks 1
						// to 3 and neighbours 2 to 6, only 4, 5 and 6 are added, and a player at
						// rank 5 gets pin index 4.
						if (rank.Rank > lastTopRank.Rank)
						{
							BoardRankScript row;
							var name = rank.Name;
							if (rank.Rank == playerRank)
							{
								pinnedIndex = rows.Count;
								row = Instantiate(rowPrefabs[1], this.transform, false);
								name = Services.Current.GameModel.Profile.Name;
							}
							else
							{
								row = Instantiate(rowPrefabs[2], this.transform, false);
							}
							row.GetComponent<Button>().onClick.AddListener(() =>  ShowPlayerInfo(rank.ProfileId));
							row.SetData(rank.Rank, rank.Trophies, rank.Level, name);
							row.Avatar.SetAvatar(rank.Avatar);
							rows.Add(row);
						}
					}
				}
			}
			List<RectTransform> rowTransforms = new List<RectTransform>();
			foreach (var row in rows)
			{
				rowTransforms.Add(row.GetComponent<RectTransform>());
			}
			// Must come before SetItems, which reads this offset when computing where the pinned
			// row sticks. For example, a first-row offset of 10, a header of 60 and two 80-high
			// rows with spacing 4 before the pinned one give 10 + 60 + 2 × 84 = 238.
			leaderboard.SetTopRowPinOffset(rowPrefabTopOffset);
			leaderboard.SetItems(rowTransforms, pinnedIndex);
		}

		/// <summary>
		/// Opens the header's profile screen for the tapped row's player id.
		/// </summary>
		private void ShowPlayerInfo(string playerId)
		{
			Services.Current.UnityServices.Header.ShowPlayerProfileScreen(playerId, false);
		}
	}
}
