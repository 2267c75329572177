public struct Position
{
	public int X;
	public int Y;
	public void WritePosition(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.AEIIKPDGPHF(-143);
		buffer.ODIIJGLBHHF(X);
		buffer.PLCPKFPCCIH(Y);
	}
	public void ReadPosition(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionFromStream(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void WritePositionTagged(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.AEIIKPDGPHF(-196);
		buffer.AEIIKPDGPHF(X);
		buffer.ODIIJGLBHHF(Y);
	}
	public void ReadPositionRaw(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionBuffered(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void WritePositionOffset(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.ODIIJGLBHHF(78);
		buffer.APJCDEAHLHN(X);
		buffer.ODIIJGLBHHF(Y);
	}
	public void WritePositionScaled(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.APJCDEAHLHN(93);
		buffer.AEIIKPDGPHF(X);
		buffer.ODIIJGLBHHF(Y);
	}
	public void WritePositionSwapped(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.APJCDEAHLHN(37);
		buffer.ODIIJGLBHHF(X);
		buffer.AEIIKPDGPHF(Y);
	}
	public void WritePositionPrefixed(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.APJCDEAHLHN(51);
		buffer.APJCDEAHLHN(X);
		buffer.KDELCADJEHB(Y);
	}
	public void ReadPositionPacked(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionChecked(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void WritePositionBatched(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.KDELCADJEHB(-998);
		buffer.KDELCADJEHB(X);
		buffer.KDELCADJEHB(Y);
	}
	public void WritePositionShifted(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.AEIIKPDGPHF(15);
		buffer.AEIIKPDGPHF(X);
		buffer.PLCPKFPCCIH(Y);
	}
	public void WritePositionInverted(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.ODIIJGLBHHF(118);
		buffer.ODIIJGLBHHF(X);
		buffer.AEIIKPDGPHF(Y);
	}
	public void ReadPositionSigned(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionLegacy(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionDelta(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionFixed(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void WritePositionAligned(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.PLCPKFPCCIH(-40);
		buffer.AEIIKPDGPHF(X);
		buffer.ODIIJGLBHHF(Y);
	}
	public void WritePositionPadded(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.PLCPKFPCCIH(-174);
		buffer.AEIIKPDGPHF(X);
		buffer.APJCDEAHLHN(Y);
	}
	public void WritePositionWrapped(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.AEIIKPDGPHF(173);
		buffer.APJCDEAHLHN(X);
		buffer.AEIIKPDGPHF(Y);
	}
	public void ReadPositionStrict(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionLoose(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
	public void ReadPositionCompact(NetworkBuffer buffer)
	{
		X = buffer.IIIOOFEFGJK();
		Y = buffer.IIIOOFEFGJK();
	}
}
