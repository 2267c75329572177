/*
 * Forwards hit notifications to whatever delegate is assigned to OnHit.
 */
using System;
using UnityEngine;

public class HammerToolEventListener : MonoBehaviour
{
    public void OnHitHappend()
    {
        // With nothing assigned, the call is skipped instead of throwing.
        if (this.OnHit != null)
        {
            this.OnHit();
        }
    }

    public Action OnHit;
}
