/*
 * Holds the PREP message for a round: round number, a time, a seconds count, a theme and three
 * powerup counts. The reader constructor shifts the time by a server offset. The internal
 * constructor stores every value unchanged.
 */
using System;
using System.IO;

namespace Game.Protocol.Inbound
{
	public struct PrepMessage : IInboundMessage
	{
		private const string MNEMONIC = "PREP";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly int Round;
		public readonly DateTime Time;
		public readonly int Seconds;
		public readonly int Theme;
		public readonly int Assists;
		public readonly int Attacks;
		public readonly int Defences;

		public PrepMessage(BinaryReader reader, TimeSpan serverTimeOffest)
		{
			Round = reader.ReadByte();	
			// Converts the 64-bit value through Commons.UnixEpoch.ToDateTimeFromMilliseconds and
			// adds serverTimeOffest, the same way TimewarpAttackMessage handles its timestamp.
			Time = Commons.UnixEpoch.ToDateTimeFromMilliseconds(reader.ReadInt64()).Add(serverTimeOffest);
			// The remaining fields are single unsigned bytes, each in 0..255, read in this fixed
			// order.
			Seconds = reader.ReadByte();
			Theme = reader.ReadByte();
			Assists = reader.ReadByte();
			Attacks = reader.ReadByte();
			Defences = reader.ReadByte();
		}

		/// <summary>
		/// Time is taken as already adjusted, and no offset is added here.
		/// </summary>
		internal PrepMessage(int round, DateTime time, int seconds, int theme, int assists, int attacks, int defences)
		{
			Round = round;		
			Time = time;
			Seconds = seconds;
			Theme = theme;
			Assists = assists;
			Attacks = attacks;
			Defences = defences;
		}

		public InboundMessageType Type { get { return InboundMessageType.PREP; } }

		public override string ToString()
		{
			// Prints the three powerup counts together as [assists,attacks,defences].
			return string.Format("{0}: round={1}, time={2} seconds={3} theme={4} powerups=[{5},{6},{7}]", MNEMONIC, Round, Time, Seconds, Theme, Assists, Attacks, Defences);
		}
	}
}
