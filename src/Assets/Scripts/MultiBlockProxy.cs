/*
 * Holds only a reference to a MultiBlock and has no behavior.
 */
using UnityEngine;

public class MultiBlockProxy : MonoBehaviour
{
  public MultiBlock MultiBlock;
}
