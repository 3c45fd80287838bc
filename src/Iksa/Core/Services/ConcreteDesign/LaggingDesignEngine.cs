using Iksa.Core.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Berlin duvarda boiseri (Timber Lagging) tasarımı.
///
/// Boiseri, askı kirişleri (kolonlar) arasına oturan ve zemin yükünü
/// kolonlara aktaran ince ahşap (veya çelik levha) elemanlardır.
///
///  - Boiseri tasarım basıncı, yanal basıncın ark etkisi katsayısıyla azaltılmasıyla bulunur:
///        w = p · ark
///    (p: ilgili derinlikteki aktif toplam yanal basınç; d: iki askı kirişi arası net açıklık).
///
///  - Bir açıklıktaki en büyük eğilme momenti (basit mesnetli, tam yayılı):
///        M = w·d² / 8  (kN·m/m)
///
///  - Kesme kuvveti:
///        V = w·d / 2  (kN/m)
///
///  - Eğilme gerilmesi (MPa): σ = M / S  (S = h²/6). Kesme gerilmesi (MPa): τ = 1.5·V / h.
///
///  - Sehim: δ = 5 w d⁴ / (384 E I), I = h³/12. Sehim sınırı d / 200.
///
///  - Ahşap boiseri: σ = 8.5 MPa, τ = 1.3 MPa, E = 11 000 MPa.
///  - Çelik boiseri (S235): σ = 235 MPa, τ = 135 MPa, E = 210 000 MPa.
/// </summary>
public static class LaggingDesignEngine
{
    /// <summary>Varsayılan ark etkisi katsayısı.</summary>
    public const double DefaultArchingFactor = 0.6;

    private const double DeflectionLimitRatio = 200.0;

    public static LaggingResult Calculate(
        ProjectModel project,
        ShoringSection section,
        InitialStressAnalysisResult analysis,
        LaggingMaterial material = LaggingMaterial.Timber,
        double thicknessMm = 80,
        double? archingOverride = null)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        ArgumentNullException.ThrowIfNull(analysis);

        // Walls of any other type get an unavailable result rather than an exception.
        if (section.WallType != WallType.BerlinWall)
        {
            return new LaggingResult
            {
                Available = false,
                Note = "Berlin duvarda boiseri (lagging) tasarımı yalnızca Berlin Duvar türünde uygulanır."
            };
        }

        var warnings = new List<string>();

        // Askı kirişlerinin serbest açıklığı (boiseri iğsinin oturduğu net boy)
        double soldierW = EngineeringLibrary.SoldierProfileSections.FirstOrDefault(p => p.Name == section.Wall.SoldierProfile)?.Width ?? 0.3;
        // Spacing and clear span are both floored at 0.1 m so the span formulas never see zero or
        // a negative span. When spacing does not exceed the profile width, the 0.1 m span is only
        // a placeholder, and the warning below flags it.
        double spacing = Math.Max(0.1, section.Wall.SoldierSpacing);
        double clearSpan = Math.Max(0.1, spacing - soldierW);
        if (spacing <= soldierW)
        {
            warnings.Add(Dil.C("Aralık ({0:F2} m), askı kirişi genişliğinden ({1:F2} m) küçük veya eşit; boiseri iğ delikli gerçek düzenlemesi kullanıcı tarafından düzenlenmelidir.", spacing, soldierW));
        }

        // Ark etkisi: varsayılan değer 0,6; zayıf zemin varsa devreden çıkartılır.
        double arching = Math.Clamp(archingOverride ?? DefaultArchingFactor, 0.1, 1.0);
        // A weak layer forces the factor to 1.0 (full pressure), which overrides any user value
        // and the clamp.
        bool archingDisabled = EvaluateArchingDisable(project, section, out string disableReason);
        if (archingDisabled)
        {
            arching = 1.0;
            warnings.Add(Dil.C("Ark etkisi zıt zemin şartı sebebiyle devreden çıkartılmıştır ({0}).", disableReason));
        }

        // Malzeme izin verilen gerilmeleri ve elastisite modülü.
        var (sigma, tau, E, note) = ResolveMaterial(material);

        // Thickness is floored at 5 mm. Section properties are per metre of board width (b = 1 m).
        // For example, 80 mm gives S = 0.0064/6 ≈ 1.067e-3 m³/m and I ≈ 4.27e-5 m⁴/m.
        double t = Math.Max(5.0, thicknessMm) / 1000.0;            // boiseri kalınlığı [m]
        double Sx = t * t / 6.0;                                   // x başlığına göre açıklık yönünde kesit modülü
        double Ix = t * t * t / 12.0;                              // x başlığına göre kesit atalet momenti
        double Ax = t;

        var rows = new List<LaggingCheckRow>();
        double maxSigmaFlexure = 0.0;
        double excH = section.Excavation.Height;
        // Boiseri basıncı: kazı derinliği boyunca her düğümdeki aktif toplam yanal basınç.
        foreach (StressNodeResult node in analysis.RetainedSide.Where(n => n.Depth <= excH + 1e-6))
        {
            double p = node.ActiveTotalPressure ?? 0.0;
            // Nodes without a positive active pressure add no row. The filter above keeps only
            // nodes down to the excavation base, with a 1e-6 tolerance.
            if (p <= 0.0) continue;
            double wDesign = p * arching;                      // ark etkisi azaltılmış tasarım basıncı (kPa)

            double Mkn = wDesign * clearSpan * clearSpan / 8.0;
            double Vkn = wDesign * clearSpan / 2.0;

            // kN·m/m divided by m³/m gives kPa, and /1000 gives MPa. For example, p = 40 kPa with
            // arching 0.6 gives w = 24. Over a 2.0 m span, M = 24·4/8 = 12 kN·m/m, so σ ≈ 11.25
            // MPa for 80 mm timber.
            double bendingMpa = Mkn / Sx / 1000.0;            // MPa
            double shearMpa = 1.5 * Vkn / Ax / 1000.0;        // MPa
            // E is converted from MPa to kPa, and the result from m to mm. With the numbers above
            // this gives ≈ 10.7 mm against a limit of 2000/200 = 10 mm.
            double deflMm = 5.0 * wDesign * Math.Pow(clearSpan, 4) / (384.0 * E * 1000.0 * Ix) * 1000.0;

            maxSigmaFlexure = Math.Max(maxSigmaFlexure, bendingMpa);

            rows.Add(new LaggingCheckRow
            {
                Depth = node.Depth,
                PressureKpa = p,
                DesignPressureKpa = wDesign,
                MomentKnmPerM = Mkn,
                BendingStressMpa = bendingMpa,
                ShearStressMpa = shearMpa,
                DeflectionMm = deflMm,
                BendingOk = bendingMpa <= sigma,
                ShearOk = shearMpa <= tau,
                DeflectionOk = deflMm <= clearSpan * 1000.0 / DeflectionLimitRatio
            });
        }
        // This return also guards the Max below, which throws on an empty sequence.
        if (rows.Count == 0)
            return new LaggingResult { Available = false, Note = "Hesap için kullanılacak serpinti dağılımı yok." };

        // Gerekli boiseri kalınlığı tahmini (M = σ b h²/6):
        double requiredMaxMoment = rows.Max(r => r.MomentKnmPerM);
        // Bending alone sets this estimate, using σ in kPa and b = 1 m. For example, M = 12 gives
        // √(72/8500) ≈ 0.092 m ≈ 92 mm.
        double h_needed = Math.Sqrt(6.0 * requiredMaxMoment / (sigma * 1000.0)) * 1000.0; // mm

        // The factor differs from the default when it was overridden, clamped into 0.1–1.0, or
        // disabled.
        if (Math.Abs(arching - DefaultArchingFactor) > 1e-6 && !warnings.Any(w => w.Contains("ark etkisi")))
            warnings.Add(Dil.C("Ark etkisi standart {0:F2} yerine {1:F2} alınmıştır.", DefaultArchingFactor, arching));

        bool satisfied = rows.All(r => r.Ok);

        return new LaggingResult
        {
            Available = true,
            Material = material,
            ThicknessMm = thicknessMm,
            ClearSpanM = clearSpan,
            ArchingFactor = arching,
            AllowableBendingMpa = sigma,
            AllowableShearMpa = tau,
            GoverningStressMpa = maxSigmaFlexure,
            RequiredThicknessMm = h_needed,
            Satisfied = satisfied,
            Rows = rows,
            Warnings = warnings,
            Note = Dil.C("{0} boiseri ({1:F0} mm) için ({2:F2} m açıklık) en büyük eğilme gerilmesi {3:F2} MPa, izin verilen {4:F2} MPa. Gerekli kalınlık ≈ {5:F0} mm.",
                         note, thicknessMm, clearSpan, maxSigmaFlexure, sigma, h_needed)
        };
    }

    /// <summary>
    /// Kazı derinliği içinde çok düşük drenajsız kayma dayanımlı bir katman ya da su tablası
    /// altında kohezyonu çok düşük drenajlı bir katman varsa ark etkisi devre dışı bırakılır.
    /// </summary>
    private static bool EvaluateArchingDisable(ProjectModel project, ShoringSection section, out string reason)
    {
        reason = string.Empty;
        double h = section.Excavation.Height; // kazı dibi

        double cumulative = 0.0;
        // Layers are stacked from the surface in Number order, and a negative thickness counts as
        // zero.
        foreach (var layer in project.SoilFor(section).OrderBy(l => l.Number))
        {
            double top = cumulative;
            cumulative += Math.Max(0.0, layer.Thickness);

            // The loop stops at the first layer starting at or below the base. A layer straddling
            // the base is still checked.
            if (top >= h) break; // kazı dibine ulaşıldı

            string name = string.IsNullOrWhiteSpace(layer.Name) ? Dil.C("Katman {0}", layer.Number) : layer.Name;

            // Drenajsız kayma dayanımı çok düşük kohezif zeminler
            bool isVeryCohesive = layer.StressState == StressState.Undrained && layer.UndrainedShearStrength < 25.0;
            // Su tablası altında kalan, kohezyonu çok düşük drenajlı zeminler
            bool looksDryAndLoose = section.Excavation.HasGroundwater && cumulative > section.Excavation.BackWaterDepth && layer.StressState == StressState.Drained && layer.EffectiveCohesion < 2.0;

            // The first matching layer decides, and its name becomes the reason. The water test
            // compares the layer bottom, so a partly submerged layer counts.
            if (isVeryCohesive || looksDryAndLoose)
            {
                reason = name;
                return true;
            }
        }
        return false;
    }

    private static (double sigma, double tau, double E, string note) ResolveMaterial(LaggingMaterial material)
    {
        // Every material other than Timber gets the steel values. All stresses and E are in MPa.
        if (material == LaggingMaterial.Timber)
        {
            double sigma = 8.5;
            double tau = 1.3;
            double E = 11000.0;
            string note = Dil.C("Boiseri malzemesi standart ağaç");
            return (sigma, tau, E, note);
        }
        else
        {
            // Steel (S235)
            double sigma = 235.0;
            double tau = 135.0;
            double E = 210000.0;
            string note = Dil.C("Boiseri malzemesi çelik (DIN 4126 uygun S235)");
            return (sigma, tau, E, note);
        }
    }
}
