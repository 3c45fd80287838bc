/*
 * Evaluates piecewise-linear profiles built from Segment items, splits depth intervals into
 * sublayers sized from the profile minimum and a frequency, and turns layer
 * thickness-over-velocity sums into a stiffness. SolveEquivalentLinear maps a strain to stress and
 * a clamped secant ratio through a hyperbolic backbone. ComputeSiteResponse calls it twice and
 * combines the results with ApplyDegradation into a stress measured from a reversal point. Three
 * thread-static fields cache the last Math.Pow(shapeBase, exponent) on each thread, so repeated
 * calls with the same shape parameters skip the power.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dialogs;

/// <summary>
/// Piecewise-linear profiles over depth segments, sublayer division and nonlinear soil behaviour.
/// </summary>
internal static class SegmentMath
{
    /// <summary>
    /// Each thread has its own copy of these fields. shapeBase must be positive, so the zero
    /// defaults never match and the first call on a thread always computes the power.
    /// </summary>
    [ThreadStatic]
    private static double cachedBase;
    [ThreadStatic]
    private static double cachedExponent;
    [ThreadStatic]
    private static double cachedPower;

    private static double Lerp(double from, double to, double t)
    {
        return from + (to - from) * t;
    }

    /// <summary>
    /// Value of the profile at the given position; outside the segments the nearest boundary value is used.
    /// </summary>
    public static double ValueAt(IReadOnlyList<Segment> s, double position)
    {
        if (s.Count == 0) return double.NaN;
        // The 1e-10 slack lets positions at the outer ends return the end values directly.
        if (position <= s[0].Start + 1e-10) return s[0].StartValue;
        if (position >= s[^1].End - 1e-10) return s[^1].EndValue;

        foreach (var item in s)
        {
            // The first segment containing the position within 1e-9 wins, so a shared boundary
            // takes the earlier segment. Segment 0–10 with values 100→200 gives 125 at 2.5.
            if (!(position < item.Start - 1e-9) && !(position > item.End + 1e-9))
            {
                double u = item.End - item.Start;
                if (u <= 1e-12) return item.StartValue;
                double t = Math.Clamp((position - item.Start) / u, 0, 1);
                return Lerp(item.StartValue, item.EndValue, t);
            }
        }

        // Outside all ranges → clamp to nearest boundary value
        var w = s.OrderBy(item => Math.Min(Math.Abs(item.Start - position), Math.Abs(item.End - position))).First();
        return position <= w.Start ? w.StartValue : w.EndValue;
    }

    /// <summary>
    /// Minimum value of the profile within the range, including the segment boundaries inside it.
    /// </summary>
    public static double MinValueInRange(IReadOnlyList<Segment> s, double e5, double e6)
    {
        if (s.Count == 0) return double.NaN;
        if (e6 < e5)
        {
            (e5, e6) = (e6, e5);
        }
        // A piecewise-linear profile reaches its minimum at the range ends or at interior
        // breakpoints, so checking only those points is enough.
        double f = Math.Min(ValueAt(s, e5), ValueAt(s, e6));

        foreach (var item in s)
        {
            if (item.Start > e5 + 1e-10 && item.Start < e6 - 1e-10) f = Math.Min(f, item.StartValue);
            if (item.End > e5 + 1e-10 && item.End < e6 - 1e-10) f = Math.Min(f, item.EndValue);
        }
        return f;
    }

    /// <summary>
    /// Value of the profile at the midpoint of the range.
    /// </summary>
    public static double MidpointValue(IReadOnlyList<Segment> s, double e5, double e6)
    {
        return ValueAt(s, 0.5 * (e5 + e6));
    }

    /// <summary>
    /// Splits an interval into equal sublayers no thicker than a quarter of the lowest velocity divided by the frequency.
    /// </summary>
    public static List<(double, double)> SubdivideInterval(double top, double bottom, IReadOnlyList<Segment> segments, double frequency)
    {
        var layers = new List<(double, double)>();
        double thickness = bottom - top;
        if (thickness <= 1e-9) return layers;

        // Example: a minimum of 200 and frequency 25 allow layers up to 200 / 100 = 2 thick. The
        // 1e-12 keeps an exact multiple such as 4 / 2 at 2 sublayers instead of 3.
        double maxThickness = Math.Max(1e-6, MinValueInRange(segments, top, bottom)) / (4.0 * frequency);
        int count = Math.Max(1, (int)Math.Ceiling(thickness / Math.Max(1e-6, maxThickness) - 1e-12));
        for (int i = 0; i < count; i++)
        {
            // Bounds come from the index rather than from accumulated sums, so the last bound
            // meets `bottom` without accumulated drift.
            double from = top + thickness * i / count;
            double to = top + thickness * (i + 1) / count;
            layers.Add((from, to));
        }
        return layers;
    }

    public static List<(double, double)> SubdivideAll(IReadOnlyList<double> boundaries, IReadOnlyList<Segment> segments, double frequency)
    {
        var layers = new List<(double, double)>();
        // Each pair of consecutive boundaries is split separately. A descending pair has
        // non-positive thickness and adds nothing.
        for (int i = 0; i < boundaries.Count - 1; i++)
        {
            layers.AddRange(SubdivideInterval(boundaries[i], boundaries[i + 1], segments, frequency));
        }
        return layers;
    }

    public static double SumCompliance(IEnumerable<(double, double)> tabakalar)
    {
        double sum = 0;
        foreach (var (thickness, velocity) in tabakalar)
        {
            // Velocities are floored at 1e-9, so a zero or negative velocity never divides by
            // zero.
            sum += thickness / Math.Max(1e-9, velocity);
        }
        return sum;
    }

    public static double EquivalentStiffness(IEnumerable<(double, double)> tabakalar)
    {
        // The result is the reciprocal of four times the summed thickness over velocity. One layer
        // 20 thick at velocity 200 gives 1 / 0.4 = 2.5, and empty input gives NaN.
        double total = 4.0 * SumCompliance(tabakalar);
        if (!(total > 0)) return double.NaN;
        return 1.0 / total;
    }

    public static (double stress, double modulusRatio) SolveEquivalentLinear(
        double strain, double initialModulus, double strength, double referenceStrain,
        double baseFactor, double factorRange, double shapeBase, double shapeWeight, double exponent)
    {
        // Non-positive strain gives zero stress and a ratio of 1. Invalid material parameters give
        // a NaN pair.
        if (strain <= 0) return (0, 1);
        if (!(initialModulus > 0) || !(strength > 0) || !(referenceStrain > 0) || !(shapeBase > 0) || !(shapeWeight > 0) || exponent < 0)
            return (double.NaN, double.NaN);

        double normalized = strain / Math.Max(1e-15, referenceStrain);
        double normalizedPower = Math.Pow(Math.Max(1e-30, normalized), exponent);

        double basePower;
        // The cache is hit only on exact equality of both inputs.
        if (shapeBase == cachedBase && exponent == cachedExponent)
        {
            basePower = cachedPower;
        }
        else
        {
            basePower = Math.Pow(shapeBase, exponent);
            cachedBase = shapeBase;
            cachedExponent = exponent;
            cachedPower = basePower;
        }

        double denominator = basePower + shapeWeight * normalizedPower;
        if (!(denominator > 0) || !double.IsFinite(denominator)) return (double.NaN, double.NaN);

        // The factor moves from baseFactor toward baseFactor + factorRange as strain grows, capped
        // at 1.
        double factor = baseFactor + factorRange * (shapeWeight * normalizedPower / denominator);
        factor = Math.Min(1.0, factor);

        // The stress ratio is 2x / (1 + x + sqrt((1 + x)² - 4cx)). With x = 1 and c = 0 this gives
        // 2/4 = 0.5; with c = 1 the discriminant is 0 and the ratio is 1.
        double discriminant = (1.0 + normalized) * (1.0 + normalized) - 4.0 * factor * normalized;
        // Tiny negatives left by rounding are treated as a double root.
        if (discriminant < 0 && discriminant > -1e-12) discriminant = 0;
        if (discriminant < 0 || !double.IsFinite(discriminant)) return (double.NaN, double.NaN);

        double root = 1.0 + normalized + Math.Sqrt(discriminant);
        if (Math.Abs(root) < 1e-15) return (double.NaN, double.NaN);

        double stressRatio = 2.0 * normalized / root;
        double stress = strength * stressRatio;
        // The secant ratio stress / (G0 * strain) is clamped to 0 to 1.25.
        double ratio = stress / Math.Max(1e-15, initialModulus * strain);
        return (stress, Math.Clamp(ratio, 0, 1.25));
    }

    public static (double maxStrain, double modulusRatio, double degradation, double masingStress, double linearStress, double stress) ComputeSiteResponse(
        double reversalStress, double strainIncrement, double maxStrain,
        double initialModulus, double strength, double referenceStrain,
        double baseFactor, double factorRange, double shapeBase, double shapeWeight, double exponent,
        double degradationBase, double degradationScale, double degradationExponent)
    {
        // The strain is floored so the modulus ratio is always evaluated at a positive strain.
        double strainLimit = Math.Max(maxStrain, 1e-16);
        double modulusRatio = SolveEquivalentLinear(strainLimit, initialModulus, strength, referenceStrain, baseFactor, factorRange, shapeBase, shapeWeight, exponent).Item2;
        modulusRatio = Math.Clamp(modulusRatio, 0, 1);
        double secantModulus = initialModulus * modulusRatio;
        double degradation = ApplyDegradation(modulusRatio, degradationBase, degradationScale, degradationExponent);

        int direction = Math.Sign(strainIncrement);
        // Backbone at half the increment, doubled and signed: an increment of -0.002 evaluates
        // 0.001, then multiplies by -2.
        double backboneStress = SolveEquivalentLinear(Math.Abs(strainIncrement) * 0.5, initialModulus, strength, referenceStrain, baseFactor, factorRange, shapeBase, shapeWeight, exponent).Item1;
        double masingStress = direction * 2.0 * backboneStress;
        double linearStress = secantModulus * strainIncrement;
        // A degradation of 1 gives the full Masing branch, and 0 gives the linear secant response.
        double stress = reversalStress + linearStress + degradation * (masingStress - linearStress);
        return (strainLimit, modulusRatio, degradation, masingStress, linearStress, stress);
    }

    public static double ApplyDegradation(double modulusRatio, double baseValue, double scale, double exponent)
    {
        // Example: base 1, scale 0.5 and exponent 1 with a ratio of 0.6 give 1 - 0.5 * 0.4 = 0.8.
        double loss = Math.Clamp(1.0 - modulusRatio, 0, 1);
        return Math.Clamp(baseValue - scale * Math.Pow(loss, exponent), 0, 1);
    }
}
