/*
 * Builds a powerup request whose type bytes are "PU" followed by the Id as two ASCII digits, then
 * the round as one byte.
 */
using System;
using System.IO;

namespace Game.Protocol.Outbound
{
	public struct PUxxMessage : IOutboundMessage
	{
		private const string MNEMONIC = "PUxx";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly byte Id;
		public readonly int Round;

		public PUxxMessage(byte id, int round)
		{
			Id = id;
			Round = round;
		}

		public OutboundMessageType Type
		{
			get { return OutboundMessageType.PUxx; }
		}
			
		public void Serialize(BinaryWriter writer)
		{
			// Only "PU" is taken from TypeBytes, and the last two characters come from Id.
			writer.Write(TypeBytes, 0, 2);
			// Id 7 writes '0' then '7', giving PU07. Ids from 0 to 99 give two decimal digits.
			writer.Write((byte)('0' + (Id / 10)));
			writer.Write((byte)('0' + (Id % 10)));
			writer.Write((byte)Round);
		}

		public override string ToString()
		{
			// Pads Ids below 10 with "0", so the logged mnemonic matches the bytes sent.
			return string.Format("{0}: round={1}", "<" + MNEMONIC.Replace("xx", (Id < 10 ? "0" : string.Empty) + Id), Round);
		}
	}
}
