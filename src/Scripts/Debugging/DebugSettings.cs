/*
 * Backs a debug screen. Start fills its toggle, dropdowns, input fields and copyable text rows
 * from application, device and service state, and the public methods are UI handlers that change
 * settings or trigger test actions. The single-player flag and the chosen server index are static,
 * so they outlive this component and are put back into the controls whenever Start runs again.
 * Changing the question set or the server rewrites the shared REST client's X-App-Id header or
 * command server, then reloads user state and leaderboards. The sharing handlers ask the native
 * plugin whether a service exists and report unsupported ones in DebugMessage.
 */
using System;
using System.Text;
using Game.Model.Shared;
using Game.Services;
using JetBrains.Annotations;
using Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
#pragma warning disable 162

namespace Scripts.Debugging {
    public class DebugSettings : MonoBehaviour {
        /// <summary>
        /// Static, so the value set by ChangeSinglePlayer lasts for the whole process rather than
        /// for this object; Start copies it back into the toggle.
        /// </summary>
        public static bool EnableSinglePlayer = false;

        /// <summary>
        /// Its full text is shown unchanged as the build number.
        /// </summary>
        public TextAsset BuildInfo;
        public Toggle toggle;

        public Dropdown questionsDropdown;
        public Dropdown serverDropdown;
        public InputField UrlInputField;
        public InputField DebugInputField;

        public TextWithCopy UnityVersion;
        public TextWithCopy AppVersion;
        public TextWithCopy BuildNumber;
        public TextWithCopy DeviceModel;
        public TextWithCopy DeviceId;
        public TextWithCopy PushToken;
        public TextWithCopy PushMessage;

        /// <summary>
        /// Remembers the last index passed to ChangeServer across instances. Only the dropdown
        /// position is kept, not the server address.
        /// </summary>
        private static int selectedServerIndex = 0;

        public Text DebugMessage;

        private void Start() {
            toggle.isOn = EnableSinglePlayer;
            // Maps the current X-App-Id header back to a dropdown index, the inverse of
            // ChangeQuestions: the two debug ids give 1 and 2, and any other value gives 0.
            var value = 0;
            var appId = Services.Current.RESTManager.Client.CustomHeaders["X-App-Id"];
            if (appId == "com.memorabilia.garvevandebug.football")
                value = 1;
            else if (appId == "com.memorabilia.garvevandebug.general")
                value = 2;
            questionsDropdown.value = value;
            serverDropdown.value = selectedServerIndex;
            UnityVersion.Text = Application.unityVersion;
            AppVersion.Text = Application.version;
            BuildNumber.Text = BuildInfo.text;
            DeviceId.Text = SystemInfo.deviceUniqueIdentifier;
            DeviceModel.Text = SystemInfo.deviceModel + "\n" + SystemInfo.deviceType;
            // A null push token is shown as an empty string.
            PushToken.Text = Services.Current.AnalyticsManager.PushToken ?? string.Empty;
            // Each report line is "label: value", for example "Opened: Yes".
            var format = "{0}: {1}\n";
            var builder = new StringBuilder();
            var lastMessage = Services.Current.AnalyticsManager.LastMessage;
            if (lastMessage != null) {
                builder.Append("Last Push Message:\n");
                // Error lines are written only when at least one of the two error fields is
                // non-empty, and then both are written, even if one of them is empty.
                if (!string.IsNullOrEmpty(lastMessage.Error) || !string.IsNullOrEmpty(lastMessage.ErrorDescription)) {
                    builder.AppendFormat(format, "Error", lastMessage.Error);
                    builder.AppendFormat(format, "Error Desc", lastMessage.ErrorDescription);
                }
                builder.AppendFormat(format, "ID", lastMessage.MessageId);
                builder.AppendFormat(format, "Opened", lastMessage.NotificationOpened ? "Yes" : "No");
                builder.AppendFormat(format, "RawData", lastMessage.RawData);
                // A null Data dictionary prints "Data: Empty". An empty but non-null one prints
                // "Data - 0 items:" with no entries after it.
                if (lastMessage.Data != null) {
                    builder.Append("Data - " + lastMessage.Data.Count + " items:\n");
                    foreach (var item in lastMessage.Data)
                        builder.AppendFormat(format, item.Key, item.Value);
                }
                else {
                    builder.Append("Data: Empty\n");
                }
            }
            else {
                builder.Append("No Push Message.\n");
            }
            PushMessage.Text = builder.ToString();
            // LastReceipt is put into an editable field so it can be selected and copied.
            DebugInputField.text = Services.Current.GameManager.LastReceipt;
            UrlInputField.text = "market://details?id=YOUR_APP_PACKAGE_ID";
        }

        [UsedImplicitly]
        public void OpenTestScene() {
            Services.Current.SceneManager.ChangeScene("TestScene");
        }

        [UsedImplicitly]
        public void ResetTutorial() {
            // Save is not called here, so the values depend on Unity writing PlayerPrefs later,
            // for example on quit.
            PlayerPrefs.SetInt("TutorialStep", -1);
            PlayerPrefs.SetInt("TutorialState", 0);
        }

        [UsedImplicitly]
        public void OpenUrl() {
            // Opens whatever text is in the URL field, exactly as typed.
            Services.Current.GameManager.OpenURL(UrlInputField.text);
        }

        [UsedImplicitly]
        public void OpenStoreLink() {
            Services.Current.GameManager.OpenURL("market://details?id=YOUR_APP_PACKAGE_ID");
        }

        [UsedImplicitly]
        public void RestorePurchases() {
            Services.Current.PurchaseManager.RestorePurchases();
        }

        [UsedImplicitly]
        public void ChangeSinglePlayer(bool isOn) {
            EnableSinglePlayer = isOn;
        }

        /// <summary>
        /// Index 0 and any index other than 1 or 2 select the default app id. The header is
        /// replaced on the shared REST client, so every later request carries it, and user state is
        /// reloaded straight away.
        /// </summary>
        [UsedImplicitly]
        public void ChangeQuestions(int selectedIndex) {
            var appId = string.Empty;
            switch (selectedIndex) {
                case 1:
                    appId = "com.memorabilia.garvevandebug.football";
                    break;
                case 2:
                    appId = "com.memorabilia.garvevandebug.general";
                    break;
                default:
                    appId = "eu.garvevan.nordaza";
                    break;
            }
            Services.Current.RESTManager.Client.CustomHeaders["X-App-Id"] = appId;
            RefreshUserState();
        }

        /// <summary>
        /// The index is stored before switching so Start can restore the dropdown later. Indices
        /// other than 1 and 2 fall through to the default server, and user state is then reloaded
        /// from the server just selected.
        /// </summary>
        [UsedImplicitly]
        public void ChangeServer(int selectedIndex) {
            selectedServerIndex = selectedIndex;
            switch (selectedIndex) {
                case 1:
                    Services.Current.SwitchCommandServer(new Uri("http://box.quizgame.example/v1"));
                    break;
                case 2:
                    Services.Current.SwitchCommandServer(new Uri("http://box.dev.quizstudio.example/v1"));
                    break;
                default:
                    Services.Current.SwitchCommandServer(new Uri("http://box.quizgame.example/v1"));
                    break;
            }
            RefreshUserState();
        }

        /// <summary>
        /// Competitions and leaderboards are invalidated before the new state is fetched.
        /// Leaderboards are requested only after GetState succeeds, and every result and failure
        /// callback is empty, so errors here are dropped silently.
        /// </summary>
        private void RefreshUserState() {
            Services.Current.GameModel.Competitions.Invalidate();
            Services.Current.GameModel.Leaderboards.Invalidate();
            Services.Current.GameManager.GetState(
                delegate {
                    Services.Current.GameManager.GetLeaderboards((leaderboards) => { }, (leaderboards) => { }, (reason) => { });
                },
                reason => {});
        }

        [UsedImplicitly]
        public void TestRating() {
            NativePluginsManager.ShowRateMyApp();
        }

        [UsedImplicitly]
        public void TestFaceookSharing() {
            NativePluginsManager.ShareViaFacebookOrTwitter();
        }

        [UsedImplicitly]
        public void TestTwitterSharing() {
            NativePluginsManager.ShareViaTwitter();
        }

        [UsedImplicitly]
        public void TestFacebookOrTwitterSharing() {
            NativePluginsManager.ShareViaFacebookOrTwitter();
        }

        public void TestAlertMessage() {
            NativePluginsManager.ShowAlertDialog("Test Alert", "Just testing alert message", "OK");
        }

        // Email
        public void ShareViaEmail() {

            // When mail is available, a composer with a subject and a screenshot attachment is
            // shown and its result goes to OnFinishedSharing. Otherwise the reason is logged and
            // shown in DebugMessage.
            if (NPBinding.Sharing.IsMailServiceAvailable()) {
                MailShareComposer _mailSharing = new MailShareComposer();
                _mailSharing.Subject = "Sample email";
                _mailSharing.AttachScreenShot();
                NPBinding.Sharing.ShowView(_mailSharing, OnFinishedSharing);
            }
            else {
                Debug.Log("Device doesn't support sending emails");

                DebugMessage.text = "Device doesn't support sending emails";
            }

        }

        // Message
        public void ShareViaMessage() {
            if (NPBinding.Sharing.IsMessagingServiceAvailable()) {
                MessageShareComposer _messageSharing = new MessageShareComposer();
                _messageSharing.Body = "This is a test message.";
                NPBinding.Sharing.ShowView(_messageSharing, OnFinishedSharing);
            }
            else {
                Debug.Log("Device doesn't support sending messages");

                DebugMessage.text = "Device doesn't support sending messages";
            }
        }

        // WhatsApp
        public void ShareViaWhatsApp() {
            if (NPBinding.Sharing.IsWhatsAppServiceAvailable()) {
                WhatsAppShareComposer _whatsAppSharing = new WhatsAppShareComposer();
                _whatsAppSharing.Text = "This is a test message.";
                NPBinding.Sharing.ShowView(_whatsAppSharing, OnFinishedSharing);
            }
            else {
                Debug.Log("Device doesn't support sharing on WhatsApp");

                DebugMessage.text = "Device doesn't support sharing on WhatsApp";
            }
        }

        // ShareSheet
        public void ShareViaShareSheet() {
            // Unlike the other sharing handlers, the share sheet is shown without first checking
            // whether the service is available.
            ShareSheet _shareSheet = new ShareSheet();
            _shareSheet.Text = "This is a test message.";
            _shareSheet.URL = "https://triviagame.example";

            // iPad support : Position display around touch point
            NPBinding.UI.SetPopoverPointAtLastTouchPosition();

            NPBinding.Sharing.ShowView(_shareSheet, OnFinishedSharing);
        }

        /// <summary>
        /// Completion callback shared by all four share views. It only logs the result.
        /// </summary>
        private void OnFinishedSharing(eShareResult _result) {
            Debug.Log("Finished sharing");
            Debug.Log("Share Result = " + _result);
        }
    }
}
