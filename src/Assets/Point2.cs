public struct Point2
{
    public int X;
    public int Y;

    public void SerializePoint(NetworkBuffer buffer)
    {
        buffer.Rewind();
        buffer.PLCPKFPCCIH(8);
        buffer.KDELCADJEHB(X);
        buffer.APJCDEAHLHN(Y);
    }
    
    public void DeserializePoint(NetworkBuffer buffer)
    {
        X = buffer.IIIOOFEFGJK();
        Y = buffer.IIIOOFEFGJK();
    }
}
