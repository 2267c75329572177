public struct SerializedText
{
	public string Text;

	public void WriteBlockText(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-156);
		buffer.GEGLIHBMALO(Text);
	}

	public void ReadText(NetworkBuffer buffer)
	{
		Text = buffer.FAPGKCCBEAB();
	}

	public void ReadTextAlternate(NetworkBuffer buffer)
	{
		Text = buffer.HJOFPAKEIBG();
	}

	public void ReadPlainText(NetworkBuffer buffer)
	{
		Text = buffer.FAPGKCCBEAB();
	}

	public void WriteBlockTextAlt(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(141);
		buffer.KKAGBCIDEFO(Text);
	}

	public void ReadCountedText(NetworkBuffer buffer)
	{
		Text = buffer.NELADMBKAID();
	}

	public void ReadLengthPrefixedText(NetworkBuffer buffer)
	{
		Text = buffer.HJOFPAKEIBG();
	}

	public void WriteTextWithSize(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-199);
		buffer.KKAGBCIDEFO(Text);
	}

	public void ReadFixedText(NetworkBuffer buffer)
	{
		Text = buffer.FAPGKCCBEAB();
	}

	public void ReadTaggedText(NetworkBuffer buffer)
	{
		Text = buffer.HJOFPAKEIBG();
	}

	public void WriteTextWithLimit(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(1000);
		buffer.KKAGBCIDEFO(Text);
	}

	public void ReadTerminatedText(NetworkBuffer buffer)
	{
		Text = buffer.NELADMBKAID();
	}

	public void WriteTextAfterMarker(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-133);
		buffer.KKAGBCIDEFO(Text);
	}

	public void WriteBlockTextB(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(60);
		buffer.GEGLIHBMALO(Text);
	}

	public void ReadRawText(NetworkBuffer buffer)
	{
		Text = buffer.FAPGKCCBEAB();
	}

	public void WriteBlockTextC(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-31);
		buffer.GEGLIHBMALO(Text);
	}

	public void WriteAlignedText(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-38);
		buffer.GEGLIHBMALO(Text);
	}
}
