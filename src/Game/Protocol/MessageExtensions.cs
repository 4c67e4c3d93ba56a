/*
 * Turns four-letter mnemonics into the byte arrays that each message's TypeBytes holds. It also
 * gives inbound and outbound messages a shared debug string.
 */
using System;
using System.Text;
using Game.Protocol.Inbound;
using Game.Protocol.Outbound;

namespace Game.Protocol
{
    public static class MessageExtensions
    {
        public static byte[] MnemonicToBytes(string mnemonic)
        {
            // ASCII encodes each character as one byte, so this requires exactly four characters.
            // A throw inside a static TypeBytes initializer surfaces as a
            // TypeInitializationException.
            if (Encoding.ASCII.GetByteCount(mnemonic) != 4) throw new ArgumentException("The mnemonic has to contain exactly 4 ASCII characters", "mnemonic");

            return Encoding.ASCII.GetBytes(mnemonic);
        }

		public static string ToDebugString(this IInboundMessage message)
		{
			// Runs the message's own ToString override.
			return message.ToString();
		}

		public static string ToDebugString(this IOutboundMessage message)
		{
			return message.ToString();
		}
    }
}
