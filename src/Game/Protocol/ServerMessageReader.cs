/*
 * Reads one server message per call from a binary stream. Four type bytes are read and combined
 * into a big-endian uint, and that value picks the message class whose constructor reads the rest
 * of the body from the same reader. The caller supplies a server time offset, which only some
 * message types take. The reader and the type buffer are kept across calls, so one call must
 * finish before the next starts. After a call, the stream position depends on how much the chosen
 * constructor read.
 */
using System;
using System.IO;
using Game.Protocol.Inbound;
using Game.Protocol.Inbound.Powerups;

namespace Game.Protocol
{
    public sealed class ServerMessageReader
    {
        /// <summary>
        /// This reader is handed to every message constructor, which reads its body from it. The
        /// stream reaches the next type header only if each constructor reads exactly its own body.
        /// </summary>
        private readonly BinaryReader reader;

        /// <summary>
        /// These are four-byte type codes compared against the header built in ReadNext; most of
        /// them have a case in the switch.
        /// </summary>
        private const uint ID_WAIT = 0x57414954;
        private const uint ID_GOTO = 0x474F544F;
        private const uint ID_GAME = 0x47414D45;
        private const uint ID_TIME = 0x54494D45;
        private const uint ID_PREP = 0x50524550;
        private const uint ID_QUIZ = 0x5155495A;
        private const uint ID_ANSW = 0x414E5357;
        private const uint ID_THEY = 0x54484559;
        private const uint ID_TRUE = 0x54525545;
        private const uint ID_OVER = 0x4F564552;
        private const uint ID_PU01 = 0x50553031;
        private const uint ID_PU02 = 0x50553032;
        private const uint ID_PU03 = 0x50553033;
        private const uint ID_PU04 = 0x50553034;
        private const uint ID_PU05 = 0x50553035;
        private const uint ID_PU06 = 0x50553036;
        private const uint ID_PU07 = 0x50553037;
        private const uint ID_PU08 = 0x50553038;
        private const uint ID_PU09 = 0x50553039;
        private const uint ID_AT01 = 0x41543031;
        private const uint ID_AT02 = 0x41543032;
        private const uint ID_AT03 = 0x41543033;

        /// <summary>
        /// Reused on every call; an UnknownMessage built from it takes a copy of its four bytes.
        /// </summary>
        private readonly byte[] typeBytes = new byte[4];

        public ServerMessageReader(BinaryReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// ReadNext blocks until a full header has been read. serverTimeOffset is passed on only to
        /// PrepMessage and TimewarpAttackMessage.
        /// </summary>
        public IInboundMessage ReadNext(TimeSpan serverTimeOffset)
        {
            // A read may return fewer bytes than asked, so it is repeated until all four are in;
            // the end of the stream before them throws, as a short message body does.
            for (int count = 0, read; count < 4; count += read)
            {
                if ((read = reader.Read(typeBytes, count, 4 - count)) == 0)
                {
                    throw new EndOfStreamException();
                }
            }

            // Big-endian: the first byte goes into the top eight bits, so bytes 0x12 0x34 0x56
            // 0x78 give 0x12345678. The uint casts keep a first byte of 0x80 or more from making
            // the shift negative.
            uint type = ((uint)typeBytes[0] << 24) + ((uint)typeBytes[1] << 16) + ((uint)typeBytes[2] << 8) + typeBytes[3];

            switch (type)
            {
                case ID_GAME:
                    return new GameMessage(reader);
                case ID_PREP:
                    return new PrepMessage(reader, serverTimeOffset);
                case ID_QUIZ:
                    return new QuizMessage(reader);
                case ID_ANSW:
                    return new AnswMessage(reader);
                case ID_TRUE:
                    return new TrueMessage(reader);
                case ID_THEY:
                    return new TheyMessage(reader);
                case ID_TIME:
                    return new TimeMessage(reader);
                case ID_GOTO:
                    return new GotoMessage(reader);
                // This message has no body, so nothing more is read from the stream for it.
                case ID_OVER:
                    return new OverMessage();
                case ID_PU01:
                    return new SingleHintMessage(reader);
                case ID_PU02:
                    return new DoubleHintMessage(reader);
                case ID_PU03:
                    return new SecondChanceMessage(reader);
                case ID_PU04:
                    return new FreezeMessage(reader);
                case ID_PU05:
                    return new BlackoutMessage(reader);
                case ID_PU06:
                    return new TimewarpMessage(reader);
                case ID_PU07:
                    return new ShieldMessage(reader);
                case ID_PU08:
                    return new MirrorMessage(reader);
                case ID_PU09:
                    return new ReflectMessage(reader);
                case ID_AT01:
                    return new FreezeAttackMessage(reader);
                case ID_AT02:
                    return new BlackoutAttackMessage(reader);
                case ID_AT03:
                    return new TimewarpAttackMessage(reader, serverTimeOffset);

                // Nothing past the four type bytes is read on this path, so the next call starts
                // at the byte right after them.
                default:
                    // IDs declared above but not listed in the switch, such as ID_WAIT, also end
                    // up here.
                    return new UnknownMessage(typeBytes);
            }
        }
    }
}
