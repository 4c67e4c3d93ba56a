/*
 * Extends the shared game info with a Uri parsed from its Endpoint string; the constructor builds
 * it, and EndpointUri rebuilds it lazily if the field is ever null. An Endpoint that is not a
 * valid absolute URI makes the Uri constructor throw.
 */
using System;
using Game.Model.Shared;

namespace Game.Model.Client
{
    public sealed class ActiveGame : ActiveGameInfo
    {
        private Uri endpointUri;

        internal ActiveGame(ActiveGameInfo activeGameInfo) : base(activeGameInfo.Endpoint, activeGameInfo.GameId, activeGameInfo.PlayerId, activeGameInfo.SinglePlayer)
        {
            this.endpointUri = new Uri(activeGameInfo.Endpoint);
        }

        public Uri EndpointUri
        {
            get
            {
                if (this.endpointUri == null)
                {
                    this.endpointUri = new Uri(Endpoint);
                }

                return this.endpointUri;
            }
        }
    }
}
