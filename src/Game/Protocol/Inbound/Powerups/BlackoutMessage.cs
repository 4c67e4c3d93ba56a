/*
 * Parses PU05, the reply for a blackout attack: round, defense outcome and a success flag, one
 * byte each. It shares the PUxx type with other powerup replies, and PowerupId tells them apart.
 */
using System;
using System.IO;
using Game.Model.Client;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class BlackoutMessage : IAttackConfirmationMessage
	{
		private const string MNEMONIC = "PU05";

		public BlackoutMessage(BinaryReader reader)
		{
			Round = reader.ReadByte();
			Outcome = (DefenseType)reader.ReadByte();
			// ReadBoolean consumes one byte, and any nonzero value yields true.
			Success = reader.ReadBoolean();
		}

		public InboundMessageType Type { get { return InboundMessageType.PUxx; } }

		public PowerupId PowerupId { get { return PowerupId.AttackBlackout; } }

		public int Round { get; private set; }

		public DefenseType Outcome { get; private set; }

		public bool Success { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}, outcome={2}, success={3}", MNEMONIC, Round, Outcome, Success);
		}
	}
}
