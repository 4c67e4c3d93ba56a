/*
 * Outgoing messages report their type and write themselves to a BinaryWriter.
 */
using System.IO;

namespace Game.Protocol.Outbound
{
    public interface IOutboundMessage
    {
        OutboundMessageType Type { get; }

        void Serialize(BinaryWriter writer);
    }
}
