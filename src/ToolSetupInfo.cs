using UnityEngine;

// The bearing tool: its preview follows PlacementPreview onto a free block face; a place puts the bearing on that block.
public class ToolSetupInfo : ChainedPartBase
{
    public GameObject Prefab;
    public GameObject PreviewObject;
    public PlacementPreview Placement;

    public override void UpdatePlacement()
    {
        Placement.UpdatePlacementPreviewXIII();
    }

    public override void ProcessPlacementInput()
    {
        if (!PreviewObject.activeSelf)
        {
            return;
        }
        Block block = Placement.targetTransform.GetComponent<Block>();
        GameObject bearing = Object.Instantiate(Prefab, PreviewObject.transform.position, PreviewObject.transform.rotation, block.transform);
        block.SetBearing(bearing);
        PreviewObject.SetActive(false);
    }

    public override void ResetPreviews()
    {
        PreviewObject.SetActive(false);
    }
}
