// Stand-in for Unity UI's ScrollRect: keeps the scroll position and velocity it is given; there is no content layout to move.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public Vector2 normalizedPosition { get; set; }
        public Vector2 velocity { get; set; }
    }
}
