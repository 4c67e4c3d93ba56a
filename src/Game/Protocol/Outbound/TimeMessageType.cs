namespace Game.Protocol.Outbound
{
    /// <summary>
    /// Ids for the outbound TIME message; the server echoes the id back in its TIME reply.
    /// </summary>
    public static class TimeMessageType
    {
        /// <summary>
        /// A latency probe sent by the client right after AUTH.
        /// </summary>
        public const byte Sender = 1;
    }
}
