/*
 * Lets the player choose or confirm a nickname. Every edit disables OK and validates locally:
 * empty text clears the error, and fewer than 3 trimmed characters shows an invalid-name error
 * after a short debounce. Text over 15 characters is cut back to 15. A trimmed, uppercased name
 * that differs from the profile name is sent to the server for checking after the same debounce.
 * HandleResponse turns the returned HTTP status into an error message and an OK-button state.
 * Pressing OK goes home if the name is unchanged; otherwise it submits the change, updates the
 * profile and header, and hands control to the tutorial if one is running.
 */
using System;
using System.Collections;
using System.Net;
using CI.HttpClient;
using Game.Localization;
using Game.Services;
using JetBrains.Annotations;
using Scripts.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using static Scripts.Tutorial.TutorialScript;

namespace Scripts {
    public class NicknamePopup : MonoBehaviour {
        public InputField NicknameInputField;
        public Text NicknameInputFieldPlaceholderText;
        public Text ErrorMessageText;
        public Text MessageText;
        public Button OkButton;
        public Text OkButtonText;
        public Button CancelButton;
        public Text CancelButtonText;

        /// <summary>
        /// Seconds of real time (WaitForSecondsRealtime, so time scale has no effect) to wait after
        /// an edit before validating it.
        /// </summary>
        private const float CHECK_NICKNAME_DELAY = 0.3f;

        // The pending check's coroutine; stopping it is what cancels the check.
        Coroutine timer;
        /// <summary>
        /// Action to run when the pending delay ends; ExecuteWithDelay reads it and clears it.
        /// </summary>
        Action lastAction;

        /// <summary>
        /// These fields are read from Services.Current when the component is constructed, so the
        /// service locator must already be set up by then.
        /// </summary>
        readonly Game.Model.GameModel gameModel = Services.Current.GameModel;
        readonly GameManager gameManager = Services.Current.GameManager;
        readonly AnalyticsManager analytics = Services.Current.AnalyticsManager;

        public void Start() {
            // Both objects stay active; SetErrorMessage then toggles their Text components so only
            // one of the two is visible.
            MessageText.gameObject.SetActive(true);
            ErrorMessageText.gameObject.SetActive(true);

            if (CancelButton != null) {
                MessageText.text = LocalizedString.SCREEN_NICKNAME_MESSAGE.Get();
            }
            else {
                MessageText.text = LocalizedString.SCREEN_NICKNAME_MESSAGE.Get();
            }

            SetErrorMessage(string.Empty);
            OkButton.interactable = false;
            NicknameInputFieldPlaceholderText.text = LocalizedString.SCREEN_NICKNAME_PLACEHOLDER.Get();

            // Cancel appears only when the profile already has a valid name, so a player without
            // one has to choose before leaving.
            if (gameModel.Profile.IsNameValid) {
                NicknameInputField.text = gameModel.Profile.Name;

                if (CancelButton != null) {
                    CancelButton.gameObject.SetActive(true);
                }
            }
            else {
                if (CancelButton != null) {
                    CancelButton.gameObject.SetActive(false);
                }
            }

            OkButtonText.text = LocalizedString.OK.Get();
            if (CancelButton != null) {
                CancelButtonText.text = LocalizedString.CANCEL.Get();
            }
        }

        [UsedImplicitly]
        public void OnTextChanged(string text) {
            // OK is re-enabled only when the text matches the current name or a server check
            // returns OK through HandleResponse.
            OkButton.interactable = false;

            // Stopping the timer drops any pending check that was started for earlier text.
            if (string.IsNullOrEmpty(text)) {
                if (timer != null) {
                    StopCoroutine(timer);
                }

                SetErrorMessage(string.Empty);
                return;
            }

            // Length is measured after trimming, so "  ab " counts as 2 and shows the invalid-name
            // error once the delay passes.
            if (text.Trim().Length < 3) {
                if (timer != null) {
                    StopCoroutine(timer);
                }

                timer = StartCoroutine(ExecuteWithDelay(CHECK_NICKNAME_DELAY,
                    () => {
                        SetErrorMessage(LocalizedString.SCREEN_NICKNAME_INVALID_NAME.Get());
                    }));

                return;
            }

            SetErrorMessage(string.Empty);
            // Uses the untrimmed length: a 17-character entry is cut to its first 15 characters
            // and this call ends without a server check.
            if (text.Length > 15) {
                NicknameInputField.text = text.Substring(0, 15);
                return;
            }

            // Comparison is ordinal on trimmed, uppercased text: typing " bob" when the profile
            // name is "BOB" enables OK at once with no request.
            string nicknameCandidate = text.Trim().ToUpperInvariant();
            if (String.Compare(nicknameCandidate, gameModel.Profile.Name, StringComparison.Ordinal) == 0) {
                OkButton.interactable = true;
            }
            else {
                timer = StartCoroutine(ExecuteWithDelay(CHECK_NICKNAME_DELAY,
                    () => {
                        // The request goes out only if no newer edit has replaced this delayed
                        // action.
                        gameManager.CheckNickname(nicknameCandidate, r => {
                            // An answer for a name edited since is dropped.
                            if (NicknameInputField.text.Trim().ToUpperInvariant() == nicknameCandidate) {
                                HandleResponse(r);
                            }
                        });
                    }));
            }
        }

        [UsedImplicitly]
        public void OnEndEdit(string text) {
        }

        /// <summary>
        /// The learn-more and privacy-policy buttons open the same page but log different analytics
        /// actions.
        /// </summary>
        [UsedImplicitly]
        public void OnLearnMorePressed() {
            analytics.LogEvent("Tutorial", "LearnMorePressed");
            gameManager.OpenURL("http://app.example/privacy");
        }

        [UsedImplicitly]
        public void OnTosPressed() {
            analytics.LogEvent("Tutorial", "TOSPressed");
            gameManager.OpenURL("http://app.example/terms");
        }

        [UsedImplicitly]
        public void OnPrivacyPolicyPressed() {
            analytics.LogEvent("Tutorial", "PrivacyPressed");
            gameManager.OpenURL("http://app.example/privacy");
        }

        [UsedImplicitly]
        public void OnOkButtonPressed() {
            // Disabled first so another press can't submit while the request is pending; on
            // failure, HandleResponse decides the button's state.
            OkButton.interactable = false;
            string nicknameCandidate = NicknameInputField.text.Trim().ToUpperInvariant();
            if (String.Compare(nicknameCandidate, gameModel.Profile.Name, StringComparison.Ordinal) == 0) {
                Services.Current.SceneManager.ChangeSceneNoBack(Scene.Home);
            }
            else {
                gameManager.ChangeNickname(nicknameCandidate, r => {
                    if (r.StatusCode == HttpStatusCode.OK) {
                        // The profile takes the name from the response body, not from the local
                        // candidate.
                        gameModel.Profile.UpdateName(r.Data);
                        gameModel.Profile.IsNameValid = true;

                        Services.Current.UnityServices.Header.UpdatePlayerInfo();
                        analytics.LogEvent("Nickname", "ChangeNickReturnSuccess");

                        // During a tutorial, the tutorial decides what happens next; otherwise the
                        // player goes Home with no back entry.
                        TutorialScript currentTutorial = TutorialScript.Current;
                        if (currentTutorial != null) {
                            currentTutorial.OnNicknameSelected();
                        }
                        else {
                            Services.Current.SceneManager.ChangeSceneNoBack(Scene.Home);
                        }
                    }
                    else {
                        HandleResponse(r);
                    }
                });
            }
        }

        [UsedImplicitly]
        public void OnCancelButtonPressed() {
            analytics.LogEvent("Nickname", "ChangeNickReturnCancel");
            Services.Current.SceneManager.GoBack();
        }

        /// <summary>
        /// Status 200 clears the error and enables OK. Status 409 shows the name-taken message and
        /// 403 the invalid-name message, and both disable OK. Any other status shows a generic
        /// error and leaves OK as it was.
        /// </summary>
        private void HandleResponse(HttpResponseMessage<string> r) {
            switch (r.StatusCode) {
                case HttpStatusCode.OK: {
                    SetErrorMessage(string.Empty);
                    OkButton.interactable = true;
                    break;
                }
                case HttpStatusCode.Conflict: {
                    SetErrorMessage(LocalizedString.SCREEN_NICKNAME_NAME_TAKEN.Get());
                    OkButton.interactable = false;
                    break;
                }
                case HttpStatusCode.Forbidden: {
                    SetErrorMessage(LocalizedString.SCREEN_NICKNAME_INVALID_NAME.Get());
                    OkButton.interactable = false;
                    break;
                }
                default: {
                    SetErrorMessage("Server error");
                    break;
                }
            }
            
        }

        /// <summary>
        /// An empty or null message shows the regular message text; anything else hides it and
        /// shows the error text instead.
        /// </summary>
        private void SetErrorMessage(string message) {
            if (string.IsNullOrEmpty(message)) {
                MessageText.enabled = true;
                ErrorMessageText.enabled = false;
                ErrorMessageText.text = string.Empty;
            }
            else {
                MessageText.enabled = false;
                ErrorMessageText.enabled = true;
                ErrorMessageText.text = message;
            }
        }
        
        /// <summary>
        /// Debounce: each new call stops the pending coroutine (the one in timer, which the caller
        /// then replaces by this one), so only the action from the last call within the delay runs.
        /// </summary>
        IEnumerator ExecuteWithDelay(float delay, Action action) {
            if (timer != null) {
                StopCoroutine(timer);
            }
            
            lastAction = action;
            yield return new WaitForSecondsRealtime(delay);
            // Cleared once the wait ends, so later edits don't try to stop a coroutine that has
            // already finished.
            timer = null;
            
            Action executeAction = lastAction;
            lastAction = null;
            executeAction();
        }
    }
}
