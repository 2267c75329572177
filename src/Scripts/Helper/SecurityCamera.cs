/*
 * Holds a Camera reference that can be assigned on this component.
 */
using UnityEngine;

public class SecurityCamera : MonoBehaviour
{
    public Camera Camera;
}
