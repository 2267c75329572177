// The empty hand (BlockType.Nothing): a tool that does nothing.
public class NullBlockPlacementHandler : ChainedPartBase
{
}
