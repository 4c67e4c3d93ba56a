using System;
using System.IO;
using System.Text;

namespace Commons
{
    /// <summary>
    /// BinaryReader for the game protocol: multi-byte integers in network order (big-endian).
    /// Strings keep BinaryReader's layout: a 7-bit encoded byte count, then the encoded bytes.
    /// </summary>
    public class BigEndianBinaryReader : BinaryReader
    {
        public BigEndianBinaryReader(Stream input, Encoding encoding) : base(input, encoding)
        {
        }

        public override short ReadInt16() => BitConverter.ToInt16(ReadBigEndian(2), 0);

        public override ushort ReadUInt16() => BitConverter.ToUInt16(ReadBigEndian(2), 0);

        public override int ReadInt32() => BitConverter.ToInt32(ReadBigEndian(4), 0);

        public override uint ReadUInt32() => BitConverter.ToUInt32(ReadBigEndian(4), 0);

        public override long ReadInt64() => BitConverter.ToInt64(ReadBigEndian(8), 0);

        public override ulong ReadUInt64() => BitConverter.ToUInt64(ReadBigEndian(8), 0);

        /// <summary>
        /// Reads count bytes and puts them in the machine's order.
        /// </summary>
        private byte[] ReadBigEndian(int count)
        {
            var bytes = ReadBytes(count);
            if (bytes.Length < count)
            {
                throw new EndOfStreamException();
            }
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }
}
