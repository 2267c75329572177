/*
 * Unity component whose Start and Update hooks are empty.
 */
using UnityEngine;

public class MyWeaponSubsystem : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
    }
}
