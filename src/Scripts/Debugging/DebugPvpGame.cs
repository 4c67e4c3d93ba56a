/*
 * Starts two PvP games three seconds apart through the shared RESTManager. The first uses the
 * client's current headers, and the second first sets X-Authenticate to a given token. Each
 * successful reply is parsed as an ActiveGame and passed to its QuizManager.
 */
using System.Collections;
using Commons.Unity.Logging;
using UnityEngine;

namespace Scripts.Debugging
{
    using CI.HttpClient;

    using Game.Model.Client;
    using Game.Services;

    using JetBrains.Annotations;

    public sealed class DebugPvpGame : MonoBehaviour
    {
        private const string TAG = "DebugPvpGame";

        public QuizManager QuizManager1;
        public QuizManager QuizManager2;

        private readonly RESTManager RESTManager = Services.Current.RESTManager;

        internal IEnumerator Start()
        {
            this.StartNewGame(this.QuizManager1);
            yield return new WaitForSecondsRealtime(3);
            this.StartNewGame(this.QuizManager2, "DEV_AUTH_TOKEN_PLACEHOLDER");
        }

        private void StartNewGame(QuizManager quizManager, [CanBeNull] string authToken = null)
        {
            // Piggyback on the request to impersonate a specific player ID
            if (authToken != null)
            {
                this.RESTManager.Client.CustomHeaders["X-Authenticate"] = authToken;
            }

            // Every reply, failed or not, sets X-Authenticate back to the device id. Until a reply
            // arrives, the override stays on the shared client and applies to any other request it
            // sends.
            this.RESTManager.Post("/game/pvp", (HttpResponseMessage<string> r) =>
            {
                this.RESTManager.Client.CustomHeaders["X-Authenticate"] = SystemInfo.deviceUniqueIdentifier;

                if (r.IsSuccessStatusCode)
                {
                    var game = JsonUtility.FromJson<ActiveGame>(r.Data);
                    quizManager.StartGame(game);
                }
            });
        }

        /** Interface to the in-app logging system */
        static readonly UnityDebugLogger Log = Services.Current.UnityDebugLogger;
    }
}
