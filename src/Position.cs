/// <summary>
/// Every Write method calls Rewind and then writes three ints in a fixed order: a tag specific to
/// that method, then X, then Y. For example, with X = 3 and Y = -5, WritePosition writes -143, 3,
/// -5.
/// </summary>
public struct Position
{
	public int X;
	public int Y;
	public void WritePosition(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-143);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	/// <summary>
	/// Every Read method does the same thing. It reads X and then Y, with no tag. The buffer must
	/// already be past the tag that a Write method puts in front.
	/// </summary>
	public void ReadPosition(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionFromStream(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void WritePositionTagged(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-196);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void ReadPositionRaw(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionBuffered(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void WritePositionOffset(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(78);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void WritePositionScaled(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(93);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void WritePositionSwapped(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(37);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void WritePositionPrefixed(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(51);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void ReadPositionPacked(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionChecked(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void WritePositionBatched(NetworkBuffer buffer)
	{
		buffer.Rewind();
		// This is the only write that takes its tag from MessageKind instead of a literal.
		buffer.WriteInt((int)MessageKind.CommandRequest);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void WritePositionShifted(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(15);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void WritePositionInverted(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(118);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void ReadPositionSigned(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionLegacy(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionDelta(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionFixed(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void WritePositionAligned(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-40);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void WritePositionPadded(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(-174);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void WritePositionWrapped(NetworkBuffer buffer)
	{
		buffer.Rewind();
		buffer.WriteInt(173);
		buffer.WriteInt(X);
		buffer.WriteInt(Y);
	}
	public void ReadPositionStrict(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionLoose(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
	public void ReadPositionCompact(NetworkBuffer buffer)
	{
		X = buffer.ReadInt();
		Y = buffer.ReadInt();
	}
}
