/*
 * Builds the settings screen. Start tells any running tutorial about the scene, moves the
 * RulesSeen flag from 0 to 1, and calls InitSettings. InitSettings creates one setting object per
 * row, each with a label, a value label and an action, and binds them to the SettingItem rows. The
 * sound rows switch the SoundManager and update their labels, and the language row reloads all
 * texts through UpdateLocalizations. The country button is filled from a popup choice or, without
 * one, from the player's stored profile.
 */
using System;
using Facebook.Unity;
using Game;
using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using Game.Settings;
using JetBrains.Annotations;
using Scripts.Tutorial;
using Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assert = UnityEngine.Assertions.Assert;
using Random = UnityEngine.Random;

namespace Scripts {
    public class SettingScene : MonoBehaviour {
        public Text Title;
        public SettingItem AimRulesPage;
        public SettingItem MusicOn;
        public SettingItem SoundOn;
        public SettingItem Language;
        public SettingItem Nickname;
        public SettingItem TermsOfService;
        public SettingItem PrivacyPolicy;
        public SettingItem FacebookLogin;
        public SettingItem SetCountry;
        public Toggle MusicToggle;
        public Toggle SoundToggle;
        public Text MusicButtonText;
        public Text SFXButtonText;
        public GameObject CountryPopup;
        public GameObject AimRulesPagePopup;
        public Text PlayerIdentifier;
        public Text AppVersion;
        public TextAsset BuildInfo;

        /// <summary>
        /// These are resolved from the Services locator when the component instance is created.
        /// </summary>
        private readonly FacebookAPI fbAPI = Services.Current.FacebookAPI;
        private readonly SoundManager soundManager = Services.Current.SoundManager;
        private readonly AnalyticsManager analyltics = Services.Current.AnalyticsManager;

        private void Start() {
            var tutorial = TutorialScript.Current;
            if (tutorial != null) {
                tutorial.OnSceneEnter(Scene.Settings);
            }

            Title.text = LocalizedString.SETTINGS.Get();

            // Only the value 0, which the results screen writes once XP reaches 50, becomes 1; an
            // absent key stays absent.
            if(PlayerPrefs.HasKey("RulesSeen") && PlayerPrefs.GetInt("RulesSeen") == 0) {
                PlayerPrefs.SetInt("RulesSeen", 1);
            }

            InitSettings();
        }

        /// <summary>
        /// Called after a language switch. It relabels the title and every row so that rows already
        /// built show the new language.
        /// </summary>
        [UsedImplicitly]
        public void UpdateLocalizations() {
            Title.text = LocalizedString.SETTINGS.Get();
            AimRulesPage.UpdateLocalizations();
            MusicOn.UpdateLocalizations();
            SoundOn.UpdateLocalizations();
            Language.UpdateLocalizations();
            Nickname.UpdateLocalizations();
            TermsOfService.UpdateLocalizations();
            PrivacyPolicy.UpdateLocalizations();
            FacebookLogin.UpdateLocalizations();
            SetCountry.UpdateLocalizations();
        }

        private void InitSettings() {
            // The version label is the app version, a dot, and then the BuildInfo asset turned
            // into a string.
            AppVersion.text = Application.version + "." + BuildInfo;
            // Without a stored identifier, the label keeps its scene text.
            if(PlayerPrefs.HasKey("PlayerIdentifier")) {
                PlayerIdentifier.text = PlayerPrefs.GetString("PlayerIdentifier");
            }
            var rulesPageSetting = new DelegatingSetting(LocalizedString.AIM_RULES_PAGE, LocalizedString.VIEW, () => {
                analyltics.LogEvent("Settings", "AimRulesPressed");
                ShowAimRulesPopup();
            });
            // The press acts only when the UI object currently selected carries a Toggle.
            // ToggleMusic then decides from the SoundManager's state, not from the Toggle's isOn.
            var musicSetting = new DelegatingSetting(LocalizedString.MUSIC, LocalizedString.ON, () => {
                GameObject selectedGameObject = EventSystem.current.currentSelectedGameObject;
                if(selectedGameObject != null && selectedGameObject.GetComponent<Toggle>() != null) {
                    Toggle toggle = selectedGameObject.GetComponent<Toggle>();
                    if(toggle != null) {
                        ToggleMusic();
                    }
                }
            });
            // Uses the same Toggle guard as the music row, applied to sound effects.
            var sfxSetting = new DelegatingSetting(LocalizedString.SOUND_EFFECTS, LocalizedString.ON, () => {
                GameObject selectedGameObject = EventSystem.current.currentSelectedGameObject;
                if(selectedGameObject != null && selectedGameObject.GetComponent<Toggle>() != null) {
                    Toggle toggle = selectedGameObject.GetComponent<Toggle>();
                    if(toggle != null) {
                        ToggleSFX();
                    }
                }
            });
            var nicknameSetting = new DelegatingSetting(LocalizedString.CHANGE_NICKNAME, LocalizedString.CHANGE, () => {
                analyltics.LogEvent("Settings", "ChangeNickPressed");
                // Opens the Nickname scene, passing Settings as the second scene.
                Services.Current.SceneManager.ChangeScene(Scene.Nickname, Scene.Settings);

            });            
            var tosSetting = new DelegatingSetting(LocalizedString.TERMS_OF_SERVICE, LocalizedString.VIEW, () => {
                analyltics.LogEvent("Settings", "TOSPressed");
                Services.Current.GameManager.OpenURL("http://quizgame.example/terms");
            });
            var privacyPolicySetting = new DelegatingSetting(LocalizedString.PRIVACY_POLICY, LocalizedString.VIEW, () => {
                analyltics.LogEvent("Settings", "PrivacyPressed");
                Services.Current.GameManager.OpenURL("http://quizgame.example/privacy");
            });
            // Called with no code, SetCountryButtonText refills the button from the stored profile
            // after the popup opens. A country chosen in the popup later overwrites it with the
            // chosen code.
            var setCountrySetting = new DelegatingSetting(LocalizedString.COUNTRY, LocalizedString.SET_COUNTRY, () => {
                analyltics.LogEvent("Settings", "SetCountry");
                ShowCountriesPopup();
                SetCountryButtonText();
            });

            // The row shows the language in use (its name is LANGUAGE plus its value). A press
            // switches to the other language and relabels the screen; the country button, which
            // shows a code instead of its label, is then refilled.
            var displayLanguageSetting = new Setting<DisplayLanguage>(
                    Services.Current.LocalizationManager.DisplayLanguage,
                    LocalizedString.LANGUAGE,
                    language => (LocalizedString)((int)LocalizedString.LANGUAGE + (int)language),
                    language => {
                // Only two languages alternate: English goes to Turkish, and any other value,
                // Turkish included, goes to English. The new language is loaded before relabeling,
                // and returning next lets the row show it.
                var next = language == DisplayLanguage.English ? DisplayLanguage.Turkish : DisplayLanguage.English;
                Services.Current.LocalizationManager.LoadLanguage(next);
                UpdateLocalizations();
                SetCountryButtonText();
                return next;
                    });

            // Declared before Init so the login callback below can refer to it and push the new
            // state once the login ends.
            var facebookLogin = new Setting<bool>();
            facebookLogin.Init(fbAPI.IsLoggedIn, LocalizedString.FACEBOOK, loggedIn => loggedIn ? LocalizedString.LOGOUT : LocalizedString.LOGIN,
                    loggedIn => {
                        // Compares the row's current value with the live login state. If they
                        // agree and the player is logged in, it logs out and returns false. If
                        // they agree and the player is logged out, it starts the login
                        // asynchronously and returns the unchanged state, and the callback updates
                        // the row afterwards. If they disagree, it returns the live state
                        // unchanged.
                        bool oldLoggedInState = fbAPI.IsLoggedIn;
                        if(loggedIn == oldLoggedInState) {
                            if(oldLoggedInState) {
                                Services.Current.AnalyticsManager.LogEvent("Auth", "FBLogoutPressed");
                                fbAPI.Logout();
                                return false;
                            } else {
                                Services.Current.AnalyticsManager.LogEvent("Auth", "FBLoginPressed");
                                fbAPI.Login(_ => {
                                    facebookLogin.UpdateState(fbAPI.IsLoggedIn);
                                    FacebookLogin.UpdateLocalizations();
                                });
                            }
                            return oldLoggedInState;
                        }
						
                        return oldLoggedInState;
                    });

            AimRulesPage.BindSetting(rulesPageSetting);
            MusicOn.BindSetting(musicSetting);
            SoundOn.BindSetting(sfxSetting);
            Language.BindSetting(displayLanguageSetting);
            Nickname.BindSetting(nicknameSetting);
            TermsOfService.BindSetting(tosSetting);
            PrivacyPolicy.BindSetting(privacyPolicySetting);
            FacebookLogin.BindSetting(facebookLogin);
            SetCountry.BindSetting(setCountrySetting);
            SetCountryButtonText();

            // The nickname row is hidden while a tutorial runs.
            if(TutorialScript.Current != null) {
                Nickname.gameObject.SetActive(false);
            }

            // Only the off states are applied at load. TurnMusicOff and TurnSFXOff also set the
            // labels and log their analytics event.
            if(!soundManager.IsMusicOn) {
                TurnMusicOff();
                MusicToggle.isOn = false;
            }

            if(!soundManager.IsSoundOn) {
                TurnSFXOff();
                SoundToggle.isOn = false;
            }
        }

        /// <summary>
        /// Each On and Off method switches the SoundManager, writes the button text and the row's
        /// value label, and logs an event, so the labels follow the sound state.
        /// </summary>
        public void TurnMusicOn() {
            soundManager.TurnOnMusic();
            MusicButtonText.text = LocalizedString.ON.Get();
            MusicOn.SetValueLocalization(LocalizedString.ON);
            analyltics.LogEvent("Settings", "MusicOn");
        }

        public void TurnMusicOff() {
            soundManager.TurnOffMusic();
            MusicButtonText.text = LocalizedString.OFF.Get();
            MusicOn.SetValueLocalization(LocalizedString.OFF);
            analyltics.LogEvent("Settings", "MusicOff");
        }

        public void TurnSFXOn() {
            soundManager.TurnOnSound();
            SFXButtonText.text = LocalizedString.ON.Get();
            SoundOn.SetValueLocalization(LocalizedString.ON);
            analyltics.LogEvent("Settings", "SoundOn");
        }

        public void TurnSFXOff() {
            soundManager.TurnOffSound();
            SFXButtonText.text = LocalizedString.OFF.Get();
            SoundOn.SetValueLocalization(LocalizedString.OFF);
            analyltics.LogEvent("Settings", "SoundOff");
        }

        /// <summary>
        /// Chooses from the SoundManager's current state, so repeated calls alternate between on
        /// and off.
        /// </summary>
        public void ToggleMusic() {
            if(!soundManager.IsMusicOn) {
                TurnMusicOn();
            } else {
                TurnMusicOff();
            }
        }

        public void ToggleSFX() {
            if(!soundManager.IsSoundOn) {
                TurnSFXOn();
            } else {
                TurnSFXOff();
            }
        }

        /// <summary>
        /// Passing false hides the popup without registering a selection callback. When the popup
        /// is shown, a chosen country's code goes straight to the button.
        /// </summary>
        public void ShowCountriesPopup(bool show = true) {
            CountryPopup.SetActive(show);
            if(show) {
                CountryPopup.GetComponent<CountrySelect>().ShowCountriesPopup(country => {
                    SetCountryButtonText(country.Code);
                });
            }
        }

        /// <summary>
        /// With no code, it fetches the local player's profile through a callback, so the text may
        /// change later, and sets the button only if the country code is not null. With a code, it
        /// sets the text at once.
        /// </summary>
        private void SetCountryButtonText(string countryCode = null) {
            if(countryCode == null) {
                Services.Current.GameManager.GetLocalPlayerInfo(playerProfileFull => {
                    if(playerProfileFull.Country.Code != null) {
                        SetCountry.ButtonText.text = playerProfileFull.Country.Code;
                    }
                });
            } else {
                SetCountry.ButtonText.text = countryCode;
            }
        }

        /// <summary>
        /// True shows the rules popup and false hides it.
        /// </summary>
        private void ShowAimRulesPopup(bool show = true) {
            AimRulesPagePopup.SetActive(show);
        }
    }
}
