/*
 * Detail view for a single card: its prefab, upgrade buttons with price, XP reward, and story
 * texts with one section per unlocked level. Show stores the card and activates the object, and
 * OnEnable then runs UpdateState, which fetches missing texts through GameManager before
 * UpdateCardTexts appends sections and refreshes the layout. UpgradeCard, done locally during the
 * tutorial or through GameManager otherwise, sets cardWasUpgraded so the newest section is added
 * hidden and revealed by RefreshLayoutCoroutine with an effect, a scroll and fades. OnDisable
 * clears the sections and restores the footer.
 */
using System.Collections;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Scripts.Cards;
using Scripts.Tutorial;
using Scripts.UI;
using DG.Tweening;
using Game.Services;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

using Card = Game.Model.Client.Card;

namespace Scripts.Museum
{
    public class CardView : MonoBehaviour
    {
        [Header("Scene Bindings")]
        public MuseumScript MuseumManager;
        public Canvas Canvas;

        [Header("Prefab Bindings")]
        public LevelUpScript LevelUpScript;
        public ScrollRect ScrollView;
        public VerticalLayoutGroup Content;
        public VerticalLayoutGroup Background;
        public VerticalLayoutGroup CardStory;
        public Transform CardTransform;
        public CardUpgradeBar UpgradeBar;

        public GameObject TopUpgradeLayout;
        public GameObject BottomUpgradeTextsLayout;
        public GameObject BottomUpgradeLayout;

        public ButtonWithPrice TopUpgradeButton;
        public ButtonWithPrice BottomUpgradeButton;

        public GameObject XpRewardLayout;
        public Text XpRewardAmountText;
        public Text Dots;
        public Text UpgradeToLearnMore;

        public GameObject UpgradeEffect;
        
        [Header("Prefabs")]
        public GameObject TextSectionPrefab;

        private readonly GameManager gameManager = Services.Current.GameManager;
        private readonly GameModel gameModel = Services.Current.GameModel;

        private TutorialScript tutorial
        {
            get { return TutorialScript.Current; }
        }

        /// <summary>
        /// The section RefreshLayoutCoroutine reveals after an upgrade.
        /// </summary>
        public TextSection LastAddedTextSection { get; private set; }

        private Card card;
        private CardPrefab cardPrefab;

        private GameObject footerMain;
        /// <summary>
        /// Set by UpgradeCard before UpdateState, then cleared by RefreshLayoutCoroutine once it
        /// reveals the section, or by OnDisable.
        /// </summary>
        private bool cardWasUpgraded;
        private bool bottomButtonWasPressed;

        /// <summary>
        /// Next story level to append; reset to 1 on enable because OnDisable removes every
        /// section.
        /// </summary>
        private int level;
        private Coroutine achievementRoutine;

        private void Awake()
        {

            string upgradeLabel = LocalizedString.UPGRADE.Get();
            TopUpgradeButton.SetText(upgradeLabel);
            BottomUpgradeButton.SetText(upgradeLabel);

            BottomUpgradeLayout.SetActive(false);
            RemoveCardTexts();
        }

        private void OnEnable()
        {
            level = 1;
            if (footerMain == null)
            {
                // The footer is looked up by tag once and cached, hidden while this view is open
                // and shown again in OnDisable.
                footerMain = GameObject.FindGameObjectWithTag("Footer");
            }
            if (footerMain != null)
            {
                footerMain.SetActive(false);
            }

            // Relies on card being set; Show assigns it before SetActive(true) triggers this.
            UpdateState();
        }

        private void OnDisable()
        {
            cardWasUpgraded = false;
            if (footerMain != null)
            {
                footerMain.SetActive(true);
            }

            RemoveCardTexts();

            if (achievementRoutine != null)
            {
                StopCoroutine(achievementRoutine);
                // A pending achievement display is cancelled and shown now instead, passing 1f
                // where AchievementRoutine passes 0f.
                Services.Current.UnityServices.ShowAchievementNotifications(1f);
            }
        }

        void UpdateState()
        {
            UpgradeBar.SetCard(card);

            // maxLevel holds the card's current Progress.Level, or 0 when it has no Progress.
            bool cardIsUpgradable = card.Progress != null && !card.Progress.Max;
            int maxLevel = card.Progress != null ? card.Progress.Level : 0;
            TopUpgradeLayout.SetActive(cardIsUpgradable);
            BottomUpgradeTextsLayout.SetActive(cardIsUpgradable);
            // The bottom button appears only from level 3 on; at level 2 it stays hidden.
            BottomUpgradeLayout.SetActive(cardIsUpgradable && maxLevel >= 3);

            // card.Progress is read only after cardIsUpgradable has ruled out null through the
            // short-circuit.
            XpRewardLayout.SetActive(cardIsUpgradable && card.Progress.XpReward > 0);
            if (cardIsUpgradable)
            {
                XpRewardAmountText.text = card.Progress.XpReward.FormatAsLargeNumber();

                int upgradePrice = card.Progress.Coins;
                // Needs both enough collected copies and enough coins: Count 5 with Required 4 but
                // 100 coins against a price of 150 disables both buttons.
                bool upgradeIsPossible = card.Progress.Count >= card.Progress.Required &&
                                         gameModel.Currency.Coins >= upgradePrice;

                TopUpgradeButton.SetPrice(upgradePrice);
                BottomUpgradeButton.SetPrice(upgradePrice);
                TopUpgradeButton.SetState(upgradeIsPossible);
                BottomUpgradeButton.SetState(upgradeIsPossible);
            }

            // Texts are cached in card.Texts by level; when the current level is present, no fetch
            // happens and sections are built at once.
            if (card.Texts.ContainsKey(maxLevel))
            {
                UpdateCardTexts();
            }
            else
            {
                gameManager.GetCardTexts(card, UpdateCardTexts);
            }
        }

        private void UpdateCardTexts()
        {
            // level persists between calls, so after an upgrade only the newly unlocked levels are
            // appended. For example, at level 4 after 1–3 were shown, only section 4 is added.
            // A card with no Progress has no level yet, as in UpdateState.
            int levelOfCard = card.Progress != null ? card.Progress.Level : 0;
            while (level <= levelOfCard)
            {
                if (!card.Texts.TryGetValue(level, out var text))
                {
                    text = string.Empty;
                }

                // Only the section for the card's current level counts as last, which is the one
                // hidden after an upgrade.
                AddCardStorySection(level, text, level >= levelOfCard);
                level++;
            }

            RefreshLayout();
        }

        private void RemoveCardTexts()
        {
            // The size is captured first and reapplied, since Unity's Destroy only removes the
            // children at the end of the frame.
            float height = CardStory.GetComponent<RectTransform>().rect.height;
            float width = CardStory.GetComponent<RectTransform>().rect.width;
            foreach (Transform child in CardStory.transform)
            {
                Destroy(child.gameObject);
                CardStory.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            }
            CardStory.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        }

        public void Show(Card card)
        {
            // Showing the same card again keeps its existing prefab instead of recreating it.
            if (card != this.card)
            {
                if (cardPrefab != null)
                {
                    Destroy(cardPrefab.gameObject);
                }
                cardPrefab = Instantiate(card.Prefab, CardTransform, false);
                cardPrefab.SetCard(card, interactable: true, mode: CardPrefab.LookAndFeelMode.UseCardState);
            }

            this.card = card;
            
            // A y of 1 puts the scroll view at its top.
            ScrollView.normalizedPosition = new Vector2(0, 1);
            // If the object is already active, OnEnable does not run and UpdateState is not called
            // here.
            gameObject.SetActive(true);

            if (tutorial != null)
            {
                tutorial.OnCardViewEnter(card);
            }
        }

        public void TriggerCardUpdateAnimation()
        {
            // Only prefabs with an Animator get the Upgrade trigger, fired at the end of the
            // frame.
            if (cardPrefab.GetComponent<Animator>() != null)
            {
                StartCoroutine(TriggerCardUpdateAnimationRoutine());
            }
        }

        private IEnumerator TriggerCardUpdateAnimationRoutine()
        {
            yield return new WaitForEndOfFrame();
            cardPrefab.GetComponent<Animator>().SetTrigger("Upgrade");
            yield return null;
        }

        public void Hide()
        {
            // The tutorial hears about the exit only if the view was active and had a card, so a
            // second Hide does not report again.
            if (gameObject.activeInHierarchy && tutorial != null && card != null)
                tutorial.OnCardViewExit(card);

            gameObject.SetActive(false);
        }

        [UsedImplicitly]
        public void UpgradeCard(bool bottomButtonWasPressed = false)
        {
            this.bottomButtonWasPressed = bottomButtonWasPressed;

            // During the tutorial the upgrade is not sent to GameManager; sound, tutorial, museum
            // and state are updated locally.
            if (tutorial != null)
            {
                cardWasUpgraded = true;
                Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.UpgradeCardEpic);
                tutorial.OnCardUpgraded(card);
                TriggerCardUpdateAnimation();
                MuseumManager.OnCardUpgraded(card);
                UpdateState();
            }
            else
            {
                gameManager.UpgradeCard(card,
                    cardUpgraded =>
                    {
                        TriggerCardUpdateAnimation();
                        // The sound depends on the card's rarity from the model: Rare and Epic
                        // have their own sounds, and every other rarity gets the common one.
                        switch (gameModel.Cards.Get(cardUpgraded.Card.Id).Rarity)
                        {
                            case CardRarity.Rare:
                                Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.UpgradeCardRare);
                                break;
                            case CardRarity.Epic:
                                Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.UpgradeCardEpic);
                                break;
                            default: Services.Current.SoundManager.PlaySFX(Services.Current.GameModel.GameSounds.UpgradeCardCommon);
                                break;
                        }

                        cardWasUpgraded = true;
                        MuseumManager.OnCardUpgraded(card);
                        // When the player's XP level rose, the level-up screen shows first and
                        // UpdateState waits for its callback.
                        if (cardUpgraded != null && cardUpgraded.XpNew.Level > cardUpgraded.XpOld.Level)
                        {
                            LevelUpScript.Show(cardUpgraded.XpOld, cardUpgraded.XpNew,
                                () => { UpdateState(); });
                        }
                        else
                        {
                            UpdateState();
                        }

                    },
                    () => { },
                    () => { },
                    reason => { });
            }
        }

        public void SetEmitterStartObject(Transform startObject)
        {
            Services.Current.UnityServices.Header.SetEmitterXpStartPosition(startObject);
        }

        //Activation of Text is done in the RefreshLayoutCoroutine() because fading needs to happen afterwards
        private void AddCardStorySection(int level, string text, bool isLastSection)
        {
            // worldPositionStays false keeps the prefab's local layout under the story group.
            var textSectionObject = Instantiate(TextSectionPrefab, CardStory.gameObject.transform, worldPositionStays: false);
            var textSection = textSectionObject.GetComponent<TextSection>();
            // Only the newest section after an upgrade is hidden, and DOFade with zero duration
            // drops its texts, Dots and the prompt to transparent at once.
            if (cardWasUpgraded && isLastSection)
            {
                //Hide Text. Wait for Upgrade Effect to fade in once its finished the text fades in.
                textSectionObject.SetActive(false);

                textSection.TitleShadow.enabled = false;
                textSection.Title.DOFade(0, 0);
                textSection.Content.DOFade(0, 0);
                Dots.DOFade(0, 0);
                UpgradeToLearnMore.DOFade(0, 0);
                UpgradeToLearnMore.GetComponent<Shadow>().enabled = false;
            }
            // The localized format gets the section's level first and the card's MaxLevel second.
            textSection.Title.text = string.Format(LocalizedString.LEVEL_X0_X1.Get(), level, card.MaxLevel);
            // Turns the two-character sequence backslash-n in stored text into real line breaks.
            textSection.Content.text = text.Replace("\\n", "\n");

            LastAddedTextSection = textSection;
        }

        private void RefreshLayout()
        {
            StartCoroutine(RefreshLayoutCoroutine());
        }

        private IEnumerator RefreshLayoutCoroutine()
        {
            // Padding changes for one frame and is restored, so the layout groups recalculate with
            // the sections just added.
            Content.padding.bottom = 1;
            CardStory.padding.top = 1;
            yield return Commons.Unity.Cached.WaitForEndOfFrame;

            CardStory.padding.top = 0;
            Content.padding.bottom = 0;

            if (cardWasUpgraded)
            {
                TextSection ts = LastAddedTextSection;
                // The hidden last section is activated only now that layout has run; the flag is
                // cleared so the next refresh skips this reveal.
                ts.gameObject.SetActive(true);
                cardWasUpgraded = false;
                
                // The effect is placed and scaled while inactive and shown one frame later.
                GameObject upgradeEffect = Instantiate(UpgradeEffect, cardPrefab.UpgradeEffectContainer.transform);
                upgradeEffect.SetActive(false);
                upgradeEffect.transform.localPosition = new Vector3(0f,37f,0f);
                upgradeEffect.transform.localScale = new Vector3(0.75f,0.85f,1f);
                yield return new WaitForEndOfFrame();
                upgradeEffect.SetActive(true);
                // The top button adds a one-second pause before scrolling; the bottom button skips
                // it.
                if (!bottomButtonWasPressed)
                {
                    yield return Commons.Unity.Cached.WaitForSeconds(1f);
                }
                
                float vPos = ScrollView.verticalNormalizedPosition;
                // Scrolls to the bottom (0) over 0.66 seconds, then starts fading in the revealed
                // text.
                DOTween.To(value => { ScrollView.verticalNormalizedPosition = value; }, vPos, 0f, 0.66f).SetEase(Ease.OutCubic).OnComplete( () =>
                {
                    FadeInText(ts);
                });
            }
        }
        
        /// <summary>
        /// The title fades in over 0.3 seconds, then its shadow returns and TextFadeIn runs on the
        /// content; after that Dots fades in over one second, and the prompt does the same with a
        /// 0.1 second delay before its shadow is restored. Alongside this, the content alpha rises
        /// over 0.7 seconds after a 0.3 second delay.
        /// </summary>
        private void FadeInText(TextSection ts)
        {
            ts.Title.DOFade(1, 0.3f).OnComplete(() =>
            {
                ts.TitleShadow.enabled = true;
                ts.GetComponent<TextFadeIn>().StartTextFadeIn(ts.Content, () =>
                {
                    Dots.DOFade(1, 1f);
                    UpgradeToLearnMore.DOFade(1, 1f).SetDelay(0.1f).OnComplete(() =>
                    {
                        UpgradeToLearnMore.GetComponent<Shadow>().enabled = true;
                    });
                });
            });
            ts.Content.DOFade(1, 0.7f).SetDelay(0.3f).OnComplete(() => { });
        }
        
        public void ShowAchievement(float delay = 3.5f)
        {
            // Only one achievement display is pending at a time; a new call restarts the wait.
            if (achievementRoutine != null)
            {
                StopCoroutine(achievementRoutine);
            }

            achievementRoutine = StartCoroutine(AchievementRoutine(delay));
        }

        private IEnumerator AchievementRoutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Passes 0f here, unlike the cancellation in OnDisable.
            Services.Current.UnityServices.ShowAchievementNotifications(0f);
            yield return null;
        }

    }
}
