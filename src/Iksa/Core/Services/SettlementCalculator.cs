/*
 * Estimates ground settlement behind the wall from the wall-spring solution's horizontal
 * displacements. Calculate integrates the absolute displacement over depth into a deformed area.
 * It spreads that area over an influence range of H·tan(45°−φ/2) as a linear profile that falls to
 * zero. WeightedAverageFrictionAngle supplies φ as a thickness-weighted average over the wall
 * height.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public sealed record SettlementResult(
    double MaximumSettlementMm,
    double InfluenceRangeM,
    double DeformedAreaM2,
    double WeightedFrictionAngleDeg,
    IReadOnlyList<(double DistanceFromWall, double SettlementMm)> Profile);

public static class SettlementCalculator
{
    public static SettlementResult Calculate(ProjectModel project, ShoringSection section, InitialStressAnalysisResult result)
    {
        var nodes = result.WallSpringSolution.Nodes;
        // With fewer than two nodes no area can be integrated, so an all-zero result with an empty
        // profile is returned.
        if (nodes.Count < 2)
        {
            return new SettlementResult(0, 0, 0, 0, Array.Empty<(double, double)>());
        }

        var deformedArea = 0.0;
        for (var i = 1; i < nodes.Count; i++)
        {
            var z1 = nodes[i - 1].Depth;
            var z2 = nodes[i].Depth;
            var dz = z2 - z1;
            // Segments whose depth does not increase are skipped, so unsorted or repeated nodes
            // add no area.
            if (dz <= 0)
            {
                continue;
            }

            var d1 = Math.Abs(nodes[i - 1].HorizontalDisplacement);
            var d2 = Math.Abs(nodes[i].HorizontalDisplacement);
            // Trapezoid rule on absolute displacements: inward and outward bulges both add area.
            deformedArea += 0.5 * (d1 + d2) * dz;
        }

        var height = section.Wall.Height;
        var weightedFriction = WeightedAverageFrictionAngle(project, section, 0, height);
        // For example, H=10 m and φ=30° give tan30°≈0.577, so the range is about 5.77 m.
        var influenceRange = height * Math.Tan((45.0 - (weightedFriction / 2.0)) * Math.PI / 180.0);
        // A triangle with area A and base L has height 2A/L; for A=0.05 m² and L=5.77 m this gives
        // about 17.3 mm after ×1000.
        var maximumSettlementMm = influenceRange > 1e-6
            ? ((2.0 * deformedArea) / influenceRange) * 1000.0
            : 0.0;

        var profile = new List<(double, double)>();
        // The profile has 21 points, from the wall to the end of the range.
        for (var i = 0; i <= 20; i++)
        {
            var distance = influenceRange * i / 20.0;
            var value = influenceRange > 1e-6 ? maximumSettlementMm * (1.0 - distance / influenceRange) : 0.0;
            profile.Add((distance, value));
        }

        return new SettlementResult(
            maximumSettlementMm,
            influenceRange,
            deformedArea,
            weightedFriction,
            profile);
    }

    public static double WeightedAverageFrictionAngle(
        ProjectModel project,
        ShoringSection section,
        double fromDepth,
        double toDepth)
    {
        var layers = project.SoilFor(section);
        var zeroStart = 0.0;
        var weightedAngle = 0.0;
        var total = 0.0;

        foreach (var layer in layers)
        {
            var layerTop = zeroStart;
            // Layers are stacked from depth zero, and only the part of each layer inside the
            // requested range is weighted; for layers 0–4 m at 28° and 4–12 m at 34°, a range of
            // 0–10 m gives (28·4+34·6)/10=31.6°.
            var layerBottom = zeroStart + layer.Thickness;
            var overlapTop = Math.Max(layerTop, fromDepth);
            var overlapBottom = Math.Min(layerBottom, toDepth);
            if (overlapBottom > overlapTop)
            {
                var length = overlapBottom - overlapTop;
                weightedAngle += layer.FrictionAngle * length;
                total += length;
            }

            zeroStart = layerBottom;
        }

        // When no layer overlaps the range, 30° is returned.
        return total > 1e-6 ? weightedAngle / total : 30.0;
    }
}
