using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Free (unbonded) zone of the anchors behind the wall. The active wedge leaves the wall at the
/// excavation base and rises at β = 45° + φ/2 to the ground surface; the grouted root must lie
/// beyond that plane moved back by the offset max(1.5 m, 0.2·H).
/// </summary>
public static class AnchorFreeZoneCalculator
{
    /// <summary>Smallest free length proposed for a new anchor, m.</summary>
    private const double MinimumFreeLength = 4.5;

    public sealed class FreeZone
    {
        /// <summary>Angle of the wedge plane from the horizontal, degrees.</summary>
        public double WedgeAngleDegrees { get; init; }
        /// <summary>Depth below the wall top where the wedge plane meets the wall, m.</summary>
        public double WedgeStartDepth { get; init; }
        /// <summary>Distance the plane is moved back, normal to itself, m.</summary>
        public double OffsetDistance { get; init; }
    }

    /// <summary>Free zone of a section, from its excavation height and the mean φ above the base.</summary>
    public static FreeZone Build(ProjectModel project, ShoringSection section)
    {
        double h = Math.Max(0.0, section.Excavation.Height);
        double phi = h > 0 ? SettlementCalculator.WeightedAverageFrictionAngle(project, section, 0.0, h) : 0.0;
        return new FreeZone
        {
            WedgeAngleDegrees = 45.0 + phi / 2.0,
            WedgeStartDepth = h,
            OffsetDistance = Math.Max(1.5, 0.2 * h),
        };
    }

    /// <summary>
    /// Free length an anchor at this head depth and inclination (degrees below the horizontal)
    /// needs to reach the moved plane; 0 when the head is already beyond it, null when the anchor
    /// never meets it.
    /// </summary>
    public static double? RequiredFreeLength(FreeZone zone, double headDepth, double inclinationDegrees)
    {
        double beta = zone.WedgeAngleDegrees * Math.PI / 180.0;
        double alpha = inclinationDegrees * Math.PI / 180.0;
        if (Math.Sin(beta) <= 1e-6) return null;
        double denominator = Math.Sin(alpha + beta);
        if (denominator <= 1e-9) return null;
        // The plane's normal (sin β, cos β) points away from the wall in (distance, depth); the
        // anchor point at length L is (L cos α, d + L sin α).
        double length = (zone.OffsetDistance + (zone.WedgeStartDepth - headDepth) * Math.Cos(beta)) / denominator;
        return Math.Max(0.0, length);
    }

    /// <summary>Free length to propose: the requirement rounded up to 0.5 m, at least 4.5 m; 0 when none can be found.</summary>
    public static double SuggestedFreeLength(FreeZone zone, double headDepth, double inclinationDegrees)
    {
        var required = RequiredFreeLength(zone, headDepth, inclinationDegrees);
        if (!required.HasValue) return 0.0;
        return Math.Max(MinimumFreeLength, Math.Ceiling(required.Value / 0.5) * 0.5);
    }
}
