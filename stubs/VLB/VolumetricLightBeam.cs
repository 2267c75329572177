// Stand-in for the Volumetric Light Beam plugin: the beam component keeps its colour (nothing is drawn).
using UnityEngine;

namespace VLB
{
    public class VolumetricLightBeam : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
