/*
 * Checks the bearing pressure under each anchor head plate. Each anchor's design load is divided
 * by its plate area and compared with an allowable of 0.85·fcd. When a staged analysis is passed
 * in, support forces are computed from it first and handed to the design-load lookup; without one,
 * that lookup gets null. One row is written per anchor that is checked, and the warning is
 * appended whatever the outcome.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class AnchorHeadBearingRow
{
    public int AnchorNumber { get; set; }
    public double DepthM { get; set; }
    public double BearingStressKpa { get; set; }
    public double AllowableStressKpa { get; set; }
    public double SafetyFactor { get; set; }
    public bool Satisfied { get; set; }
}

public sealed class AnchorHeadBearingResult
{
    public List<AnchorHeadBearingRow> Rows { get; } = new();
    public bool AllSatisfied { get; set; }
    public List<string> Warnings { get; } = new();
}

/// <summary>
/// Concentrated bearing check at the anchor head plate: anchor design load over the
/// head-plate area against a simplified bearing strength of 0.85·fcd. Only active anchors
/// on a waler beam are checked.
/// </summary>
public static class AnchorHeadBearingEngine
{
    public static AnchorHeadBearingResult Calculate(
        ProjectModel project, ShoringSection section, double requiredSafetyFactor = 1.5,
        StagedAnalysisResult? staged = null)
    {
        var result = new AnchorHeadBearingResult();
        var forces = staged == null ? null : DestekKuvvetleri.Hesapla(project, section, staged);
        var material = ConcreteDesignAdapter.BuildMaterial(project);
        // For example, with Fck = 30, fcd is 20 and the allowable on the line below becomes
        // 0.85·20·1000 = 17000.
        double fcd = material.Fck / 1.5;   // γc = 1.5
        foreach (var anchor in section.Anchors.Where(a => !a.Passive && a.HasWalerBeam))
        {
            // The 0.001 m² floor keeps a zero-sized plate from causing a division by zero, but
            // such a plate then shows a very high stress.
            double area = Math.Max(0.001, anchor.HeadPlateWidth * anchor.HeadPlateHeight);
            double loadKn = DestekKuvvetleri.AnkrajTasarimYuku(anchor, forces).Item1;
            double stressKpa = loadKn / area;   // kPa = kN/m²
            double allowable = 0.85 * fcd * 1000;
            // A zero or negative load gives an infinite safety factor, so that row counts as
            // satisfied.
            double sf = stressKpa > 0 ? allowable / stressKpa : double.PositiveInfinity;
            result.Rows.Add(new AnchorHeadBearingRow
            {
                AnchorNumber = anchor.Number, DepthM = anchor.Depth,
                BearingStressKpa = stressKpa, AllowableStressKpa = allowable,
                SafetyFactor = sf, Satisfied = sf >= requiredSafetyFactor,
            });
        }
        // When no anchor qualifies, the result reports not satisfied rather than vacuously true.
        result.AllSatisfied = result.Rows.Count > 0 && result.Rows.All(r => r.Satisfied);
        result.Warnings.Add(UiText.C("Başlık plakası teğetsel (yastık yayılımı 1,5 m ve 2V:1Y; basit yığılma dayanımı 0,85·fck = fcd yaklaşımıyla).", "Head-plate punching (1.5 m / 2V:1H pad spread; simplified bearing strength 0.85·fck = fcd)."));
        return result;
    }
}
