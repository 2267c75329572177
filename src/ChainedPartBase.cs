// The base of the build tools that BuildController holds per BlockType: each frame, each physics step, on a place
// request, and when the tool is selected (with the item's data) or put away.
public class ChainedPartBase
{
    public virtual void UpdatePlacement()
    {
    }

    public virtual void HandleFixedUpdate()
    {
    }

    public virtual void ProcessPlacementInput()
    {
    }

    public virtual void ResetActionTimer(string itemData)
    {
    }

    public virtual void ResetPreviews()
    {
    }
}
