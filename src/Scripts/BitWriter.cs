using System;

// The buffer BlockEncoder writes into: bits least significant first, as DEFLATE packs them; Length counts a started byte.
internal class BitWriter
{
	public byte[] Buffer;

	public int Length;

	private int bitCount;

	public BitWriter(int capacity)
	{
		Buffer = new byte[capacity];
	}

	public int Capacity
	{
		get { return Buffer.Length; }
	}

	public void WriteBits(int count, uint value)
	{
		for (int i = 0; i < count; i++)
		{
			if (bitCount == 0)
			{
				Buffer[Length++] = 0;
			}
			Buffer[Length - 1] |= (byte)(((value >> i) & 1u) << bitCount);
			bitCount = (bitCount + 1) & 7;
		}
	}

	public void AlignToByte()
	{
		bitCount = 0;
	}

	public void WriteBytes(byte[] data, int offset, int count)
	{
		AlignToByte();
		Array.Copy(data, offset, Buffer, Length, count);
		Length += count;
	}

	public void WriteUInt16(ushort value)
	{
		WriteBytes(new byte[] { (byte)value, (byte)(value >> 8) }, 0, 2);
	}
}
