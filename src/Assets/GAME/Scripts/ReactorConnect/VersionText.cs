/*
 * Shows the application's version in a UI text once, on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
    public Text Text;

    void Awake()
    {
        Text.text = Application.version;
    }
}
