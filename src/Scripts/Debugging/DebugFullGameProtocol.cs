/*
 * Starts two game protocol sessions at once. OnEnable sends two empty POSTs to the same command
 * server. For each successful reply it parses the body as an ActiveGame and starts one of two
 * GameProtocolManager instances on the host, port, game and player given in the reply. Each
 * callback is tied to its own manager, so the order the replies arrive in does not matter.
 * OnDisable ends both managers and adds a status line.
 */
using System;
using System.Text;
using Commons.Unity.Logging;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Debugging
{
    using CI.HttpClient;

    using Game.Model.Client;
    using Game.Services;

    [RequireComponent(typeof(Text))]
    public sealed class DebugFullGameProtocol : MonoBehaviour
    {
        private const string TAG = "DebugGameProtocol";

        private Text text;

        private readonly GameProtocolManager game = new GameProtocolManager();
        private readonly GameProtocolManager game2 = new GameProtocolManager();

        private readonly Uri commandServer = new Uri("http://box1.dev.quizhost.example:5050/game/pvp");

        internal void OnEnable()
        {
            this.text = this.GetComponent<Text>();
            // Appends instead of replacing, so each enable/disable cycle adds more lines to the
            // existing text.
            this.text.text += "Game Starting\n";

            var httpClient = new HttpClient();
            httpClient.Timeout = 5000;
            httpClient.ReadWriteTimeout = 5000;
            httpClient.KeepAlive = false;

            var content = new StringContent(string.Empty, Encoding.UTF8);

            httpClient.Post(
                this.commandServer,
                content,
                r =>
                {
                    // A reply that comes after OnDisable ended the protocols starts nothing.
                    if (r.IsSuccessStatusCode && this.isActiveAndEnabled)
                    {
                        // A failed reply starts nothing, and that manager stays idle until the
                        // next enable.
                        var activeGame = JsonUtility.FromJson<ActiveGame>(r.Data);
                        this.game.StartProtocol(activeGame.EndpointUri.Host, activeGame.EndpointUri.Port, activeGame.GameId, activeGame.PlayerId);
                    }
                });

            httpClient.Post(
                this.commandServer,
                content,
                r =>
                {
                    if (r.IsSuccessStatusCode && this.isActiveAndEnabled)
                    {
                        var activeGame = JsonUtility.FromJson<ActiveGame>(r.Data);
                        this.game2.StartProtocol(activeGame.EndpointUri.Host, activeGame.EndpointUri.Port, activeGame.GameId, activeGame.PlayerId);
                    }
                });
        }

        internal void OnDisable()
        {
            this.game.EndProtocol();
            this.game2.EndProtocol();
            this.text.text += "Game Stopped\n";
        }

        /** Interface to the in-app logging system */
        static readonly UnityDebugLogger Log = Services.Current.UnityDebugLogger;
    }
}
