/*
 * Renders a report into the attached Text that checks how BinaryWriter prefixes a string with its
 * 7-bit encoded length. DebugString writes each string into one shared 600-byte buffer, decodes
 * the prefix by hand, reads the characters back and marks whether the round trip matches.
 * FindMaxLength writes runs of 'A' at lengths around the points where the prefix grows by a byte,
 * then prints the first four stream bytes. Both always write from position 0, so leftover bytes
 * from an earlier, longer write never reach the result.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Debugging
{
    [RequireComponent(typeof(Text))]
    public sealed class Debug7BitEncodedString : MonoBehaviour
    {
        private Text text;

        private void Start()
        {
            text = GetComponent<Text>();
            text.text = string.Empty;
            text.text = ShowResults();
        }

        /// <summary>
        /// Runs round-trip checks on inputs of 100, 127, 128, 129, 255, 256, 257, 511, 512 and 513
        /// characters, then the prefix dumps. These straddle 127/128, where the prefix goes from
        /// one byte to two. All inputs are ASCII, so byte count equals character count.
        /// </summary>
        private string ShowResults()
        {
            var sb = new StringBuilder();

            // The writer and the reader wrap separate MemoryStreams over this same array, so the
            // reader sees what the writer wrote once it seeks back. The longest input needs 513
            // bytes plus a two-byte prefix, which fits in 600.
            var bytes = new byte[600];
            var ms = new MemoryStream(bytes, 0, bytes.Length);
            var bw = new BinaryWriter(ms, Encoding.UTF8);
            var br = new BinaryReader(new MemoryStream(bytes, 0, bytes.Length), Encoding.UTF8);

            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X12345678911234567892123456X");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X12345678911234567892123456X8");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X12345678911234567892123456X89");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X1234X");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X1234X6");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X1234X67");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X1234567891X");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X1234567891X2");
            DebugString(
                sb,
                br,
                bw,
                "S234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789XS234567891123456789212345678931234567894123456789X1234567891X23");

            // Three of these ranges cross a step in prefix size: 127/128 goes from one byte to
            // two, 16383/16384 from two to three, and 2097151/2097152 from three to four. The 0
            // and 254 ranges stay within one prefix size.
            FindMaxLength(sb, 000, 002);
            FindMaxLength(sb, 127, 129);
            FindMaxLength(sb, 254, 256);
            FindMaxLength(sb, 16383, 16385);
            FindMaxLength(sb, 2097151, 2097153);

            return sb.ToString();
        }

        /// <summary>
        /// Decodes the prefix as 7-bit groups, lowest group first, where a set top bit means
        /// another byte follows. Only two prefix bytes are read, which covers lengths up to 16383;
        /// every input here is shorter. Example for 128 characters: the bytes are 128 then 1, so
        /// length = (1 &lt;&lt; 7) + (128 &amp; 127) = 128.
        /// </summary>
        private static void DebugString(StringBuilder sb, BinaryReader br, BinaryWriter bw, string s)
        {
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            bw.Write(s);
            br.BaseStream.Seek(0, SeekOrigin.Begin);
            int length = br.ReadByte();
            if (length > 127)
            {
                var highByte = br.ReadByte();
                length = (highByte << 7) + (length & 127);
            }
            sb.Append("l: " + length);
            var readChars = new StringBuilder();
            // Reads one char per counted byte, which matches the byte-count prefix only because
            // every input is single-byte ASCII.
            while (length-- > 0)
            {
                readChars.Append(br.ReadChar());
            }
            var readString = readChars.ToString();
            sb.Append(readString == s ? " OK " : " BAD ");
            sb.Append("s: ");
            sb.Append(readString.Substring(0, 4));
            sb.Append("...");
            sb.Append(readString.Substring(readString.Length - 4, 4));
            sb.AppendLine();
        }

        /// <summary>
        /// Writes strings of from, from + 1 and from + 2 'A' characters in turn and prints each
        /// one's first four stream bytes. A read past the stream's end returns -1, so length 0
        /// prints 0,-1,-1,-1. Length 128 prints 128,1,65,65: two prefix bytes, then two 'A's.
        /// </summary>
        private void FindMaxLength(StringBuilder sb, int from, int to)
        {
            var value = new StringBuilder(to);
            value.Append('A', from);

            // The capacity is only the starting size, because this stream grows, so the last write
            // of to characters plus its prefix still fits.
            var memoryStream = new MemoryStream(to);
            var bw = new BinaryWriter(memoryStream, Encoding.UTF8);
            bw.Write(value.ToString());
            memoryStream.Seek(0, SeekOrigin.Begin);
            sb.Append(value.Length + ": ");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.AppendLine(memoryStream.ReadByte().ToString());
            // Rewinding makes the next write start at position 0. Each string is longer than the
            // one before, so no stale bytes stay in the dumped region. Without the rewind, the
            // dump would show the first string's bytes again.
            memoryStream.Seek(0, SeekOrigin.Begin);

            value.Append("A");
            bw.Write(value.ToString());
            memoryStream.Seek(0, SeekOrigin.Begin);
            sb.Append(value.Length + ": ");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.AppendLine(memoryStream.ReadByte().ToString());
            memoryStream.Seek(0, SeekOrigin.Begin);

            value.Append("A");
            bw.Write(value.ToString());
            memoryStream.Seek(0, SeekOrigin.Begin);
            sb.Append(value.Length + ": ");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.Append(memoryStream.ReadByte() + ",");
            sb.AppendLine(memoryStream.ReadByte().ToString());
        }
    }
}
