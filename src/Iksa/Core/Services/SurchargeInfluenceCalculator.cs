/*
 * Turns surcharge loads into vertical stress increments at a given soil depth, and separately
 * provides horizontal wall-pressure formulas for point, line and strip loads. CalculateAtDepth
 * keeps the active loads, runs Calculate on each and sums the increments by load type. Calculate
 * clamps its inputs, measures depth from each load's own level and hands off to the vertical
 * stress helpers. The horizontal pressure methods are independent static functions, and the class
 * holds no state.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Yüzey yükünün zemin derinliğindeki düşey gerilme artışını hesaplar.
/// Yüzey yükü derinlikle azalmadan korunur. Şerit, çizgi ve nokta tekil
/// yükler Boussinesq düşey gerilme denklemleriyle, yükün uygulandığı
/// derinlikten itibaren hesaba katılır.
/// </summary>
public static class SurchargeInfluenceCalculator
{
    /// <summary>
    /// Threshold below which depths and denominators count as zero, so the methods return no stress
    /// instead of dividing by a near-zero value.
    /// </summary>
    private const double Epsilon = 1e-12;
    public const double YansimaCarpani = 1.00;
    private const double HalfFactor = 0.5;

    public static SurchargeInfluenceSummary CalculateAtDepth(IReadOnlyList<SurchargeModel> loads, double depth)
    {
        ArgumentNullException.ThrowIfNull(loads);
        var results = loads
            .Where(item => item.Active)
            .Select(item => Calculate(item, depth))
            .ToList();
        // Per-type totals cover only active loads; the grand total is the sum of the four, and the
        // per-load results are returned with it.
        double surface = results.Where(item => item.Type == SurchargeType.Surface).Sum(item => item.VerticalStressIncrement);
        double strip = results.Where(item => item.Type == SurchargeType.Strip).Sum(item => item.VerticalStressIncrement);
        double line = results.Where(item => item.Type == SurchargeType.Line).Sum(item => item.VerticalStressIncrement);
        double point = results.Where(item => item.Type == SurchargeType.Point).Sum(item => item.VerticalStressIncrement);
        return new(surface, strip, line, point, surface + strip + line + point, results);
    }

    public static SurchargeInfluenceResult Calculate(SurchargeModel load, double depth)
    {
        ArgumentNullException.ThrowIfNull(load);
        // Negative depth, distance and load are clamped to zero, so such input yields zero stress
        // rather than a negative value.
        var z = Math.Max(0, depth);
        var horizontalDistance = Math.Max(0, load.DistanceFromWall);
        var p = Math.Max(0, load.Load);
        // Non-surface loads act only from their DepthFromTop downward; above that level the
        // increment is zero and the note carries that depth.
        if (load.Type != SurchargeType.Surface && z < load.DepthFromTop - Epsilon)
            return new(load.Number, load.Name, load.Type, z, 0,
                Dil.C(RenvefenBasarim.Strings.Yardim36, load.DepthFromTop));
        double increment;
        string method;
        // Formula depth is counted from the load's own level, so depth 5.0 with DepthFromTop 1.0
        // gives 4.0; a surface load ignores it and adds its full pressure at every depth.
        double loadedDepth = load.Type == SurchargeType.Surface
            ? z : z - load.DepthFromTop;
        (increment, method) = load.Type switch
        {
            SurchargeType.Surface => (p, RenvefenBasarim.Strings.Yardim30),
            SurchargeType.Strip => (StripVerticalStress(p, horizontalDistance, Math.Max(0, load.Width), loadedDepth)
                , RenvefenBasarim.Strings.Yardim31),
            SurchargeType.Line => (LineVerticalStress(p, horizontalDistance, loadedDepth), RenvefenBasarim.Strings.Yardim32),
            _ => (PointVerticalStress(p, horizontalDistance, loadedDepth), RenvefenBasarim.Strings.Yardim33),
        };
        return new(load.Number, load.Name, load.Type, z, increment, method);
    }

    public static double PointHorizontalPressureOu(double pointLoad, double distance, double depth,
        double excavationDepthH)
    {
        // Distance and depth are divided by the excavation depth H; for x up to 0.4 the fixed 0.16
        // (0.4 squared) replaces x², and the result is halved, so P = 100, H = 10, distance 2 and
        // depth 5 give x = 0.2, z = 0.5, 0.28 × 0.25 / 0.41³ ≈ 1.016, returned as about 0.508.
        if (pointLoad <= 0 || excavationDepthH <= Epsilon) return 0;
        double x = Math.Max(0, distance) / excavationDepthH;
        double z = Math.Max(0, depth) / excavationDepthH;
        double hSq = excavationDepthH * excavationDepthH;
        double pOu;
        if (x <= 0.4)
        {
            pOu = 0.28 * pointLoad / hSq * (z * z) / Math.Pow(0.16 + z * z, 3.0);
        }
        else
        {
            double x2 = x * x;
            pOu = 1.77 * pointLoad / hSq * (x2 * z * z) / Math.Pow(x2 + z * z, 3.0);
        }
        return 0.5 * pOu;
    }

    public static double LineHorizontalPressureOu(double lineLoad, double distance, double depth,
        double excavationDepthH)
    {
        // Same branching as the point case, but the denominator is squared and the load is divided
        // by H once rather than by H squared.
        if (lineLoad <= 0 || excavationDepthH <= Epsilon) return 0;
        double x = Math.Max(0, distance) / excavationDepthH;
        double z = Math.Max(0, depth) / excavationDepthH;
        double pOu;
        if (x <= 0.4)
        {
            pOu = 0.203 * lineLoad / excavationDepthH * z / Math.Pow(0.16 + z * z, 2.0);
        }
        else
        {
            double x2 = x * x;
            pOu = 1.28 * lineLoad / excavationDepthH * (x2 * z) / Math.Pow(x2 + z * z, 2.0);
        }
        return 0.5 * pOu;
    }

    public static double StripHorizontalPressureOu(double pressure, double nearDistance, double width,
        double depth, double excavationDepthH)
    {
        // Zero pressure, zero width or near-zero depth return 0, which also keeps b/depth and
        // a/depth finite.
        if (pressure <= 0 || width <= 0 || depth <= Epsilon) return 0;
        double a = Math.Max(0, nearDistance);
        double b = a + width;
        double x0 = a + width / 2.0;
        // delta is the angle that the strip, from near edge a to far edge b, subtends at this
        // depth on the wall line. The cosine term uses the angle to the bisector of delta.
        double delta = Math.Atan(b / depth) - Math.Atan(a / depth);
        // With a = 0, width 2 and depth 2, delta is π/4 and the cosine argument is π/4, giving
        // (2p/π)(0.785 − 0.707 × 0.707) ≈ 0.182p, halved to about 0.091p.
        double pOu = (2.0 * pressure / Math.PI) * (delta - Math.Sin(delta) * Math.Cos(2.0 * (Math.Atan(a / depth) + delta / 2.0)));
        return 0.5 * pOu;
    }

    public static double StripVerticalStress(double pressure, double nearDistance, double width, double depth)
    {
        if (pressure <= 0 || width <= 0 || depth <= Epsilon) return 0;
        double a = Math.Max(0, nearDistance);
        double b = a + width;
        // With p = 10, near edge 0, width 2 and depth 2, the bracket is atan(1) − atan(0) + 4/8 −
        // 0 ≈ 1.285, so the stress is about 4.09.
        return pressure / Math.PI * (Math.Atan(b / depth) - Math.Atan(a / depth) +
            (b * depth) / (b * b + depth * depth) - (a * depth) / (a * a + depth * depth));
    }

    public static double LineVerticalStress(double lineLoad, double distance, double depth)
    {
        if (lineLoad <= 0 || depth <= Epsilon) return 0;
        double d = Math.Max(0, distance);
        double denom = Math.Pow(d * d + depth * depth, 2.0);
        // With q = 10 directly over the line at depth 2, the stress is 20/π × 8/16 ≈ 3.18.
        if (denom <= Epsilon) return 0;
        return 2.0 * lineLoad / Math.PI * Math.Pow(depth, 3.0) / denom;
    }

    public static double PointVerticalStress(double pointLoad, double radialDistance, double depth)
    {
        if (pointLoad <= 0 || depth <= Epsilon) return 0;
        double r = Math.Max(0, radialDistance);
        double denom = Math.Pow(r * r + depth * depth, 2.5);
        if (denom <= Epsilon) return 0;
        // With P = 100 at radial distance 0 and depth 2, the stress is 300/(2π) × 8/4^2.5 ≈ 47.75
        // × 0.25 ≈ 11.9.
        return 3.0 * pointLoad / (2.0 * Math.PI) * Math.Pow(depth, 3.0) / denom;
    }
}
