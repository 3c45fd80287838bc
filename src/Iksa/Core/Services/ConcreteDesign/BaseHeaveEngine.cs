/*
 * Checks excavation base heave in undrained soil and fills a result with the intermediate forces,
 * the safety factor and warnings. Calculate takes excavation depth H and embedment D from the
 * section and looks for active anchors or struts to decide whether the wall is propped. It
 * collects the layers between the excavation base and the wall toe and stops as not applicable if
 * there are none or any of them is not undrained. Otherwise it combines a depth-weighted shear
 * strength, the overburden down to H and the surcharge into a resisting/driving ratio. Every
 * helper walks the layers in Number order, stacking thicknesses downward from depth 0.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Zemin kaynaması (taban kabarması) kontrolü sonucu.
/// </summary>
public sealed class BaseHeaveResult
{
    /// <summary>
    /// Stays true unless the base-to-toe range holds no soil or holds a layer that is not
    /// undrained; Satisfied is still set true in that case.
    /// </summary>
    public bool IsApplicable { get; set; } = true;
    public string ApplicabilityNote { get; set; } = string.Empty;
    public bool HasProp { get; set; }
    public double ExcavationDepthM { get; set; }
    public double EmbedmentDepthM { get; set; }
    /// <summary>B = kazı derinliği - en derin destek seviyesi; desteksiz durumda = 0.</summary>
    public double PropDistanceM { get; set; }
    /// <summary>Yay uzunluğu: π·D; destekli durumda π·(D+B)'den 2·B düşülür.</summary>
    public double ArcLengthM { get; set; }
    /// <summary>
    /// Per metre run: the overburden value from AverageUnitWeight times the effective depth (D, or
    /// D + B when propped).
    /// </summary>
    public double SoilWeightKnPerM { get; set; }
    public double SurchargeForceKnPerM { get; set; }
    /// <summary>Gömme derinliği aralığında kalınlık ağırlıklı ortalama drenajsız kayma dayanımı.</summary>
    public double UndrainedShearStrengthKpa { get; set; }
    public double SafetyFactor { get; set; }
    public bool Satisfied { get; set; }
    public List<string> Warnings { get; } = new();
}

public static class BaseHeaveEngine
{
    /// <summary>
    /// Returns early as not applicable, with Satisfied true, before any strength or weight is
    /// computed, so skipped sections never report a failure.
    /// </summary>
    public static BaseHeaveResult Calculate(ProjectModel project, ShoringSection section, BaseHeaveInput input)
    {
        var result = new BaseHeaveResult();
        double H = section.Excavation.Height;
        // Clipped at zero when the wall is not longer than the excavation; the unpropped
        // denominator is then zero and the factor becomes infinity.
        double D = Math.Max(0.0, section.Wall.Height - H);
        result.ExcavationDepthM = H;
        result.EmbedmentDepthM = D;

        // Deepest depth among active anchors and struts; passive anchors are ignored, and 0 is
        // used when there are none.
        double topElevation = section.Anchors
            .Where(a => !a.Passive).Select(a => (double?)a.Depth)
            .Concat(section.Struts.Select(s => (double?)s.Depth))
            .Where(x => x.HasValue).Select(x => x!.Value)
            .DefaultIfEmpty(0.0).Max();

        // Propped only if some active support exists and the deepest one is not below the wall toe
        // H + D.
        bool hasProp = (section.Anchors.Any(a => !a.Passive) || section.Struts.Count > 0) && topElevation <= H + D;
        result.HasProp = hasProp;

        double bottomElevation = H;
        // Both branches of the conditional give D, so the reference depth is always the wall toe H
        // + D.
        double referenceElevation = H + Math.Max(D, hasProp ? D : D);

        var layers = SoilLayersBetween(project, section, bottomElevation, referenceElevation);
        // Layers that only touch H or H + D are excluded by the tolerance in SoilLayersBetween.
        if (layers.Count == 0 || layers.Any(l => l.StressState != StressState.Undrained))
        {
            result.IsApplicable = false;
            result.ApplicabilityNote = layers.Count == 0
                ? "Referans derinliğinde zemin tabakası bulunamadı; hesap atlandı."
                : "Artırılmış derinlik aralığında tam drenajlı tabaka var; hesap atlandı.";
            result.Satisfied = true;
            return result;
        }

        double cp = ArithmeticMeanSu(project, section, bottomElevation, referenceElevation);
        result.UndrainedShearStrengthKpa = cp;
        // This is the sum of thickness × unit weight down to H, the overburden stress at the
        // excavation base, not a per-metre average.
        double gamma = AverageUnitWeight(project, section, H);
        // An explicit input value overrides the section; otherwise active surface surcharges are
        // summed, with negative loads counted as zero.
        double surcharge = input.SurchargeKPa
            ?? section.Surcharges
                .Where(s => s.Active && s.Type == SurchargeType.Surface)
                .Sum(s => Math.Max(0.0, s.Load));

        // Other active surcharge types with positive load are left out of q and only produce this
        // warning.
        if (section.Surcharges.Any(s => s.Active && s.Type != SurchargeType.Surface && s.Load > 0.0))
            result.Warnings.Add("Yalnız yüzey (yayılı) sürşarjı Zemin Kaynaması formülüne dahil edilir; " +
                $"kazı kenarı/iç payanda yöntemi artırılmış derinliğe göre ayrı çözüm gerektirir. q alındı: {surcharge:F0} kPa/m.");

        double safetyFactor;
        if (!hasProp)
        {
            // Desteksiz: yay uzunluğu π·D, etkin derinlik D
            double arcLength = Math.PI * D;
            double soilWeight = gamma * D;
            double surchargeForce = surcharge * D;
            result.ArcLengthM = arcLength;
            result.SoilWeightKnPerM = soilWeight;
            result.SurchargeForceKnPerM = surchargeForce;
            double denominator = (soilWeight + surchargeForce) * D / 2.0;
            // Example: D = 4, cp = 50, gamma = 100, q = 10 gives arc 12.566, forces 400 and 40,
            // denominator 880, and SF = 50·12.566·4/880 ≈ 2.86.
            safetyFactor = denominator > 0.0 ? cp * arcLength * D / denominator : double.PositiveInfinity;
        }
        else
        {
            // Destekli: etkin derinlik D + B, yay uzunluğu π·(D+B) − 2·B
            double propDistance = Math.Max(0.0, H - topElevation);
            // B is the distance from the deepest support up from the base; a support below H is
            // clipped to B = 0.
            double effectiveDepth = D + propDistance;
            double arcLength = Math.PI * effectiveDepth - 2.0 * propDistance;
            double soilWeight = gamma * effectiveDepth;
            double surchargeForce = surcharge * effectiveDepth;
            result.PropDistanceM = propDistance;
            result.ArcLengthM = arcLength;
            result.SoilWeightKnPerM = soilWeight;
            result.SurchargeForceKnPerM = surchargeForce;
            double denominator = (soilWeight + surchargeForce) * effectiveDepth / 2.0;
            // Example: H = 10, deepest support at 2 so B = 8, D = 4, effective depth 12, arc 37.70
            // − 16 = 21.70; with cp = 50, gamma = 180, q = 10 the denominator is 2280·12/2 = 13680
            // and SF ≈ 0.95.
            safetyFactor = denominator > 0.0 ? cp * arcLength * effectiveDepth / denominator : double.PositiveInfinity;
        }

        result.SafetyFactor = safetyFactor;
        // An infinite factor from a zero denominator always passes.
        result.Satisfied = safetyFactor >= input.RequiredSafetyFactor;
        result.Warnings.Add("Pratik artırımlı derinlik √2·D (Word Sayfa 4'teki r= √2·Le). Bazı ofislerde O = Le + √2·(B+Le) tercih edilir.");
        result.Warnings.Add("Drenajlı tabakalar Zemin Kaynağı'na dahil edilmez (Türk TS 8009).");
        return result;
    }

    private static List<SoilLayer> SoilLayersBetween(ProjectModel project, ShoringSection section, double top, double bottom)
    {
        var list = new List<SoilLayer>();
        double elevation = 0.0;
        foreach (var layer in project.SoilFor(section).OrderBy(l => l.Number))
        {
            double lTop = elevation, lBottom = elevation + layer.Thickness;
            // The open-interval test with 1e-6 tolerance: layers at 0–10 and 10–15 with a range
            // from 10 to 14 keep only the second layer.
            if (lBottom > top + 1e-6 && lTop < bottom - 1e-6)
                list.Add(layer);
            elevation = lBottom;
        }
        return list;
    }

    /// <summary>
    /// Overlap-weighted mean of undrained strength; negative thickness or strength is treated as
    /// zero.
    /// </summary>
    private static double ArithmeticMeanSu(ProjectModel project, ShoringSection section, double top, double bottom)
    {
        double sum = 0.0, length = 0.0, elevation = 0.0;
        foreach (var layer in project.SoilFor(section).OrderBy(l => l.Number))
        {
            double lTop = elevation, lBottom = elevation + Math.Max(0.0, layer.Thickness);
            double overlap = Math.Max(0.0, Math.Min(lBottom, bottom) - Math.Max(lTop, top));
            sum    += overlap * Math.Max(0.0, layer.UndrainedShearStrength);
            length += overlap;
            elevation = lBottom;
        }
        // Example: range 10–14, layer 8–12 with su 40 and layer 12–20 with su 60 gives (2·40 +
        // 2·60)/4 = 50; no overlap returns 0.
        return length > 1e-9 ? sum / length : 0.0;
    }

    private static double AverageUnitWeight(ProjectModel project, ShoringSection section, double depth)
    {
        bool hasGroundwater = section.Excavation.HasGroundwater;
        double backWaterDepth = section.Excavation.BackWaterDepth;

        double total = 0.0, elevation = 0.0;
        foreach (var layer in project.SoilFor(section).OrderBy(l => l.Number))
        {
            double bottom = elevation + Math.Max(0.0, layer.Thickness);
            double top = elevation;
            double overlapBottom = Math.Min(bottom, depth);
            if (overlapBottom > top)
            {
                // Without groundwater, or with the water table below the slice, natural weight is
                // used; fully submerged slices use saturated weight, and a slice cut by the water
                // table is split. Example: a layer from 0 to 6 with 18/20 kN/m³, water at 2 and
                // depth 5 gives 2·18 + 3·20 = 96.
                if (!hasGroundwater || backWaterDepth >= overlapBottom)
                    total += (overlapBottom - top) * layer.NaturalUnitWeight;
                else if (backWaterDepth <= top)
                    total += (overlapBottom - top) * layer.SaturatedUnitWeight;
                else
                    total += (backWaterDepth - top) * layer.NaturalUnitWeight + (overlapBottom - backWaterDepth) * layer.SaturatedUnitWeight;
            }
            elevation = bottom;
            // Stops once the stacked depth reaches the target, so deeper layers are never read.
            if (elevation >= depth) break;
        }
        return total;
    }

    private static SoilLayer? GoverningLayerAt(ProjectModel project, ShoringSection section, double depth)
    {
        double elevation = 0.0;
        foreach (var layer in project.SoilFor(section).OrderBy(l => l.Number))
        {
            elevation += layer.Thickness;
            if (depth <= elevation + 1e-6) return layer;
        }
        return project.SoilFor(section).OrderBy(l => l.Number).LastOrDefault();
    }
}
