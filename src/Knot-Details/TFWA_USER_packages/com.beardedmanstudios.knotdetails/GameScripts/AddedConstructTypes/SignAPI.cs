/*
 * Exposes a sign's text and colours to scripts. Each setter stores the value on the sign and then
 * calls Apply, so a script's change shows without any further call.
 */
using UnityEngine;

[Beebyte.Obfuscator.DoNotFake]
public class SignAPI
{
    Sign _sign;

    public SignAPI(Sign sign)
    {
        _sign = sign;
    }

    public string Text
    {
        get
        {
            return _sign.Text;
        }
        set
        {
            _sign.Text = value;
            // Apply runs on every single set. Changing the text and both colours therefore applies
            // three times.
            _sign.Apply();
        }
    }

    public Color TextColor
    {
        get
        {
            return _sign.TextColor;
        }
        set
        {
            _sign.TextColor = value;
            _sign.Apply();
        }
    }

    public Color BackgroundColor
    {
        get
        {
            return _sign.BackgroundColor;
        }
        set
        {
            _sign.BackgroundColor = value;
            _sign.Apply();
        }
    }
}
