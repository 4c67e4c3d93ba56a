/*
 * Represents an inbound ANSW message holding one round's answer result. It is either parsed from a
 * binary payload or built directly from values.
 */
using System.IO;

namespace Game.Protocol.Inbound
{
	public struct AnswMessage : IInboundMessage
	{
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes("ANSW");
		private const string MNEMONIC = "ANSW";

		public readonly int Round;
		public readonly bool IsOpponent;
		public readonly int Time;
		public readonly int Score;


		/// <summary>
		/// Fields are read in this fixed order: one byte each for round, flag and signed time, then
		/// a little-endian ushort score. Round ranges 0–255 and score 0–65535, while time can be
		/// negative.
		/// </summary>
		internal AnswMessage(BinaryReader reader)
		{
			Round = reader.ReadByte();
			IsOpponent = reader.ReadBoolean();
			Time = reader.ReadSByte();
			Score = reader.ReadUInt16();
		}

		internal AnswMessage(int round, bool isOpponent, int time, int score)
		{
			Round = round;
			IsOpponent = isOpponent;
			Time = time;
			Score = score;
		}

		public InboundMessageType Type { get { return InboundMessageType.ANSW; } }
		public override string ToString() { return string.Format("{0}: round={1}, isOpponent={2} time={3} score={4}", MNEMONIC, Round, IsOpponent, Time, Score); }
	}
}
