/*
 * Wraps a stream and media type as request content that is read only as a stream.
 * ContentReadAction reports Stream so callers use ReadAsStream, while ReadAsByteArray throws.
 */
using System;
using System.IO;

namespace CI.HttpClient
{
    public class StreamContent : IHttpContent
    {
        private readonly Stream _stream;
        private readonly string _mediaType;

        public StreamContent(Stream stream, string mediaType)
        {
            _stream = stream;
            _mediaType = mediaType;
        }

        public ContentReadAction ContentReadAction
        {
            get { return ContentReadAction.Stream; }
        }

        public long GetContentLength()
        {
            // Stream.Length throws NotSupportedException for streams that cannot seek, so this
            // only works for seekable streams.
            return _stream.Length;
        }

        public string GetContentType()
        {
            return _mediaType;
        }

        public byte[] ReadAsByteArray()
        {
            throw new NotSupportedException();
        }

        public Stream ReadAsStream()
        {
            // Returns the stream exactly as given, so reading starts at whatever position the
            // caller left it.
            return _stream;
        }
    }
}
