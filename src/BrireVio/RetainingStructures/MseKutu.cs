/*
 * Immutable rectangle value: origin and size, far edges X+W and Y+H, and clamped area.
 */
using System;

namespace BrireVio.RetainingStructures;

public readonly record struct MseKutu(
    double X,
    double Y,
    double W,
    double H)
{
    public double Sag => X + W;
    public double Alt => Y + H;
    public double Alan => Math.Max(0, W) * Math.Max(0, H);
}
