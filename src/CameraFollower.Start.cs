/*
 * Caches the water object's renderer at startup and tints its material's bright and dark shader
 * colors red.
 */
using UnityEngine;

public partial class CameraFollower : MonoBehaviour
{
    void Start()
    {
        waterRenderer = water.GetComponent<Renderer>();
        // Dividing by 255 maps byte-style channel values into Unity's 0–1 range, e.g. 225 becomes
        // about 0.88.
        waterRenderer.material.SetColor("_Bright", new Color(225f / 255f, (0 / 255f), (0 / 255f), (255 / 255f)));
        waterRenderer.material.SetColor("_Dark", new Color(180f / 255f, (10f / 255f), (10f / 255f), (255 / 255f)));
    }
}
