/*
 * Drag payload with an anchor Transform, two float settings and an owning MonoBehaviour.
 */
using UnityEngine;

public class DragArgs : System.EventArgs
{
    public Transform Anchor;
    public float Offset;
    public float Speed;
    public MonoBehaviour Owner;
}
