/*
 * Builds the outbound ANSW message: the four type bytes, then round and answer as one byte each,
 * six bytes in all.
 */
using System;
using System.IO;

namespace Game.Protocol.Outbound
{
	public struct AnswMessage : IOutboundMessage
	{
		private const string MNEMONIC = "ANSW";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly int Round;
		public readonly int Answer;

		public AnswMessage(int round, int answer)
		{
			Round = round;
			Answer = answer;
		}

		public OutboundMessageType Type
		{
			get { return OutboundMessageType.ANSW; }
		}
			
		public void Serialize(BinaryWriter writer)
		{
			writer.Write(TypeBytes, 0, 4);
			// The casts keep only the low 8 bits, so round 256 goes out as 0 and answer -1 goes
			// out as 255.
			writer.Write((byte)Round);
			writer.Write((byte)Answer);
		}

		public override string ToString()
		{
			return string.Format("{0}: round={1}, answer={2}", "<" + MNEMONIC, Round, Answer);
		}
	}
}
