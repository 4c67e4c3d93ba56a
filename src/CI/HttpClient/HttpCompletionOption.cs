namespace CI.HttpClient
{
    // Enum values used for passing completion options to an http request
    public enum HttpCompletionOption
    {
        /// <summary>
        /// First member, so an unset completion option defaults to this one.
        /// </summary>
        AllResponseContent,
        StreamResponseContent
    }
}
