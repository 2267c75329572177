// The game's own small maths helpers (absent from the files), called by the first-person controller, its head bob
// and its body animator.
using UnityEngine;

public static class MathLimiter
{
    //! The value, or zero when it lies within epsilon of zero.
    public static float ZeroWithin(float value, float epsilon)
    {
        // Strict comparison: a value exactly equal to epsilon is kept, and an epsilon of zero or
        // less zeroes nothing.
        return Mathf.Abs(value) < epsilon ? 0f : value;
    }

    //! The factor for a direction: 1 straight on, down to limit as the direction's share grows to 1.
    public static float DirectionFactor(float limit, float share)
    {
        // The sign of share is dropped, and Lerp clamps shares above 1 to limit.
        return Mathf.Lerp(1f, limit, Mathf.Abs(share));
    }

    //! The value rounded to that many decimals.
    public static float Round(float value, int digits)
    {
        return (float)System.Math.Round(value, digits);
    }
}
