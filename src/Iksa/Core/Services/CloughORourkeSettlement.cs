/*
 * Estimates surface settlement behind an excavation wall. Excavations shallower than 0.5 m are
 * rejected. Otherwise the soil layers down to the excavation base are classified to choose a
 * settlement-to-height ratio, an influence ratio and an envelope shape. Then 41 evenly spaced
 * points are sampled from the wall out to the influence distance, each scaled by the maximum
 * settlement. Warnings from classification and the groundwater check are returned with the points
 * and a formatted summary note.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>One point of a deformation envelope: distance from the wall versus settlement.</summary>
public sealed class SettlementEnvelopePoint
{
    /// <summary>Horizontal distance behind the wall [m].</summary>
    public double Distance { get; init; }

    /// <summary>Settlement at this distance [mm], positive = down.</summary>
    public double Settlement { get; init; }
}

/// <summary>Clough–O'Rourke surface-settlement envelope result.</summary>
public sealed class SettlementEnvelopeResult
{
    public bool Available { get; init; }
    public string SoilClass { get; init; } = string.Empty;

    /// <summary>Cantilever (triangular) or Propped (trapezoidal).</summary>
    public string EnvelopeShape { get; init; } = string.Empty;

    public double MaximumSettlement { get; init; }
    public double InfluenceDistance { get; init; }
    public IReadOnlyList<SettlementEnvelopePoint> Points { get; init; } = Array.Empty<SettlementEnvelopePoint>();
    public IReadOnlyList<string> Warnings { get; init; } = Array.Empty<string>();
    public string Note { get; init; } = string.Empty;
}

/// <summary>
/// Clough &amp; O'Rourke (1990, ASCE) preliminary settlement envelope for a wall excavation:
/// typical δv/h ratios by soil class, behind a cantilever (triangular) or propped (trapezoidal) wall.
/// </summary>
public static class CloughORourkeSettlement
{
    /// <summary>
    /// 41 samples give 40 equal intervals, so index 0 sits at the wall and index 40 at the
    /// influence distance; for example, a 16 m influence gives 0.4 m steps.
    /// </summary>
    private const int Samples = 41;

    public static SettlementEnvelopeResult Calculate(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        var warnings = new List<string>();
        // A negative height clamps to 0 and then fails the 0.5 m threshold, so the result is
        // unavailable and carries no points.
        var height = Math.Max(0.0, section.Excavation.Height);
        if (height < 0.5)
        {
            return new SettlementEnvelopeResult { Available = false, Note = "Excavation too shallow for settlement estimate." };
        }

        var (soilClass, vmaxOverH, influenceRatio, shape) = ClassifySoil(project, section, height, warnings);
        // Example: soft clay with ratio 0.010 and H = 8 m gives 0.010·8·1000 = 80 mm, and the
        // influence distance is 2.0·8 = 16 m.
        var deltaMax = vmaxOverH * height * 1000.0; // mm
        var influence = influenceRatio * height;    // m

        var points = new List<SettlementEnvelopePoint>(Samples);
        for (var index = 0; index < Samples; index++)
        {
            var distance = influence * index / (Samples - 1.0);
            points.Add(new SettlementEnvelopePoint
            {
                Distance = distance,
                Settlement = EnvelopeShape(shape, distance, influence, height) * deltaMax,
            });
        }

        if (section.Excavation.HasGroundwater)
        {
            warnings.Add("Groundwater table above excavation: settlement estimate designates only tabulated soil class.");
        }

        // The ratio is shown as a percentage with one decimal, and the shape label matches the one
        // stored in EnvelopeShape.
        var note =
            $"{soilClass}: δvm/H = {vmaxOverH * 100:0.0} % ⇒ δvm ≈ {deltaMax:0.0} mm; influence DS = {influenceRatio:0.0}·H = {influence:0.0} m; {(shape == EnvelopeKind.Cantilever ? "Cantilever" : "Propped")} envelope.";
        var result = new SettlementEnvelopeResult
        {
            Available = true,
            SoilClass = soilClass,
            EnvelopeShape = shape == EnvelopeKind.Cantilever ? "Cantilever" : "Propped",
            MaximumSettlement = deltaMax,
            InfluenceDistance = influence,
            Points = points,
            Warnings = warnings,
            Note = note,
        };
        return result;
    }

    /// <summary>
    /// Returns a unit factor from 0 to 1. Cantilever falls linearly from 1 at the wall to 0 at the
    /// influence distance. Propped stays at 1 up to min(0.75H, influence) and then falls linearly;
    /// with H = 8 and influence 16, it is flat to 6 m, and at 11 m it is (16−11)/(16−6) = 0.5. Both
    /// shapes return 0 for a near-zero influence or a distance at or beyond it.
    /// </summary>
    private static double EnvelopeShape(EnvelopeKind kind, double distance, double influence, double height) => kind switch
    {
        EnvelopeKind.Cantilever => influence <= 1e-9 || distance >= influence ? 0 : 1 - distance / influence,
        _ => influence <= 1e-9 || distance >= influence
            ? 0 : distance <= Math.Min(0.75 * height, influence) ? 1 : (influence - distance) / (influence - Math.Min(0.75 * height, influence)),
    };

    /// <summary>Classifies the soil by the thickness of the layers above the excavation base:
    /// undrained layers with cu ≥ 100 kPa and drained layers with φ' &lt; 28° count as stiff/firm,
    /// softer undrained layers as soft clay, drained layers with φ' ≥ 28° as sand.</summary>
    private static (string Name, double VmaxOverH, double InfluenceRatio, EnvelopeKind Shape) ClassifySoil(
        ProjectModel project, ShoringSection section, double height, List<string> warnings)
    {
        // Build summed thicknesses from the top down to the excavation base.
        var sandThickness = 0.0;
        var firmThickness = 0.0;
        var softClayThickness = 0.0;
        var depth = 0.0;
        // Layers are stacked by Number from depth 0, and only the part above the excavation base
        // counts; with H = 5 and layers of 3 m and 4 m, the overlaps are 3 and 2, and then the
        // loop stops.
        foreach (var layer in project.SoilFor(section).OrderBy(layer => layer.Number))
        {
            // A negative thickness clamps to 0, so such a layer adds nothing and does not shift
            // later layers.
            var bottom = depth + Math.Max(0.0, layer.Thickness);
            var overlap = Math.Min(bottom, height) - depth;
            if (overlap > 0)
            {
                if (layer.StressState == StressState.Undrained)
                {
                    // Undrained layers split at cu = 100 between firm and soft clay; drained
                    // layers below φ' 28 fall through to firm.
                    if (layer.UndrainedShearStrength >= 100) firmThickness += overlap; else softClayThickness += overlap;
                }
                else if (layer.FrictionAngle >= 28)
                {
                    sandThickness += overlap;
                }
                else
                {
                    firmThickness += overlap;
                }
            }
            depth = bottom;
            if (depth >= height) break;
        }
        var total = sandThickness + firmThickness + softClayThickness;
        // With no layers or no overlap with the excavation, sand is assumed, and this is flagged.
        if (total <= 1e-9)
        {
            warnings.Add("No soil strata covering excavation: sand class assumed.");
            return ("Sand", 0.0015, 2.0, EnvelopeKind.Cantilever);
        }
        // Counts how many classes exceed 20 % of the covered thickness; more than one triggers the
        // mixture warning.
        var majority = (new[] { sandThickness, firmThickness, softClayThickness }).Count(value => value / total > 0.2);
        if (majority > 1) warnings.Add("Soil mixture: collapse choice centered on majority; verify sensitivity.");
        // Soft clay wins any tie with the other classes, while a tie between firm and sand goes to
        // sand because firm must strictly exceed it.
        if (softClayThickness >= sandThickness && softClayThickness >= firmThickness)
        {
            warnings.Add("Soft clay: field level settlement often higher than tabulated; conservative envelope.");
            return ("Soft clay", 0.010, 2.0, EnvelopeKind.Propped);
        }
        return firmThickness > sandThickness
            ? ("Stiff/firm soil", 0.0015, 3.0, EnvelopeKind.Propped)
            : ("Sand", 0.0015, 2.0, EnvelopeKind.Cantilever);
    }

    private enum EnvelopeKind
    {
        Cantilever,
        Propped,
    }
}
