/*
 * Carries the six tokens a player may be identified by (app, device, Facebook, Game Center, Play
 * Services and selection) as one serializable value. The public constructor lets code outside this
 * assembly build it, and the getters only read the stored strings.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PlayerCredentials
    {
        [SerializeField] private string appToken;
        [SerializeField] private string deviceToken;
        [SerializeField] private string facebookToken;
        [SerializeField] private string gameCenterToken;
        [SerializeField] private string playServicesToken;
        [SerializeField] private string selectionToken;

        /// <summary>
        /// Any token may be null; each is stored as given, with no checks and no token required.
        /// </summary>
        public PlayerCredentials(
            string appToken,
            string deviceToken,
            string facebookToken,
            string gameCenterToken,
            string playServicesToken,
            string selectionToken)
        {
            this.appToken = appToken;
            this.deviceToken = deviceToken;
            this.facebookToken = facebookToken;
            this.gameCenterToken = gameCenterToken;
            this.playServicesToken = playServicesToken;
            this.selectionToken = selectionToken;
        }

        public string AppToken => appToken;
        public string DeviceToken => deviceToken;
        public string FacebookToken => facebookToken;
        public string GameCenterToken => gameCenterToken;
        public string PlayServicesToken => playServicesToken;
        public string SelectionToken => selectionToken;
    }
}
