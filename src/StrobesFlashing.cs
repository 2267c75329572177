using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrobesFlashing : MonoBehaviour
{
    /// <summary>
    /// Front lamps are split by index: entries 0 to 2 form the first group and entries from 3 up
    /// form the second.
    /// </summary>
    public List<MeshRenderer> FrontStrobes;
    public List<MeshRenderer> LeftStrobes;
    public List<MeshRenderer> RightStrobes;
    public float FrontDelay = 0.1f;
    public float SideDelay = 0.2f;

    void Start ()
    {
        StartCoroutine(FrontSequence());
        // Left and right each get their own coroutine and window position; starting them in the
        // same frame keeps them in step.
        StartCoroutine(SideSequence(LeftStrobes));
        StartCoroutine(SideSequence(RightStrobes));
    }

    void TurnAllOff(List<MeshRenderer> strobes)
    {
        for (int i = 0; i < strobes.Count; i++)
            strobes[i].material.SetColor("_EmissionColor", Color.black);
    }

    void LightFirstThree(List<MeshRenderer> strobes)
    {
        for (int i = 0; i < strobes.Count; i++)
            strobes[i].material.SetColor("_EmissionColor", i < 3 ? Color.white : Color.black);
    }

    void LightFromThird(List<MeshRenderer> strobes)
    {
        for (int i = 0; i < strobes.Count; i++)
            strobes[i].material.SetColor("_EmissionColor", i >= 3 ? Color.white : Color.black);
    }

    /// <summary>
    /// Clears all lamps, then lights count consecutive ones from start, wrapping at six; for
    /// example, start 5 and count 3 lights 5, 0 and 1. The list needs at least six entries.
    /// </summary>
    void LightRange(int start, int count, List<MeshRenderer> strobes)
    {
        TurnAllOff(strobes);
        for (int i = start; i < start + count; i++)
        {
            int index = i % 6;
            strobes[index].material.SetColor("_EmissionColor", Color.white);
        }
    }

    IEnumerator FrontSequence()
    {
        // The wait is built once, so changing FrontDelay later has no effect.
        WaitForSeconds wait = new WaitForSeconds(FrontDelay);
        while (true)
        {
            // Each phase lasts one delay, so a full cycle is twelve waits.
            for (int flash = 0; flash < 3; flash++)
            {
                LightFirstThree(FrontStrobes);
                yield return wait;
                TurnAllOff(FrontStrobes);
                yield return wait;
            }
            for (int flash = 0; flash < 3; flash++)
            {
                LightFromThird(FrontStrobes);
                yield return wait;
                TurnAllOff(FrontStrobes);
                yield return wait;
            }
        }
    }

    IEnumerator SideSequence(List<MeshRenderer> strobes)
    {
        int start = 0;
        int count = 3;
        WaitForSeconds wait = new WaitForSeconds(SideDelay);
        while (true)
        {
            LightRange(start, count, strobes);
            yield return wait;
            // The lit window moves one place per delay and repeats every six steps.
            start = (start + 1) % 6;
        }
    }
}
