/*
 * On each enable, the Front object is briefly deactivated, then reactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReEnableFrontFaces : MonoBehaviour
{
    public GameObject Front;

    IEnumerator RestartCulling()
    {
        Front.SetActive(false);
        // Front stays inactive until this frame has finished rendering.
        yield return new WaitForEndOfFrame();
        Front.SetActive(true);
    }

    public void OnEnable()
    {
        StartCoroutine(RestartCulling());
    }
}
