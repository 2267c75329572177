/// <summary>
/// Holds an ordered pair of BlockType values. Its hash mixes both element hashes in order, Equals
/// treats any object with the same hash code as equal, and ToString prints "First:Second".
/// </summary>
public struct ValuePair
{
    public BlockType First;
    public BlockType Second;
    public override bool Equals(object obj) { return obj != null && GetHashCode() == obj.GetHashCode(); }
    public override int GetHashCode() { int a = First.GetHashCode(); int b = Second.GetHashCode(); int e = 1009; e = e * 9176 + a; e = e * 9176 + b; return e; }
    public override string ToString() { return First.ToString() + ":" + Second.ToString(); }
}
