/*
 * Parses the AT03 attack: round, defense outcome and a 64-bit timestamp for when the round ends.
 * The timestamp is turned into a DateTime and shifted by the caller's serverTimeOffset, so
 * RoundEndTime already includes that offset.
 */
using System;
using System.IO;
using Game.Model.Client;
using Game.Model.Shared;

namespace Game.Protocol.Inbound.Powerups
{
	public sealed class TimewarpAttackMessage: IAttackMessage
	{
		private const string MNEMONIC = "AT03";

		public readonly DateTime RoundEndTime;

		public TimewarpAttackMessage(BinaryReader reader, TimeSpan serverTimeOffset)
		{
			Round = reader.ReadByte();
			Outcome = (DefenseType)reader.ReadByte();
			// The 64-bit value goes through Commons.UnixEpoch.ToDateTimeFromMilliseconds, and then
			// serverTimeOffset is added. For example, an offset of two seconds moves RoundEndTime
			// two seconds later.
			RoundEndTime = Commons.UnixEpoch.ToDateTimeFromMilliseconds(reader.ReadInt64()).Add(serverTimeOffset);
		}

		public InboundMessageType Type { get { return InboundMessageType.ATxx; } }

		public PowerupId PowerupId { get { return PowerupId.AttackTimewarp; } }

		public int Round { get; private set; }

		public DefenseType Outcome { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}: round={1}, outcome={2}, roundEndTime={3}", MNEMONIC, Round, Outcome, RoundEndTime);
		}
	}
}
