/*
 * Checks the cross ties in a diaphragm wall body against a required count per square meter, a
 * minimum bar diameter and basic geometry. The requirement mode sets the count and minimum
 * diameter. When automatic selection is on, the diameter and spacings are then overwritten. The
 * provided count, clear length and three pass flags are computed and returned with a fixed
 * 135-degree hook angle.
 */
namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Diyafram duvar gövdesi için enine bağların adet, çap ve geometri koşullarını kontrol eder.
/// </summary>
public sealed class WallTieEngine {
    /// <summary>
    /// Seçilen gereksinim türüne göre m2 başına gerekli bağ adedini ve minimum çapı belirler; otomatik seçimde çap ve aralıkları atar ve koşulları değerlendirir.
    /// </summary>
    public WallTieSelectionResult Analyze(DiaphragmWallInput input, double selectedHorizontalBarDiameterMm) {
        double requiredQuantity, minimumDiameter;
        string codeBasis;
        double diameter, horizontalSpacing, verticalSpacing, providedQuantity, clearLength;
        bool quantitySatisfied, diameterSatisfied, geometrySatisfied;
        // The two wall-body modes tie the minimum diameter to the horizontal bar, with at least 8
        // mm, and require 4 or 10 ties per m². Any other mode uses 4 ties and 8 mm. The text set
        // in each case is returned as CodeBasis.
        switch (input.TieRequirementMode) {
        case WallTieRequirementMode.TbdyWallBody:
            requiredQuantity = 4d;
            minimumDiameter = Math.Max(8d, selectedHorizontalBarDiameterMm);
            codeBasis = "TBDY/TS500 $7.4; normal sınır";
            break;
        case WallTieRequirementMode.TbdyCriticalWallBody:
            requiredQuantity = 10d;
            minimumDiameter = Math.Max(8d, selectedHorizontalBarDiameterMm);
            codeBasis = "Sismik yönetmeliğin kritik diyaframlar için yaptığı özel koşulun uygulanmasıdır. Bu, TBDY-2018 $7.4.1 100% Sınır Boyutlandırma Değer Yönteminin bir bileşeni değer olaraktır. Araya bir eksik olmadığı sürece bir okuyucu SİR ÖRNEĞİ olarak görülebilir.";
            break;
        default:
            requiredQuantity = 4d;
            minimumDiameter = 8d;
            codeBasis = "TS500 7.4.5.2, Eksikli kalıba hızlı tepki düşmesi için.";
            break;
        }
        diameter = input.TieBarDiameterMm;
        horizontalSpacing = input.TieHorizontalSpacingCm;
        verticalSpacing = input.TieVerticalSpacingCm;
        // Automatic selection ignores the input diameter and spacings. A 50 cm grid gives exactly
        // 4 ties per m², and a 30 cm grid gives about 11.1, which covers the 10 per m² case.
        if (input.AutomaticReinforcementSelection) {
            diameter = minimumDiameter;
            if (requiredQuantity <= 4d + 1e-9) {
                horizontalSpacing = verticalSpacing = 50d;
            } else {
                horizontalSpacing = verticalSpacing = 30d;
            }
        }
        // One square meter is 10000 cm², so the count is 10000 divided by the area of one grid
        // cell: for 50 × 50 that is 4. A zero spacing yields a huge count through the small floor,
        // so only GeometrySatisfied reports it.
        providedQuantity = 10000d / Math.Max(horizontalSpacing * verticalSpacing, 1e-9);
        // The tie length between covers on both faces. A cover of half the thickness or more makes
        // it non-positive, and the geometry check then fails.
        clearLength = input.ThicknessCm - 2d * input.CoverCm;
        quantitySatisfied = providedQuantity + 1e-9 >= requiredQuantity;
        diameterSatisfied = diameter + 1e-9 >= minimumDiameter;
        geometrySatisfied = horizontalSpacing > 0d && verticalSpacing > 0d && clearLength > 0d;
        return new WallTieSelectionResult {
            RequirementMode = input.TieRequirementMode,
            UserDefined = !input.AutomaticReinforcementSelection,
            DiameterMm = diameter,
            HorizontalSpacingCm = horizontalSpacing,
            VerticalSpacingCm = verticalSpacing,
            RequiredQuantityPerM2 = requiredQuantity,
            ProvidedQuantityPerM2 = providedQuantity,
            MinimumDiameterMm = minimumDiameter,
            ClearLengthCm = clearLength,
            HookAngleDegree = 135,
            QuantitySatisfied = quantitySatisfied,
            DiameterSatisfied = diameterSatisfied,
            GeometrySatisfied = geometrySatisfied,
            CodeBasis = codeBasis
        };
    }
}
