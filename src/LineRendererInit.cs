/*
 * A component that holds a Color and an Inited flag for other code to set and read.
 */
using UnityEngine;

public class LineRendererInit : MonoBehaviour
{
    public Color Color;
    public bool Inited;
}
