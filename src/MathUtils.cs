/*
 * Compares doubles within an absolute tolerance of 0.0001, e.g. 1.00005 equals 1.
 */
using System;

public static class MathUtils
{
    private const double Tolerance = 0.0001;

    public static bool AreValuesEqual(double a, double b)
    {
        return Math.Abs(a - b) < Tolerance;
    }
}
