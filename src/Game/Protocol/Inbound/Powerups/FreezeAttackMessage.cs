/*
 * Carries the AT01 freeze attack: round, defense outcome and time, either read as three bytes or
 * supplied directly. Like the other attacks, it reports the ATxx type and is told apart by
 * PowerupId.
 */
using System;
using System.IO;
using Game.Model.Client;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class FreezeAttackMessage : IAttackMessage
	{
		private const string MNEMONIC = "AT01";

		public readonly int Time;		

		public FreezeAttackMessage(BinaryReader reader)
		{
			Round = reader.ReadByte();
			// Cast without a range check, so the byte passes through even when DefenseType has no
			// member for it.
			Outcome = (DefenseType)reader.ReadByte();
			Time = reader.ReadByte();
		}

		/// <summary>
		/// Stores the values as given, without the 0..255 limits that the byte reads impose.
		/// </summary>
		public FreezeAttackMessage(int round, DefenseType outcome, int time)
		{
			Round = round;
			Outcome = outcome;
			Time = time;
		}

		public InboundMessageType Type { get { return InboundMessageType.ATxx; } }

		public PowerupId PowerupId { get { return PowerupId.AttackFreeze; } }

		public int Round { get; private set; }

		public DefenseType Outcome { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}, outcome={2}, time={3}", MNEMONIC, Round, Outcome, Time);
		}
	}
}
