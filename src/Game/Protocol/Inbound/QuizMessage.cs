/*
 * Holds the QUIZ message: round, question id, question text and a variable-length list of answers.
 * The reader constructor reads a count byte and then that many strings. The internal constructor
 * keeps the array reference it is given.
 */
using System.IO;

namespace Game.Protocol.Inbound
{
    public struct QuizMessage : IInboundMessage
    {
        private const string MNEMONIC = "QUIZ";
        public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly int Round;
		public readonly long QuestionId;
        public readonly string Question;
        public readonly string[] Answers;

        public QuizMessage(BinaryReader reader)
        {
            Round = reader.ReadByte();
			QuestionId = reader.ReadInt64();
			Question = reader.ReadString();
            // The count is one unsigned byte, so there are at most 255 answers. A count of 0
            // leaves an empty array.
            byte answerCount = reader.ReadByte();
            Answers = new string[answerCount];
            for (int i = 0; i < answerCount; i++)
            {
                // Each answer is a length-prefixed string, read in order so that index i matches
                // the sender's answer i.
                Answers[i] = reader.ReadString();
            }
        }

		internal QuizMessage(int round, long questionId, string question, string[] answerArray)
		{
			Round = round;
			QuestionId = questionId;
			Question = question;
			// The array is not copied, so later changes the caller makes to it show here. A null
			// array makes ToString throw on Answers.Length.
			Answers = answerArray;
		}

        public InboundMessageType Type
        {
            get { return InboundMessageType.QUIZ; }
        }

        public override string ToString()
        {
			return string.Format("{0}: round={1}, answers={2}, qid={3} q={4}", MNEMONIC, Round, Answers.Length, QuestionId, Question);
        }
    }
}
