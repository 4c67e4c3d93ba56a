/*
 * Parses the AT02 attack, which is three bytes: round, defense outcome and time, in that order. It
 * reports the shared ATxx type, so consumers tell attacks apart by PowerupId.
 */
using System;
using System.IO;
using Game.Model.Client;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class BlackoutAttackMessage : IAttackMessage, IInboundMessage
	{
		private const string MNEMONIC = "AT02";

		public readonly int Time;

		public BlackoutAttackMessage(BinaryReader reader)
		{
			Round = reader.ReadByte();
			// The byte is cast straight to DefenseType, so a value with no named member passes
			// through unchanged.
			Outcome = (DefenseType)reader.ReadByte();
			// Read unsigned, so Time is in 0..255.
			Time = reader.ReadByte();
		}

		public InboundMessageType Type { get { return InboundMessageType.ATxx; } }

		public PowerupId PowerupId { get { return PowerupId.AttackBlackout; } }

		public int Round { get; private set; }

		public DefenseType Outcome { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}, outcome={2}, time={3}", MNEMONIC, Round, Outcome, Time);
		}
	}
}
