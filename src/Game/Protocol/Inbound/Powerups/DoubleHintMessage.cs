/*
 * Parses PU02, which is a round followed by two answer indices reported as wrong.
 */
using System.IO;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class DoubleHintMessage : IPowerupMessage
	{
		private const string MNEMONIC = "PU02";

		public readonly int Wrong1;
		public readonly int Wrong2;

		public DoubleHintMessage(BinaryReader reader)
		{
			Round = reader.ReadByte();
			Wrong1 = reader.ReadByte();
			// Indices above 3 become -1, so callers see only 0..3 or -1. For example, a byte of 5
			// gives -1 and a byte of 2 stays 2.
			if (Wrong1 > 3) Wrong1 = -1;
			Wrong2 = reader.ReadByte();
			// The same clamp applies separately to the second index.
			if (Wrong2 > 3) Wrong2 = -1;
		}

		public InboundMessageType Type { get { return InboundMessageType.PUxx; } }

		public PowerupId PowerupId { get { return PowerupId.AssistRemoveTwo; } }

		public int Round { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}, wrong1={2}, wrong2={3}", MNEMONIC, Round, Wrong1, Wrong2);
		}
	}
}
