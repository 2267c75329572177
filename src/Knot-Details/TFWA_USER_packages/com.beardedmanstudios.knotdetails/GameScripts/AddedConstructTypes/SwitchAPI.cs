/*
 * Lets scripts read and set a switch's on state, passing both reads and writes straight to the
 * wrapped Switcher.
 */
using UnityEngine;

[Beebyte.Obfuscator.DoNotFake]
public class SwitchAPI
{
    Switcher _switcher;

    [MoonSharp.Interpreter.MoonSharpHidden]
    public SwitchAPI(Switcher switcher)
    {
        _switcher = switcher;
    }

    public bool IsOn
    {
        get
        {
            return _switcher.IsOn;
        }
        set
        {
            _switcher.IsOn = value;
        }
    }
}
