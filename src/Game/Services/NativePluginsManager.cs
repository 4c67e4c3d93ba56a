/*
 * Static wrappers over the VoxelBusters native plugin bindings for app-rating prompts, social
 * sharing and a single-button alert. Rating calls run only while the RateMyApp setting is enabled.
 * Each Facebook or Twitter share checks that the service is available first and otherwise shows an
 * alert asking the user to log in. Every share view reports its result to OnFinishedSharing, which
 * only logs it.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Game.Services
{
	public static class NativePluginsManager
    {
        #region Utility APIs

        public static void ShowRateMyApp()
        {
            if (NPSettings.Utility.RateMyApp.IsEnabled)
            {
                NPBinding.Utility.RateMyApp.AskForReview();
            }
        }

        /// <summary>
        /// Returns false whether or not the parameters were updated.
        /// </summary>
        public static bool UpdateParameters()
        {
            if (NPSettings.Utility.RateMyApp.IsEnabled)
            {
                NPBinding.Utility.RateMyApp.UpdateParameters();
            }
            return false;
        }

        public static bool RateMyAppEnabled
        {
            get { return NPSettings.Utility.RateMyApp.IsEnabled; }
            // Changing this at runtime also decides whether ShowRateMyApp and UpdateParameters
            // call the plugin.
            set { NPSettings.Utility.RateMyApp.IsEnabled = value; }
        }

        #endregion

        #region Sharing APIs

        public static void ShareViaFacebookOrTwitter()
        {
            // Either service being available is enough; the sheet carries fixed text.
            if (NPBinding.Sharing.IsFBShareServiceAvailable() || NPBinding.Sharing.IsTwitterShareServiceAvailable())
            {
                var shareComposer = new SocialShareSheet
                {
                    Text = "This is a test message."
                };

                NPBinding.Sharing.ShowView(shareComposer, OnFinishedSharing);
            }
            else
            {
                Debug.Log("Facebook or Twitter not available.");
                ShowAlertDialog("Log in to Facebook or Twitter", "Please log in to Facebook or Twitter on your device.", "OK");
            }
        }

        public static void ShareViaFacebook()
        {
            if (NPBinding.Sharing.IsFBShareServiceAvailable())
            {
                var shareComposer = new FBShareComposer();
                // Attaches a screenshot and sets no text.
                shareComposer.AttachScreenShot();
                NPBinding.Sharing.ShowView(shareComposer, OnFinishedSharing);
            }
            else
            {
                Debug.Log("Facebook not available.");
                ShowAlertDialog("Log in to Facebook", "Please log in to Facebook on your device.", "OK");
            }
        }

        public static void ShareViaTwitter()
        {
            if (NPBinding.Sharing.IsTwitterShareServiceAvailable())
            {
                var shareComposer = new TwitterShareComposer
                {
                    Text = "This is a test message."
                };
                NPBinding.Sharing.ShowView(shareComposer, OnFinishedSharing);
            }
            else
            {
                Debug.Log("Device doesn't support posting on Twitter");
                ShowAlertDialog("Log in to Twitter", "Please log in to Twitter on your device.", "OK");
            }
        }

        public static void ShareViaShareSheet(string messageText)
        {
            // Unlike the other share methods, this one checks no service availability and uses the
            // caller's text with a fixed URL.
            var shareSheet = new ShareSheet();
            shareSheet.Text = messageText;
            shareSheet.URL = "https://share.example";
            
            NPBinding.Sharing.ShowView(shareSheet, OnFinishedSharing);
        }

        public static bool IsFacebookAvailable()
        {
            return NPBinding.Sharing.IsFBShareServiceAvailable();
        }

        public static bool IsTwitterAvailable()
        {
            return NPBinding.Sharing.IsTwitterShareServiceAvailable();
        }

        #endregion

        #region UI APIs

        public static void ShowAlertDialog(string title, string message, string buttonText)
        {
            // The callback is null, so the dismissal of the dialog is not observed.
            NPBinding.UI.ShowAlertDialogWithSingleButton(title, message, buttonText, null);
        }

        #endregion

        #region Sharing Callbacks

        private static void OnFinishedSharing(eShareResult _result)
        {
            // Logs the outcome only; no caller is told whether sharing succeeded.
            Debug.Log("Finished sharing");
            Debug.Log("Share Result = " + _result);
        }
        
        #endregion
    }
}
