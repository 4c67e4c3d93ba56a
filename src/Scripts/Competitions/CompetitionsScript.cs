/*
 * Shows up to two competitions, the latest and the previous one, each with its stage, join, play
 * and claim controls, its reward slots and its leaderboard. OnEnable first renders whatever is
 * cached and then asks the GameManager for fresh data. Every server answer goes through
 * OnCompetitionsChanged, which refills competitionsArray and resets competitionIndex before
 * calling ShowCurrentCompetition. ShowCurrentCompetition picks a Stage by comparing server time
 * with the start, end and claim times, then switches panels, sizes and timer text for team or
 * non-team mode. The button handlers all act on the competition at competitionIndex.Value, and
 * most of them re-render through ShowCurrentCompetition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Commons.Unity.Logging;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Leaderboards;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Competitions {
	/// <summary>
	/// The scene binds every UI reference below. The only state that survives a render is
	/// competitionsArray, competitionIndex, joinedTeamId and the two reward flags.
	/// </summary>
	public class CompetitionsScript : MonoBehaviour {
		[Header( "Scene Bindings" )]
		public RectTransform  ContentsRect;
		public ContentSizeFitter ContentsSizeFitter;
		public VerticalLayoutGroup 	Layout1;
		public VerticalLayoutGroup 	Layout2;

		public Text LeaderboardsTitle;
		public GameObject PrevArrowButton;
		public GameObject NextArrowButton;

		public GameObject DescriptionLayout;
		public Text CompetitionDates;
		public Text CompetitionDescription;

		public GameObject GoalAndRewardsLayout;
		public GameObject GoalGroupLayout;
		public Text GoalTitle;
		public Text GoalDescription;
		public GameObject RewardsGroupLayout;
		public GameObject Rewards;
		public Text RewardsText1;
		public Text RewardsText2;
		public Text RewardsText3;

		public GameObject TeamRewardsLayout;
		public CompetitionBoardRankScript PlayerRewardInfo;
		public CompetitionBoardRankScript TeamPlayerRewardInfo;

		/// <summary>
		/// These slots are fixed and reused on every render. ShowCurrentCompetition hides all of
		/// them first, then fills them in order from index 0.
		/// </summary>
		public IconWithBackgroundAndText[] RewardSlots;
		public GameObject RewardsGrid;
		public GameObject RewardsLayout;
		public GameObject RewardsPopup;
		public GameObject ClaimRewardsPopup;

		public GameObject PickTeamContainer;
		public Text PickTeamText;
		/// <summary>
		/// Its OnElapsed is set to RefreshCompetitions in OnEnable, so when the shown countdown
		/// reaches its target the screen fetches new data.
		/// </summary>
		public UI.RealTimeCountdown Timer;

		public Text EntryFeeText;
		public GameObject JoinFreeButton;
		public GameObject JoinWithFeeButton;
		public Text JoinPopupMessageText;

		public Button PlayButton;
		public Button ClaimRewardButton;
		public Text ClaimRewardButtonText;
		public LeaderboardsScrollView CompetitionLeaderboard;
		public Image CompetitionIconImage;

		public GameObject JoinButtonNormal;
		public GameObject JoinButtonsTeams;
		public Text JoinLeftTeamText;
		public Text JoinRightTeamText;
		public GameObject PlayDisabled;
		public GameObject JoinedTeamLayout;
		public Text JoinedTeamLeftText;
		public Text JoinedTeamRightText;
		public Text JoinedTeamLeftScoreText;
		public Text JoinedTeamRightScoreText;
		public Text JoinedTeamColonText;
		/// <summary>
		/// Gray marks scores before the start and the losing team in results; white marks live
		/// scores and the winning team.
		/// </summary>
		public Color GrayColor;
		public Color WhiteColor;
		public Image CompetitionJoinedLeftTeamImage;
		public Image CompetitionJoinedRightTeamImage;

		public GameObject TeamResultsLayout;
		public GameObject TeamResultsLeftIcon;
		public GameObject TeamResultsRightIcon;
		public Text TeamResultsLeftNameText;
		public Text TeamResultsRightNameText;
		public Text TeamResultsLeftScoreText;
		public Text TeamResultsRightScoreText;
		public Text EntryFeeTextTeamLeft;
		public Text EntryFeeTextTeamRight;
		public GameObject JoinTeamLeftWithFeeButton;
		public GameObject JoinTeamRightWithFeeButton;
		/// <summary>
		/// This spacer is shown only in the non-team view where the player can still join.
		/// </summary>
		public GameObject SpaceFaker;

		[Header( "Sprites" )] public Sprite CurrencyRewardGems;
		public Sprite CurrencyRewardCoins;
		public Sprite PackRewardAllRarities;
		public Sprite ClaimButtonDisabledSprite;

		public Sprite CompetitionNormalIcon;
		public Sprite CompetitionTeamsIcon;
		public Sprite JoinedTeamLeft;
		public Sprite JoinedTeamRight;
		public Sprite JoinedTeamGray;
		public Sprite RankLeftTeamIcon;
		public Sprite RankRightTeamIcon;

		[Header( "Prefabs" )] public IconWithBackgroundAndText RewardSlotPrefab;

		/// <summary>
		/// Row prefabs used by Init: FirstRank for the first top entry, PlayerRank for the local
		/// player's rank, and DefaultRank for every other row.
		/// </summary>
		public CompetitionBoardRankScript DefaultRank;
		public CompetitionBoardRankScript FirstRank;
		public CompetitionBoardRankScript PlayerRank;
		public FooterRowScript FooterRow;
		public GameObject PlayerProfileScreen;

		private const float REQUEST_FREQUENCY_SECONDS = 30;

		private float lastRequestTime;

		/// <summary>
		/// Only the length of this array, two, is used here. It sizes titleProviders,
		/// competitionsArray and competitionIndex; slot 0 is the latest competition and slot 1 the
		/// previous one.
		/// </summary>
		private static string[] analyticsNames = { "Last", "Previous" };

		private readonly GameManager gameManager = Game.Services.Services.Current.GameManager;
		private PlayerInfoPanel playerInfoScreenLoaded;
		private Func<string>[] titleProviders = new Func<string>[analyticsNames.Length];
		private CompetitionData[] competitionsArray = new CompetitionData[analyticsNames.Length];
		/// <summary>
		/// Indexes competitionsArray and titleProviders. OnCompetitionsChanged replaces it with
		/// WrapCounter(0, 0) or WrapCounter(0, 1) depending on which competitions the server
		/// returned.
		/// </summary>
		private WrapCounter competitionIndex = new WrapCounter( 0, analyticsNames.Length - 1 );
		/// <summary>
		/// Set in OnDestroy. OnCompetitionsChanged checks it so a server callback that arrives
		/// after destruction does not touch the destroyed UI.
		/// </summary>
		private bool destroyed;

		private readonly UnityDebugLogger Log = Game.Services.Services.Current.UnityDebugLogger;

		private const string TAG = "Competitions";

		// Phrases of the join message with dates
		private static readonly string joinMessageDates = "This competition will run from {0} until {1}.";
		// Description for wins
		private static readonly string goalWins = "The goal of the competition is to win as many quiz duels as possible in the given timeframe.";
		// Description for perfect wins
		private static readonly string goalPerfectWins = "The goal of the competition is to achieve as many perfect wins as possible in quiz duels in the given timeframe.";

		// Phrases of the join message depending on the prizes
		private static readonly string joinMessage =
"\n\n"
+ "{0} In order to track the performance of all participants a competition-own leaderboard will be introduced."
+ "\n\n"
+ "This competition features virtual in-game prizes. They are specified on the main competition screen and as a part of the competition leaderboard."
+ "\n\n"
+ "The distribution/collection of prizes will be completed automatically after conclusion of the competition and will not ask any personal data from winners."
+ "\n\n"
+ "By opting in to join this competition you confirm to have read this notice and that you expressly agree to the rules that apply. You can tap elsewhere on the screen to 'disagree' and not take part in the tournament if you wish to do so."
;
		/// <summary>
		/// Used instead of joinMessage when the reward pool has physical rewards. Its {0} also
		/// receives goalWins or goalPerfectWins.
		/// </summary>
		private static readonly string joinMessageWithPhysicalRewards =
"\n\n"
+ "{0} In order to track the performance of all participants a competition-own leaderboard will be introduced."
+ "\n\n"
+ "This competition features virtual in-game prizes and tangible club prizes. They are specified on the main competition screen and as a part of the competition leaderboard."
+ "\n\n"
+ "The distribution/collection of prizes will be completed automatically after conclusion of the competition and will not ask any personal data from winners, except from the winners of tangible club prizes. They will be asked to provide their personal data exclusively for personalization (for the winner of the personalised Anfield Forever stone) and/or delivery of prizes."
+ "\n\n"
+ "By opting in to join this competition you confirm to have read this notice and that you expressly agree to the rules that apply. You can tap elsewhere on the screen to 'disagree' and not take part in the tournament if you wish to do so."
;

		// If the competition has physical rewards for the highest ranked players
		private bool hasPhysicalReward;
		// For analytics 'None', 'VirtualOnly', 'Physical'
		private string competitionRewardsType;

		#region Competition Stage
		/// <summary>
		/// ShowCurrentCompetition picks the first matching stage: Announced before the start,
		/// Started before the end, Claim before the claim time, and Ended after that.
		/// </summary>
		private enum Stage { Announced, Started, Claim, Ended };
		#endregion

		#region Button Handlers
		/// <summary>
		/// The counter moves first, and the screen re-renders only when it spans more than one
		/// competition. With a single competition, pressing the arrow changes nothing visible.
		/// </summary>
		[UsedImplicitly]
		public void OnPrevButtonPressed() {
			competitionIndex.Decrease( 1 );
			if ( competitionIndex.Length > 1 ) {
				ShowCurrentCompetition();
			}
		}

		[UsedImplicitly]
		public void OnNextButtonPressed() {
			competitionIndex.Increase( 1 );
			if ( competitionIndex.Length > 1 ) {
				ShowCurrentCompetition();
			}
		}

		/// <summary>
		/// Logs the disclaimer analytics event only while the current competition exists and has
		/// not been entered; competitionRewardsType comes from the last render.
		/// </summary>
		[UsedImplicitly]
		public void OnShowDisclaimer() {
			CompetitionData competition = competitionsArray[competitionIndex.Value];
			if ( competition != null && competition.Entered == false ) {
				Services.Current.AnalyticsManager.LogEvent( TAG, "ShowDisclaimer", competitionRewardsType );
			}
		}

		[UsedImplicitly]
		public void OnCancelDisclaimer() {
			CompetitionData competition = competitionsArray[competitionIndex.Value];
			if ( competition != null && competition.Entered == false ) {
				Services.Current.AnalyticsManager.LogEvent( TAG, "CancelDisclaimer", competitionRewardsType );
			}
		}

		/// <summary>
		/// Three paths when the player has not entered. For example, with a 50 gem fee and 30 gems
		/// owned, the not-enough-funds popup appears. With 80 gems owned, a confirmation popup
		/// shows the formatted fee, and confirming calls OnJoinConfirmed while cancelling does
		/// nothing. With no fee, the join is sent at once. If there is no competition or it is
		/// already entered, the screen just re-renders.
		/// </summary>
		[UsedImplicitly]
		public void OnJoinPressed() {
			CompetitionData competition = competitionsArray[competitionIndex.Value];
			if ( competition != null && competition.Entered == false ) {
				if ( competition.EntryFee.Gems > 0 && competition.EntryFee.Gems > Services.Current.GameModel.Currency.Gems ) {
					this.ShowNotEnoughFundsPopup();
				}else if ( competition.EntryFee.Gems > 0 ) {
					Services.Current.UnityServices.ShowMessagePopup( LocalizedString.DO_YOU_WANT_TO.Get( ), LocalizedString.JOIN_THE_COMPETITION.Get( ), competition.EntryFee.Gems.FormatAsLargeNumber( ), true, this.OnJoinConfirmed, () => { } );
				} else {
					this.OnJoinConfirmed( );
				}
			} else {
				ShowCurrentCompetition();
			}
		}

		/// <summary>
		/// Reads the competition at the current index again instead of receiving it from
		/// OnJoinPressed. It sends joinedTeamId, which stays null for non-team competitions. The
		/// second callback handles a server-side funds refusal: it shows the funds popup and still
		/// applies the returned competition data. On a connection failure joinedTeamId is kept.
		/// </summary>
		void OnJoinConfirmed(){
			CompetitionData competition = competitionsArray[competitionIndex.Value];
			if ( competition != null && competition.Entered == false ) {
				gameManager.JoinCompetition( competition.Id, joinedTeamId, competitions => {
					joinedTeamId = null;
					OnCompetitionsChanged( competitions );
					Services.Current.AnalyticsManager.LogEvent( TAG, "Joined", competitionRewardsType );
				},
				competitions => {
					ShowNotEnoughFundsPopup();
					OnCompetitionsChanged( competitions );
				},
				reason => Services.Current.UnityServices.ShowConnectionErrorPopup() );
			} else {
				ShowCurrentCompetition();
			}
		}

		/// <summary>
		/// The scene changes only when the callback result is non-null; ScenesFlag is set before
		/// ChangeScene is called.
		/// </summary>
		[UsedImplicitly]
		public void OnPlayPressed() {
			gameManager.StartNewMultiPlayerGame( r => {
				if ( r != null ) {
					SceneManager.ScenesFlag = "CompetitionQuiz";
					Services.Current.SceneManager.ChangeScene( Scene.Quiz, Scene.Home );
				}
			} );
		}

		/// <summary>
		/// hasPhysicalReward was computed by the last ShowCurrentCompetition. When it is true, the
		/// claim goes through ClaimRewardsPopup first; otherwise the claim request is sent at once.
		/// </summary>
		[UsedImplicitly]
		public void OnClaimRewardsPressed() {
			var competition = competitionsArray[competitionIndex.Value];
			if ( competition != null ) {
				if ( hasPhysicalReward ) {
					ClaimRewardsPopup.SetActive( true );
				} else {
					OnClaimRewardsConfirmed();
				}
			} else {
				ShowCurrentCompetition();
			}
		}

		/// <summary>
		/// Hides the popup first, then stops if the competition is already claimed, so a second
		/// confirmation sends no request. On success a pending reward pack takes priority: the
		/// scene switches to PackOpening, unless it is already showing, and the returned
		/// competition data is not applied here. Without a pending pack the returned data is
		/// rendered.
		/// </summary>
		[UsedImplicitly]
		public void OnClaimRewardsConfirmed() {
			ClaimRewardsPopup.SetActive( false );
			var competition = competitionsArray[competitionIndex.Value];
			if (competition != null && competition.Claimed) {
				return;
			}
			if ( competition != null ) {
				gameManager.ClaimCompetitionRewards( competition.Id, competitions => {
					if ( Services.Current.GameModel.PendingRewardPack != null ) {
						var sceneManager = Services.Current.SceneManager;
						if ( sceneManager.CurrentScene != Scene.PackOpening ) {
							sceneManager.ChangeScene( Scene.PackOpening, Scene.Home );
						}
					} else {
						OnCompetitionsChanged( competitions );
					}

				}, reason => Services.Current.UnityServices.ShowConnectionErrorPopup() );
			} else {
				ShowCurrentCompetition();
			}
		}

		/// <summary>
		/// Only stores the team and logs the disclaimer event; it does not join. OnJoinConfirmed
		/// sends joinedTeamId and clears it only when the join succeeds.
		/// </summary>
		[UsedImplicitly]
		public void OnJoinTeamClicked(int teamId){
			joinedTeamId = teamId;
			OnShowDisclaimer();
		}
		#endregion

		/// <summary>
		/// The rank panel that ShowPersonalRewardsInfo fills. Each render resets it to
		/// PlayerRewardInfo; finished team competitions switch it to TeamPlayerRewardInfo, and it
		/// is set to null when a finished team competition has no reward for the player.
		/// </summary>
		private CompetitionBoardRankScript activeCompetitionBoardRank;
		/// <summary>
		/// Team chosen through OnJoinTeamClicked; null means a normal join.
		/// </summary>
		private int? joinedTeamId = null;

		#region Unity Methods

		/// <summary>
		/// Provider 0 gives the current-competition title and provider 1 the previous-competition
		/// title, matching the two competitionsArray slots. The arrows and Layout1 stay hidden
		/// until data is rendered.
		/// </summary>
		private void Awake() {
			this.titleProviders[0] = () => LocalizedString.CURRENT_COMPETITION.Get( );
			this.titleProviders[1] = () => LocalizedString.PREVIOUS_COMPETITION.Get( );

			this.LeaderboardsTitle.text = LocalizedString.CURRENT_COMPETITION.Get();
			this.CompetitionDescription.text = LocalizedString.COMPETITION_DESCRIPTION_NORMAL.Get();
			this.GoalTitle.text = LocalizedString.GOAL.Get();
			this.GoalDescription.text = string.Empty;
			RewardsText3.text = RewardsText2.text = RewardsText1.text = LocalizedString.REWARDS.Get();
			this.ClaimRewardButtonText.text = LocalizedString.CLAIM_YOUR_REWARDS.Get();
			this.PrevArrowButton.SetActive( false );
			this.NextArrowButton.SetActive( false );
			this.Layout1.gameObject.SetActive( false );
		}

		/// <summary>
		/// The first render happens before any data exists, so it shows the no-competition view.
		/// RefreshCompetitions then replaces it when the server answers.
		/// </summary>
		private void OnEnable() {
			Timer.OnElapsed = RefreshCompetitions;
			this.ShowCurrentCompetition();
			RefreshCompetitions();
		}

		#endregion

		/// <summary>
		/// Both popup callbacks are empty, so this popup starts no action of its own from this
		/// class.
		/// </summary>
		private void ShowNotEnoughFundsPopup() {
			Services.Current.UnityServices.ShowGetMorePopup
			(
				LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS.Get(),
				LocalizedString.GET_MORE.Get(),
				true,
				() => {},
				() => {}
			);
		}

		/// <summary>
		/// Rebuilds the whole view from competitionsArray[competitionIndex.Value]. Every panel this
		/// method may show is first reset to a default, because the same objects are reused across
		/// competitions and stages.
		/// </summary>
		private void ShowCurrentCompetition() {
			// Hidden while the view is rebuilt; both are activated again at the end of a full
			// render.
			Layout1.gameObject.SetActive( false );
			LeaderboardsTitle.gameObject.SetActive( false );
			this.hasPhysicalReward = false;

			CompetitionData competition = competitionsArray[competitionIndex.Value];
			// Clears the old rows here; new rows come only from InitalizeLeaderboards when
			// buildLeaderboard stays true.
			CompetitionLeaderboard.ClearItems();

			GoalGroupLayout.SetActive(true);
			RewardsGroupLayout.SetActive(true);
			Rewards.SetActive(false);
			PlayerRewardInfo.gameObject.SetActive(false);

			DescriptionLayout.SetActive(true);
			RewardsGroupLayout.SetActive(true);

			foreach ( IconWithBackgroundAndText slot in RewardSlots ) {
				slot.gameObject.SetActive( false );
			}

			JoinFreeButton.SetActive(false);
			JoinWithFeeButton.SetActive(false);

			PlayButton.gameObject.SetActive(false);
			ClaimRewardButton.gameObject.SetActive(false);

			// With no competition in the slot, only the texts are reset. competitionRewardsType
			// becomes "None" for the analytics events.
			if ( competition == null ) {
				LeaderboardsTitle.text = LocalizedString.NO_COMPETITION.Get();
				CompetitionDates.text = LocalizedString.NO_COMPETITION.Get();
				CompetitionDescription.text = string.Empty;
				GoalDescription.text = string.Empty;
				JoinPopupMessageText.text = string.Empty;
				this.competitionRewardsType = "None";
				return;
			}
			// The same index selects both the title and the competition, so slot 1 is always
			// titled as the previous competition.
			LeaderboardsTitle.text = this.titleProviders[competitionIndex.Value]();
			// A competition counts as a team competition only when Teams has exactly two entries.
			// The same test chooses between the team and normal branches throughout this method.
			CompetitionDescription.text = competition.Teams != null && competition.Teams.Length == 2
				? LocalizedString.COMPETITION_DESCRIPTION_TEAMS.Get()
				: LocalizedString.COMPETITION_DESCRIPTION_NORMAL.Get();
			GoalDescription.text = competition.Type == CompetitionType.PerfectWins
				? LocalizedString.COMPLETE_GAMES_WITH_A_PERFECT_WIN.Get()
				: LocalizedString.WIN_GAMES.Get();

			// Start, end and claim times are Unix epoch milliseconds. They are compared with the
			// GameManager's server time, not the device clock.
			var startDate = Commons.UnixEpoch.ToDateTimeFromMilliseconds( competition.StartTime );
			var endDate = Commons.UnixEpoch.ToDateTimeFromMilliseconds( competition.EndTime );
			var claimDate = Commons.UnixEpoch.ToDateTimeFromMilliseconds( competition.ClaimTime );
			var now = gameManager.ServerTimeNow;

			this.competitionRewardsType = competition.RewardPool.HasPhysicalRewards ? "Physical" : "VirtualOnly";
			var joinMessageLegal = competition.RewardPool.HasPhysicalRewards ? joinMessageWithPhysicalRewards : joinMessage;
			var goalMessageLegal = competition.Type == CompetitionType.PerfectWins ? goalPerfectWins : goalWins;

			CompetitionIconImage.sprite = competition.Teams != null && competition.Teams.Length == 2 ? CompetitionTeamsIcon : CompetitionNormalIcon;
			CompetitionDates.text = startDate.FormatAsShortDate() + " - " + endDate.FormatAsShortDate();
			// The join popup text is the dates sentence followed by the legal text, with the goal
			// sentence inserted at its {0}.
			JoinPopupMessageText.text = string.Format(joinMessageDates, startDate.FormatAsMonthFullDate(), endDate.FormatAsMonthFullDate()) + string.Format(joinMessageLegal, goalMessageLegal);

			Timer.SetSpecialCharactersSize(50);
			var separator = "    ";

			string timerLabel;
			DateTime targetDate;
			Stage stage;
			// Example: start 10:00, end 12:00, claim 14:00, and server time 13:00. That is Claim
			// stage, with the timer counting down to 14:00 under the AVAILABLE_FOR label. In Ended
			// there is no label, and the target is DateTime.MaxValue.
			if ( now < startDate ) {
				stage = Stage.Announced;
				timerLabel = LocalizedString.STARTS_IN.Get() + ":" + separator;
				targetDate = startDate;
			} else if ( now < endDate ) {
				stage = Stage.Started;
				timerLabel = LocalizedString.ENDS_IN.Get() + ":" + separator;
				targetDate = endDate;
			} else if ( now < claimDate ) {
				stage = Stage.Claim;
				timerLabel = LocalizedString.AVAILABLE_FOR.Get() + ":" + separator;
				targetDate = claimDate;
			} else {
				stage = Stage.Ended;
				timerLabel = String.Empty;
				targetDate = DateTime.MaxValue;
			}

			// The player's own row is looked up among the leaderboard Neighbours by rank and is
			// null when no neighbour has that rank. Both flags below are false when it is null.
			int rank = competition.Leaderboard.Rank;
			PlayerCompetitionRank playerCompetition = competition.Leaderboard.Neighbours.FirstOrDefault( item => item.Rank == rank);

			bool competitionWithRewards = playerCompetition != null && playerCompetition.Reward.Exists();
			// A physical reward means either an external reward of a type other than None or a
			// non-empty team leader reward.
			hasPhysicalReward = playerCompetition != null && playerCompetition.Reward.ExternalReward.Type != ExternalRewardType.None
			|| playerCompetition != null && !string.IsNullOrEmpty(playerCompetition.Reward.TeamLeaderReward);
			bool buildLeaderboard = true;

			// Default state before branching: all join, team and play controls are hidden.
			// PlayButton is not interactable, and the personal panel is PlayerRewardInfo.
			JoinButtonsTeams.SetActive(false);
			PickTeamContainer.SetActive(false);
			JoinedTeamLayout.SetActive(false);

			JoinButtonNormal.SetActive(false);
			JoinButtonsTeams.SetActive(false);
			PlayDisabled.SetActive(false);
			PlayButton.interactable = false;
			PlayButton.gameObject.SetActive(false);

			TeamResultsLayout.SetActive(false);
			TeamRewardsLayout.SetActive(false);

			activeCompetitionBoardRank = PlayerRewardInfo;
			GoalAndRewardsLayout.SetActive(true);
			Timer.gameObject.SetActive(true);
			SpaceFaker.SetActive(false);

			// By default the reward grid lives in the popup. The views where the player can still
			// join move it into the inline RewardsLayout; SetParent with false keeps its local
			// layout values.
			RewardsGrid.transform.SetParent(RewardsPopup.transform,false);
			// Default top offset for the first leaderboard row; several branches below replace it
			// to match their content height.
			this.CompetitionLeaderboard.SetFirstRowTopOffset(820);

			if(competition.Teams != null && competition.Teams.Length == 2) {
				// Not entered while Announced or Started: shows the team picker with both team
				// names. Fee buttons appear only when the fee is above zero. The content height is
				// 1700 and the rewards are shown inline.
				if((stage == Stage.Announced && !competition.Entered) || (stage == Stage.Started && !competition.Entered)) {
					if(competition.EntryFee.Gems > 0){
						EntryFeeTextTeamLeft.text = competition.EntryFee.Gems.FormatAsLargeNumber();
						EntryFeeTextTeamRight.text = competition.EntryFee.Gems.FormatAsLargeNumber();
						JoinTeamLeftWithFeeButton.SetActive(true);
						JoinTeamRightWithFeeButton.SetActive(true);
					}
					JoinButtonNormal.SetActive(false);
					JoinButtonsTeams.SetActive(true);
					PickTeamText.text = LocalizedString.PICK_A_TEAM.Get();
					PickTeamContainer.SetActive(true);
					JoinLeftTeamText.text = competition.Teams[0].Name;
					JoinRightTeamText.text = competition.Teams[1].Name;
					JoinedTeamLayout.SetActive(false);
					ContentsRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1700);
					RewardsGrid.transform.SetParent(RewardsLayout.transform,false);
					ContentsSizeFitter.enabled = true;
				}else if( stage == Stage.Announced && competition.Entered) {
					this.PickTeamText.gameObject.SetActive(false);
					this.PlayDisabled.SetActive(true);
					this.JoinedTeamLeftText.text = competition.Teams[0].Name;
					this.JoinedTeamRightText.text = competition.Teams[1].Name;
					this.JoinedTeamLeftScoreText.text = "0";
					this.JoinedTeamRightScoreText.text = "0";
					this.JoinedTeamLeftScoreText.color = this.GrayColor;
					this.JoinedTeamRightScoreText.color = this.GrayColor;
					this.JoinedTeamColonText.color = this.GrayColor;
					this.JoinedTeamLayout.SetActive(true);
					this.Rewards.SetActive(true);
					this.CompetitionJoinedLeftTeamImage.sprite = competition.MemberOfTeam == 0 ? JoinedTeamLeft : JoinedTeamGray;
					this.CompetitionJoinedRightTeamImage.sprite = competition.MemberOfTeam == 1 ? JoinedTeamRight : JoinedTeamGray;
					this.ContentsRect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 1500 );
					this.RewardsGrid.transform.SetParent(RewardsPopup.transform,false);
					this.ContentsSizeFitter.enabled = true;
				} else if (stage == Stage.Started){
					JoinButtonNormal.SetActive(true);
					JoinedTeamLeftText.text = competition.Teams[0].Name;
					JoinedTeamRightText.text = competition.Teams[1].Name;
					JoinedTeamLeftScoreText.text = competition.Leaderboard.Teams[0].Score.ToString();
					JoinedTeamRightScoreText.text = competition.Leaderboard.Teams[1].Score.ToString();
					JoinedTeamLeftScoreText.color = WhiteColor;
					JoinedTeamRightScoreText.color = WhiteColor;
					JoinedTeamColonText.color = WhiteColor;
					JoinedTeamLayout.SetActive(true);
					Rewards.gameObject.SetActive(true);
					JoinFreeButton.gameObject.SetActive(false);
					CompetitionJoinedLeftTeamImage.sprite = JoinedTeamLeft;
					CompetitionJoinedRightTeamImage.sprite = JoinedTeamRight;
					ContentsRect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 1200 );
					CompetitionLeaderboard.SetFirstRowTopOffset(1100);
					RewardsGrid.transform.SetParent(RewardsPopup.transform,false);
					ContentsSizeFitter.enabled = true;
					if(!competition.Entered){
						PlayDisabled.SetActive(true);
						PlayButton.interactable = false;
						PlayButton.gameObject.SetActive(false);
					}else{
						PlayDisabled.SetActive(false);
						PlayButton.interactable = true;
						PlayButton.gameObject.SetActive(true);
					}
				}else if(stage == Stage.Claim || stage == Stage.Ended){

					RewardsGroupLayout.SetActive( false );
					DescriptionLayout.SetActive( false );
					GoalAndRewardsLayout.SetActive( false );

					TeamResultsLeftNameText.text = competition.Teams[0].Name;
					TeamResultsLeftScoreText.text = competition.Leaderboard.Teams[0].Score.ToString();
					TeamResultsRightNameText.text = competition.Teams[1].Name;
					TeamResultsRightScoreText.text = competition.Leaderboard.Teams[1].Score.ToString();

					if(competition.Leaderboard.Teams[0].WinningTeam){
						TeamResultsLeftIcon.SetActive(true);
						TeamResultsRightIcon.SetActive(false);
						TeamResultsLeftNameText.color = WhiteColor;
						TeamResultsLeftScoreText.color = WhiteColor;
						TeamResultsRightNameText.color = GrayColor;
						TeamResultsRightScoreText.color = GrayColor;
					}else{
						TeamResultsLeftIcon.SetActive(false);
						TeamResultsRightIcon.SetActive(true);
						TeamResultsLeftNameText.color = GrayColor;
						TeamResultsLeftScoreText.color = GrayColor;
						TeamResultsRightNameText.color = WhiteColor;
						TeamResultsRightScoreText.color = WhiteColor;
					}

					// Finished team competitions use the team rank panel. Passing the competition
					// makes ShowPersonalRewardsInfo also set the team icon, the team initials and
					// the doubled-reward marker.
					activeCompetitionBoardRank = TeamPlayerRewardInfo;

					if ( competition.Entered ) {
						this.ShowPersonalRewardsInfo( playerCompetition, competition );
					}

					TeamResultsLayout.SetActive(true);
					TeamRewardsLayout.SetActive(true);
					JoinButtonNormal.SetActive(true);
					ContentsSizeFitter.enabled = false;
					ContentsRect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 800 );
					CompetitionLeaderboard.SetFirstRowTopOffset(830);

					// Compact results layout after the claim window, when the player has no
					// reward, or when the rewards are claimed. With rewards, the goal and reward
					// groups come back and the personal panel and timer are hidden. Without
					// rewards, the team rewards area shrinks to a height of 300 and
					// activeCompetitionBoardRank becomes null, so the later
					// ShowPersonalRewardsInfo call is skipped.
					if(stage == Stage.Ended || !competitionWithRewards || competition.Claimed){
						if(competitionWithRewards){
							DescriptionLayout.SetActive(true);
							GoalAndRewardsLayout.SetActive(true);
							GoalGroupLayout.SetActive(true);
							RewardsGroupLayout.SetActive(true);
							RewardsGrid.transform.SetParent(RewardsPopup.transform,false);
							Rewards.SetActive(true);
							activeCompetitionBoardRank.gameObject.SetActive(false);
							Timer.gameObject.SetActive(false);
						}else{
							TeamRewardsLayout.GetComponent<RectTransform>().sizeDelta = new Vector2(TeamRewardsLayout.GetComponent<RectTransform>().sizeDelta.x, 300);
							DescriptionLayout.SetActive(true);
							TeamPlayerRewardInfo.gameObject.SetActive(false);
							JoinButtonNormal.gameObject.SetActive(false);
							activeCompetitionBoardRank.gameObject.SetActive(false);
							activeCompetitionBoardRank = null;
						}
						if(competition.Claimed){
							JoinButtonNormal.SetActive(false);
						}

						// A claimed physical reward brings back the claim button and the timer,
						// with a height of 230 for the team rewards area and 1100 for the content.
						if(competition.Claimed && hasPhysicalReward){
							JoinButtonNormal.SetActive(true);
							Timer.gameObject.SetActive(true);
							ClaimRewardButton.gameObject.SetActive(true);
							TeamRewardsLayout.GetComponent<RectTransform>().sizeDelta = new Vector2(TeamRewardsLayout.GetComponent<RectTransform>().sizeDelta.x, 230);
							ContentsRect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 1100 );
							CompetitionLeaderboard.SetFirstRowTopOffset(1055);
							ContentsSizeFitter.enabled = true;
						}
					}
				}
			}else if(stage == Stage.Announced || (stage == Stage.Started && !competition.Entered)){
				SpaceFaker.SetActive(true);
				ContentsRect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 1500 );
				RewardsGrid.transform.SetParent(RewardsLayout.transform,false);
				ContentsSizeFitter.enabled = true;
				JoinButtonNormal.SetActive(true);

			}
			else
			{
				JoinButtonNormal.SetActive(true);
				ContentsSizeFitter.enabled = false;
				RewardsGrid.transform.SetParent(RewardsPopup.transform,false);
				ContentsRect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 800 );
			}

			// Before the player can play (announced, or started but not entered), the countdown
			// runs and the leaderboard is not built, because buildLeaderboard becomes false.
			if ( stage == Stage.Announced || (stage == Stage.Started && !competition.Entered) ) {
				buildLeaderboard = false;
				// The countdown targets the start date in Announced and the end date in Started.
				Timer.enabled = true;
				Timer.PrefixText = timerLabel;
				Timer.TimerText.text = timerLabel;
				Timer.IsRunning = true;
				Timer.SetTimer( targetDate );

				// Entered before the start: Play is visible but not clickable. A fee shows the fee
				// join button. A free non-team competition shows the free join button; a free team
				// competition gets no extra button because its team buttons were set up above.
				if ( competition.Entered ) {
					PlayButton.interactable = false;
					PlayButton.gameObject.SetActive(true);
				} else if ( competition.EntryFee.Gems > 0 ) {
					EntryFeeText.text = competition.EntryFee.Gems.FormatAsLargeNumber();
					JoinWithFeeButton.SetActive(true);
				} else if(competition.Teams == null || competition.Teams.Length != 2){
					JoinFreeButton.SetActive(true);
				}

			} else {
				
				// Not entered after the end: static ended text instead of a countdown, with the
				// reward pool still shown.
				if( competition.Entered == false && (stage == Stage.Claim || stage == Stage.Ended)){
					Timer.enabled = false;
					Timer.IsRunning = false;
					Timer.TimerText.text = LocalizedString.THE_COMPETITION_HAS_ENDED.Get();
					Rewards.SetActive(true);
				} else if ( stage == Stage.Ended ) {
					Timer.enabled = false;
					Timer.IsRunning = false;
					if ( competitionWithRewards && competition.Claimed ) {
						Timer.TimerText.text = LocalizedString.ALREADY_CLAIMED.Get();
					} else
					{
						Timer.TimerText.text = LocalizedString.THE_COMPETITION_HAS_ENDED.Get();
					}

					if ( competition.Teams == null || ( competition.Teams != null && competition.Teams.Length != 2 ) ) {
						ClaimRewardButton.interactable = false;
						ClaimRewardButton.gameObject.SetActive(true);
						ClaimRewardButton.image.overrideSprite = ClaimButtonDisabledSprite;
						ClaimRewardButtonText.color = Color.gray;
						this.ShowPersonalRewardsInfo( playerCompetition );
					}

				} else {
					
					bool runCountdown = false;
					if ( stage == Stage.Started ) {
						runCountdown = true;
						Rewards.SetActive(true);
						PlayButton.interactable = true;
						PlayButton.gameObject.SetActive(true);
					}else if ( !competitionWithRewards ) {
						if ( this.activeCompetitionBoardRank != null ) {
							this.ShowPersonalRewardsInfo( playerCompetition );
						}
						// timerLabel is reused as static text. With runCountdown false, the timer shows
						// this text instead of a countdown.
						timerLabel = LocalizedString.NO_REWARDS.Get();
						ClaimRewardButton.interactable = false;
						ClaimRewardButton.gameObject.SetActive(true);
						ClaimRewardButton.image.overrideSprite = ClaimButtonDisabledSprite;
						ClaimRewardButtonText.color = Color.gray;
					}else{
						if(competition.Teams == null || (competition.Teams != null && competition.Teams.Length != 2)){
							this.ShowPersonalRewardsInfo( playerCompetition );
						}
						if ( !competition.Claimed ) {
							runCountdown = true;
							ClaimRewardButton.interactable = true;
							ClaimRewardButton.image.overrideSprite = null;
							ClaimRewardButtonText.color = Color.white;
						} else if ( hasPhysicalReward ) {
							timerLabel = LocalizedString.PHYSICAL_REWARDS_AVAILABLE.Get();
							ClaimRewardButton.interactable = true;
							ClaimRewardButton.image.overrideSprite = null;
							ClaimRewardButtonText.color = Color.white;
						} else {
							timerLabel = LocalizedString.ALREADY_CLAIMED.Get();
							ClaimRewardButton.interactable = false;
							ClaimRewardButton.image.overrideSprite = ClaimButtonDisabledSprite;
							ClaimRewardButtonText.color = Color.gray;
						}
						ClaimRewardButton.gameObject.SetActive(true);
					}

					// With runCountdown false the prefix is cleared and timerLabel is shown as
					// plain text.
					if ( runCountdown ) {
						Timer.enabled = true;
						Timer.PrefixText = timerLabel;
						Timer.TimerText.text = timerLabel;
						Timer.IsRunning = true;
						Timer.SetTimer( targetDate );
					} else {
						Timer.enabled = false;
						Timer.IsRunning = false;
						Timer.PrefixText = String.Empty;
						Timer.TimerText.text = timerLabel;
					}
				}
				
			}
			//Refresh the rewards
			int actualRewardSlots = 0;
			// Slots fill in order: external rewards first, then one gems slot, then one slot for
			// all packs, stopping when RewardSlots is full. Example with three slots: two external
			// rewards with sprites, 100 gems and packs of 2 and 3 give external, external, gems,
			// and the packs get no slot.
			bool teamRewardShown = false;
			foreach ( ExternalRewardAmount reward in competition.RewardPool.ExternalRewards ) {
				if ( actualRewardSlots >= RewardSlots.Length ) {
					break;
				}
				// Team competitions show only the first external reward, using the multi-reward
				// sprite. teamRewardShown skips every later one.
				if ( competition.Teams != null && competition.Teams.Length == 2) {
					if (teamRewardShown) {
						continue;
					}
					RewardSlots[actualRewardSlots].Icon.sprite = reward.Type.Type.GetMultiRewardSprite();
					RewardSlots[actualRewardSlots].Text.text = reward.Amount.FormatAsLargeNumber();
					RewardSlots[actualRewardSlots].gameObject.SetActive( true );
					actualRewardSlots++;
					teamRewardShown = true;
					continue;
				}

				// An external reward whose type has no sprite gets no slot and does not use up an
				// index.
				Sprite rewardSprite = reward.Type.Type.GetRewardSprite();
				if ( rewardSprite != null ) {
					switch ( reward.Type.Type ) {
						case ExternalRewardType.SignedBall:
							RewardSlots[actualRewardSlots].Caption.SetActive( true ); 
                            RewardSlots[actualRewardSlots].CaptionText.text = LocalizedString.SIGNED_BALL.Get(); 
                            break;                        
						case ExternalRewardType.SignedShirt:
                            RewardSlots[actualRewardSlots].Caption.SetActive(true);
                            RewardSlots[actualRewardSlots].CaptionText.text = LocalizedString.SIGNED_SHIRT.Get();
                            break;
						case ExternalRewardType.AnfieldStone:
                            RewardSlots[actualRewardSlots].Caption.SetActive(true);
                            RewardSlots[actualRewardSlots].CaptionText.text = LocalizedString.FOREVER_ANFIELD_STONE.Get();
                            break;
						// Other reward types hide the caption, because a reused slot may still
						// show one from an earlier render.
						default:
							RewardSlots[actualRewardSlots].Caption.SetActive( false );
							break;
					}

					RewardSlots[actualRewardSlots].Icon.sprite = rewardSprite;
					RewardSlots[actualRewardSlots].Text.text = reward.Amount.FormatAsLargeNumber();
					RewardSlots[actualRewardSlots].gameObject.SetActive( true );
					++actualRewardSlots;
				}
			}

			if ( actualRewardSlots < RewardSlots.Length && competition.RewardPool.Gems > 0 ) {
				RewardSlots[actualRewardSlots].Icon.sprite = CurrencyRewardGems;
				RewardSlots[actualRewardSlots].Text.text = competition.RewardPool.Gems.FormatAsLargeNumber();
				RewardSlots[actualRewardSlots].Caption.SetActive( false );
				RewardSlots[actualRewardSlots].gameObject.SetActive( true );
				++actualRewardSlots;
			}

			// All pack amounts are added into one slot, so packs of 2 and 3 show as 5. Nothing
			// follows, so the slot counter is not advanced.
			if ( actualRewardSlots < RewardSlots.Length && competition.RewardPool.Packs != null ) {
				var packCount = competition.RewardPool.Packs.Sum( it => it.Amount );
				if ( packCount > 0 ) {
					RewardSlots[actualRewardSlots].Icon.sprite = PackRewardAllRarities;
					RewardSlots[actualRewardSlots].Text.text = packCount.FormatAsLargeNumber();
					RewardSlots[actualRewardSlots].Caption.SetActive( false );
					RewardSlots[actualRewardSlots].gameObject.SetActive( true );
				}
			}

			// When buildLeaderboard is false, the leaderboard stays empty because ClearItems ran
			// earlier.
			if ( buildLeaderboard ) {
				this.StartCoroutine( this.InitalizeLeaderboards( competition ) );
			}

			LeaderboardsTitle.gameObject.SetActive( true );
			Layout1.gameObject.SetActive( true );
		}

		/// <summary>
		/// Builds the rows with Layout1.spacing at 10.1 and sets it back to 10 after the end of
		/// that frame, so the spacing value changes in two frames in a row.
		/// </summary>
		private IEnumerator InitalizeLeaderboards( CompetitionData competition ) {
			Layout1.spacing = 10.1f;
			this.Init( CompetitionLeaderboard, competition.Leaderboard.Rank, competition.Leaderboard.Top, competition.Leaderboard.Neighbours );
			yield return new WaitForEndOfFrame();
			Layout1.spacing = 10;
		}

		/// <summary>
		/// Needs activeCompetitionBoardRank to be non-null. Passing a competition turns on team
		/// details: Team 0 gets the left icon and any other value the right icon, and Team indexes
		/// Teams for the abbreviation. Afterwards the goal and rewards groups are hidden, so the
		/// personal panel appears in their place.
		/// </summary>
		private void ShowPersonalRewardsInfo( PlayerCompetitionRank playerRank, CompetitionData competition = null ) {
			activeCompetitionBoardRank.SetData( playerRank, true );
			this.activeCompetitionBoardRank.gameObject.SetActive( true );

			if ( competition != null ) {
				this.activeCompetitionBoardRank.TeamIcon.sprite = playerRank.Team == 0 ? RankLeftTeamIcon : RankRightTeamIcon;
				this.activeCompetitionBoardRank.TeamInitialText.text = competition.Teams[playerRank.Team].Abbreviation;
				this.activeCompetitionBoardRank.DoubledReward.SetActive( playerRank.DoubleGems );
				this.activeCompetitionBoardRank.TeamIcon.gameObject.SetActive( true );
			}
			GoalGroupLayout.SetActive( false );
			RewardsGroupLayout.SetActive( false );
		}

		/// <summary>
		/// The spinner shown here is hidden by each of the three callbacks: after rendering, when
		/// the data is not modified, or after the connection error popup.
		/// </summary>
		private void RefreshCompetitions() {
			Services.Current.UnityServices.ShowSpinnerScreen( true );

			gameManager.GetCompetitions(
				OnCompetitionsChanged,
				OnCompetitionsNotModified,
				reason => {
					Services.Current.UnityServices.ShowConnectionErrorPopup();
					Services.Current.UnityServices.HideSpinnerScreen();
				}
			);
		}

		private void OnDestroy() {
			destroyed = true;
		}

		/// <summary>
		/// Both slots are cleared, and an Id of 0 means no competition. If only Last exists, the
		/// counter becomes (0, 0) and the arrows hide. If Previous exists, the counter becomes (0,
		/// 1) and the arrows show, even when Last is missing, in which case slot 0 renders as no
		/// competition. If neither exists, the counter is left unchanged.
		/// </summary>
		private void OnCompetitionsChanged( LastCompetitions competitions ) {
			if ( destroyed ) {
				return;
			}

			lastRequestTime = Time.realtimeSinceStartup;

			competitionsArray[0] = null;
			competitionsArray[1] = null;

			if (competitions.Last.Id != 0){
				competitionsArray[0] = competitions.Last;
				competitionIndex = new WrapCounter(0, 0);
				PrevArrowButton.SetActive( false );
				NextArrowButton.SetActive( false );
			}

			if ( competitions.Previous.Id != 0 ) {
				competitionsArray[1] = competitions.Previous;
				competitionIndex = new WrapCounter( 0, 1 );
				PrevArrowButton.SetActive( true );
				NextArrowButton.SetActive( true );
			}

			ShowCurrentCompetition();
			Services.Current.UnityServices.HideSpinnerScreen();
		}

		/// <summary>
		/// Cached data is kept. The server's copy is applied only when slot 0 is still empty, for
		/// example on a new instance whose first request reports no change.
		/// </summary>
		private void OnCompetitionsNotModified( LastCompetitions competitions ) {
			if ( competitionsArray[0] == null ) {
				OnCompetitionsChanged( competitions );
			}
			Services.Current.UnityServices.HideSpinnerScreen();
		}

		/// <summary>
		/// Rows come from the top list first, then from neighbours ranked below the last top entry.
		/// The first top entry always uses FirstRank, even when it is the player. itemPosition is
		/// the player's index in the row list and stays 0 if the player is not found. The rows are
		/// created under this transform and passed to SetItems as RectTransforms.
		/// </summary>
		private void Init( LeaderboardsScrollView leaderboard, int playerRank, IList<PlayerCompetitionRank> topRanks, IList<PlayerCompetitionRank> closeRanks ) {
			List<CompetitionBoardRankScript> rankingRows = new List<CompetitionBoardRankScript>();

			PlayerCompetitionRank topRank = null;
			PlayerCompetitionRank lastTop = null;
			if ( topRanks != null && topRanks.Count > 0 ) {
				topRank = topRanks[0];
				lastTop = topRanks[topRanks.Count - 1];
			}

			int itemPosition = 0;
			// Each click listener captures its own rank, so a row opens the profile of the entry
			// it was built from.
			foreach ( PlayerCompetitionRank rank in topRanks ) {
				CompetitionBoardRankScript row;
				string name = rank.Name;

				if ( rank.Rank == topRank.Rank ) {
					row = Instantiate( FirstRank, transform, false );
				} else if ( rank.Rank == playerRank ) {
					itemPosition = rankingRows.Count;
					row = Instantiate( PlayerRank, transform, false );
					name = Services.Current.GameModel.Profile.Name;
				} else {
					row = Instantiate( DefaultRank, transform, false );
				}

				row.GetComponent<Button>().onClick.AddListener( () => {
					ShowPlayerInfo( rank.ProfileId );
				} );

				row.SetData( rank, false, this.competitionsArray[competitionIndex.Value] );
				rankingRows.Add( row );
			}

			// Example: top ranks 1 to 10 and neighbours 9 to 13 add only rows 11, 12 and 13.
			foreach ( PlayerCompetitionRank rank in closeRanks ) {
				// Neighbours at or above the last top rank are already listed among the top rows.
				// This check keeps them from appearing twice; with no top rows all are listed.
				if ( lastTop == null || rank.Rank > lastTop.Rank ) {
					CompetitionBoardRankScript row;
					string name = rank.Name;

					if ( rank.Rank == playerRank ) {
						itemPosition = rankingRows.Count;
						row = Instantiate( PlayerRank, transform, false );
						name = Services.Current.GameModel.Profile.Name;
					} else {
						row = Instantiate( DefaultRank, transform, false );
					}

					row.GetComponent<Button>().onClick.AddListener( () => {
						ShowPlayerInfo( rank.ProfileId );
					} );

					row.SetData( rank, false, this.competitionsArray[competitionIndex.Value] );
					rankingRows.Add( row );
				}
			}

			var rowsRect = new List<RectTransform>();

			foreach ( CompetitionBoardRankScript rank in rankingRows ) {
				rowsRect.Add( rank.GetComponent<RectTransform>() );
			}

			leaderboard.SetItems( rowsRect, itemPosition );
		}

		/// <summary>
		/// Target of every leaderboard row click; opens the header's profile screen for the row's
		/// profile id.
		/// </summary>
		private void ShowPlayerInfo( string playerId ) {
			Services.Current.UnityServices.Header.ShowPlayerProfileScreen( playerId, false );
		}
	}
}
