/*
 * Wraps an in-memory byte array and media type as request content that is read only as bytes.
 * Callers check ContentReadAction, which reports ByteArray, to choose the read method, because
 * ReadAsStream throws.
 */
using System;
using System.IO;

namespace CI.HttpClient
{
    public class ByteArrayContent : IHttpContent
    {
        private readonly byte[] _content;
        private readonly string _mediaType;

        public ByteArrayContent(byte[] content, string mediaType)
        {
            _content = content;
            _mediaType = mediaType;
        }

        public ContentReadAction ContentReadAction
        {
            get { return ContentReadAction.ByteArray; }
        }

        public long GetContentLength()
        {
            // A null array passed to the constructor is not caught there and only fails here, when
            // the length is read.
            return _content.Length;
        }

        public string GetContentType()
        {
            return _mediaType;
        }

        public byte[] ReadAsByteArray()
        {
            return _content;
        }

        public Stream ReadAsStream()
        {
            throw new NotSupportedException();
        }
    }
}
