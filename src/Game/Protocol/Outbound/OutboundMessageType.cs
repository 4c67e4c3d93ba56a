namespace Game.Protocol.Outbound
{
    /// <summary>
    /// Codes mirror the inbound four-letter style; ANSW, TIME and PUxx share names with inbound
    /// types.
    /// </summary>
    public enum OutboundMessageType
    {
        AUTH, // Send player information

        ANSW, // Answer a round question

        TIME, // Ask for remaining time in round (in reaction to time out)

        HERE, // Ask to send messages

        GONE, // Tell server to stop sending messages

        PUxx  // Activate a powerup
    }
}
