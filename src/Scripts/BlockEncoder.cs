/*
 * Writes one uncompressed block: a final-flag header, byte alignment, the length and its
 * complement, then that many raw source bytes.
 */
using System;

internal class BlockEncoder
{
	private const int StoredHeaderSize = 5;

	private const int MaxBlockSize = 65536;

	public void EncodeRunKappaTwo(ByteSource source, BitWriter writer, bool isFinal)
	{
		int num = 0;
		if (source != null)
		{
			// Keeps 5 bytes of room for the header fields; a null source yields an empty block.
			num = Math.Min(source.AvailableBytes, writer.Capacity - 5 - writer.Length);
			if (num > 65531)
			{
				num = 65531;
			}
		}
		if (isFinal)
		{
			writer.WriteBits(3, 1u);
		}
		else
		{
			writer.WriteBits(3, 0u);
		}
		writer.AlignToByte();
		WriteStoredLength((ushort)num, writer);
		if (source != null && num > 0)
		{
			writer.WriteBytes(source.Buffer, source.Offset, num);
			source.Skip(num);
		}
	}

	private void WriteStoredLength(ushort length, BitWriter writer)
	{
		writer.WriteUInt16(length);
		// For example, length 5 yields 0xFFFA.
		ushort complement = (ushort)(~length);
		writer.WriteUInt16(complement);
	}
}
