/// <summary>
/// The kinds of edit command: add one multiblock, add many, or remove one.
/// </summary>
public enum CommandKind
{
    AddMultiblock,
    AddManyMultiblocks,
    RemoveMultiblock
}
