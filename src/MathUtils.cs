/*
 * Fade enums plus inclusive range checks; every InRange overload returns true only when min <= n
 * <= max, for seven numeric types.
 */
using System;

public enum FadeType { In, Out }

public enum FadeState { None, In, Out }

public static class MathUtils
{
    /// <summary>
    /// Both ends count, so InRange(5, 1, 5) is true; with min above max no n passes.
    /// </summary>
    public static bool InRange(byte n, byte min, byte max) => (n >= min) && (n <= max);

    public static bool InRange(short n, short min, short max) => (n >= min) && (n <= max);

    public static bool InRange(UInt32 n, UInt32 min, UInt32 max) => (n >= min) && (n <= max);

    public static bool InRange(int n, int min, int max) => (n >= min) && (n <= max);

    /// <summary>
    /// For float and double, a NaN in n or a bound makes a comparison false, so the result is
    /// false.
    /// </summary>
    public static bool InRange(float n, float min, float max) => (n >= min) && (n <= max);

    public static bool InRange(double n, double min, double max) => (n >= min) && (n <= max);

    public static bool InRange(decimal n, decimal min, decimal max) => (n >= min) && (n <= max);
}
