/*
 * Represents the OVER message, which carries no payload and has only its type and mnemonic.
 */
using System;

namespace Game.Protocol.Inbound
{
    public struct OverMessage : IInboundMessage
    {
        private const string MNEMONIC = "OVER";
        public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

        public InboundMessageType Type
        {
            get { return InboundMessageType.OVER; }
        }
        
        public override string ToString ()
        {
            // Yields just the four-letter mnemonic, since there are no fields to show.
            return MNEMONIC;
        }
    }
}
