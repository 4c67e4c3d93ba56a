/*
 * Holds the GAME message, which carries names, avatar strings and scores for the local player and
 * the opponent. The reader constructor reads the payload in wire order. The internal constructor
 * fills the same fields straight from values. ToString gives a one-line summary for logging, with
 * the scores listed first.
 */
using System;
using System.IO;

namespace Game.Protocol.Inbound
{
    public struct GameMessage : IInboundMessage
    {
        private const string MNEMONIC = "GAME";
        /// <summary>
        /// ASCII bytes of the four-letter mnemonic, checked to be exactly four bytes when the type
        /// is first initialised.
        /// </summary>
        public static readonly byte[] TypeBytes = MessageExtensions.MnemonicToBytes(MNEMONIC);

        public readonly string PlayerName;
        public readonly string PlayerAvatarUrl;
        public readonly int PlayerScore;
        
        public readonly string OpponentName;
        public readonly string OpponentAvatarUrl;
        public readonly int OpponentScore;
        
        public GameMessage (BinaryReader br)
        {
			//read username and avatar etc
			PlayerName = br.ReadString ();
			// Each string is length-prefixed, as BinaryReader.ReadString expects. The six reads
			// must stay in this order to match the sender.
			PlayerAvatarUrl = br.ReadString ();
			// Scores are unsigned 16-bit on the wire, so they land in 0..65535 even though the
			// field is an int.
			PlayerScore = br.ReadUInt16();			
			OpponentName = br.ReadString ();
			OpponentAvatarUrl = br.ReadString ();
			OpponentScore = br.ReadUInt16();
        }

		/// <summary>
		/// Takes UInt16 scores, so values built here stay in the same range as scores read from the
		/// wire.
		/// </summary>
		internal GameMessage(string playerName, string playerAvatarURL, UInt16 playerScore, string opponentName, string opponentAvatarUrl, UInt16 opponentScore)
		{
			PlayerName = playerName;
			PlayerAvatarUrl = playerAvatarURL;
			PlayerScore = playerScore;			
			OpponentName = opponentName;
			OpponentAvatarUrl = opponentAvatarUrl;
			OpponentScore = opponentScore;
		}

        public InboundMessageType Type
        {
            get { return InboundMessageType.GAME; }
        }
        
        public override string ToString ()
        {
            return string.Format ("{0}: pScore={1}, oScore={2}, pName={3}, oName={4}, pAvatar={5}, oAvatar={6}", 
				                 MNEMONIC, 
				                 PlayerScore,
				                 OpponentScore,
				                 PlayerName,
				                 OpponentName,
				                 PlayerAvatarUrl,
				                 OpponentAvatarUrl);
        }
    }
}
