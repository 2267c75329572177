/// <summary>
/// Stores an integer point and writes or reads its X and Y through a NetworkBuffer, in that order.
/// </summary>
public struct Point2
{
    public int X;
    public int Y;

    public void SerializePoint(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.WriteInt(8);
        buffer.WriteInt(X);
        buffer.WriteInt(Y);
    }
    
    public void DeserializePoint(NetworkBuffer buffer)
    {
        // Reads X then Y from the current position, so the caller must already have consumed the
        // value written before them.
        X = buffer.ReadInt();
        Y = buffer.ReadInt();
    }
}
