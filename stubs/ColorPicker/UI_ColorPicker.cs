// Stand-in for the ColorPicker asset's UI_ColorPicker popup: nothing is shown; Display logs the call and keeps the colour it
// opened with and its callbacks, and Choose (the host's pick) gives them a colour. No colour is chosen unless the host picks.
using System;
using UnityEngine;

namespace SixThreeZero.UI
{
    public static class UI_ColorPicker
    {
        public static Color32 ShownColor;
        private static Action<Color32> changed, selected;

        public static void Display(Color32 color, bool showChart, bool showHistory, Action<Color32> onChanged, Action<Color32> onSelected = null, Action onCancelled = null)
        {
            Debug.Log("UI_ColorPicker.Display " + color);
            ShownColor = color;
            changed = onChanged;
            selected = onSelected;
        }

        public static void Choose(Color32 color)
        {
            changed?.Invoke(color);
            selected?.Invoke(color);
        }
    }
}
