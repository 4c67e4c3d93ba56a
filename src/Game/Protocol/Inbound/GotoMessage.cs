/*
 * Holds the GOTO message: an endpoint kept as a Uri, plus game and player ids. Host and Port are
 * read back out of that Uri, whether it came from the wire or was built from a host and port.
 */
using System;
using System.IO;

namespace Game.Protocol.Inbound
{
	public struct GotoMessage : IInboundMessage
	{
		private const string MNEMONIC = "GOTO";
		public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

		public readonly Uri Uri;
		public readonly long GameId;
		public readonly long PlayerId;

		public GotoMessage (BinaryReader reader)
		{
			// The string must parse as an absolute URI; otherwise the Uri constructor throws and
			// no message is built.
			Uri = new Uri(reader.ReadString());
			// Both ids are signed 64-bit integers that follow the string.
			GameId = reader.ReadInt64();
			PlayerId = reader.ReadInt64();
		}

		public GotoMessage(string hostname, int port, long gameId, long playerId)
		{
			Uri = new Uri("tcp://" + hostname + ":" + port);
			GameId = gameId;
			PlayerId = playerId;
		}
		
		public InboundMessageType Type
		{
			get { return InboundMessageType.GOTO; }
		}
		
		public string Host
		{
			get { return Uri.Host; }
		}
		
		public int Port
		{
			get { return Uri.Port; }
		}

		public override string ToString()
		{
			return string.Format ("{0}: host={1} port={2} gameId={3} playerId={4}", MNEMONIC, Host, Port, GameId, PlayerId);
		}
	}
}
