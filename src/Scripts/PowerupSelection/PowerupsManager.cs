/*
 * Drives the powerup selection screen. It binds nine selection buttons, three per group (assist,
 * attack, defense), to powerups from the game model and keeps their Locked, Normal and Selected
 * looks in step with the model's selected powerups. Each button reports purchase, click and
 * tooltip requests back here through callbacks wired in InitButton. Purchases go through a
 * confirmation popup and the game manager. Selections go to the tutorial when one is running and
 * to the game manager otherwise, and UpdateSelection then re-reads the model. At most one tooltip
 * is open at a time.
 */
using System.Collections.Generic;
using Commons.Unity;
using Commons.Unity.UI;
using Game.Localization;
using Game.Model;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using GameServices = Game.Services.Services;

namespace Scripts.PowerupSelection {
    [ExecuteInEditMode]
    public sealed class PowerupsManager : MultiScene {
        /// <summary>
        /// Group indices: the same index is used for the selected array and for the model's
        /// SelectedPowerups list.
        /// </summary>
        private const int ASSIST_IDX = 0;
        private const int ATTACK_IDX = 1;
        private const int DEFENSE_IDX = 2;
        private const int NUMBER_OF_GROUPS = 3;
        [Header("Scene Bindings")]
        public ScrollRect ScrollRect;
        public Text TitleText;
        public Text AssistText;
        public Text AttackText;
        public Text DefenseText;
        /// <summary>
        /// Start reads indices 0 to 2 of each of these arrays, so each needs at least three buttons
        /// assigned.
        /// </summary>
        public PowerupSelectionButton[] Assists;
        public PowerupSelectionButton[] Attacks;
        public PowerupSelectionButton[] Defences;
        /// <summary>
        /// Keyed by powerup id and filled once in Start. UpdateSelectedState looks up the selected
        /// powerup's button here, so a selected id with no entry makes the indexer throw.
        /// </summary>
        private IDictionary<PowerupId, PowerupSelectionButton> idToButtonMap;
        /// <summary>
        /// The button whose tooltip is open, or null when none is; OnPowerupTooltip and HideTooltip
        /// use it to keep a single tooltip visible.
        /// </summary>
        private PowerupSelectionButton buttoWithActiveTooltip;
        /// <summary>
        /// Button currently shown as Selected in each group; a slot stays null until
        /// UpdateSelectedState first finds an unlocked selection for that group.
        /// </summary>
        private readonly PowerupSelectionButton[] selected = new PowerupSelectionButton[NUMBER_OF_GROUPS];
        // Clients
        private readonly GameModel gameModel = GameServices.Current.GameModel;
        private readonly GameManager gameManager = GameServices.Current.GameManager;
        private readonly UnityServices unityServices = GameServices.Current.UnityServices;
        // Properties
        private TutorialScript tutorial => TutorialScript.Current;

        /// <summary>
        /// In Unity, Start runs after the first OnEnable, so the map built here does not yet exist
        /// on that first OnEnable, which is why OnEnable checks it for null.
        /// </summary>
        private void Start() {
            TitleText.text = LocalizedString.POWERUPS.Get();
            AssistText.text = LocalizedString.ASSIST.Get();
            AttackText.text = LocalizedString.ATTACK.Get();
            DefenseText.text = LocalizedString.DEFENCE.Get();
            // Init buttons
            idToButtonMap = new Dictionary<PowerupId, PowerupSelectionButton>();
            // Each call binds one slot to a fixed powerup id; Dictionary.Add throws if the same id
            // were bound twice.
            InitButton(Assists[0], 0, ASSIST_IDX, PowerupId.AssistRemoveOne);
            InitButton(Assists[1], 1, ASSIST_IDX, PowerupId.AssistRemoveTwo);
            InitButton(Assists[2], 2, ASSIST_IDX, PowerupId.AssistSecondChance);
            InitButton(Attacks[0], 0, ATTACK_IDX, PowerupId.AttackFreeze);
            InitButton(Attacks[1], 1, ATTACK_IDX, PowerupId.AttackBlackout);
            InitButton(Attacks[2], 2, ATTACK_IDX, PowerupId.AttackTimewarp);
            InitButton(Defences[0], 0, DEFENSE_IDX, PowerupId.DefenseShield);
            InitButton(Defences[1], 1, DEFENSE_IDX, PowerupId.DefenseDuplicate);
            InitButton(Defences[2], 2, DEFENSE_IDX, PowerupId.DefenseReflect);
            // Set Tooltips
            Assists[0].TooltipText.text = "Removes one incorrect answer";
            Assists[1].TooltipText.text = "Removes two incorrect answers";
            Assists[2].TooltipText.text = "Allows one more try when answered incorrectly";
            Attacks[0].TooltipText.text = "Freezes opponent's screen for a short time";
            Attacks[1].TooltipText.text = "Question and answers disappear for the opponent for some time";
            Attacks[2].TooltipText.text = "Time runs out twice as fast for the opponent";
            Defences[0].TooltipText.text = "Opponent's attack has no effect";
            Defences[1].TooltipText.text = "Opponent's attack also affects him or her";
            Defences[2].TooltipText.text = "Opponent's attack is reflected and affects only him or her";
            // Runs after every button has its Locked or Normal state, so the Selected look is
            // applied on top of it and not overwritten.
            UpdateSelection();
            foreach (var button in idToButtonMap.Values) {
                button.ShowReducedGUI = tutorial != null;
            }
        }

        /// <summary>
        /// Resetting every button to Normal or Locked clears any Selected look, so UpdateSelection
        /// must run afterwards to restore it from the model.
        /// </summary>
        private void OnEnable() {
            var tutorial = TutorialScript.Current;
            if (idToButtonMap != null) {
                foreach (var button in idToButtonMap.Values) {
                    button.ShowReducedGUI = tutorial != null;
                    var powerup = button.PowerupButton.Powerup;
                    if (powerup != null) {
                        button.ChangeState(powerup.Unlocked ? PowerupSelectionButton.State.Normal : PowerupSelectionButton.State.Locked);
                    }
                }
                // We may need to redraw if we came from the powerup purchase scene
                UpdateSelection();
            }
            // Vertical scrolling is turned back on and the powerups badge is cleared each time the
            // screen is shown. The tutorial is told about the scene entry last, once the buttons
            // already match the model.
            ScrollRect.vertical = true;
            GameServices.Current.IngameNotificationManager.UnsetBadge(IngameNotificationLocation.Powerups);
            if (tutorial != null) {
                tutorial.OnSceneEnter(this);
            }
        }

        /// <summary>
        /// Closing the screen also closes any open tooltip, so it is not still showing when the
        /// screen is shown again.
        /// </summary>
        private void OnDisable() {
            HideTooltip();
        }
        /// <summary>
        /// Looks up the powerup, registers its button in the map, points all three button callbacks
        /// at this manager and picks Locked or Normal from Unlocked. Selected is left to
        /// UpdateSelection.
        /// </summary>
        private void InitButton(PowerupSelectionButton button, int buttonIdx, int groupIdx, PowerupId powerupId) {
            var powerup = gameModel.Powerups.Get(powerupId);
            idToButtonMap.Add(powerupId, button);
            button.SetPowerup(powerup);
            button.OnBuyPowerupCallback = OnPowerupPurchased;
            button.OnClickCallback = OnPowerupSelected;
            button.OnTooltipCallback = OnPowerupTooltip;
            if (!powerup.Unlocked) {
                button.ChangeState(PowerupSelectionButton.State.Locked);
            } else {
                button.ChangeState(PowerupSelectionButton.State.Normal);
            }
        }
        [UsedImplicitly]
        private void OnPowerupPurchased(PowerupSelectionButton button, System.Action onPurchased) {
            // The powerup is fetched again from the model by id, so the popup shows the model's
            // current restock amount, name and price.
            var powerupId = button.PowerupButton.Powerup.Data.Id;
            var powerup = gameModel.Powerups.Get(powerupId);
            unityServices.ShowMessagePopup(
                LocalizedString.DO_YOU_WANT_TO_BUY.Get(),
                string.Format(LocalizedString.X0_X1_POWERUP.Get(), powerup.RestockAmount, powerup.Data.Name),
                powerup.RestockPrice.FormattedPrice, 
                false, () => {
                    // The first callback runs on a successful restock and then calls onPurchased
                    // so the button can update itself. The second runs when coins are short and
                    // only shows an informational popup whose buttons do nothing.
                    gameManager.RestockPowerup(powerupId, () => {
                        // Logged only once the restock has gone through.
                        GameServices.Current.AnalyticsManager.LogEvent($"Powerup_{(int)powerupId}", "Purchase");
                        onPurchased();
                    }, () => {
                        unityServices.ShowGetMorePopup(
                            LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_COINS.Get(),
                            LocalizedString.GET_MORE.Get(),
                            false,
                            () => {// OK
                            }, () => {// Cancel
                            });
                    }, _ => {
                    });
                }, () => {
                }
            );
        }
        [UsedImplicitly]
        private void OnPowerupSelected(PowerupSelectionButton button) {
            // In tutorial mode the choice goes only to the tutorial and the screen redraws at
            // once. Otherwise the redraw and the analytics event wait for the game manager's
            // completion callback.
            var powerupId = button.PowerupButton.Powerup.Data.Id;
            if (tutorial != null) {
                tutorial.OnPowerupSelected(powerupId);
                UpdateSelection();
                return;
            }
            gameManager.SelectPowerup(powerupId, () => {
                UpdateSelection();
                GameServices.Current.AnalyticsManager.LogEvent($"Powerup_{(int)powerupId}", "Select");
            });
        }
        [UsedImplicitly]
        private void OnPowerupTooltip(PowerupSelectionButton button) {
            // Tapping the button whose tooltip is open closes it. Tapping another button closes
            // the open tooltip first, then opens the new one.
            if (button == buttoWithActiveTooltip) {
                HideTooltip();
            } else {
                // Hide other tooltips
                HideTooltip();
                buttoWithActiveTooltip = button;
                button.TooltipTransform.gameObject.SetActive(true);
            }
        }
        [UsedImplicitly]
        public void HideTooltip() {
            // Does nothing when no tooltip is open.
            if (buttoWithActiveTooltip != null) {
                buttoWithActiveTooltip.TooltipTransform.gameObject.SetActive(false);
                buttoWithActiveTooltip = null;
            }
        }
        private void UpdateSelection() {
            UpdateSelectedState(ASSIST_IDX);
            UpdateSelectedState(ATTACK_IDX);
            UpdateSelectedState(DEFENSE_IDX);
        }
        /// <summary>
        /// Example: the model reports AttackBlackout for group 1 while selected[1] holds the Freeze
        /// button. Freeze goes back to Normal, Blackout is stored and becomes Selected. If the
        /// model has no selection for the group, or the selected powerup is locked, this returns
        /// early and the previous Selected button keeps its look. Selected is applied even when the
        /// button is unchanged, because OnEnable may have just reset it to Normal.
        /// </summary>
        private void UpdateSelectedState(int groupIdx) {
            var powerup = gameModel.SelectedPowerups[groupIdx];
            if (powerup == null || !powerup.Unlocked) {
                return;
            }
            var selectedButton = selected[groupIdx];
            var newButton = idToButtonMap[powerup.Data.Id];
            if (newButton != selectedButton) {
                selected[groupIdx] = newButton;
                if (selectedButton != null) {
                    selectedButton.ChangeState(PowerupSelectionButton.State.Normal);
                }
            }
            newButton.ChangeState(PowerupSelectionButton.State.Selected);
        }
    }
}
