// Sizes the top-down camera and the sea tiles share: tile size and cells per tile, grid index wrap, zoom slack, drag ray length.
public static class GraphicsDefaults
{
    public const int MaxItemCount = 1000;
    public const float DefaultThreshold = 20f;
    public const float MinLayerCount = 4f;
    public const float DefaultRatio = 1f;
    public const float MaxDistance = 1000f;
}
