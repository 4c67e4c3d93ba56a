/*
 * Checks the TCP game protocol's message codecs byte for byte. Outbound messages are serialised
 * into a memory stream through the big-endian writer and compared as spaced hex. Inbound hex is
 * fed to the server message reader, and the message it returns is flattened by reflection into
 * "Name=value" text. The reader is also driven from a stream that yields one byte per read and
 * from a drained stream. Dump and Format give every message type the same text shape, so one
 * expected string per case covers all of its public fields and properties.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Commons;
using Game.Protocol;
using Game.Protocol.Outbound;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The TCP game protocol: 4-byte ASCII tags, big-endian integers, strings as a 7-bit encoded
    /// UTF-8 byte count then the bytes.
    /// </summary>
    public class ProtocolTests
    {
        /// <summary>
        /// Shared by every case that carries a time, so all of their expected times follow from
        /// this one value.
        /// </summary>
        private const string Time1500 = "00 00 01 5D 3E F7 98 00"; // 1500000000000 ms = 2017-07-14T02:40:00Z

        /// <summary>
        /// A property is used because TheoryData can hold message objects, which attribute
        /// arguments cannot; each message is paired with the exact bytes it must produce.
        /// </summary>
        public static TheoryData<IOutboundMessage, string> Outbound => new TheoryData<IOutboundMessage, string>
        {
            { new AuthMessage(2, 1, 3), "41 55 54 48 00 00 00 00 00 00 00 02 00 00 00 00 00 00 00 01 00 03" },
            { new Protocol.Outbound.TimeMessage(TimeMessageType.Sender), "54 49 4D 45 01" },
            { new Protocol.Outbound.AnswMessage(3, -1), "41 4E 53 57 03 FF" },
            { new PUxxMessage(5, 2), "50 55 30 35 02" },
            { new HereMessage(256), "48 45 52 45 00" },
            { new GoneMessage(), "47 4F 4E 45" },
        };

        [Theory]
        [MemberData(nameof(Outbound))]
        public void OutboundMessageIsWrittenInWireOrder(IOutboundMessage message, string expected)
        {
            var stream = new MemoryStream();
            // The writer wraps the stream directly, so ToArray holds exactly what the message
            // wrote, with nothing before or after it.
            message.Serialize(new BigEndianBinaryWriter(stream, Encoding.UTF8));
            // BitConverter gives dash-separated upper-case hex; swapping dashes for spaces matches
            // the form the cases are written in.
            Assert.Equal(expected, BitConverter.ToString(stream.ToArray()).Replace('-', ' '));
        }

        [Theory]
        [InlineData("47 41 4D 45 06 68 C3 A9 6C 6C 6F 01 61 01 2C 03 42 6F 62 00 00 07",
            "PlayerName=héllo PlayerAvatarUrl=a PlayerScore=300 OpponentName=Bob OpponentAvatarUrl= OpponentScore=7 Type=GAME")]
        [InlineData("50 52 45 50 01 " + Time1500 + " 0F 03 01 02 03",
            "Round=1 Time=2017-07-14T02:40:02.0000000Z Seconds=15 Theme=3 Assists=1 Attacks=2 Defences=3 Type=PREP")]
        [InlineData("51 55 49 5A 02 00 00 00 00 00 00 01 02 02 51 3F 04 01 41 01 42 01 43 01 44",
            "Round=2 QuestionId=258 Question=Q? Answers=A,B,C,D Type=QUIZ")]
        [InlineData("41 4E 53 57 02 01 FB 01 02", "Round=2 IsOpponent=True Time=-5 Score=258 Type=ANSW")]
        [InlineData("54 52 55 45 03 07 FF 00 64", "Round=3 CorrectAnswer=-1 MyAnswer=-1 Score=100 Type=TRUE")]
        [InlineData("54 48 45 59 04 03 01 02 03", "Round=4 OpponentAnswer=1 Type=THEY")]
        [InlineData("54 48 45 59 04 00", "Round=4 OpponentAnswer=-1 Type=THEY")]
        [InlineData("54 49 4D 45 " + Time1500 + " 01", "Time=2017-07-14T02:40:00.0000000Z Id=1 Type=TIME")]
        [InlineData("47 4F 54 4F 14 74 63 70 3A 2F 2F 31 32 37 2E 30 2E 30 2E 31 3A 35 35 35 36 00 00 00 00 00 00 00 09 00 00 00 00 00 00 00 0A",
            "Uri=tcp://127.0.0.1:5556/ GameId=9 PlayerId=10 Type=GOTO Host=127.0.0.1 Port=5556")]
        [InlineData("4F 56 45 52", "Type=OVER")]
        [InlineData("50 55 30 31 01 02", "Wrong=2 Type=PUxx PowerupId=AssistRemoveOne Round=1")]
        [InlineData("50 55 30 32 01 00 09", "Wrong1=0 Wrong2=-1 Type=PUxx PowerupId=AssistRemoveTwo Round=1")]
        [InlineData("50 55 30 33 01 FF", "Wrong=-1 Type=PUxx PowerupId=AssistSecondChance Round=1")]
        [InlineData("50 55 30 34 02 01 01", "Type=PUxx PowerupId=AttackFreeze Round=2 Outcome=Protect Success=True")]
        [InlineData("50 55 30 35 02 00 00", "Type=PUxx PowerupId=AttackBlackout Round=2 Outcome=None Success=False")]
        [InlineData("50 55 30 36 02 03 01", "Type=PUxx PowerupId=AttackTimewarp Round=2 Outcome=Reflect Success=True")]
        [InlineData("50 55 30 37 03", "Type=PUxx PowerupId=DefenseShield Round=3")]
        [InlineData("50 55 30 38 03", "Type=PUxx PowerupId=DefenseDuplicate Round=3")]
        [InlineData("50 55 30 39 03", "Type=PUxx PowerupId=DefenseReflect Round=3")]
        [InlineData("41 54 30 31 04 02 05", "Time=5 Type=ATxx PowerupId=AttackFreeze Round=4 Outcome=Duplicate")]
        [InlineData("41 54 30 32 04 00 03", "Time=3 Type=ATxx PowerupId=AttackBlackout Round=4 Outcome=None")]
        [InlineData("41 54 30 33 04 01 " + Time1500,
            "RoundEndTime=2017-07-14T02:40:02.0000000Z Type=ATxx PowerupId=AttackTimewarp Round=4 Outcome=Protect")]
        [InlineData("57 41 49 54", "TypeBytes=87,65,73,84 DisplayString=WAIT Type=UNKN")]
        public void InboundMessageIsReadWholeFromWireOrder(string hex, string expected)
        {
            // Each space-separated pair is parsed as one base-16 byte, so case strings must use
            // single spaces and two digits per byte.
            var stream = new MemoryStream(hex.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray());
            var reader = new ServerMessageReader(new BigEndianBinaryReader(stream, Encoding.UTF8));

            var message = reader.ReadNext(TimeSpan.FromSeconds(2));

            Assert.Equal(expected, Dump(message));
            // Position equal to Length proves the reader consumed every byte, so a field left
            // unread fails here even when the dumped values match.
            Assert.Equal(stream.Length, stream.Position);
        }

        /// <summary>A network stream may hand over fewer bytes than asked: here one a read.</summary>
        private sealed class Trickle : MemoryStream
        {
            public Trickle(byte[] bytes) : base(bytes) { }

            /// <summary>
            /// Caps every read at one byte, so a reader that expects a single Read call to fill its
            /// buffer would get a short tag.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
        }

        [Fact]
        public void InboundTypeIsReadWholeFromShortReadsAndTheStreamsEndEndsReading()
        {
            var reader = new ServerMessageReader(new BigEndianBinaryReader(new Trickle(Encoding.ASCII.GetBytes("OVER")), Encoding.UTF8));

            // Even with a zero timeout the four tag bytes, arriving one per read, are put together
            // into the OVER message.
            Assert.Equal("Type=OVER", Dump(reader.ReadNext(TimeSpan.Zero)));
            // With the stream drained, the next read ends in EndOfStreamException rather than
            // returning a message.
            Assert.Throws<EndOfStreamException>(() => reader.ReadNext(TimeSpan.Zero));
        }

        /// <summary>
        /// "Name=value" for every public instance field, then property, in declaration order.
        /// </summary>
        private static string Dump(object message)
        {
            // Only public instance members are listed, so static and private members of a message
            // never reach the expected strings.
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            var type = message.GetType();
            // Fields and properties are concatenated, not sorted, so reordering declarations in a
            // message class changes its expected string.
            var members = type.GetFields(flags).Select(f => (f.Name, Value: f.GetValue(message)))
                .Concat(type.GetProperties(flags).Select(p => (p.Name, Value: p.GetValue(message))));
            return string.Join(" ", members.Select(m => m.Name + "=" + Format(m.Value)));
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case DateTime time:
                    // The round-trip "o" format keeps all seven fraction digits and writes Z only
                    // for UTC times, so a time decoded as local would not match.
                    return time.ToString("o", CultureInfo.InvariantCulture);
                case string text:
                    return text;
                // Must stay after the string case, since a string is itself enumerable and would
                // otherwise be joined character by character; arrays such as answers or type bytes
                // become comma lists.
                case IEnumerable items:
                    return string.Join(",", items.Cast<object>());
                default:
                    // Invariant culture keeps numbers, booleans and enum names independent of the
                    // machine's locale, e.g. -1 and True.
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
