/*
 * Unity component that holds a button's on/off state and index; setting the state also drives the
 * linked signal sender, and setting the index refreshes a text label.
 */
using UnityEngine;

public class PushButton : MonoBehaviour
{
    [SerializeField] private bool _isOn = false;
    [SerializeField] private int _index = -1;

    public SignalSender SignalSender;
    public TextMesh IndexText;


    public bool IsOn
    {
        get
        {
            return _isOn;
        }
        set
        {
            _isOn = value;
            SignalSender.IsSignalActive = value;
        }
    }
   
    public int Index
    {
        get
        {
            return _index;
        }

        set
        {
            _index = value;
            // An index of -1 means no index, so the label is cleared instead of showing "-1".
            if (_index != -1)
            {
                IndexText.text = _index.ToString();
            }
            else
            {
                IndexText.text = string.Empty;
            }
        }
    }
}
