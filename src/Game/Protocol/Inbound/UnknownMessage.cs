/*
 * Records a message whose four type bytes matched no known mnemonic. It keeps those bytes both raw
 * and as text for logging.
 */
using System;

namespace Game.Protocol.Inbound
{
    public struct UnknownMessage : IInboundMessage
    {
        private const string MNEMONIC = "UNKN";

        public readonly byte[] TypeBytes;
        public readonly string DisplayString;

        public UnknownMessage(byte[] typeBytes)
        {
            TypeBytes = new byte[4];
            // Copies the first four bytes, so later reuse of the caller's buffer leaves this
            // message unchanged. An array shorter than four bytes makes Array.Copy throw.
            Array.Copy(typeBytes, 0, TypeBytes, 0, 4);
            // ASCII decoding replaces any byte above 127 with '?'.
            DisplayString = System.Text.Encoding.ASCII.GetString(typeBytes, 0, 4);
        }

        public InboundMessageType Type
        {
            get { return InboundMessageType.UNKN; }
        }

        public override string ToString()
        {
            return string.Format("{0}: typeBytes=[{1}, {2}, {3}, {4}] type={5}", MNEMONIC, TypeBytes[0], TypeBytes[1], TypeBytes[2], TypeBytes[3], DisplayString);
        }
    }
}
