/*
 * At startup, activates every object in Tier1 and deactivates every one in Tier2 when Unity's
 * active graphics tier is Tier1, and does the reverse on any other tier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class ChangeObjectDependingOnTier : MonoBehaviour
{
    public List<GameObject> Tier1;
    public List<GameObject> Tier2;

    private void Start()
    {
        if (Graphics.activeTier == GraphicsTier.Tier1)
        {
            for (int i = 0; i < this.Tier1.Count; i++)
            {
                this.Tier1[i].SetActive(true);
            }
            for (int num = 0; num < this.Tier2.Count; num++)
            {
                this.Tier2[num].SetActive(false);
            }
        }
        else
        {
            // Tier2 and Tier3 hardware both land here, so the Tier2 list serves all non-Tier1
            // devices.
            for (int i = 0; i < this.Tier1.Count; i++)
            {
                this.Tier1[i].SetActive(false);
            }
            for (int num = 0; num < this.Tier2.Count; num++)
            {
                this.Tier2[num].SetActive(true);
            }
        }
    }
}
