/*
 * Game protocol session: StartProtocol opens it for a host, port, game and player;
 * MessagesAvailable counts messages waiting for Receive.
 */
using System;

using Game.Protocol.Inbound;
using Game.Protocol.Outbound;


namespace Game.Services
{
    public interface IGameProtocolManager
    {
        bool Ready { get; }

        bool Error { get; }

        Exception Exception { get; }

        void StartProtocol(string hostname, Int32 port, Int64 gameId, Int64 playerId);

        void EndProtocol();

        Int32 MessagesAvailable { get; }

        IInboundMessage Receive();

        /// <summary>
        /// The second message is optional and defaults to null.
        /// </summary>
        void Send(IOutboundMessage firstMessage, IOutboundMessage secondMessage = null);
    }
}
