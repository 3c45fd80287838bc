/*
 * Turns a set of P-M interaction points into a lookup curve ordered by axial force, then reads
 * moment-side values at a requested axial force. The constructor drops points whose axial force,
 * moment or neutral axis is not finite. It sorts the rest and collapses points that share an axial
 * level, so Find can walk adjacent pairs of an ordered list. Find returns one of three things: an
 * exact match, an end point when the target lies outside the curve, or a linear blend of the two
 * bracketing points. Each returned point is a new object marked special, with the caller's label
 * and type.
 */
namespace Iksa.Core.Services.ConcreteDesign;

public sealed class CapacityCalculator
{
    /// <summary>
    /// Axial forces that are equal after rounding to this many decimals count as one level. For
    /// example, 1200.0000004 and 1200.0000001 both round to 1200.0.
    /// </summary>
    private const int AxialForceRoundingDigits = 6;
    /// <summary>
    /// Distance within which Find treats a curve point as an exact hit, and the backward step
    /// IsSortedFiniteCurve tolerates between neighbours.
    /// </summary>
    private const double AxialTolerance = 1.0e-9;
    private readonly List<PMPoint> _rawPoints;
    private readonly List<PMPoint> _uniquePoints;

    public CapacityCalculator(IEnumerable<PMPoint> points)
    {
        // Non-finite points are removed before grouping, so they cannot win a level. Inside a
        // level, a tie on moment goes to the smaller neutral axis. The final OrderBy restores
        // ascending axial order on the kept points.
        _rawPoints = points.Where(IsFiniteKnown).OrderBy(point => point.AxialForce).ToList();

        // At each rounded axial level keep the point with the largest moment.
        _uniquePoints = _rawPoints
            .GroupBy(point => Math.Round(point.AxialForce, AxialForceRoundingDigits, MidpointRounding.ToEven))
            .Select(group => group
                .OrderByDescending(point => point.Moment)
                .ThenBy(point => point.NeutralAxis)
                .First())
            .OrderBy(point => point.AxialForce)
            .ToList();

        // Number of finite points dropped as lower-moment duplicates of a level. For example, 97
        // finite points on 95 distinct rounded levels give 2.
        DuplicateAxialLevelCount = Math.Max(0, _rawPoints.Count - _uniquePoints.Count);
        // False when fewer than two unique points remain, since one point gives no segment to
        // interpolate along.
        CurveIntegritySatisfied = IsSortedFiniteCurve(_uniquePoints);
    }

    public int DuplicateAxialLevelCount { get; }
    public bool CurveIntegritySatisfied { get; }
    /// <summary>
    /// Set by each Find call, so read it right after the call it describes. It is true only for an
    /// exact hit or an interior interpolation; clamped and fallback results leave it false.
    /// </summary>
    public bool LastInterpolationSucceeded { get; private set; }
    public IReadOnlyList<PMPoint> UniquePoints => _uniquePoints;

    public PMPoint Find(
        double targetAxialForce,
        string label = "Nd kapasitesi",
        string pointType = "CAPACITY")
    {
        // Reset first, so every early return below reports failure unless it sets the flag itself.
        LastInterpolationSucceeded = false;
        if (_uniquePoints.Count == 0)
        {
            // With no usable points, the result carries only the target axial force, label and
            // type. All other numeric fields keep their defaults.
            return CreateSpecialPoint(targetAxialForce, label, pointType);
        }

        // Exact hit: the first unique point within 1e-9 of the target is copied, with its axial
        // force replaced by the target.
        var exactPoint = _uniquePoints.FirstOrDefault(
            point => Math.Abs(point.AxialForce - targetAxialForce) <= AxialTolerance);
        if (exactPoint is not null)
        {
            LastInterpolationSucceeded = true;
            return InterpolatedFields(exactPoint, label, pointType, targetAxialForce);
        }

        // Below the lowest axial force, the first point is returned with its own axial force
        // rather than the target, so callers can see where the clamp landed.
        if (targetAxialForce < _uniquePoints[0].AxialForce)
        {
            return InterpolatedFields(
                _uniquePoints[0],
                label,
                pointType,
                _uniquePoints[0].AxialForce);
        }

        // Mirror case above the highest axial force: the last point is returned with its own axial
        // force.
        if (targetAxialForce > _uniquePoints[^1].AxialForce)
        {
            return InterpolatedFields(
                _uniquePoints[^1],
                label,
                pointType,
                _uniquePoints[^1].AxialForce);
        }

        // Walks adjacent pairs to find a segment whose ends bracket the target. The list is
        // ascending, so the first bracketing pair is the one used.
        for (int i = 1; i < _uniquePoints.Count; i += 1)
        {
            var lower = _uniquePoints[i - 1];
            var upper = _uniquePoints[i];
            if (targetAxialForce < lower.AxialForce || targetAxialForce > upper.AxialForce)
            {
                continue;
            }

            double span = upper.AxialForce - lower.AxialForce;
            // A near-zero span would blow up the fraction, so such a segment is skipped and the
            // search moves on.
            if (Math.Abs(span) < 1.0e-12)
            {
                continue;
            }

            // Example: lower axial 1000 with moment 200, upper axial 1500 with moment 250, target
            // 1200. The fraction is 0.4, giving moment 200 + 0.4·50 = 220.
            double fraction = (targetAxialForce - lower.AxialForce) / span;
            LastInterpolationSucceeded = true;
            return InterpolateBetween(lower, upper, fraction, targetAxialForce, label, pointType);
        }

        // Reached only when no segment both brackets the target and has a usable span.
        return CreateSpecialPoint(targetAxialForce, label, pointType);
    }

    /// <summary>
    /// Blends every numeric field linearly with the same fraction and keeps the lower point's
    /// Index. The result is marked yielded if either end yielded.
    /// </summary>
    private static PMPoint InterpolateBetween(
        PMPoint lower,
        PMPoint upper,
        double fraction,
        double forcedAxial,
        string label,
        string pointType)
    {
        return new PMPoint
        {
            Index = lower.Index,
            NeutralAxis = Lerp(lower.NeutralAxis, upper.NeutralAxis, fraction),
            AxialForce = forcedAxial,
            Moment = Lerp(lower.Moment, upper.Moment, fraction),
            MaxSteelStrain = Lerp(lower.MaxSteelStrain, upper.MaxSteelStrain, fraction),
            MinSteelStrain = Lerp(lower.MinSteelStrain, upper.MinSteelStrain, fraction),
            MaxConcreteStrain = Lerp(lower.MaxConcreteStrain, upper.MaxConcreteStrain, fraction),
            Curvature = Lerp(lower.Curvature, upper.Curvature, fraction),
            ConcreteForce = Lerp(lower.ConcreteForce, upper.ConcreteForce, fraction),
            SteelForce = Lerp(lower.SteelForce, upper.SteelForce, fraction),
            ConcreteMoment = Lerp(lower.ConcreteMoment, upper.ConcreteMoment, fraction),
            SteelMoment = Lerp(lower.SteelMoment, upper.SteelMoment, fraction),
            SteelYielded = lower.SteelYielded || upper.SteelYielded,
            Label = label,
            PointType = pointType,
            IsSpecial = true,
        };
    }

    /// <summary>
    /// Copies every field of one curve point into a new special point, replacing only axial force,
    /// label and type.
    /// </summary>
    private static PMPoint InterpolatedFields(
        PMPoint source,
        string label,
        string pointType,
        double forcedAxial)
    {
        return new PMPoint
        {
            Index = source.Index,
            NeutralAxis = source.NeutralAxis,
            AxialForce = forcedAxial,
            Moment = source.Moment,
            MaxSteelStrain = source.MaxSteelStrain,
            MinSteelStrain = source.MinSteelStrain,
            MaxConcreteStrain = source.MaxConcreteStrain,
            Curvature = source.Curvature,
            ConcreteForce = source.ConcreteForce,
            SteelForce = source.SteelForce,
            ConcreteMoment = source.ConcreteMoment,
            SteelMoment = source.SteelMoment,
            SteelYielded = source.SteelYielded,
            Label = label,
            PointType = pointType,
            IsSpecial = true,
        };
    }

    private static PMPoint CreateSpecialPoint(double axialForce, string label, string pointType)
    {
        return new PMPoint
        {
            AxialForce = axialForce,
            Label = label,
            PointType = pointType,
            IsSpecial = true,
        };
    }

    /// <summary>
    /// Requires at least two points, all finite, with no point dropping more than AxialTolerance
    /// below its predecessor.
    /// </summary>
    private static bool IsSortedFiniteCurve(IReadOnlyList<PMPoint> points)
    {
        if (points.Count < 2)
        {
            return false;
        }

        for (int i = 0; i < points.Count; i += 1)
        {
            if (!IsFiniteKnown(points[i]))
            {
                return false;
            }

            if (i > 0 && points[i].AxialForce < points[i - 1].AxialForce - AxialTolerance)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only the three fields the curve is keyed and read on are checked; strain and force fields
    /// are not tested.
    /// </summary>
    private static bool IsFiniteKnown(PMPoint point)
    {
        return double.IsFinite(point.AxialForce)
            && double.IsFinite(point.Moment)
            && double.IsFinite(point.NeutralAxis);
    }

    /// <summary>
    /// Plain linear interpolation: fraction 0 gives a, fraction 1 gives b.
    /// </summary>
    private static double Lerp(double a, double b, double fraction)
    {
        return a + fraction * (b - a);
    }
}
