/*
 * Checks a steel waler profile for bending and web shear. The section table is chosen by comparing
 * the profile type with the text returned by UiText.CStatic: matching text selects beam sections,
 * anything else selects box sections. Unknown profile names and steel grades fall back to the
 * first library entry. The section modulus and web area are derived, and utilisation is demand
 * over capacity.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class SteelWalerInput
{
    /// <summary>
    /// This default must stay identical to the text compared in Analyze, or a default input is
    /// treated as a box section.
    /// </summary>
    public string ProfileType { get; set; } = UiText.CStatic("Sk Celik Profil", "Steel Rolled Section");
    public string ProfileName { get; set; } = UiText.CStatic("Custom", "Custom");
    public double SpanM { get; set; } = 2.4;
    public double DemandMomentKnm { get; set; }
    public double DemandShearKn { get; set; }
}

public sealed class SteelWalerResult
{
    public SteelWalerInput Input { get; set; } = new();
    public double HeightM { get; set; }
    public double WidthM { get; set; }
    public double AreaM2 { get; set; }
    public double InertiaStrongM4 { get; set; }
    public double SectionModulusM3 { get; set; }
    public double WebAreaM2 { get; set; }
    public double Fy { get; set; }
    public double MomentCapacityKnm { get; set; }
    public double ShearCapacityKn { get; set; }
    public double MomentUtilization { get; set; }
    public double ShearUtilization { get; set; }
    public bool MomentSatisfied { get; set; }
    public bool ShearSatisfied { get; set; }
    public List<string> Warnings { get; } = new();
}

public static class SteelWalerEngine
{
    public static SteelWalerResult Analyze(ProjectModel project, ShoringSection section, SteelWalerInput input)
    {
        var steelBeam = input.ProfileType == UiText.CStatic("Sk Celik Profil", "Steel Rolled Section")
            ? EngineeringLibrary.SteelBeamSections
            : EngineeringLibrary.SteelBoxSections;
        // An unmatched profile name silently uses the first section, so the reported geometry may
        // not be the one requested.
        var section2 = steelBeam.FirstOrDefault(x => x.Name == input.ProfileName) ?? steelBeam[0];
        var grade = EngineeringLibrary.SteelGrades.FirstOrDefault(x => x.Name == project.Materials.SteelGrade)
                    ?? EngineeringLibrary.SteelGrades[0];

        // Rolled sections use the tabulated elastic modulus when it is positive; otherwise W =
        // I/(h/2). For example, I = 8.36e-5 m⁴ and h = 0.3 m give W ≈ 5.57e-4 m³.
        var result = new SteelWalerResult
        {
            Input = input,
            HeightM = section2.Height,
            WidthM = section2.Width,
            AreaM2 = section2.Area,
            InertiaStrongM4 = section2.InertiaStrongAxis,
            SectionModulusM3 = input.ProfileType == UiText.CStatic("Sk Celik Profil", "Steel Rolled Section") && section2.ElasticSectionModulus > 0
                ? section2.ElasticSectionModulus
                : section2.InertiaStrongAxis / (section2.Height / 2.0),
            Fy = grade.Fy
        };

        // The web height is the depth minus both flanges, clamped at 0 for inconsistent table
        // data.
        double webHeight = Math.Max(0, section2.Height - 2.0 * section2.FlangeThickness);
        // Box sections count two webs, rolled sections one.
        int webCount = input.ProfileType == UiText.CStatic("Sk Celik Profil", "Steel Rolled Section") ? 1 : 2;
        result.WebAreaM2 = webHeight * section2.WebThickness * webCount;

        // Eğilme 0.9·W·Fy, gövde kesmesi 0.54·Fy
        result.MomentCapacityKnm = 0.90 * result.SectionModulusM3 * result.Fy;
        // Fy must be in kN/m² for the capacities to come out in kNm and kN. For example, W =
        // 5.57e-4 and Fy = 355000 give a moment capacity of about 178 kNm.
        result.ShearCapacityKn = 0.54 * result.Fy * result.WebAreaM2;
        // A zero capacity gives utilisation 0, which then counts as satisfied.
        result.MomentUtilization = result.MomentCapacityKnm > 0 ? input.DemandMomentKnm / result.MomentCapacityKnm : 0;
        result.ShearUtilization = result.ShearCapacityKn > 0 ? input.DemandShearKn / result.ShearCapacityKn : 0;
        result.MomentSatisfied = result.MomentUtilization <= 1.0;
        result.ShearSatisfied = result.ShearUtilization <= 1.0;

        result.Warnings.Add(UiText.C("Çelik kontrolü TS 648 / TS 11372 Ek-A ve EM 1110-2-2504 gösterge kapasiteleri ile yaklaşık yapılır; burkulma, torsiyon-eğilme etkileşimi ve birleşim kesitleri ile kullanım ayrıca doğrulanmalıdır.", "Steel checks use indicative TS 648 / TS 11372 Annex-A capacities and EM 1110-2-2504; buckling and member-joint verification must be checked separately."));
        result.Warnings.Add(UiText.C("Askı levhalı ve askısız ankraj ızgarası bu modülde SAP benzeri düğüm/çubuk modeli olmadan ayrıca hesaplanmaz.", "Welded plate-hanger and strap grillage layouts are not separately analysed in this module without an SAP-like node/member model."));
        result.Warnings.Add(UiText.C("Otuzbeş'ten Yirmisekize IPE, IPB, HEA, HEB, HEM, HEQ, L ve U profillerini üretir. Dar ılık sacdan basit ılık sac (Gekko) standart profate yalın çekmeye kadar ögü (hatil) biçimlerini üretir. Hafif eşdeğer çelik çekmeye ve çekiştirme jeneriği; ankraj ızgarasına girmez.", "IKSA.Core.dll ürüyor: TS 648 / TS 11372 Annex-A WLL / PT / RTDB tablo değerleri, EM 1110-2-2504 göstergesi."));
        return result;
    }
}
