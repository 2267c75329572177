// The bytes BlockEncoder takes its stored blocks from: a buffer read from Offset on.
internal class ByteSource
{
	public byte[] Buffer;

	public int Offset;

	public ByteSource(byte[] buffer)
	{
		Buffer = buffer;
	}

	public int AvailableBytes
	{
		get { return Buffer.Length - Offset; }
	}

	public void Skip(int count)
	{
		Offset += count;
	}
}
