using UnityEngine;

// The paint tool; its static helper paints a Paintable's renderers in the paint's secondary colour, sharing the
// material through MaterialCache as the injector's paint does.
public partial class PaintGun : ChainedPartBase
{
    public static void ApplyPaintToPaintableSecondary(Paintable paintable, Color color)
    {
        foreach (Renderer renderer in paintable.Renderers)
        {
            renderer.material.SetColor("_SecondaryColor", color);
            MaterialKey key = new MaterialKey(MaterialKind.Paintable, renderer.material);
            MaterialCache.Instance.CacheMaterial(key, renderer.material);
            Material material = MaterialCache.Instance.GetMaterial(key);
            if (renderer.material != material)
            {
                Object.Destroy(renderer.material);
            }
            renderer.material = material;
        }
    }
}
