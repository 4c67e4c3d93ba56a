/*
 * Builds HERE: four type bytes followed by the round as one byte, five bytes in all.
 */
using System;
using System.IO;

namespace Game.Protocol.Outbound
{
	public struct HereMessage : IOutboundMessage
	{
		private const string MNEMONIC = "HERE";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly int Round;

		public HereMessage(int round)
		{
			Round = round;
		}

		public OutboundMessageType Type
		{
			get { return OutboundMessageType.HERE; }
		}
			
		public void Serialize(BinaryWriter writer)
		{
			writer.Write(TypeBytes, 0, 4);
			// Only the low 8 bits of Round are sent, so only rounds 0..255 arrive intact.
			writer.Write((byte)Round);
		}

		public override string ToString()
		{
			return string.Format("{0}: round={1}", "<" + MNEMONIC, Round);
		}
	}
}
