/*
 * Checks the head of each active, waler-beam anchor on three counts: concrete bearing under the
 * plate, punching through the beam, and plate cantilever bending. Each anchor's load comes from
 * DestekKuvvetleri. Allowable bearing stress is fck/1.5, scaled by a spread factor capped at 2.
 * Punching stress is the load over the critical perimeter times the effective depth. Plate
 * thickness is found from the moment of the overhang beyond the bearing diameter. When no anchor
 * qualifies, the result is marked unavailable with a note and has no rows.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Ankraj başlığı kontrol satırı: beton ezilmesi, zımbalama ve başlık plakası eğilmesi.</summary>
public sealed class AnchorHeadCheckRow
{
    public int AnchorNumber { get; init; }
    public double LoadKn { get; init; }
    public double PlateAreaM2 { get; init; }
    public double BearingStressKpa { get; init; }
    public double SpreadFactor { get; init; }
    public double AllowableBearingKpa { get; init; }
    public bool BearingSatisfied { get; init; }
    public double EffectiveDepthM { get; init; }
    public double CriticalPerimeterM { get; init; }
    public double PunchingStressKpa { get; init; }
    public double AllowablePunchingKpa { get; init; }
    public bool PunchingSatisfied { get; init; }
    public double CantileverMm { get; init; }
    public double PlateMomentKnmPerM { get; init; }
    public double RequiredThicknessMm { get; init; }
    public double ProvidedThicknessMm { get; init; }
    public bool PlateSatisfied { get; init; }

    /// <summary>
    /// A row passes only when all three checks pass.
    /// </summary>
    public bool AllSatisfied => BearingSatisfied && PunchingSatisfied && PlateSatisfied;
}

/// <summary>Ankraj başlığı kontrol sonucu.</summary>
public sealed class AnchorHeadCheckResult
{
    public bool Available { get; init; }

    public List<AnchorHeadCheckRow> Rows { get; } = new();

    public List<string> Warnings { get; } = new();

    public string Note { get; init; } = string.Empty;

    /// <summary>
    /// An empty result is never reported as satisfied.
    /// </summary>
    public bool AllSatisfied => Rows.Count > 0 && Rows.All(r => r.AllSatisfied);
}

/// <summary>
/// Kuşak kirişine oturan aktif ankrajların başlık kontrolü: başlık plakası altında beton ezilmesi
/// (yayılma faktörüyle), kirişte zımbalama ve başlık plakasının konsol eğilmesi.
/// Yük, aşamalı analiz varsa destek kuvvetlerinden alınır.
/// </summary>
public static class AnchorHeadCheckEngine
{
    /// <summary>
    /// The spread factor may raise allowable bearing to at most this multiple.
    /// </summary>
    private const double YayilmaFaktorUsulu = 2.0;

    /// <summary>
    /// Kuşak kirişli ve pasif olmayan ankrajlar için başlık kontrolünü yapar.
    /// </summary>
    public static AnchorHeadCheckResult Calculate(
        ProjectModel project, ShoringSection section, StagedAnalysisResult? staged = null)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);

        var load = staged != null ? DestekKuvvetleri.Hesapla(project, section, staged) : null;
        var anchors = section.Anchors
            .Where(a => a.HasWalerBeam && !a.Passive)
            .ToList();

        if (anchors.Count == 0)
            return new AnchorHeadCheckResult { Available = false, Note = Ui.V80_7.Anh_HeadNotAvailable };

        var result = new AnchorHeadCheckResult { Available = true };

        // fck is floored at 1, so the allowable values stay positive even with unset materials.
        double fcMpa = Math.Max(1, project.Materials.ConcreteFck);
        double allowableBearing = fcMpa / 1.5;
        double allowablePunchingKpa = 0.35 * Math.Sqrt(fcMpa / 1000.0) / 1.5 * 1000.0;    // TS 500 zımbalama
        double steelFy = Math.Max(1, project.Materials.SteelFy);

        foreach (var a in anchors)
        {
            // Only the design load is used; the temporary-load flag raises no note here.
            var (t, _, _, _) = DestekKuvvetleri.AnkrajTasarimYuku(a, load);

            // Plate dimensions are floored at 0.05, so the plate area is at least 0.0025.
            double bp = Math.Max(0.05, a.HeadPlateWidth);
            double hp = Math.Max(0.05, a.HeadPlateHeight);
            double Ap = bp * hp;
            double baski = Ap > 1e-9 ? t / Ap : 0.0;

            // Beton ezilmesi: yük kiriş kesitinde yayılır, yayılma faktörü sınırlıdır.
            double nb = Math.Max(0.1, a.BeamWidth);
            double hb = Math.Max(0.1, a.BeamHeight);
            // The spread area is limited to three plate dimensions each way and to the beam size.
            // Example: a 0.2×0.2 plate on a 0.5×0.6 beam gives 0.5 × 0.6 = 0.3; √(0.3/0.04) ≈
            // 2.74, which is capped to 2.
            double spreadArea = Math.Min(nb, 3 * bp) * Math.Min(hb, 3 * hp);
            double spreadFactor = Ap > 1e-9 ? Math.Min(YayilmaFaktorUsulu, Math.Sqrt(spreadArea / Ap)) : 1.0;
            double bearingAllow = allowableBearing * spreadFactor;

            // Zımbalama: etkili derinlik ve kritik çevre
            double d = Math.Max(0.05, hb - 0.04 - 0.02);
            // The perimeter is the plate perimeter plus πd. A 0.2×0.2 plate with d = 0.54 gives
            // 0.8 + 1.70 ≈ 2.50.
            double piluna = 2 * (bp + hp) + Math.PI * d;
            double punchingStress = piluna * d > 1e-9 ? t / (piluna * d) : 0.0;

            // Başlık plakası: yatak çapı dışında kalan konsolun eğilmesi
            double islenenWidth = Math.Max(0.02, a.BearingDiameterMm / 1000.0);
            // The overhang is half of the smaller plate side minus the bearing diameter, floored
            // at 0. A 200 mm plate and 100 mm bearing give 50 mm.
            double c = Math.Max(0, (Math.Min(bp, hp) - islenenWidth) / 2);
            double moment = baski * c * c / 2.0;     // kN·m/m
            // From M = fy·t²/6 per unit width, so t = √(6M/fy).
            double gerekenKalinlik = Math.Sqrt(6.0 * moment / steelFy); // m
            double kalinlik = Math.Max(0, a.HeadPlateThicknessMm / 1000.0);

            result.Rows.Add(new AnchorHeadCheckRow
            {
                AnchorNumber = a.Number,
                LoadKn = t,
                PlateAreaM2 = Ap,
                BearingStressKpa = baski,
                SpreadFactor = spreadFactor,
                AllowableBearingKpa = bearingAllow,
                BearingSatisfied = baski <= bearingAllow,
                EffectiveDepthM = d,
                CriticalPerimeterM = piluna,
                PunchingStressKpa = punchingStress,
                AllowablePunchingKpa = allowablePunchingKpa,
                PunchingSatisfied = punchingStress <= allowablePunchingKpa,
                CantileverMm = c * 1000.0,
                PlateMomentKnmPerM = moment,
                RequiredThicknessMm = gerekenKalinlik * 1000.0,
                ProvidedThicknessMm = a.HeadPlateThicknessMm,
                PlateSatisfied = kalinlik >= gerekenKalinlik - 1e-9,
            });

            // Dimensions are reported ×100, converting metres to centimetres.
            if (bp > nb + 1e-6 || hp > hb + 1e-6)
                result.Warnings.Add(Dil.C(Ui.V80_7.Anh_HeadPlateSmallerThanBeam,
                    a.Number, bp * 100.0, hp * 100.0, nb * 100.0, hb * 100.0));
        }

        // These two notes are appended whenever at least one anchor was checked.
        result.Warnings.Add(Ui.V80_7.Anh_DenseHardSoil);
        result.Warnings.Add(Ui.V80_7.Anh_ForPreDesignOnly);

        return result;
    }
}
