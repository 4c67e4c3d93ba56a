/*
 * Builds the outbound TIME message: four type bytes followed by the one-byte Id, five bytes in
 * all.
 */
using System;
using System.IO;

namespace Game.Protocol.Outbound
{
	public struct TimeMessage : IOutboundMessage
	{
		private const string MNEMONIC = "TIME";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly byte Id;

		public TimeMessage(byte id)
		{
			Id = id;
		}

		public OutboundMessageType Type
		{
			get { return OutboundMessageType.TIME; }
		}
			
		public void Serialize(BinaryWriter writer)
		{
			writer.Write(TypeBytes, 0, 4);
			// Write(byte) emits exactly one byte.
			writer.Write(Id);
		}

		public override string ToString()
		{
			return string.Format("{0}: id={1}", "<" + MNEMONIC, Id);
		}
	}
}
