using System;
using System.Buffers.Binary;
using System.Text;
using UnityEngine;

/// <summary>
/// The bytes of one message. Writers append at the cursor, readers read from it, and Rewind puts the cursor
/// back at the start (to write a new message, or to read the one just received). Every int writer writes what the
/// int reader reads, and so on for each kind: little-endian ints and floats, one byte per bool, UTF-8 strings after
/// their length (-1 for null), vectors and quaternions as their floats.
/// </summary>
public class NetworkBuffer
{
    public byte[] Data = new byte[1024];
    public int Length;
    public int Cursor;

    public void Rewind() { Cursor = 0; }

    /// <summary>
    /// Grows to double the capacity, or to exactly what is needed if that is more. For example,
    /// 1024 bytes with the cursor at 1020 and 8 bytes wanted becomes 2048. Length follows the
    /// cursor, so writing after a Rewind cuts the message at the last byte written.
    /// </summary>
    private Span<byte> Take(int count)
    {
        if (Cursor + count > Data.Length)
        {
            Array.Resize(ref Data, Math.Max(Data.Length * 2, Cursor + count));
        }
        Span<byte> span = Data.AsSpan(Cursor, count);
        Cursor += count;
        Length = Cursor;
        return span;
    }

    private ReadOnlySpan<byte> Next(int count)
    {
        // Checks Length, not capacity, so reading stops at the message's end even when the array
        // is larger.
        if (Cursor + count > Length)
        {
            throw new IndexOutOfRangeException("NetworkBuffer: read past the end of the message");
        }
        Cursor += count;
        return Data.AsSpan(Cursor - count, count);
    }

    public void WriteInt(int value) { BinaryPrimitives.WriteInt32LittleEndian(Take(4), value); }
    public int ReadInt() { return BinaryPrimitives.ReadInt32LittleEndian(Next(4)); }

    public void WriteFloat(float value) { WriteInt(BitConverter.SingleToInt32Bits(value)); }
    public float ReadFloat() { return BitConverter.Int32BitsToSingle(ReadInt()); }

    public void WriteBool(bool value) { Take(1)[0] = value ? (byte)1 : (byte)0; }
    public bool ReadBool() { return Next(1)[0] != 0; }

    public void WriteString(string value)
    {
        if (value == null)
        {
            WriteInt(-1);
            return;
        }
        WriteInt(Encoding.UTF8.GetByteCount(value));
        // The span has the same byte count that was written as the prefix, so GetBytes fills it
        // exactly.
        Encoding.UTF8.GetBytes(value, Take(Encoding.UTF8.GetByteCount(value)));
    }
    public string ReadString()
    {
        int count = ReadInt();
        // Any negative length gives null, and zero gives an empty string.
        return count < 0 ? null : Encoding.UTF8.GetString(Next(count));
    }

    public void WriteVector3(Vector3 value) { WriteFloat(value.x); WriteFloat(value.y); WriteFloat(value.z); }
    public Vector3 ReadVector3() { return new Vector3(ReadFloat(), ReadFloat(), ReadFloat()); }

    public void WriteQuaternion(Quaternion value) { WriteFloat(value.x); WriteFloat(value.y); WriteFloat(value.z); WriteFloat(value.w); }
    public Quaternion ReadQuaternion() { return new Quaternion(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat()); }
}
