using UnityEngine;

/// <summary>
/// Serializable record that stores one Unity Color for a flash-lights block.
/// </summary>
[System.Serializable]
public class FlashLightsSave
{
    public Color Color;
}
