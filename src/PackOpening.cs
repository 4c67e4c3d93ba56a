/*
 * Reveals the contents of the pending reward pack one slot at a time. Start reads the pack from
 * the game model and picks the pack art and shine by pack type. It then builds a queue of coin,
 * gem, powerup and card slots, sorted by Order. Each OnNextCard call dequeues one slot and sets up
 * the shared card view for it, and goes back once the queue is empty. The "done" bool is cleared
 * by OnNextCard and set by OnShowGUIEnding, which also runs the progress tween stored by the
 * latest card slot.
 */
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Scripts.Cards;
using UnityEngine;
using UnityEngine.UI;
using Scripts.Tutorial;

/// <summary>
/// Start fetches this Animator, and OnNextCard and OnShowGUIEnding toggle its "done" bool.
/// </summary>
[RequireComponent(typeof(Animator))]
public class PackOpening : MonoBehaviour
{
    /// <summary>
    /// OnNextCard sets the start color and size of this particle system for each card slot, by card
    /// rarity.
    /// </summary>
    public ParticleSystem Particles;
    public Gradient CommonGradient;
    public Gradient RareGradient;
    public Gradient EpicGradient;
    /// <summary>
    /// These four layouts are active only while a card of the matching rarity is shown; currency
    /// and powerup slots switch all of them off.
    /// </summary>
    public GameObject RareEffectsLayout;
    public GameObject RareExplosionLayout;
    public GameObject EpicEffectsLayout;
    public GameObject EpicExplosionLayout;
    public Button NextButton;

    public Image CardBackground;
    public Image Pack;
    public RectTransform SlotsLayout;
    public Text SlotsLeft;
    public Transform CardTransform;
    public Image FrontImage;
    public GameObject CardCountLayout;
    public Text CardCountText;
    public Text CardBottomText;
    public Text Title;
    public Text Rarity;
    public Text UpgradeAvailable;
    public Scripts.UI.CardUpgradeBar CardUpgradeBar;
    /// <summary>
    /// Assigned to the Rarity text by card rarity when a card slot is shown.
    /// </summary>
    public Color RarityColorCommon;
    public Color RarityColorRare;
    public Color RarityColorEpic;
    /// <summary>
    /// BlankCardSprite is the face under the powerup front for powerup slots; the coins and gems
    /// sprites are the faces for currency slots.
    /// </summary>
    public Sprite BlankCardSprite;
    public Sprite CoinsCardSprite;
    public Sprite GemsCardSprite;

    /// <summary>
    /// Start instantiates one of these under this object: Common for Free and for any type it has
    /// no case for, Rare for Daily and Rare, Epic for Epic.
    /// </summary>
    public GameObject CommonShine;
    public GameObject RareShine;
    public GameObject EpicShine;

    public Image PackFront;
    public Image PackBack;
    public Sprite CommonPackFront;
    public Sprite CommonPackBack;
    public Sprite RarePackFront;
    public Sprite RarePackBack;
    public Sprite EpicPackFront;
    public Sprite EpicPackBack;
    public Sprite DailyPackFront;
    public Sprite DailyPackBack;
    public Sprite FreePackFront;
    public Sprite FreePackBack;

    /// <summary>
    /// Turned on only for powerup slots, where it shows the powerup's icon and name over the blank
    /// card.
    /// </summary>
    [Header("Powerup")]
    public GameObject PowerupFront;
    public GameObject PowerupBack;
    public Image PowerupIcon;
    public Text PowerupName;

    // The scale for the bounce animation
    public float fontSizeScale = 1.2f;

    // The tween duration for the bounce animation
    public float tweenDuration = 0.5f;

    // The ease for the tween
    public Ease tweenEase = Ease.OutQuad;

    // The original font size
    private int titleFontSize;
    /// <summary>
    /// All three sizes are read in Start before any tween changes them, so each bounce settles on
    /// the size set in the scene; a 40 title starts at (int)(40 * 1.2) = 48.
    /// </summary>
    private int rarityFontSize;
    private int upgradeFontSize;

    /// <summary>
    /// These are resolved in field initializers, so Services.Current must already exist when this
    /// component is created.
    /// </summary>
    private readonly GameModel gameModel = Services.Current.GameModel;
    private readonly SceneManager sceneManager = Services.Current.SceneManager;
    private GameSounds gameSounds;
    private SoundManager soundManager;

    private Currency currency;
    private RewardPack rewardPack;
    /// <summary>
    /// Built once in Start in ascending Order; each OnNextCard call consumes one entry, and
    /// SlotsLeft shows how many remain.
    /// </summary>
    private System.Collections.Generic.Queue<IOrderedSlot> slots;

    /// <summary>
    /// Set only by card slots and run by OnShowGUIEnding to tween the upgrade bar to the card's new
    /// count.
    /// </summary>
    private System.Action updateProgress;
    /// <summary>
    /// The card prefab shown for the last card slot, destroyed when the next card slot shows.
    /// </summary>
    private CardPrefab cardPrefab;
    /// <summary>
    /// Ensures GoBack is called once, even if OnNextCard fires again after the last slot.
    /// </summary>
    private bool returningHome;
    /// <summary>
    /// Read fresh on each access; when it is null, the tutorial hooks are skipped.
    /// </summary>
    private TutorialScript tutorial { get { return TutorialScript.Current; } }

    private Animator animator;

    public void Start()
    {
        animator = GetComponent<Animator>();

        // Captured before any bounce tween runs, because each tween writes fontSize.
        titleFontSize = Title.fontSize;
        rarityFontSize = Rarity.fontSize;
        upgradeFontSize = UpgradeAvailable.fontSize;

        currency = gameModel.PreRewardCurrency;
        rewardPack = gameModel.PendingRewardPack;
        gameSounds = Game.Services.Services.Current.GameModel.GameSounds;
        soundManager = Game.Services.Services.Current.SoundManager;
        // The tearing sound starts before the pack check, so it plays even when the scene leaves
        // at once.
        soundManager.PlaySFX(gameSounds.PackTearing);

        // The tutorial is told about this component before the pack check, so it is notified even
        // when no pack is pending.
        if (tutorial != null)
        {
            tutorial.OnSceneEnter(this);
        }

        // With no pending pack, the scene exits before any slots are built.
        if (rewardPack == null)
        {
            sceneManager.GoBack();
            return;
        }

        Pack.sprite = rewardPack.Type.GetSprite();

        switch (rewardPack.Type)
        {
            case PackType.Free:
                Instantiate(CommonShine, transform);
                PackFront.sprite = FreePackFront;
                PackBack.sprite = FreePackBack;
                break;
            case PackType.Daily:
                Instantiate(RareShine, transform);
                PackFront.sprite = DailyPackFront;
                PackBack.sprite = DailyPackBack;
                break;
            case PackType.Rare:
                Instantiate(RareShine, transform);
                PackFront.sprite = RarePackFront;
                PackBack.sprite = RarePackBack;
                break;
            case PackType.Epic:
                Instantiate(EpicShine, transform);
                PackFront.sprite = EpicPackFront;
                PackBack.sprite = EpicPackBack;
                break;
            default:
                Instantiate(CommonShine, transform);
                PackFront.sprite = CommonPackFront;
                PackBack.sprite = CommonPackBack;
                break;
        }
        
        // A currency is added only if its amount is above zero. Coins use Order -2 and gems -1, so
        // they come before any powerup or card with a higher Order. OrderBy is stable, so slots
        // with equal Order keep the concat order: currency, then powerups, then cards. For
        // example, 100 coins, no gems and cards with Order 0 and 1 queue as coins, card 0, card 1,
        // and SlotsLeft shows "3".
        var currencySlots = new System.Collections.Generic.List<CurrencySlot>();
        if (rewardPack.Coins > 0) currencySlots.Add(new CurrencySlot(CurrencyType.Coins, rewardPack.Coins, -2));
        if (rewardPack.Gems > 0) currencySlots.Add(new CurrencySlot(CurrencyType.Gems, rewardPack.Gems, -1));
        slots = new System.Collections.Generic.Queue<IOrderedSlot>(
            currencySlots
            .Cast<IOrderedSlot>()
            .Concat(rewardPack.Powerups.Cast<IOrderedSlot>())
            .Concat(rewardPack.Cards.Cast<IOrderedSlot>())
            .OrderBy(it => it.Order));
        SlotsLeft.text = slots.Count.ToString();
    }

    [UsedImplicitly]
    public void OnNextCard()
    {
        // Clearing "done" lets the animator replay for the new slot; StopSFX cuts off the previous
        // slot's sound.
        animator.SetBool("done", false);
        soundManager.StopSFX();

        if (slots.Count == 0)
        {
            if (!returningHome)
            {
                returningHome = true;
                sceneManager.GoBack();
            }
            return;
        }
        
        // The tutorial is notified for every slot that is dequeued, not only the first.
        if (tutorial != null)
        {
            tutorial.OnPackOpened();
        }

        var slot = slots.Dequeue();
        SlotsLeft.text = slots.Count.ToString();
        // Each scale tween runs twice as a yoyo (0.2 s out, 0.2 s back), so the counter pulses and
        // ends at its starting scale.
        SlotsLayout.DOScaleX(1.03f, .2f).SetLoops(2, LoopType.Yoyo);
        SlotsLayout.DOScaleY(1.031f, .2f).SetLoops(2, LoopType.Yoyo);
        SlotsLeft.rectTransform.DOScaleX(1.2f, .2f).SetLoops(2, LoopType.Yoyo);
        SlotsLeft.rectTransform.DOScaleY(1.2f, .2f).SetLoops(2, LoopType.Yoyo);

        // Currency slots reuse the card view with the coin or gem face, hide the count, rarity
        // effects and upgrade bar, and show the amount as "+" plus the formatted number.
        if (slot is CurrencySlot)
        {
            var currencySlot = (CurrencySlot)slot;
            var isGems = currencySlot.Type == CurrencyType.Gems;
            PowerupFront.SetActive(false);
            CardBackground.enabled = true;
            FrontImage.enabled = true;
            FrontImage.sprite = isGems ? GemsCardSprite : CoinsCardSprite;
            Title.text = isGems ? LocalizedString.GEMS.Get() : LocalizedString.COINS.Get();
            Rarity.text = string.Empty;
            CardCountLayout.SetActive(false);
            CardBottomText.gameObject.SetActive(true);
            CardBottomText.text = "+" + currencySlot.Amount.FormatAsLargeNumber();
            RareEffectsLayout.SetActive(false);
            RareExplosionLayout.SetActive(false);
            EpicEffectsLayout.SetActive(false);
            EpicExplosionLayout.SetActive(false);
            if (isGems)
            {
                soundManager.PlaySFX(gameSounds.GemsFound);
            }
            else
            {
                soundManager.PlaySFX(gameSounds.CoindFound);
            }
            CardUpgradeBar.gameObject.SetActive(false);
            UpgradeAvailable.enabled = false;
        }
        else if (slot is CharmSlot)
        {
            PowerupFront.SetActive(false);
        }
        else if (slot is PowerupSlot)
        {
            var powerupSlot = (PowerupSlot)slot;
            PowerupFront.SetActive(true);
            CardBackground.enabled = true;
            FrontImage.enabled = true;
            FrontImage.sprite = BlankCardSprite;
            // The powerup is looked up in the game model by the slot's id; the same localized name
            // fills both PowerupName and Title.
            var powerup = gameModel.Powerups.Get(powerupSlot.Id);
            PowerupIcon.sprite = powerup.Data.Sprite;
            var powerupName = powerup.Data.NameLocalizationString.Get();
            PowerupName.text = powerupName;
            Title.text = powerupName;
            Rarity.text = powerup.Data.Id.ToLocalizedTypeString().Get();
            CardBottomText.gameObject.SetActive(false);
            CardCountLayout.SetActive(true);
            CardCountText.text = "x" + powerupSlot.Count;
            RareEffectsLayout.SetActive(false);
            RareExplosionLayout.SetActive(false);
            EpicEffectsLayout.SetActive(false);
            EpicExplosionLayout.SetActive(false);
            soundManager.PlaySFX(gameSounds.PowerUpFound);
            CardUpgradeBar.gameObject.SetActive(false);
            UpgradeAvailable.enabled = false;
        }
        else
        {
            // Any slot that is not a currency, charm or powerup slot is cast to CardSlot, and the
            // cast throws for any other type.
            var cardSlot = (CardSlot)slot;
            var card = gameModel.Cards.Get(cardSlot.Id);
            // A new card prefab is instantiated under CardTransform for each card slot, in place
            // of the previous one.
            if (cardPrefab != null)
            {
                Destroy(cardPrefab.gameObject);
            }
            // The prefab is created with worldPositionStays false so it takes CardTransform's
            // local layout. FrontImage is disabled so that the prefab is the visible face.
            cardPrefab = Instantiate(card.Prefab, CardTransform, false);
            FrontImage.enabled = false;
            PowerupFront.SetActive(false);
            PowerupBack.SetActive(false);
            CardBackground.enabled = true;
            cardPrefab.SetCard(card, false, mode: CardPrefab.LookAndFeelMode.ShowOwned);
            CardBottomText.gameObject.SetActive(false);
            CardCountLayout.SetActive(true);
            CardCountText.text = "x" + cardSlot.Count;
            // SetCard must run before this line, because the title is copied from the prefab's own
            // title text.
            Title.text = cardPrefab.cardTitleText.text;
            Rarity.text = card.Rarity.ToLocalizedCardString().Get();
            RareEffectsLayout.SetActive(card.Rarity == CardRarity.Rare);
            RareExplosionLayout.SetActive(card.Rarity == CardRarity.Rare);
            EpicEffectsLayout.SetActive(card.Rarity == CardRarity.Epic);
            EpicExplosionLayout.SetActive(card.Rarity == CardRarity.Epic);

            // MainModule is a struct view onto the particle system, so setting its properties
            // writes straight through without assigning it back.
            var particlesModule = Particles.main;

            // Epic particles start larger (0.25) than Rare and Common (0.2); any rarity other than
            // Rare or Epic gets the common gradient, sound and color.
            switch (card.Rarity)
            {
                case CardRarity.Rare:
                    particlesModule.startColor = RareGradient;
                    particlesModule.startSize = new ParticleSystem.MinMaxCurve(0.2f);
                    soundManager.PlaySFX(gameSounds.RareFound);
                    Rarity.color = RarityColorRare;
                    break;
                case CardRarity.Epic:
                    particlesModule.startColor = EpicGradient;
                    particlesModule.startSize = new ParticleSystem.MinMaxCurve(0.25f);
                    soundManager.PlaySFX(gameSounds.EpicFound);
                    Rarity.color = RarityColorEpic;
                    break;
                default:
                    particlesModule.startColor = CommonGradient;
                    particlesModule.startSize = new ParticleSystem.MinMaxCurve(0.2f);
                    soundManager.PlaySFX(gameSounds.CommonFound);
                    Rarity.color = RarityColorCommon;
                    break;
            }

            // The bar first shows the count without this slot's cards, and updateProgress later
            // tweens it to the full count. For example, Count 12, slot Count 5 and Required 10
            // start the bar at 7/10. UpgradeAvailable is shown because 12 >= 10.
            var cardProgress = card.Progress;
            CardUpgradeBar.gameObject.SetActive(true);
            CardUpgradeBar.SetValues(cardProgress.Level, cardProgress.Count - cardSlot.Count, cardProgress.Required);
            UpgradeAvailable.enabled = cardProgress.Count >= cardProgress.Required;
            // The closure captures this card's progress, so OnShowGUIEnding animates the card
            // shown most recently.
            updateProgress = () =>
            {
                CardUpgradeBar.TweenValuePackOpening(cardProgress.Count);
                soundManager.PlaySFX(gameSounds.CardXpGain);
            };
        }
    }

    /// <summary>
    /// The three OnShow handlers each bounce one text from its enlarged size back down to the size
    /// captured in Start.
    /// </summary>
    [UsedImplicitly]
    public void OnShowTitle()
    {
        TweenFontSize(Title, titleFontSize);
    }

    [UsedImplicitly]
    public void OnShowRarity()
    {
        TweenFontSize(Rarity, rarityFontSize);
    }

    [UsedImplicitly]
    public void OnShowUpgradeAvailable()
    {
        TweenFontSize(UpgradeAvailable, upgradeFontSize);
    }

    /// <summary>
    /// Marks the animator done, then runs the upgrade-bar tween if a card slot has set one.
    /// </summary>
    [UsedImplicitly]
    public void OnShowGUIEnding()
    {
        animator.SetBool("done", true);
        updateProgress?.Invoke();
    }

    /// <summary>
    /// Delegates to TweenElastic, which starts at the enlarged size and eases back to fontSize.
    /// </summary>
    private void TweenFontSize(Text text, int fontSize)
    {
        // Tween for the bounce animation
        TweenElastic(text, fontSize);
        
        
    }

    /// <summary>
    /// The getter returns a fixed enlarged size, so every run starts at (int)(fontSize *
    /// fontSizeScale) and eases to fontSize with OutElastic overshoot. With 30 and 1.2, it goes
    /// from 36 to 30 in tweenDuration seconds.
    /// </summary>
    private void TweenElastic(Text text, int fontSize)
    {
        DOTween.To(
            () => (int)(fontSize * fontSizeScale),
            x => text.fontSize = x,
            fontSize,
            tweenDuration
        ).SetEase(Ease.OutElastic);
    }

    /// <summary>
    /// Grows from fontSize to the enlarged size with tweenEase, then yoyos back. With two loops, it
    /// ends at fontSize.
    /// </summary>
    private void TweenCustom(Text text, int fontSize)
    {
        DOTween.To(
            () => fontSize,
            x => text.fontSize = x,
            (int)(fontSize * fontSizeScale),
            tweenDuration
        ).SetEase(tweenEase).SetLoops(2, LoopType.Yoyo);
    }
}
