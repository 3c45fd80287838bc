/*
 * Checks, for every non-passive anchor, whether the bond zone begins outside the active failure
 * wedge. The friction angle comes from the soil layer found at the anchor depth. The wedge's
 * horizontal reach at that depth is compared with the horizontal projection of the free length,
 * and a non-negative margin passes. Two fixed warnings are always appended.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class AnchorWedgeRow
{
    public int AnchorNumber { get; set; }
    public double DepthM { get; set; }
    public double FailureSurfaceAngleDeg { get; set; }
    public double DistanceToWedgeM { get; set; }
    public double BondZoneStartM { get; set; }
    public double MarginM { get; set; }
    public bool Satisfied { get; set; }
}

public sealed class AnchorWedgeResult
{
    public List<AnchorWedgeRow> Rows { get; } = new();
    public bool AllSatisfied { get; set; }
    public List<string> Warnings { get; } = new();
}

/// <summary>
/// Anchor check: the bond zone must start beyond the failure wedge of the retained soil.
/// Pure geometry. Failure surface angle = 45 + φ/2 from the horizontal; the wedge reaches
/// the anchor depth at horizontal distance (H − depth)/tan(45 + φ/2).
/// </summary>
public static class AnchorWedgeEngine
{
    public static AnchorWedgeResult Calculate(ProjectModel project, ShoringSection section)
    {
        var result = new AnchorWedgeResult();
        double height = section.Wall.Height;
        foreach (var anchor in section.Anchors.Where(a => !a.Passive))
        {
            var layer = LayerAt(project, section, anchor.Depth);
            // When the section has no soil layers, φ falls back to 30°, which gives a 60° failure
            // surface.
            double phi = layer?.FrictionAngle ?? 30;
            double alpha = 45 + phi / 2;
            double alphaRad = alpha * Math.PI / 180;
            // For example, H = 10, depth 4 and φ = 30 give a wedge of 6/tan 60° ≈ 3.46 m. A free
            // length of 8 m at 15° projects to about 7.73 m, so the margin is about 4.27 m.
            double cotHeight = height - anchor.Depth;
            // An anchor at or below the wall base gets zero wedge distance, so any free length
            // passes.
            double wedge = cotHeight > 0 ? cotHeight / Math.Tan(alphaRad) : 0;
            double incl = anchor.Inclination * Math.PI / 180;
            double freeLength = anchor.FreeLength * Math.Cos(incl);   // horizontal projection
            double margin = freeLength - wedge;
            result.Rows.Add(new AnchorWedgeRow
            {
                AnchorNumber = anchor.Number, DepthM = anchor.Depth,
                FailureSurfaceAngleDeg = alpha, DistanceToWedgeM = wedge,
                BondZoneStartM = freeLength, MarginM = margin, Satisfied = margin >= 0,
            });
        }
        // An empty row list reports not satisfied.
        result.AllSatisfied = result.Rows.Count > 0 && result.Rows.All(r => r.Satisfied);
        result.Warnings.Add(UiText.C("Bu kontrol yalnız geometri açısındandır: İletim zonu, pasif kamanın çıkış noktasından ardışık iki toprak katmanı arasındaki aktif–pasif sınır yüzeyinin aşağı doğru uzantısından başlar ve bu uzantı teorik açı dışında bileşenler arası yük aktarımı ve kalite kontrol kriterleriyle de tayin edilir.", "That is a geometry criterion only. For an anchorage family, the bond zone starts where the extended interface line between two successive soil layers meets the downward continuation of the failure surface, alongside composite load-transfer and QC checks."));
        result.Warnings.Add(UiText.C("Boru delgi ankraj içinde çift korozyon korumalı boru düzeni varsayılır; tek muhafaza etkin kesit olarak alınmaz.", "Cased drilled-hole anchors assume a double corrosion-protected tube arrangement; a single sheath is not taken as the effective section."));
        return result;
    }

    /// <summary>
    /// Walks the layers in Number order and accumulates their thicknesses. It returns the first
    /// layer whose bottom is at or below the depth, so a depth exactly on a boundary belongs to the
    /// upper layer.
    /// </summary>
    private static SoilLayer? LayerAt(ProjectModel p, ShoringSection section, double depth)
    {
        double acc = 0;
        foreach (var layer in p.SoilFor(section).OrderBy(l => l.Number))
        {
            acc += layer.Thickness;
            // The 1e-6 tolerance absorbs rounding in the accumulated thickness at layer
            // boundaries.
            if (depth <= acc + 1e-6) return layer;
        }
        // A depth below all the layers takes the deepest layer; with no layers the result is null.
        return p.SoilFor(section).OrderBy(l => l.Number).LastOrDefault();
    }
}
