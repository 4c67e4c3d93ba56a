/*
 * Builds the league museum list. League sections come from a pool, are filled with each league's
 * icon, tier, trophies and newly instantiated cards, and are stacked top to bottom in the scroll
 * contents. CreateSections takes the previous league and previous max league recorded on the
 * GameManager and leaves both null. It uses them to choose one of three moves: jump straight to
 * the current league, scroll down and flip the current league's cards to owned, or scroll to the
 * previous league and flip its cards back before moving to the current one. Card flips run in the
 * SetCardsLookAndFeel coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Commons.Unity;
using DG.Tweening;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Scripts.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Museum
{
    public class LeagueScript : MonoBehaviour
    {
        [Header("Scene Bindings")]
        public Text TitleText;
        public ScrollRect ScrollView;
        public RectTransform ScrollContents;
        public RectTransform LeagueSectionsTransform;
        public LeagueSection LeagueSectionPrefab;
        public CardPrefab CardPrefab;

        private readonly Game.Model.GameModel gameModel = Services.Current.GameModel;
        private readonly Game.Model.Client.CardMap cardMap = Services.Current.GameModel.Cards;
        private readonly Game.Model.Client.LeagueDataMap leagueMap = Services.Current.GameModel.Leagues;
        
        private IList<LeagueSection> leagueSections;
        /// <summary>
        /// Sections are pooled, and recycled ones are only deactivated; cards are instantiated anew
        /// on every CreateSections call.
        /// </summary>
        private ObjectPool<LeagueSection> pool;
        private FilterMode filterMode;

        private void Start()
        {
            leagueSections = new List<LeagueSection>();
            // Pooled sections are created inactive under LeagueSectionsTransform, and six are made
            // up front.
            pool = new ObjectPool<LeagueSection>(() =>
            {
                var leagueSection = Instantiate(LeagueSectionPrefab, LeagueSectionsTransform, false);
                leagueSection.gameObject.SetActive(false);
                return leagueSection;
            });
            pool.OnRecycle(leagueSection => 
            {
                leagueSection.gameObject.SetActive(false);
            });
            pool.EnsureCount(6);

            // Sections are ordered by numeric league id. A league with no entry in
            // cardMap.ByLeague gets an empty list, so its section shows no unlocks title.
            var sections = gameModel.LeaguesCollection.OrderBy(league => (int) league.LeagueId).Select(league => new Section 
            {
                League = leagueMap.Get(league.LeagueId),
                Trophies = league.Trophies,
                Cards = cardMap.ByLeague.ContainsKey(league.LeagueId) ? cardMap.ByLeague[league.LeagueId] : new List<Game.Model.Client.Card>()
            });
            CreateSections(gameModel.Profile.LeagueId, sections);
        }
        
        private void CreateSections(LeagueId currentLeagueId, IEnumerable<Section> sections)
        {
            var verticalOffset = 0f;
            var previousLeagueOffset = -1f;
            var scrollToOffset = 0f;
            var newLeagueHeight = 0f;
            var previousLeagueHeight = 0f;
            IList<CardPrefab> previousLeagueCardsTo = new List<CardPrefab>();

            var cardsTo = new List<CardPrefab>();
            // previousLeagueId is cleared, so a later opening has no transition. The max league
            // falls back to the profile's MaxLeagueId when no hint was recorded.
            LeagueId? previousLeagueId = Services.Current.GameManager.PreviousLeagueId;
            Services.Current.GameManager.PreviousLeagueId = null;

            LeagueId? playerMaxLeagueId = null;
            if (Services.Current.GameManager.PreviousMaxLeagueId != null)
            {
                playerMaxLeagueId = Services.Current.GameManager.PreviousMaxLeagueId;
                Services.Current.GameManager.PreviousMaxLeagueId = null;
            }
            else
            {
                playerMaxLeagueId = gameModel.Profile.MaxLeagueId;
            }
            
            foreach (var s in leagueSections)
            {
                pool.Recycle(s);
            }
            
            leagueSections.Clear();

            foreach (var section in sections)
            {
                var leagueSection = pool.Get();
                leagueSections.Add(leagueSection);
                leagueSection.gameObject.SetActive(true);

                // Pins the section at the running offset from the top. The height of 100 is
                // replaced when AssignCards resizes the section for its card rows.
                leagueSection.RectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, verticalOffset, 100); 

                var sectionLeagueId = section.League.Data.Id;
                leagueSection.LeagueIcon.sprite = section.League.Data.Sprite;
                leagueSection.TitleText.text = sectionLeagueId.ToLocalizedString().Get();
                leagueSection.TierText.text = ((int)sectionLeagueId).ToString();
                var trophies = section.Trophies;
                // Zero or negative trophies hide the count and its icon.
                if (trophies > 0)
                {
                    leagueSection.TrophiesText.text = section.Trophies.FormatAsLargeNumber() + "+";
                }
                else
                {
                    leagueSection.TrophiesText.gameObject.SetActive(false);
                    leagueSection.TrophiesIconLayout.gameObject.SetActive(false);
                }

                // Check if we need to set owned/notowned/locked on cards
                var lookAndFeel = CardPrefab.LookAndFeelMode.ShowOwned;
                // Card look by section: ids beyond the player's max league are locked, ids only
                // beyond the current league are not owned, and the rest are owned. Example with
                // current 3 and max 5: league 4 shows not owned and league 6 locked.
                if (sectionLeagueId > gameModel.Profile.LeagueId || (playerMaxLeagueId  != null && sectionLeagueId > playerMaxLeagueId))
                {
                    if (playerMaxLeagueId != null && sectionLeagueId > playerMaxLeagueId)
                    {
                        lookAndFeel = CardPrefab.LookAndFeelMode.ShowLocked;
                    }
                    else
                    {
                        lookAndFeel = CardPrefab.LookAndFeelMode.ShowNotOwned;
                    }
                }

                var cardPrefabs = section.Cards.Select(card =>
                {
                    var cardPrefab = Instantiate(card.Prefab, LeagueSectionsTransform, false);
                    cardPrefab.SetCard(card, false, lookAndFeel);
                    return cardPrefab;
                }).ToList();
                
                leagueSection.AssignCards(cardPrefabs);

                // Records the top offset, cards and height of the previous and current leagues for
                // the scroll and flip animation below.
                if (previousLeagueId != null && sectionLeagueId == previousLeagueId)
                {
                    previousLeagueOffset = verticalOffset;
                    previousLeagueCardsTo = cardPrefabs;
                    previousLeagueHeight = leagueSection.RectTransform.rect.height;
                }

                if (sectionLeagueId == currentLeagueId)
                {
                    scrollToOffset = verticalOffset;
                    cardsTo = cardPrefabs;
                    newLeagueHeight = leagueSection.RectTransform.rect.height;
                }

                // Read after AssignCards, so the offset advances by the section's final height.
                verticalOffset += leagueSection.RectTransform.rect.height;
            }

            verticalOffset += 200;
            
            ScrollContents.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, verticalOffset);
            
            // Normalized scroll position 1 is the top, so an offset maps to 1 - offset / diff,
            // where diff is the content height minus 1800. Example: content of 4000 gives diff
            // 2200, and a league at offset 1100 maps to 0.5.
            var diff = verticalOffset - 1800;
            // No previous league was found in this layout, so the view jumps straight to the
            // current league without animation.
            if (previousLeagueOffset == -1)
            {
                var normalizedOffset = (1f - (scrollToOffset / (diff)));
                ScrollView.verticalNormalizedPosition = normalizedOffset;
            }

            else if (previousLeagueOffset < scrollToOffset)
            {
                // Previous league lies above the current one. The current cards start as not
                // owned, and the view starts at the previous league and scrolls down for 2 s. The
                // cards then flip to owned 0.2 s apart while a 4 s scroll moves toward the bottom
                // of the current section.
                foreach (var c in cardsTo)
                {
                    c.UpdateLookAndFeel(CardPrefab.LookAndFeelMode.ShowNotOwned);
                }

                // Move scroll to previous league
                var fromOffset = 1f - (previousLeagueOffset / diff);
                ScrollView.verticalNormalizedPosition = fromOffset;

                // Slowly scroll to league to unlock
                var toOffset = (1f - ((scrollToOffset) / (verticalOffset - 1800)));
                ScrollView.DOVerticalNormalizedPos(toOffset, 2.0F).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    // The turn animation is used only when the recorded max league id is below the
                    // current league id.
                    var connectedLeaguesToTurn = playerMaxLeagueId != null && playerMaxLeagueId < currentLeagueId;

                    // Animate turning cards over
                    StartCoroutine(SetCardsLookAndFeel(CardPrefab.LookAndFeelMode.ShowOwned, cardsTo, 0, 0.2f, null, connectedLeaguesToTurn));

                    toOffset = (1f - ((scrollToOffset + newLeagueHeight - 1700) / (verticalOffset - 1800)));
                    ScrollView.DOVerticalNormalizedPos(toOffset, 4).SetEase(Ease.OutCubic);
                });
            }
            else
            {
                // Otherwise, including the same league: the previous cards are first shown owned,
                // and the view starts at the bottom of the previous section. It scrolls up to that
                // section's top over 2.2 s while its cards flip back to not owned in reverse
                // order, 0.2 s after start and 0.12 s apart, then scrolls 2 s to the current
                // league.
                foreach (var c in previousLeagueCardsTo)
                {
                    c.UpdateLookAndFeel(CardPrefab.LookAndFeelMode.ShowOwned);
                }

                // static scroll to current league
                var fromOffset = (1-((previousLeagueOffset + previousLeagueHeight - 1700) / (verticalOffset - 1800)));
                ScrollView.verticalNormalizedPosition = fromOffset;

                // scroll up towards league to unlock
                var toOffset = (1f - (previousLeagueOffset / diff));
                ScrollView.DOVerticalNormalizedPos(toOffset, 2.2F).SetEase(Ease.OutCubic);

                // animate turning cards back
                StartCoroutine(SetCardsLookAndFeel(CardPrefab.LookAndFeelMode.ShowNotOwned, previousLeagueCardsTo.Reverse(), 0.2f, 0.12f, () =>
                {
                    // Slowly scroll to league that was unlocked
                    toOffset = (1f - ((scrollToOffset) / (verticalOffset - 1800)));
                    ScrollView.DOVerticalNormalizedPos(toOffset, 2F).SetEase(Ease.OutCubic);
                }));
            }
        }

        /// <summary>
        /// Updates each card in order and waits cardDelay after each one, the last included, then
        /// invokes onComplete. Example: delay 0.2 and four cards at 0.12 s finish after about 0.68
        /// s.
        /// </summary>
        private IEnumerator SetCardsLookAndFeel(CardPrefab.LookAndFeelMode lookAndFeel, IEnumerable<CardPrefab> cards, float delay = 0, float cardDelay = 0.2f, Action onComplete = null, bool turnAnimation = false)
        {
            if (delay > 0)
                yield return Cached.WaitForSeconds(delay);
            foreach (var card in cards)
            {
                card.UpdateLookAndFeel(lookAndFeel, turnAnimation);
                yield return Cached.WaitForSeconds(cardDelay);
            }

            onComplete?.Invoke();
        }

        
        /// <summary>
        /// One league's entry for the list: its client league data, trophy count and the cards it
        /// unlocks.
        /// </summary>
        private class Section 
        {
            public Game.Model.Client.League League;
            public int Trophies;
            public IEnumerable<Game.Model.Client.Card> Cards;
        }
    }
}
