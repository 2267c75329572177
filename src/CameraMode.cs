// The top-down camera's modes, as CameraController reads them (free pan/zoom while none).
public enum CameraMode
{
    none,
    Interstitial
}
