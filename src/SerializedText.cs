/// <summary>
/// Holds one string and moves it to and from a NetworkBuffer. Each Write method calls Rewind on the
/// buffer, writes a fixed int and then writes Text. The writers differ from one another only in
/// that int. Each Read method reads just a string into Text and reads no int, so any int before the
/// text must be consumed before a reader is called. Text is the only state the methods share.
/// </summary>
public struct SerializedText
{
	public string Text;

	public void WriteBlockText(NetworkBuffer buffer)
	{
		buffer.Rewind();
		// This int is the one difference between this method and the other writers, so changing it
		// changes only what comes before Text.
		buffer.WriteInt(-156);
		buffer.WriteString(Text);
	}

	public void ReadText(NetworkBuffer buffer)
	{
		// Like every reader here, this replaces Text with the next string in the buffer, and the
		// earlier value is not kept.
		Text = buffer.ReadString();
	}

	public void ReadTextAlternate(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void ReadPlainText(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void WriteBlockTextAlt(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(141);
		buffer.WriteString(Text);
	}

	public void ReadCountedText(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void ReadLengthPrefixedText(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void WriteTextWithSize(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-199);
		buffer.WriteString(Text);
	}

	public void ReadFixedText(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void ReadTaggedText(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void WriteTextWithLimit(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(1000);
		buffer.WriteString(Text);
	}

	public void ReadTerminatedText(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void WriteTextAfterMarker(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-133);
		buffer.WriteString(Text);
	}

	public void WriteBlockTextB(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(60);
		buffer.WriteString(Text);
	}

	public void ReadRawText(NetworkBuffer buffer)
	{
		Text = buffer.ReadString();
	}

	public void WriteBlockTextC(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-31);
		buffer.WriteString(Text);
	}

	public void WriteAlignedText(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-38);
		buffer.WriteString(Text);
	}
}
