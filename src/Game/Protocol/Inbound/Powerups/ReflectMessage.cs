/*
 * Parses PU09, whose whole payload is one round byte; PowerupId reports DefenseReflect under the
 * shared PUxx type.
 */
using System.IO;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class ReflectMessage : IPowerupMessage
	{
		private const string MNEMONIC = "PU09";

		public ReflectMessage(BinaryReader reader)
		{
			// Unsigned read, so Round is in 0..255.
			Round = reader.ReadByte();
		}

		public InboundMessageType Type { get { return InboundMessageType.PUxx; } }

		public PowerupId PowerupId { get { return PowerupId.DefenseReflect; } }

		public int Round { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}", MNEMONIC, Round);
		}
	}
}
