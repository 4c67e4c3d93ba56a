/*
 * Parses the inbound TIME message, which is a 64-bit timestamp followed by a one-byte Id.
 */
using System.IO;

namespace Game.Protocol.Inbound
{
	public struct TimeMessage : IInboundMessage
    {
        private const string MNEMONIC = "TIME";
        public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly System.DateTime Time;
		public readonly byte Id;

		public TimeMessage(BinaryReader reader)
        {
			// Unlike PREP and AT03, no server offset is applied, so Time is the converted wire
			// value as it is.
			Time = Commons.UnixEpoch.ToDateTimeFromMilliseconds(reader.ReadInt64());
			Id = reader.ReadByte();
        }

        public InboundMessageType Type
        {
            get { return InboundMessageType.TIME; }
        }

		public override string ToString()
		{
			return string.Format("{0}: time={1}, id={2}", MNEMONIC, Time, Id);
		}
    }
}
