// Stand-in for Unity Standard Assets' Blur image effect: a component that can be switched on and off; it renders nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Empty, unlike Unity's Blur, which blurs the camera image.
    /// </summary>
    public class Blur : MonoBehaviour
    {
    }
}
