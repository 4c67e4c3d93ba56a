/*
 * Builds the card collection screen. Start creates one MuseumCard tile per card in the game
 * model's card map, keyed by card id, then groups those same tiles into titled sections stacked
 * inside a scroll view. The filter button cycles the grouping through category, rarity and league.
 * Each change returns the old sections to a pool and rebuilds them from the card map's grouped
 * dictionaries. Clicking a card opens CardView; upgrades and the game manager's card-changed
 * callback refresh that card's tile. The tutorial is notified when the scene is enabled and again
 * after Start has laid out the first grouping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Unity;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Cards;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using static Scripts.Tutorial.TutorialScript;
using TutorialHand = Scripts.Tutorial.HandScript;
using SceneManager = Game.Services.SceneManager;

namespace Scripts.Museum {
	public class MuseumScript : MultiScene {
		[Header("Scene Bindings")] 
		public TutorialHand TutorialHand;
		public RectTransform TargetCardTransform;
		public RectTransform UpgradeButtonTransform;
		public Text TitleText;
		public Text FilterModeText;
		public GameObject FilterModeButton;
		public ScrollRect ScrollView;
		public RectTransform ScrollContents;
		public RectTransform CardSectionsTransform;
		public CardSection CardSectionPrefab;
		public MuseumCard MuseumCardPrefab;
		public CardView CardView;

		/// <summary>
		/// Set in Awake from the game model; supplies every card and the three grouped dictionaries
		/// the Sort methods read.
		/// </summary>
		private CardMap cardMap;
		/// <summary>
		/// Tiles by card id, created once in Start and shared by every grouping; any id looked up
		/// here must come from cardMap.AllCards, otherwise the indexer throws KeyNotFoundException.
		/// </summary>
		private IDictionary<int, MuseumCard> cards;
		/// <summary>
		/// Sections currently shown, top to bottom; they go back to the pool at the start of the
		/// next rebuild.
		/// </summary>
		private IList<CardSection> cardSections;
		private ObjectPool<CardSection> pool;
		private FilterMode filterMode;

		/// <summary>
		/// One group to display: its heading and its cards, built lazily by the Select in each Sort
		/// method.
		/// </summary>
		private class Section {
			public LocalizedString Title;
			public IEnumerable<Card> Cards;
		}

		private enum FilterMode {
			ByCategory,
			ByRarity,
			ByLeague
		}

		[UsedImplicitly]
		public void OnChangeFilterMode() {
			// Cycle order is ByCategory to ByRarity to ByLeague and back; since Start picks
			// ByLeague, the first press switches to ByCategory.
			switch (filterMode) {
				case FilterMode.ByCategory:
					ChangeFilterMode(FilterMode.ByRarity);
					break;
				case FilterMode.ByRarity:
					ChangeFilterMode(FilterMode.ByLeague);
					break;
				case FilterMode.ByLeague:
					ChangeFilterMode(FilterMode.ByCategory);
					break;
			}
		}

		public void OnCardClicked(MuseumCard card) {
			CardView.Show(card.Card);
			
			Game.Services.Services.Current.AnalyticsManager.LogEvent(
				"Card_" + card.Card.Id,
				"ShowDetails");
		}

		public void OnCardUpgraded(Card card) {
			cards[card.Id].UpdateProgress();
			
			// Two events are logged per upgrade under the same Card_<id> category and "Upgrade"
			// action, one labelled with the rarity and one with the new level, each with value 1.
			Game.Services.Services.Current.AnalyticsManager.LogEvent(
				"Card_" + card.Id,
				"Upgrade",
				"Card_" + card.Rarity.ToAnalyticsString(),
				1L);

			Game.Services.Services.Current.AnalyticsManager.LogEvent(
				"Card_" + card.Id,
				"Upgrade",
				"CardLevel_" + card.Progress.Level,
				1L);
		}

		protected override void Awake() {
			base.Awake();
			cardMap = Game.Services.Services.Current.GameModel.Cards;
			// Assigning replaces any handler set earlier; the null check covers calls that arrive
			// before Start has created the tiles.
			Game.Services.Services.Current.GameManager.OnCardChanged = card => {
				if (cards != null) {
					cards[card.Id].UpdateProgressWithLookAndFeel(CardPrefab.LookAndFeelMode.UseCardState);
				}
			};
		}

		private void Start() {
			TitleText.text = LocalizedString.MUSEUM.Get();
			CardView.Hide();
			// Tiles must exist before ChangeFilterMode below, because CreateSections looks each
			// card's tile up by id.
			cards = GenerateCards();
			cardSections = new List<CardSection>();
			
			// Pooled sections are created under the sections container and hidden; recycled ones
			// are hidden again so they drop out of view until reused.
			pool = new ObjectPool<CardSection>(() => {
				var cardSection = Instantiate(CardSectionPrefab, CardSectionsTransform, false);
				cardSection.gameObject.SetActive(false);
				return cardSection;
			}, 0);
			pool.OnRecycle(cardSection => cardSection.gameObject.SetActive(false));
			pool.EnsureCount(6);
			
			// Runs after the pool is set up because CreateSections draws sections from it; the
			// tutorial hears about readiness only after this first layout.
			ChangeFilterMode(FilterMode.ByLeague);
			TutorialScript currentTutorial = TutorialScript.Current;
			if (currentTutorial != null) {
				currentTutorial.OnMuseumSceneReady();
			}
		}

		private void OnEnable() {
			TutorialScript currentTutorial = TutorialScript.Current;
			if (currentTutorial != null) {
				currentTutorial.OnSceneEnter(this);
			}
		}
		
		private void OnDisable() {
			// Closes any open card detail so it isn't still showing when the scene is next
			// enabled.
			CardView.Hide();
			Game.Services.Services.Current.UnityServices.Header.DisableEmitters();
		}

		private IDictionary<int, MuseumCard> GenerateCards() {
			var result = new Dictionary<int, MuseumCard>(cardMap.AllCards.Count);
			foreach (var card in cardMap.AllCards) {
				// Each tile is created once here; later groupings reuse it rather than
				// instantiating new ones.
				var cardTile = Instantiate(MuseumCardPrefab, CardSectionsTransform, false);
				cardTile.SetCard(card, OnCardClicked, CardPrefab.LookAndFeelMode.UseCardState);
				result.Add(card.Id, cardTile);
			}

			return result;
		}

		private void ChangeFilterMode(FilterMode newFilterMode) {
			filterMode = newFilterMode;
			
			switch (newFilterMode) {
				case FilterMode.ByCategory:
					SortByCategory();
					break;
				case FilterMode.ByRarity:
					SortByRarity();
					break;
				case FilterMode.ByLeague:
					SortByLeague();
					break;
			}
		}
		
		private void SortByCategory() {
			FilterModeText.text = LocalizedString.BY_CATEGORY.Get();
			// Categories are ordered by GetSortOrder, while rarity and league below are ordered by
			// their enum integer values.
			CreateSections(
				cardMap.ByCategory.Keys
					.OrderBy(CategoryExtensions.GetSortOrder)
					.Select(category => new Section {
						Title = category.ToLocalizedString(), Cards = cardMap.ByCategory[category]
					})
			);
		}

		private void SortByRarity() {
			FilterModeText.text = LocalizedString.BY_RARITY.Get();
			CreateSections(
				cardMap.ByRarity.Keys
					.OrderBy(rarity => (int) rarity)
					.Select(rarity => new Section {
						Title = rarity.ToLocalizedString(), Cards = cardMap.ByRarity[rarity]
					})
			);
		}

		private void SortByLeague() {
			FilterModeText.text = LocalizedString.BY_LEAGUE.Get();
			CreateSections(
				cardMap.ByLeague.Keys
					.OrderBy(leagueId => (int) leagueId)
					.Select(leagueId => new Section {
						Title = leagueId.ToLocalizedString(), Cards = cardMap.ByLeague[leagueId]
					})
			);
		}

		private void CreateSections(IEnumerable<Section> sections) {
			// Sections are stacked downward from a running offset. For example, heights of 300 and
			// 450 put the second section at 300 and make the content height 300 + 450 + 200 = 950.
			float startY = 0;
			// Recycling comes before Get so the same pooled sections can be handed out again for
			// the new grouping.
			foreach (var cardSection in cardSections) {
				pool.Recycle(cardSection);
			}
			cardSections.Clear();

			foreach (var section in sections) {
				var cardSection = pool.Get();
				cardSections.Add(cardSection);
				cardSection.gameObject.SetActive(true);
				// Places the section at the current offset with a height of 100; the offset then
				// advances by whatever height the section reports after its cards are assigned.
				cardSection.RectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, startY, 100);
				cardSection.SetTitle(section.Title);
				// Maps each card to its existing tile by id; a card missing from the cards
				// dictionary throws here.
				cardSection.AssignCards(section.Cards.Select(card => cards[card.Id]).ToList());

				startY += cardSection.RectTransform.rect.height;
			}

			// Adds 200 units below the last section before sizing the scroll contents.
			startY += 200;
			ScrollContents.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, startY);
		}
	}
}
