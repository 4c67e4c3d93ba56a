/*
 * Builds GONE, whose serialized form is just its four type bytes with no payload.
 */
using System;
using System.IO;

namespace Game.Protocol.Outbound
{
	public struct GoneMessage : IOutboundMessage
	{
		private const string MNEMONIC = "GONE";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public OutboundMessageType Type
		{
			get { return OutboundMessageType.GONE; }
		}
			
		public void Serialize(BinaryWriter writer)
		{
			writer.Write(TypeBytes, 0, 4);
		}

		public override string ToString()
		{
			// The log string is the mnemonic with a "<" in front.
			return string.Format("{0}", "<" + MNEMONIC);
		}
	}
}
