/*
 * Moves one GameProtocolManager back and forth between two hosts. OnEnable starts the protocol on
 * the current host. A coroutine then swaps to the next host every three seconds of real time, for
 * as long as the component stays active and enabled. OnDisable ends the protocol.
 */
using System.Collections;
using Commons.Unity.Logging;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Debugging
{
    using Game.Services;

    [RequireComponent(typeof(Text))]
    public sealed class DebugGameProtocol : MonoBehaviour
    {
        private const string TAG = "DebugGameProtocol";

        private Text text;

        /// <summary>
        /// urlIdx keeps its value across disable and enable, so a restart begins on the host last
        /// swapped to.
        /// </summary>
        private int urlIdx;
        private readonly GameProtocolManager game = new GameProtocolManager();

        private readonly string[] urls =
        {
            "cube1.dev.quizhost.example",
            "cubecontrol1.dev.quizhost.example"
        };

        internal void OnEnable()
        {
            this.text = this.GetComponent<Text>();
            this.text.text += "Game Starting\n";

            game.StartProtocol(this.urls[this.urlIdx], 5555, 2, 1);
            StartCoroutine("SwapProtocol");
        }

        private IEnumerator SwapProtocol()
        {
            while (isActiveAndEnabled)
            {
                yield return new WaitForSecondsRealtime(3);
                // Wraps around the array, so with two hosts the index alternates 0, 1, 0.
                this.urlIdx = (this.urlIdx + 1) % this.urls.Length;
                this.game.SwapProtocol(this.urls[this.urlIdx], 5555, 2, 1);
            }
        }

        internal void OnDisable()
        {
            game.EndProtocol();
            this.text.text += "Game Stopped\n";
        }

        /** Interface to the in-app logging system */
        static readonly UnityDebugLogger Log = Services.Current.UnityDebugLogger;
    }
}
