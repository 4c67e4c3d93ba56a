/*
 * Parses THEY, which holds a round and the opponent's answer.
 */
using System.IO;

namespace Game.Protocol.Inbound
{
    public struct TheyMessage : IInboundMessage
    {
        private const string MNEMONIC = "THEY";
        public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

        public readonly int Round;
        public readonly int OpponentAnswer;

        internal TheyMessage(BinaryReader reader)
        {
            Round = reader.ReadByte();
            // The answer travels in a block that starts with a size byte, and only the block's
            // first entry is kept.
            var size = reader.ReadByte();
            if (size > 0)
            {
                OpponentAnswer = reader.ReadSByte();
                // Values outside -1..3 become -1. For example, 7 gives -1 and 2 stays 2.
                if (OpponentAnswer < -1 || OpponentAnswer > 3) OpponentAnswer = -1;
                size--;
                // The rest of the block is read and thrown away, so the stream ends past the whole
                // block. For example, size 3 with bytes 2, 5, 7 keeps 2 and skips 5 and 7.
                while (size > 0)
                {
                    reader.ReadSByte();
                    size--;
                }
            }
            else
            {
                // An empty block is recorded as -1.
                OpponentAnswer = -1;
            }
        }

        /// <summary>
        /// Stores opponentAnswer as given, without the range check.
        /// </summary>
        internal TheyMessage(int round, int opponentAnswer)
        {
            Round = round;
            OpponentAnswer = opponentAnswer;
        }

        public InboundMessageType Type
        {
            get { return InboundMessageType.THEY; }
        }

        public override string ToString()
        {
            return string.Format("{0}: round={1} opponentAnswer={2}", MNEMONIC, Round, OpponentAnswer);
        }
    }
}
