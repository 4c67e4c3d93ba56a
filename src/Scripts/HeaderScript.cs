/*
 * Drives the header bar that shows the player's name, avatar, XP bar and coin and gem balances,
 * read from the shared game model. UpdatePlayerInfo fills the views and subscribes to the model's
 * XP and currency events, and OnDisable removes those subscriptions, so the handlers keep the
 * views current only between those two calls. The avatar and currency buttons open a profile panel
 * or the shop, and both do nothing while a tutorial is running. Reward animations are passed on to
 * the coin, gem and XP emitters, which DisableEmitters stops together.
 */
using System.Collections;
using Game.Model.Shared;
using Game.Services;
using Game.Localization;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts {
    public class HeaderScript : MonoBehaviour {

        #region Private Fields

        /// <summary>
        /// Resolved from Services.Current in the field initializer when the component is
        /// constructed, so the services must already exist by then.
        /// </summary>
        private readonly Game.Model.GameModel gameModel = Game.Services.Services.Current.GameModel;
        private readonly Game.Services.SceneManager sceneManager = Game.Services.Services.Current.SceneManager;

        #endregion

        #region Public Fields

        [Header("Scene Bindings")]
        public Text PlayerName;
        public AvatarScript PlayerAvatar;
        public Commons.Unity.UI.ProgressBarScript XpBar;
        public Text CoinsCurrency;
        public Text GemsCurrency;
        public EmitterCurrency CurrencyEmitterCoins;
        public EmitterCurrency CurrencyEmitterGems;
        public EmitterXp XpEmitter;
        public GameObject PlayerProfileScreen;
        /// <summary>
        /// Created from the PlayerProfileScreen prefab on first use, then reused for later profile
        /// requests.
        /// </summary>
        private PlayerInfoPanel playerInfoScreenLoaded;

        #endregion

        #region Public Methods

        /// <summary>
        /// Subscriptions are made here and not in OnEnable, so after a disable and re-enable the
        /// views stop following the model until this is called again.
        /// </summary>
        public void UpdatePlayerInfo()
        {
            gameModel.OnXpChanged += OnXpChanged;
            gameModel.OnCurrencyChanged += OnCurrencyChanged;
            CoinsCurrency.text = gameModel.Currency.Coins.FormatAsLargeNumber();
            GemsCurrency.text = gameModel.Currency.Gems.FormatAsLargeNumber();
            PlayerName.text = gameModel.Profile.Name;
            PlayerAvatar.SetAvatar(gameModel.Profile.Avatar);
            // Shows progress within the current level: the range is 0 to XpLvlUp and the value is
            // the current Xp.
            XpBar.SetRange(0, gameModel.Profile.XpLvlUp, gameModel.Profile.Xp, gameModel.XpTextFormatter);
            XpBar.SetLevel(gameModel.Profile.Level);
        }

        public void OnAvatarButtonPressed()
        {
            ShowPlayerProfileScreen("self", true);
        }

        public void ShowPlayerProfileScreen(string playerId, bool destroyOnCancel)
        {

            if (TutorialScript.Current != null)
                return;

            // Unity's null check also treats a destroyed panel as null, so a panel that was
            // destroyed on cancel is instantiated again under this header's parent.
            if (playerInfoScreenLoaded == null)
            {
                playerInfoScreenLoaded = Instantiate(PlayerProfileScreen, transform.parent, false).GetComponent<PlayerInfoPanel>();
            }
            // ShowPlayerInfoPanel runs with DestroyOnCancel set to true, and the caller's value is
            // applied only after the panel has been filled.
            playerInfoScreenLoaded.DestroyOnCancel = true;
            playerInfoScreenLoaded.gameObject.SetActive(true);
            playerInfoScreenLoaded.ShowPlayerInfoPanel(playerId);
            playerInfoScreenLoaded.DestroyOnCancel = destroyOnCancel;
        }

        public void SetEmitterXpStartPosition(Transform startPosition)
        {
            XpEmitter.SetStartPosition(startPosition);
        }

        #endregion

        #region Private Methods

        private void OnDisable()
        {
            gameModel.OnXpChanged -= OnXpChanged;
            gameModel.OnCurrencyChanged -= OnCurrencyChanged;
        }

        private void OnXpChanged(XpState oldXp, XpState newXp) {
            // XP bar updates are skipped while the Museum scene is current; otherwise the bar
            // takes the new level's range and value.
            if (sceneManager.CurrentScene != Scene.Museum)
            {
                XpBar.SetRange(0, newXp.XpNext, newXp.Xp, gameModel.XpTextFormatter);
                XpBar.SetLevel(newXp.Level);
            }
        }

        private void OnCurrencyChanged(Currency oldCurrency, Currency newCurrency) {
            CoinsCurrency.text = newCurrency.Coins.FormatAsLargeNumber();
            GemsCurrency.text = newCurrency.Gems.FormatAsLargeNumber();
        }
        
        /// <summary>
        /// The emitter starts from the model's coin balance minus the received amount, which treats
        /// the model as already holding the reward: with 500 coins and 120 received, counting
        /// starts at 380. The animator comes from AnimatorObject when one is given, otherwise null
        /// is passed.
        /// </summary>
        public void StartEmittingCoins(int currencyReceivedAmount, Transform startPositionObject, Vector3 endPositionModifier, GameObject AnimatorObject, int emittingLevel, bool showHeaderEffect = true)
        {
            Animator animator = null;
            if (AnimatorObject != null) {
                animator = AnimatorObject.GetComponent<Animator>();
            }
            CurrencyEmitterCoins.StartEmitting(gameModel.Currency.Coins - currencyReceivedAmount, currencyReceivedAmount, startPositionObject, endPositionModifier, emittingLevel, animator, showHeaderEffect, ()=> { });
            
        }

        public void StartEmittingGems(int currencyReceivedAmount, Transform startPositionObject, Vector3 endPositionModifier, GameObject AnimatorObject, int emittingLevel, bool showHeaderEffect = true) {
            Animator animator = null; 
            if (AnimatorObject != null) {
                animator = AnimatorObject.GetComponent<Animator>();
            }

            CurrencyEmitterGems.StartEmitting(gameModel.Currency.Gems - currencyReceivedAmount, currencyReceivedAmount, startPositionObject, endPositionModifier, emittingLevel, animator, showHeaderEffect, () => { });
        }

        /// <summary>
        /// Each emitter is null-checked, so this can run while some bindings are unassigned.
        /// </summary>
        public void DisableEmitters()
        {
            if (CurrencyEmitterCoins != null)
            {
                CurrencyEmitterCoins.DisableEmitter();
            }
            if (CurrencyEmitterGems != null)
            {
                CurrencyEmitterGems.DisableEmitter();
            }
            if (XpEmitter != null)
            {
                XpEmitter.DisableEmitter();
            }
        }

        public void OnCoinsClicked()
        {
            
            ShopScroll("ShowShopCoins");
        }

        public void OnGemsClicked() {
            ShopScroll("ShowShopGems");
        }
        /// <summary>
        /// When the shop is already open, its item manager scrolls to scenesFlag directly.
        /// Otherwise the flag is stored in the static SceneManager.ScenesFlag before any switch is
        /// requested. A MultiSceneManager is preferred; failing that, a SceneSwitcher is used after
        /// the spinner is shown. If neither is found, only the flag is set.
        /// </summary>
        private void ShopScroll(string scenesFlag)
        {
            if (TutorialScript.Current != null)
                return;
            if (sceneManager.CurrentScene == Scene.Shop)
            {
                FindObjectOfType<ShopItemManager>().StartScrollRoutine(scenesFlag);
            } else
            {
                SceneManager.ScenesFlag = scenesFlag;

                var multiSceneManager = FindObjectOfType<MultiSceneManager>();
                if (multiSceneManager != null)
                {
                
                    multiSceneManager.RequestSwitch(Scene.Shop);
                }
                else 
                {
                    var sceneSwitcher = FindObjectOfType<SceneSwitcher>();
                    if (sceneSwitcher != null)
                    {
                        Services.Current.UnityServices.ShowSpinnerScreen(true, true, false);
                        StartCoroutine(DelaySceneSwitch(sceneSwitcher));
                    }
                }
                
            }
        }
        
        /// <summary>
        /// Waits 0.2 seconds after the spinner is shown, then calls GoBack on the switcher.
        /// </summary>
        private IEnumerator DelaySceneSwitch(SceneSwitcher sceneSwitcher) {
            yield return new WaitForSeconds(0.2f);
            sceneSwitcher.GoBack();
            yield return null;
        }
        #endregion
    }
}
