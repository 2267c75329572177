using UnityEngine;

// The paint tool; its static helper paints a Paintable's renderers in the paint's secondary colour, sharing the
// material through MaterialCache as the injector's paint does.
public partial class PaintGun : ChainedPartBase
{
    public static void ApplyPaintToPaintableSecondary(Paintable paintable, Color color)
    {
        foreach (Renderer renderer in paintable.Renderers)
        {
            Material painted = new Material(renderer.sharedMaterial);
            painted.SetColor("_SecondaryColor", color);
            MaterialKey key = new MaterialKey(MaterialKind.Paintable, painted);
            MaterialCache.Instance.CacheMaterial(key, painted);
            Material material = MaterialCache.Instance.GetMaterial(key);
            if (painted != material)
            {
                Object.Destroy(painted);
            }
            renderer.material = material;
        }
    }
}
