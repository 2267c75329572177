/*
 * Unity component that lets a scene object carry a Block reference.
 */
using UnityEngine;

public class BlockProxy : MonoBehaviour
{
    #region public members

    public Block Block;

    #endregion
}
