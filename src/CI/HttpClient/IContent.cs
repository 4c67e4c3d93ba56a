using System.IO;

namespace CI.HttpClient
{
    /// <summary>
    /// The read action to return the content in
    /// </summary>
    public enum ContentReadAction
    {
        Multi,
        ByteArray,
        Stream
    }

    /// <summary>
    /// Defines a HTTP content to use with requests and within responses
    /// </summary>
    public interface IHttpContent
    {
        /// <summary>
        /// Says which of the read methods below this content is meant to be read through;
        /// ReadAsByteArray and ReadAsStream both exist on every implementation.
        /// </summary>
        ContentReadAction ContentReadAction { get; }

        /// <summary>
        /// Gets the content length. Can return 0 if not appropriate
        /// </summary>
        /// <returns></returns>
        long GetContentLength();

        /// <summary>
        /// Gets the content type
        /// </summary>
        /// <returns></returns>
        string GetContentType();

        /// <summary>
        /// Returns the content as a byte[]
        /// </summary>
        byte[] ReadAsByteArray();

        /// <summary>
        /// Returns the content as a stream
        /// </summary>
        Stream ReadAsStream();
    }
}
