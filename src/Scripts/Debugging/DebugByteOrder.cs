/*
 * Prints into the attached Text the host byte order, then compares the Commons big-endian reader
 * and writer with the standard BinaryReader and BinaryWriter. The standard pair always uses
 * little-endian order, whatever BitConverter.IsLittleEndian says, so its output serves as the
 * fixed reference.
 */
using System;
using System.IO;
using System.Text;
using Commons;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Debugging
{
    [RequireComponent(typeof(Text))]
    public sealed class DebugByteOrder : MonoBehaviour
    {
        private Text text;

        private void Start()
        {
            text = GetComponent<Text>();
            text.text = DumpByteOrder();
        }

        private string DumpByteOrder()
        {
            var sb = new StringBuilder();
            const string format = "{0}: {1}\n";

            // bytes1 holds the same two pairs as bytes2 with the bytes of each pair swapped. The
            // standard reader decodes bytes2 as 1 and 65534, which is the value printed as the
            // reference line.
            var bytes1 = new byte[4];
            bytes1[0] = 0;
            bytes1[1] = 1;
            bytes1[2] = 255;
            bytes1[3] = 254;

            var bytes2 = new byte[4];
            bytes2[0] = 1;
            bytes2[1] = 0;
            bytes2[2] = 254;
            bytes2[3] = 255;

            BinaryReader br = new BigEndianBinaryReader(new MemoryStream(bytes1, 0, bytes1.Length), Encoding.UTF8);

            sb.AppendFormat(format, "LittleEndian", BitConverter.IsLittleEndian);

            sb.AppendFormat(format, "ushort.MAX - 1", ushort.MaxValue - 1);
            sb.AppendFormat(format, "1", br.ReadUInt16());
            sb.AppendFormat(format, "2", br.ReadUInt16());

            sb.AppendLine("---");

            BinaryReader br2 = new BinaryReader(new MemoryStream(bytes2, 0, bytes2.Length), Encoding.UTF8);

            sb.AppendFormat(format, "1", br2.ReadUInt16());
            sb.AppendFormat(format, "2", br2.ReadUInt16());

            sb.AppendLine("-- Reverse --");

            // Both writers get the same two values. The standard one produces [1,0,254,255], so
            // comparing the two printed arrays shows which byte order the other writer uses.
            var bytes3 = new byte[4];
            BinaryWriter bw = new BigEndianBinaryWriter(new MemoryStream(bytes3, 0, bytes3.Length), Encoding.UTF8);

            bw.Write((ushort) 1);
            bw.Write((ushort) (ushort.MaxValue - 1));

            sb.AppendFormat("result: [{0},{1},{2},{3}]\n", bytes3[0], bytes3[1], bytes3[2], bytes3[3]);

            var bytes4 = new byte[4];
            BinaryWriter bw2 = new BinaryWriter(new MemoryStream(bytes4, 0, bytes4.Length), Encoding.UTF8);

            bw2.Write((ushort) 1);
            bw2.Write((ushort) (ushort.MaxValue - 1));

            sb.AppendFormat("result: [{0},{1},{2},{3}]\n", bytes4[0], bytes4[1], bytes4[2], bytes4[3]);

            return sb.ToString();
        }
    }
}
