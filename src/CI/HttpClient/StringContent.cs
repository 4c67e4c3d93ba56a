// Replaces the CI.HttpClient library's missing part (only its content types were vendored): a
// text body, beside ByteArrayContent and StreamContent.
using System;
using System.IO;
using System.Text;

namespace CI.HttpClient
{
    /// <summary>
    /// Holds a string body as encoded bytes (UTF-8 unless told otherwise), sent as text/plain.
    /// </summary>
    public class StringContent : IHttpContent
    {
        private readonly byte[] content;
        private readonly string mediaType;

        public StringContent(string content) : this(content, Encoding.UTF8)
        {
        }

        public StringContent(string content, Encoding encoding, string mediaType = "text/plain")
        {
            this.content = encoding.GetBytes(content ?? string.Empty);
            this.mediaType = mediaType + "; charset=" + encoding.WebName;
        }

        public ContentReadAction ContentReadAction
        {
            get { return ContentReadAction.ByteArray; }
        }

        public long GetContentLength()
        {
            return content.Length;
        }

        public string GetContentType()
        {
            return mediaType;
        }

        public byte[] ReadAsByteArray()
        {
            return content;
        }

        public Stream ReadAsStream()
        {
            throw new NotSupportedException();
        }
    }
}
