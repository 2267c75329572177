/*
 * Component whose Start and Update callbacks are both empty, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SavePartPopup : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
