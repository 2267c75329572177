/*
 * An integer grid position with value equality, usable as a dictionary key and serializable.
 */
using System;

[Serializable]
public struct Point : IEquatable<Point>
{
    public int X;
    public int Y;
    public int Z;

    public Point(int x, int y, int z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    /// <summary>
    /// Each neighbour is one cell away along a single axis: Left and Right on X, Down and Up on Y,
    /// Back and Forward on Z.
    /// </summary>
    public Point Left { get { return new Point(X - 1, Y, Z); } }
    public Point Right { get { return new Point(X + 1, Y, Z); } }
    public Point Down { get { return new Point(X, Y - 1, Z); } }
    public Point Up { get { return new Point(X, Y + 1, Z); } }
    public Point Back { get { return new Point(X, Y, Z - 1); } }
    public Point Forward { get { return new Point(X, Y, Z + 1); } }

    public bool Equals(Point other)
    {
        return X == other.X && Y == other.Y && Z == other.Z;
    }

    public override bool Equals(object obj)
    {
        return obj is Point && Equals((Point)obj);
    }

    public override int GetHashCode()
    {
        // Each coordinate is multiplied by a large constant and the results are XORed; for
        // example, (1,0,0) hashes to 73856093.
        return (X * 73856093) ^ (Y * 19349663) ^ (Z * 83492791);
    }

    public static bool operator ==(Point a, Point b) { return a.Equals(b); }

    public static bool operator !=(Point a, Point b) { return !a.Equals(b); }

    public override string ToString()
    {
        // Written as x,y,z, for example 1,-2,3.
        return X + "," + Y + "," + Z;
    }
}
