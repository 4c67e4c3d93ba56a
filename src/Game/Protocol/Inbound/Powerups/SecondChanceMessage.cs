/*
 * Parses PU03, which is a round byte followed by one answer index.
 */
using System.IO;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class SecondChanceMessage : IPowerupMessage
	{
		private const string MNEMONIC = "PU03";

		public readonly int Wrong;

		public SecondChanceMessage(BinaryReader reader)
		{
			Round = reader.ReadByte();
			// Read as a signed byte with no clamping, so Wrong spans -128..127. For example, a
			// byte of 0xFF gives -1.
			Wrong = reader.ReadSByte();
		}

		public InboundMessageType Type { get { return InboundMessageType.PUxx; } }

		public PowerupId PowerupId { get { return PowerupId.AssistSecondChance; } }

		public int Round { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}, wrong={2}", MNEMONIC, Round, Wrong);
		}
	}
}
