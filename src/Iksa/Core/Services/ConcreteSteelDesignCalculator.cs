/*
 * Checks a 1 m strip of a reinforced-concrete wall in bending and shear. Design strengths are fck
 * and fyk divided by the partial factors. Effective depth is the wall thickness, or the pile
 * diameter for a bored pile wall, minus cover and half a bar. Steel area per metre comes from bar
 * diameter and spacing. Capacities are compared with the absolute demands to give utilizations.
 */
using System;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>Result of a reinforced-concrete section check: bending and shear demand, capacity and utilization.</summary>
public sealed record DesignCheckResult(
    double DemandMoment,
    double CapacityMoment,
    double MomentUtilization,
    double DemandShear,
    double CapacityShear,
    double ShearUtilization,
    System.Collections.Generic.IReadOnlyList<string> Notes);

/// <summary>
/// Reinforced-concrete wall section check with a simplified method (γc = 1.5, γs = 1.15, 1 m strip).
/// </summary>
public static class ConcreteSteelDesignCalculator
{
    private const double ConcretePartial = 1.5;
    private const double SteelPartial = 1.15;
    private const double ShearReductionFactor = 1.0;

    public static DesignCheckResult CalculateConcrete(
        ProjectModel project,
        ShoringSection section,
        double barDiameter,
        double barSpacing,
        double cover,
        double demandMoment,
        double demandShear)
    {
        var notes = new System.Collections.Generic.List<string>();
        var thickness = section.WallType == WallType.BoredPileWall ? section.Wall.PileDiameter : section.Wall.Thickness;
        var concreteWidthM = 1.0;
        // Effective depth is floored at 0.05, so the lever arm, reinforcement ratio and size
        // factor always divide by a positive depth.
        var depth = Math.Max(0.05, thickness - cover - barDiameter / 2.0);
        var barArea = Math.PI * Math.Pow(barDiameter, 2) / 4.0;
        // A zero or near-zero spacing gives no steel, which makes the moment capacity 0 and the
        // moment utilization positive infinity.
        var asPerMeter = barSpacing > 1e-6 ? barArea / barSpacing : 0;
        var fcd = project.Materials.ConcreteFck / ConcretePartial;
        var fyd = project.Materials.RebarFyk / SteelPartial;
        // Compression block depth from force balance: As·fyd = 0.85·fcd·b·x.
        var neutralAxisMm = fcd > 1e-6 ? asPerMeter * fyd / (0.85 * fcd * concreteWidthM) : 0;
        if (neutralAxisMm > depth)
        {
            notes.Add("Compression zone deeper than effective depth: section over-reinforced.");
        }
        // Lever arm is the effective depth minus half the compression block.
        var mcap = asPerMeter * fyd * (depth - neutralAxisMm / 2.0);
        // Size factor 1 + √(200/(depth·1000)), capped at 2.0; a depth of 0.5 gives √0.4 ≈ 0.632,
        // so the factor is 1.632.
        var sizeFactor = Math.Min(2.0, 1.0 + Math.Sqrt(200.0 / Math.Max(1.0, depth * 1000)));
        // The reinforcement ratio is capped at 0.02 before it enters the shear formula.
        var reinforcementRatio = Math.Min(0.02, asPerMeter / (concreteWidthM * depth));
        var tcap = 0.12 * sizeFactor
            * Math.Pow(Math.Max(1.0, 100.0 * reinforcementRatio * project.Materials.ConcreteFck / 1000.0), 1.0 / 3.0) * concreteWidthM * depth * 1000;
        // Utilization uses absolute demand, so negative moments and shears count like positive
        // ones; a capacity at or below 1e-6 gives infinity instead of a division by zero.
        return new DesignCheckResult(demandMoment, mcap, mcap > 1e-6 ? Math.Abs(demandMoment) / mcap : double.PositiveInfinity, demandShear, tcap, tcap > 1e-6 ? Math.Abs(demandShear) / tcap : double.PositiveInfinity, notes);
    }
}
