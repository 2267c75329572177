// Stand-in for the ColorPicker asset's UI_ColorPicker popup: no picker is shown, so no colour is chosen; Display logs the call.
using System;
using UnityEngine;

namespace CyraVia.UI
{
    public static class UI_ColorPicker
    {
        public static void Display(Color32 color, bool showChart, bool showHistory, Action<Color32> onChanged, Action<Color32> onSelected, Action onCancelled)
        {
            Debug.Log("UI_ColorPicker.Display " + color);
        }
    }
}
