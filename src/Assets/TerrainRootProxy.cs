/*
 * Holds a GameObject reference in Root and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Events;

public class TerrainRootProxy : MonoBehaviour
{
    public GameObject Root;
}
