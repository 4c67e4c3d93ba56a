using System;
using System.IO;
using System.Text;

namespace Commons
{
    /// <summary>
    /// BinaryWriter for the game protocol: multi-byte integers in network order (big-endian).
    /// Strings keep BinaryWriter's layout, as BigEndianBinaryReader reads them.
    /// </summary>
    public class BigEndianBinaryWriter : BinaryWriter
    {
        public BigEndianBinaryWriter(Stream output, Encoding encoding) : base(output, encoding)
        {
        }

        public override void Write(short value) => WriteBigEndian(BitConverter.GetBytes(value));

        public override void Write(ushort value) => WriteBigEndian(BitConverter.GetBytes(value));

        public override void Write(int value) => WriteBigEndian(BitConverter.GetBytes(value));

        public override void Write(uint value) => WriteBigEndian(BitConverter.GetBytes(value));

        public override void Write(long value) => WriteBigEndian(BitConverter.GetBytes(value));

        public override void Write(ulong value) => WriteBigEndian(BitConverter.GetBytes(value));

        /// <summary>
        /// Writes bytes given in the machine's order, most significant first.
        /// </summary>
        private void WriteBigEndian(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            Write(bytes);
        }
    }
}
