/*
 * Each static Add method finds or attaches the single EventListener on a transform and appends a
 * handler to it. The held map records each pointer that is down with its latest position. A drag
 * while exactly two pointers are held is reported as a pinch instead of a drag.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

// The pointer hooks UIEventController puts on its drag panel: down, up, drag with one pointer held, and pinch (the
// change in spread of two held pointers, in hundreds of pixels, closing positive) with two.
public class EventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    Action<PointerEventData> down, up, drag;
    Action<PointerEventData, float> pinch;
    readonly Dictionary<int, Vector2> held = new Dictionary<int, Vector2>();

    static EventListener Get(Transform t)
    {
        EventListener l = t.GetComponent<EventListener>();
        // Reusing an existing component keeps all handlers for a transform on the same map of held
        // pointers.
        return l != null ? l : t.gameObject.AddComponent<EventListener>();
    }

    public static void AddDown(Transform t, Action<PointerEventData> action) { Get(t).down += action; }
    public static void AddUp(Transform t, Action<PointerEventData> action) { Get(t).up += action; }
    public static void AddDrag(Transform t, Action<PointerEventData> action) { Get(t).drag += action; }
    public static void AddPinch(Transform t, Action<PointerEventData, float> action) { Get(t).pinch += action; }
    /// <summary>
    /// Removing assigns null, so every handler of that kind is dropped, not just one. It also adds
    /// the component if there is none.
    /// </summary>
    public static void RemoveDown(GameObject go) { Get(go.transform).down = null; }
    public static void RemoveUp(GameObject go) { Get(go.transform).up = null; }
    public static void RemoveDrag(GameObject go) { Get(go.transform).drag = null; }
    public static void RemovePinch(GameObject go) { Get(go.transform).pinch = null; }

    public void OnPointerDown(PointerEventData data) { held[data.pointerId] = data.position; down?.Invoke(data); }
    public void OnPointerUp(PointerEventData data) { held.Remove(data.pointerId); up?.Invoke(data); }

    public void OnDrag(PointerEventData data)
    {
        // The spread is taken before this pointer's position is updated, so the difference is this
        // move's change. For example, fingers going from 300 to 200 pixels apart give (300 - 200)
        // * 0.01 = 1.
        float before = Spread();
        held[data.pointerId] = data.position;
        if (held.Count == 2) pinch?.Invoke(data, (before - Spread()) * 0.01f);
        else drag?.Invoke(data);
    }

    float Spread()
    {
        if (held.Count != 2) return 0f;
        // Dictionary order is not defined, but distance is symmetric, so it does not matter which
        // pointer comes first.
        var p = new List<Vector2>(held.Values);
        return Vector2.Distance(p[0], p[1]);
    }
}
