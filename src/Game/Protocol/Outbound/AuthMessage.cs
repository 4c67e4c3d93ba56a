/*
 * Builds AUTH: the type bytes, game id, player id and a 16-bit version, 22 bytes in total.
 */
using System;
using System.IO;

namespace Game.Protocol.Outbound
{
	public struct AuthMessage : IOutboundMessage
	{
		private const string MNEMONIC = "AUTH";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly long GameId;
		public readonly long PlayerId;
		public readonly ushort Version;

		public AuthMessage(long gameId, long playerId, ushort version)
		{
			GameId = gameId;
			PlayerId = playerId;
			Version = version;
		}

		public OutboundMessageType Type
		{
			get { return OutboundMessageType.AUTH; }
		}
			
		public void Serialize(BinaryWriter writer)
		{
			writer.Write(TypeBytes, 0, 4);
			// Casting to ulong keeps the same 64-bit pattern, so negative ids go out with their
			// bits unchanged. BinaryWriter writes them little-endian.
			writer.Write((ulong)GameId);
			writer.Write((ulong)PlayerId);
			// The version goes out as two bytes.
			writer.Write(Version);
		}

		public override string ToString()
		{
			return string.Format("{0}: gameId={1}, playerId={2}, version={3}", MNEMONIC, GameId, PlayerId, Version);
		}
	}
}
