/*
 * Sets the sea material's _Pure shader value from the main camera's orthographic zoom each frame,
 * and writes zero to _Pure and _Tile when the component is destroyed.
 */
using UnityEngine;

public class CameraSeaChecker : MonoBehaviour
{
    private Camera currentCam;
    public float minSize = 5.0f;
    public float maxSize = 10.0f;
    public Material seaMaterial;
    private float pureOnDestroy = 0.0f;
    private float tileOnDestroy = 0.0f;
    /// <summary>
    /// Holds the last clamped depth written; -1 is below the clamped range, so a first in-range
    /// depth differs and gets written.
    /// </summary>
    private float latestDepth = -1.0f;

    public void Awake()
    {
        currentCam = Camera.main;
        pureOnDestroy = 0.0f;
    }

    private void Update()
    {
        if (seaMaterial == null) return;
        // Maps the size linearly: size 7.5 with min 5 and max 10 gives 0.5, which becomes _Pure
        // 0.3 after the scale below.
        float depth = (currentCam.orthographicSize - minSize) / (maxSize - minSize);
        if (latestDepth != depth)
        {
            if (depth > 1.0f)
            {
                depth = 1.0f;
            }
            if (depth < 0.0f)
            {
                depth = 0.0f;
            }
            latestDepth = depth;
            // Caps _Pure at 0.6 at full zoom-out.
            depth *= 0.6f;
            seaMaterial.SetFloat("_Pure", depth);
        }
    }

    private void OnDestroy()
    {
        if (seaMaterial == null) return;
        seaMaterial.SetFloat("_Pure", pureOnDestroy);
        seaMaterial.SetFloat("_Tile", tileOnDestroy);
    }
}
