/*
 * Parses TRUE, which holds round, correct answer, the player's own answer and a score, or builds
 * the same message from values.
 */
using System.IO;

namespace Game.Protocol.Inbound
{
    public struct TrueMessage : IInboundMessage
    {
        private const string MNEMONIC = "TRUE";
        public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly int Round;
		public readonly int CorrectAnswer;
		public readonly int MyAnswer;
		public readonly int Score;

        public TrueMessage(BinaryReader reader)
        {
            Round = reader.ReadByte();
			// Read unsigned, and mapped to -1 when it is above 3.
			CorrectAnswer = reader.ReadByte();
			if (CorrectAnswer < -1 || CorrectAnswer > 3) CorrectAnswer = -1;
			// Read signed so that -1 survives, and values outside -1..3 become -1. For example, a
			// byte of 0xFE reads as -2 and becomes -1.
			MyAnswer = reader.ReadSByte();
			if (MyAnswer < -1 || MyAnswer > 3) MyAnswer = -1;
			// Unsigned 16-bit, so the score is in 0..65535.
			Score = reader.ReadUInt16();
        }

		/// <summary>
		/// Stores the values unchanged, because clamping applies only to wire input.
		/// </summary>
		internal TrueMessage(int round, int correctAnswer, int myAnswer, int score)
		{
			Round = round;
			CorrectAnswer = correctAnswer;
			MyAnswer = myAnswer;
			Score = score;
		}

        public InboundMessageType Type
        {
            get { return InboundMessageType.TRUE; }
        }

        public override string ToString()
        {
			return string.Format("{0}: round={1}, correctAnswer={2} myAnswer={3} score={4}", MNEMONIC, Round, CorrectAnswer, MyAnswer, Score);
        }
    }
}
