// The game's server stand-in (the real server can't be had): the quiz protocol's byte layout. Every
// message is a 4-byte ASCII tag and a fixed body; numbers are big-endian, strings are a 7-bit
// encoded length and UTF-8 bytes (what BinaryReader.ReadString reads), as the game's readers expect.
using System.Buffers.Binary;
using System.Text;

namespace GameServer;

/// <summary>One server → client message, built field by field.</summary>
internal sealed class WireMessage
{
    private readonly MemoryStream buffer = new MemoryStream();
    private readonly BinaryWriter writer;

    public WireMessage(string tag)
    {
        writer = new BinaryWriter(buffer, Encoding.UTF8);
        writer.Write(Encoding.ASCII.GetBytes(tag));
    }

    public WireMessage U8(int value) { writer.Write((byte)value); return this; }

    public WireMessage I8(int value) { writer.Write((sbyte)value); return this; }

    public WireMessage Bool(bool value) { writer.Write(value); return this; }

    public WireMessage U16(int value)
    {
        Span<byte> bytes = stackalloc byte[2];
        BinaryPrimitives.WriteUInt16BigEndian(bytes, (ushort)Math.Clamp(value, 0, ushort.MaxValue));
        writer.Write(bytes);
        return this;
    }

    public WireMessage I64(long value)
    {
        Span<byte> bytes = stackalloc byte[8];
        BinaryPrimitives.WriteInt64BigEndian(bytes, value);
        writer.Write(bytes);
        return this;
    }

    public WireMessage Str(string value) { writer.Write(value ?? string.Empty); return this; }

    public byte[] ToArray()
    {
        writer.Flush();
        return buffer.ToArray();
    }
}

/// <summary>Reads client → server messages: AUTH, TIME, ANSW, PU01..PU09, GONE, HERE.</summary>
internal static class WireReader
{
    /// <summary>Returns (tag, body), or a null tag at the end of the stream; an unknown tag throws.</summary>
    public static async Task<(string Tag, byte[] Body)> ReadAsync(Stream stream, CancellationToken cancel)
    {
        var head = new byte[4];
        if (await stream.ReadAtLeastAsync(head, 4, false, cancel) < 4)
            return (null, null);
        var tag = Encoding.ASCII.GetString(head);
        var size = tag switch
        {
            "AUTH" => 18, // u64 gameId, u64 playerId, u16 version
            "TIME" => 1,  // u8 id
            "ANSW" => 2,  // u8 round, u8 answer
            "HERE" => 1,  // u8 round
            "GONE" => 0,
            _ when tag.StartsWith("PU") && char.IsAsciiDigit(tag[2]) && char.IsAsciiDigit(tag[3]) => 1, // u8 round
            _ => throw new InvalidDataException("Unknown message tag " + tag),
        };
        var body = new byte[size];
        await stream.ReadExactlyAsync(body, cancel);
        return (tag, body);
    }
}
