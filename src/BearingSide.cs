/// <summary>
/// The six sides of a block. Backward and Front are aliases with the same values as Back and
/// Forward.
/// </summary>
public enum BearingSide
{
    Back,
    Forward,
    Left,
    Right,
    Up,
    Bottom,
    Backward = Back,
    Front = Forward
}
