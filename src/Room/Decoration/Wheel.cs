/*
 * Holds only a public RootObject reference; it has no behaviour.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
 public GameObject RootObject;
}
