// Stand-in for Unity's ICanvasRaycastFilter: a component that can turn away UI raycasts at its graphic (EventSystem.RaycastAll asks it).
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
