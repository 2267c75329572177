// Sizes the top-down camera and the sea tiles share: tile size and cells per tile, grid index wrap, slack past the zoom and pan limits, drag ray length.
public static class GraphicsDefaults
{
    public const int GridIndexWrap = 1000;
    public const float TileSize = 20f;
    /// <summary>
    /// Four cells on a 20-unit tile make each cell 5 units wide.
    /// </summary>
    public const float CellsPerTile = 4f;
    public const float LimitSlack = 1f;
    public const float DragRayLength = 1000f;
}
