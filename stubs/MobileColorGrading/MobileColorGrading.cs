// Stand-in for the MobileColorGrading post effect: a camera component that keeps its grading values (neutral at first); it renders nothing.
using UnityEngine;

public class MobileColorGrading : MonoBehaviour
{
    public float Exposure = 1f, Contrast = 1f, Gamma = 1f, Saturation = 1f, vignetteIntensity, R, G, B;
}
