using UnityEngine;

/// <summary>
/// Serializable sign content: a text string plus separate text and background colors.
/// </summary>
[System.Serializable]
public class SignSave
{
    public string Text;
    public Color TextColor;
    public Color BackColor;
}
