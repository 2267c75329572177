/*
 * On a place, an 8-unit ray along aimTransform's forward, hitting only paintLayers, picks a
 * Paintable. It is painted in paintColor through ApplyPaintToPaintableSecondary, its MultiBlock's
 * root mesh combiner repaints that block, and the paint sound plays.
 */
using UnityEngine;

// The paint tools: a place paints the aimed block's renderers in the tool's colour and rebuilds its chunk's mesh.
public partial class PaintGun : ChainedPartBase
{
    public Transform aimTransform;
    public GameObject infoPanel;
    public LayerMask paintLayers;
    public AudioSource audioSource;
    public AudioClip paintSound;
    public Color paintColor;

    public override void ProcessPlacementInput()
    {
        RaycastHit hit;
        // A miss, or a hit with no Paintable above its collider, does nothing and plays no sound.
        if (Physics.Raycast(aimTransform.position, aimTransform.forward, out hit, 8f, paintLayers))
        {
            Paintable paintable = hit.collider.GetComponentInParent<Paintable>();
            if (paintable)
            {
                ApplyPaintToPaintableSecondary(paintable, paintColor);
                // The Paintable must sit under a MultiBlock, or the next line throws on null.
                MultiBlock multiBlock = paintable.GetComponentInParent<MultiBlock>();
                multiBlock.Root.MeshCombiner.PaintBlock(multiBlock, true);
                audioSource.clip = paintSound;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// The item data is ignored; this only shows the info panel, which ResetPreviews hides again.
    /// </summary>
    public override void ResetActionTimer(string itemData)
    {
        infoPanel.SetActive(true);
    }

    public override void ResetPreviews()
    {
        infoPanel.SetActive(false);
    }
}
