/*
 * Converts between Unity colors and hex text: ToHexString writes red, green and blue as two
 * uppercase digits each and drops alpha, while FromHexString parses those pairs back plus an
 * optional alpha pair.
 */
using System;
using UnityEngine;

public static class ColorHexConverter
{
    public static string ToHexString(Color32 color)
    {
        string text = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return text;
    }

    public static Color FromHexString(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte b = byte.MaxValue;
        byte b2 = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte b3 = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b4 = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        // With eight digits, e.g. FF000080, alpha becomes 0x80; otherwise it stays 255.
        if (hex.Length == 8)
        {
            b = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(b2, b3, b4, b);
    }
}
