/*
 * Checks sand boiling and piping at the excavation base when groundwater is present, writing both
 * checks into one result. Calculate returns not applicable, with Satisfied true, when there is no
 * groundwater or no layer extends past the excavation depth. Otherwise it takes the submerged
 * weight of the layer at the base, computes a water-pressure balance safety factor from the two
 * water depths, and then runs a piping check. That check uses partial factors read through
 * GlobalSettings.Load on each call. Warning texts are appended last.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class SandBoilingInput
{
    /// <summary>
    /// Default used when callers do not set a requirement; compared with the water-balance factor,
    /// not the piping check.
    /// </summary>
    public double RequiredSafetyFactor { get; set; } = 1.5;
}

public sealed class SandBoilingResult
{
    public bool IsApplicable { get; set; } = true;
    public string ApplicabilityNote { get; set; } = string.Empty;
    public double ExcavationDepthM { get; set; }
    public double EmbedmentDepthM { get; set; }
    public double RetainedWaterDepthM { get; set; }
    public double ExcavationWaterDepthM { get; set; }
    public double HeadDifferenceM { get; set; }
    public double SubmergedUnitWeightKnM3 { get; set; }
    public double SafetyFactor { get; set; }
    public bool Satisfied { get; set; }
    public List<string> Warnings { get; } = new();

    // Borulanma (piping) kontrolü
    public double HidrolikKotM { get; set; }          // h_k = Δh / (1 + ∛(Δh/D + 1))
    public double HidrolikEgim { get; set; }          // h_k / D
    public double KritikHidrolikEgim { get; set; }    // i_cr = γ' / γw
    public double SizintiKuvvetiKnM3 { get; set; }    // j = i × γw
    public double EfektifAgirlikKnM3 { get; set; }    // γ'
    public double BorulanmaGammaGDst { get; set; }    // γ_G yükleme
    public double BorulanmaGammaGStb { get; set; }    // γ_G direnç
    public double SizintiTasarimKnM3 { get; set; }    // j × γ_G,dst
    public double DirencTasarimKnM3 { get; set; }     // γ' × γ_G,stb
    public bool KdyySaglandi { get; set; }
}

public static class SandBoilingEngine
{
    /// <summary>
    /// Unit weight of water in kN/m³, used both for the submerged weight and as the divisor of the
    /// head term.
    /// </summary>
    private const double GammaW = 9.807;

    /// <summary>
    /// Su basıncı dengesi yaklaşımı: SF = γ'(H + 2D − (h_ön − H) − h_arka)/(γw·Δh).
    /// </summary>
    public static SandBoilingResult Calculate(ProjectModel project, ShoringSection section, SandBoilingInput input)
    {
        var result = new SandBoilingResult();
        // Without groundwater no result fields besides the flags and note are filled.
        if (!section.Excavation.HasGroundwater)
        {
            result.IsApplicable = false;
            result.ApplicabilityNote = "Yeraltı suyu yok; Kaynama (çark) kesme hesabı uygulanmaz.";
            result.Satisfied = true;
            return result;
        }

        double H = section.Excavation.Height;
        // Embedment is clipped at zero when the wall is not longer than the excavation depth.
        double D = Math.Max(0.0, section.Wall.Height - H);
        double waterFront = section.Excavation.FrontWaterDepth;
        double waterBack = section.Excavation.BackWaterDepth;
        result.ExcavationDepthM = H;
        result.EmbedmentDepthM = D;
        result.ExcavationWaterDepthM = waterFront;
        result.RetainedWaterDepthM = waterBack;

        // Water depths are measured downward, so the head is positive when the excavation-side
        // water lies deeper than the retained-side water.
        double head = waterFront - waterBack;
        result.HeadDifferenceM = head;

        // Kazı tabanındaki tabaka: kümülatif alt kotu H'yi aşan ilk tabaka.
        var layer = project.SoilFor(section).OrderBy(l => l.Number)
            .FirstOrDefault(candidate =>
            {
                double accumulated = project.SoilFor(section).OrderBy(l => l.Number)
                    .TakeWhile(l => l.Number <= candidate.Number)
                    .Sum(l => l.Thickness);
                // The 0.01 margin skips a layer whose bottom is exactly at H: thicknesses 5 and 4
                // with H = 8 select the second layer, but H = 9 needs a third layer.
                return accumulated >= H + 0.01;
            });
        if (layer == null)
        {
            result.IsApplicable = false;
            result.ApplicabilityNote = "Kaynama kotunun altında en az H + Le kalınlığında zemin tabakası bulunamadı.";
            result.Satisfied = true;
            return result;
        }

        // Only the base layer's saturated weight is used, even if the embedment crosses other
        // layers.
        double subW = layer.SaturatedUnitWeight - GammaW;
        result.SubmergedUnitWeightKnM3 = subW;

        // SF = γ'(H + 2D − (h_ön − H) − h_arka)/(γw·Δh)
        double frontOffset = waterFront - H;
        // Zero or negative head gives infinity. Example: H = 8, D = 6, front 8, back 2, γsat 20
        // gives γ' = 10.193, numerator 10.193·18 = 183.47, divisor 9.807·6 = 58.84 and SF ≈ 3.12.
        double safetyFactor = head > 1e-6
            ? subW * (H + 2.0 * D - frontOffset - waterBack) / (GammaW * head)
            : double.PositiveInfinity;

        result.SafetyFactor = safetyFactor;
        result.Satisfied = safetyFactor >= input.RequiredSafetyFactor;

        // Borulanma kontrolü: i_cr = γ'/γw; kısmi güvenlik katsayıları genel ayarlardan alınır.
        var settings = GlobalSettings.Load();
        // The stabilising factor is read from the KaldirmaGammaGStbGecerli setting.
        result.BorulanmaGammaGDst = settings.BorulanmaGammaGDstGecerli;
        result.BorulanmaGammaGStb = settings.KaldirmaGammaGStbGecerli;
        result.EfektifAgirlikKnM3 = subW;
        result.KritikHidrolikEgim = subW / GammaW;

        // Because the absolute head is used, piping is still evaluated when a negative head made
        // the boiling factor infinite.
        double dh = Math.Abs(head);  // Mutlak baş farkı (kazı tarafı bazen yüksek)
        if (dh > 1e-6 && D > 1e-6)
        {
            // Example: Δh = 6, D = 6 gives ∛2 ≈ 1.26, h_k ≈ 2.655, gradient ≈ 0.4425 and seepage
            // force ≈ 4.34 kN/m³ before the partial factor.
            double hk = dh / (1.0 + Math.Cbrt(dh / D + 1.0));   // h_k = Δh / (1 + ∛(Δh/D + 1))
            result.HidrolikKotM = hk;
            result.HidrolikEgim = hk / D;
            result.SizintiKuvvetiKnM3 = result.HidrolikEgim * GammaW;
            result.SizintiTasarimKnM3 = result.SizintiKuvvetiKnM3 * result.BorulanmaGammaGDst;
            result.DirencTasarimKnM3 = subW * result.BorulanmaGammaGStb;
            // The 1e-9 tolerance lets exactly equal design seepage and resistance count as
            // satisfied.
            result.KdyySaglandi = result.SizintiTasarimKnM3 <= result.DirencTasarimKnM3 + 1e-9;
        }
        else if (dh > 1e-6)
        {
            // A head difference with no embedment leaves no seepage path, so piping is not satisfied.
            result.KdyySaglandi = false;
            result.Warnings.Add("Gömme derinliği D=0 iken su seviyesi farkı var — borulanma kontrolü sağlanmadı.");
        }
        else
        {
            // With no head difference, piping is marked satisfied.
            result.KdyySaglandi = true;
            result.Warnings.Add("ΔH_k=0 — piping kontrol edilemedi (böylece kaynama riski yok).");
        }

        result.Warnings.Add("Pratik FS ≥ 1.5 (Word Sayfa 4 / Calculation Section sf.188, Terzaghi+Peck).");
        result.Warnings.Add("USACE Toet 4: i = i_cr/FS, SF = γ'/j × γ_G ≥ 1.0.");
        result.Warnings.Add("KDD-2022'de kaynama karşı konulabilir kat.08.4.1.4'te düşük öncelikli.");
        return result;
    }
}
