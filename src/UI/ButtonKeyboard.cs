/*
 * Clicks the Button on this GameObject when the chosen key goes down.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonKeyboard : MonoBehaviour
{
    public KeyCode KeyCode;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode))
        {
            GetComponent<Button>().onClick.Invoke();
        }
    }
}
