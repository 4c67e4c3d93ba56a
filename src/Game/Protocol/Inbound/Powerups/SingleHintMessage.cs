/*
 * Parses PU01, a round plus one wrong answer index, or builds the same message from values.
 */
using System.IO;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class SingleHintMessage : IPowerupMessage
	{
		private const string MNEMONIC = "PU01";

		public readonly int Wrong;

		public SingleHintMessage(BinaryReader reader)
		{
			Round = reader.ReadByte();
			Wrong = reader.ReadByte();
			// Indices above 3 become -1. For example, a byte of 9 yields -1, while 0..3 stay as
			// read.
			if (Wrong > 3) Wrong = -1;
		}

		/// <summary>
		/// Stores wrong as given, because the clamp applies only to values read from the wire.
		/// </summary>
		internal SingleHintMessage(int round, int wrong)
		{
			Round = round;
			Wrong = wrong;
		}

		public InboundMessageType Type { get { return InboundMessageType.PUxx; } }

		public PowerupId PowerupId { get { return PowerupId.AssistRemoveOne; } }

		public int Round { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}, wrong={2}", MNEMONIC, Round, Wrong);
		}
	}
}
