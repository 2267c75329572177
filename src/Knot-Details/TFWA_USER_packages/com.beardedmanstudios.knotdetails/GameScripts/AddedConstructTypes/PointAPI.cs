/*
 * Copies a grid point's three integers into plain fields scripts can read, and formats them as
 * X:Y:Z, for example 1:-2:3.
 */
using UnityEngine;

[Beebyte.Obfuscator.DoNotFake]
public class PointAPI
{
    public int X;
    public int Y;
    public int Z;

    [MoonSharp.Interpreter.MoonSharpHidden]
    public PointAPI(Point point)
    {
        X = point.X;
        Y = point.Y;
        Z = point.Z;
    }

    public override string ToString()
    {
        return $"{X}:{Y}:{Z}";
    }
}
