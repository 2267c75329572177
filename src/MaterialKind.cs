/// <summary>
/// Material kinds Standard and Paintable, with Standard as the default value 0.
/// </summary>
public enum MaterialKind
{
    Standard,
    Paintable
}
