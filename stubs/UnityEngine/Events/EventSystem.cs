// Stand-in for Unity's EventSystem: the current event system, pointer event data, and raycasts against the
// raycast-target graphics whose rectangles (in screen units) hold the pointer, topmost first.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
        public Vector2 screenPosition;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// The newest enabled event system becomes current, and disabling it leaves null; Unity
        /// makes current the first one still enabled.
        /// </summary>
        protected void OnEnable()
        {
            current = this;
        }

        protected void OnDisable()
        {
            if (current == this) current = null;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var corners = new Vector3[4];
            // All raycast-target Graphics are tested directly, with their world corners read as
            // pixels; Unity goes through each enabled raycaster and its canvas camera.
            foreach (Graphic g in FindObjectsOfType<Graphic>())
            {
                RectTransform rt = g.rectTransform;
                if (!g.raycastTarget || rt == null) continue;
                rt.GetWorldCorners(corners);
                Vector2 p = eventData.position;
                if (p.x < Mathf.Min(corners[0].x, corners[2].x) || p.x > Mathf.Max(corners[0].x, corners[2].x)
                    || p.y < Mathf.Min(corners[0].y, corners[2].y) || p.y > Mathf.Max(corners[0].y, corners[2].y)) continue;
                if (System.Array.Exists(g.GetComponentsInParent<ICanvasRaycastFilter>(), f => !f.IsRaycastLocationValid(p, null))) continue;
                raycastResults.Add(new RaycastResult { gameObject = g.gameObject, screenPosition = p });
            }
            raycastResults.Sort((a, b) => DrawOrder(b.gameObject.transform, a.gameObject.transform));
            for (int i = 0; i < raycastResults.Count; i++)
            {
                RaycastResult r = raycastResults[i];
                // Depth here is the rank in draw order, with the topmost highest, not the
                // graphic's canvas depth as in Unity.
                r.depth = raycastResults.Count - 1 - i;
                raycastResults[i] = r;
            }
        }

        // Below 0 when a is drawn before b: hierarchy order, parents before their children.
        static int DrawOrder(Transform a, Transform b)
        {
            List<int> pa = SiblingPath(a), pb = SiblingPath(b);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
                if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
            return pa.Count.CompareTo(pb.Count);
        }

        static List<int> SiblingPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }
    }
}
