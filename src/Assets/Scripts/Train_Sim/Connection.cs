/*
 * A connection point that gives itself a GUID, enlarges while hovered, and moves the ends of its
 * lines to follow it. While the static Active flag is set, each physics step puts the start point
 * (index 0) of every outgoing line renderer and the end point (index 1) of every incoming one at
 * this object's position. Start caches the transform that FixedUpdate reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Connection : MonoBehaviour
{
    public Guid GUID = Guid.Empty;

    [SerializeField] private Transform cachedTransform;
    public BlockType Type;
    /// <summary>
    /// Static, so this one flag turns line updates on or off for every Connection at once.
    /// </summary>
    public static bool Active;
    public List<Connection> OtherConnections;
    public float HoverScale = 1.2f;
    public System.Action<Connection> OnConnected;
    public System.Action<Connection> OnDisconnected;
    public List<ConnectionLinerendererCombination> OutgoingConnections = new List<ConnectionLinerendererCombination>();
    public List<ConnectionLinerendererCombination> IncomingConnections = new List<ConnectionLinerendererCombination>();
    public int LimitIncomingConnections = 1;

    public Vector3 DefaultScale;
    public GameObject MainObject;

    public Color Color = Color.white;

    public bool IsBearingAndConnectedToEngine = false;
    public bool IsBearingAndConnectedToSeat = false;
    public bool IsBearingAndConnectedToController = false;

    public void Hover(bool hovered)
    {
        if (hovered)
        {
            // Scales from DefaultScale rather than the current scale, so repeated hover calls
            // never compound; a DefaultScale of 1 with HoverScale 1.2 gives 1.2.
            transform.localScale = DefaultScale * HoverScale;
        }
        else
        {
            transform.localScale = DefaultScale;
        }
    }

    private void Awake()
    {
        // Only an empty GUID is replaced, so a value assigned before Awake is kept.
        if (GUID == Guid.Empty)
        {
            GUID = Guid.NewGuid();
        }
    }

    private void Start()
    {
        cachedTransform = transform;
    }
    private void FixedUpdate()
    {
        if (Active)
        {
            for (int i = 0; i < OutgoingConnections.Count; i++)
            {
                OutgoingConnections[i].LineRenderer.SetPosition(0, cachedTransform.position);
            }
            for (int i = 0; i < IncomingConnections.Count; i++)
            {
                IncomingConnections[i].LineRenderer.SetPosition(1, cachedTransform.position);
            }
        }
    }
}
