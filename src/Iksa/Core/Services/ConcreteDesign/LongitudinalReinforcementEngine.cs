/*
 * Checks a circular section's longitudinal reinforcement against fixed limits and collects the
 * outcome with a message for each failed check. It derives the steel ratio from total steel area
 * over gross area, and the clear gap between neighbouring bars on their placement circle. It also
 * checks whether the bars sit inside the core radius and compares Nd with an axial limit from Fcd.
 * Seven of the checks are combined into FinalSatisfied.
 */
using Iksa.Core.Models.ConcreteDesign;
namespace Iksa.Core.Services.ConcreteDesign;

public sealed class LongitudinalReinforcementEngine
{
    /// <summary>
    /// Ratio limits as fractions of gross area: 0.01 is 1% and 0.04 is 4%. The reduced minimum and
    /// lap maximum are reported but do not enter FinalSatisfied.
    /// </summary>
    private const double MinimumRatio = 0.01;
    private const double ReducedMinimumRatio = 0.005;
    private const double MaximumRatioNormal = 0.04;
    private const double MaximumRatioLap = 0.06;
    private const double MinimumBarDiameter = 14.0;
    private const int MinimumBarCountShearRegion = 6;
    /// <summary>
    /// Floor on the required clear spacing, compared in the same unit as LongitudinalBarDiameterCm.
    /// </summary>
    private const double ClearSpacingFloor = 2.0;

    public LongitudinalReinforcementResult Calculate(
        SectionModel section,
        MaterialModel material,
        LoadModel load,
        ReinforcementModel reinforcement)
    {
        double grossArea = section.GrossArea;
        double steelArea = reinforcement.TotalSteelArea;
        // A non-positive gross area gives an infinite ratio, which passes both minimum checks and
        // fails both maximum checks.
        double ratio = grossArea > 0.0 ? steelArea / grossArea : double.PositiveInfinity;
        // Region names match after trimming and ignoring case. A shear region raises the required
        // bar count from 3 to 6.
        bool shearRegion = string.Equals(
            section.ShearRegion.Trim(),
            WebElementConvention.ShearRegion,
            StringComparison.OrdinalIgnoreCase);

        // Chord between neighbouring bars spaced evenly on a circle of radius BarRadius:
        // 2R·sin(π/n). Example: R = 25, n = 12 gives about 12.94, and a 1.6 bar leaves about 11.34
        // clear against max(2, 1.6) = 2. Fewer than two bars give 0.
        double barCenterSpacing = section.LongitudinalBarCount >= 2
            ? 2.0 * reinforcement.BarRadius * Math.Sin(Math.PI / section.LongitudinalBarCount)
            : 0.0;
        double barClearSpacing = barCenterSpacing - section.LongitudinalBarDiameterCm;
        double requiredClearSpacing = Math.Max(ClearSpacingFloor, section.LongitudinalBarDiameterCm);

        // The small epsilon lets a ratio sitting on a limit pass despite floating-point rounding.
        bool minimumSatisfied = ratio + 1.0e-12 >= MinimumRatio;
        bool reducedMinimumSatisfied = ratio + 1.0e-12 >= ReducedMinimumRatio;
        bool maximumSatisfied = ratio <= MaximumRatioNormal + 1.0e-12;
        bool maximumLapSatisfied = ratio <= MaximumRatioLap + 1.0e-12;
        // The diameter check uses LongitudinalBarDiameter against 14, while spacing and placement
        // use LongitudinalBarDiameterCm.
        bool diameterSatisfied = section.LongitudinalBarDiameter + 1.0e-12 >= MinimumBarDiameter;
        int requiredMinimumCount = shearRegion ? MinimumBarCountShearRegion : 3;
        bool countSatisfied = section.LongitudinalBarCount >= requiredMinimumCount;
        bool clearSpacingSatisfied = barClearSpacing + 1.0e-12 >= requiredClearSpacing;
        // Needs a positive bar radius, and the bar's outer face (BarRadius plus half a diameter)
        // must lie within CoreRadius.
        bool placementSatisfied = reinforcement.BarRadius > 0.0
            && reinforcement.BarRadius + section.LongitudinalBarDiameterCm / 2.0
                <= section.CoreRadius + 1.0e-9;

        // 0.9·Fcd·Ag, where 0.1 turns MPa times cm² into kN. A negative Nd always passes this
        // check.
        double axialLimit = 0.9 * material.Fcd * grossArea * 0.1;
        bool axialLimitSatisfied = load.Nd <= axialLimit + 1.0e-9;
        // Reduced-minimum and lap-maximum results stay informational; only these seven flags
        // decide the outcome.
        bool finalSatisfied = minimumSatisfied
            && maximumSatisfied
            && diameterSatisfied
            && countSatisfied
            && clearSpacingSatisfied
            && placementSatisfied
            && axialLimitSatisfied;

        var result = new LongitudinalReinforcementResult
        {
            GrossArea = grossArea,
            SteelArea = steelArea,
            SteelRatio = ratio,
            MinimumRatio = MinimumRatio,
            ReducedMinimumRatio = ReducedMinimumRatio,
            MaximumRatioNormal = MaximumRatioNormal,
            MaximumRatioLap = MaximumRatioLap,
            MinimumRatioSatisfied = minimumSatisfied,
            ReducedMinimumRatioSatisfied = reducedMinimumSatisfied,
            MaximumRatioNormalSatisfied = maximumSatisfied,
            MaximumRatioLapSatisfied = maximumLapSatisfied,
            MinimumBarDiameter = MinimumBarDiameter,
            BarDiameterSatisfied = diameterSatisfied,
            MinimumBarCount = requiredMinimumCount,
            BarCountSatisfied = countSatisfied,
            BarCenterSpacing = barCenterSpacing,
            BarClearSpacing = barClearSpacing,
            RequiredClearSpacing = requiredClearSpacing,
            ClearSpacingSatisfied = clearSpacingSatisfied,
            PlacementSatisfied = placementSatisfied,
            AxialCompressionLimit = axialLimit,
            AxialCompressionLimitSatisfied = axialLimitSatisfied,
            FinalSatisfied = finalSatisfied,
        };

        // Messages are added only for failed checks, in this fixed order; the P2 format prints the
        // ratio as a percentage.
        if (!minimumSatisfied)
        {
            result.Messages.Add($"Boyuna donati orani {ratio:P2} < %1,00.");
        }
        if (!maximumSatisfied)
        {
            result.Messages.Add($"Boyuna donati orani {ratio:P2} > %4,00.");
        }
        if (!diameterSatisfied)
        {
            result.Messages.Add($"Boyuna donati donaticapi {section.LongitudinalBarDiameter:F0} mm < 14 mm.");
        }
        if (!countSatisfied)
        {
            result.Messages.Add(shearRegion
                ? "Kesme bolgesinde en az 6 boyuna donati bulunmalidir."
                : "En az egik iki boyuna donati bulunmalidir.");
        }
        if (!clearSpacingSatisfied)
        {
            result.Messages.Add($"Donati bosluklari {barClearSpacing:F1} cm, minimum {requiredClearSpacing:F1} cm olmalidir.");
        }
        if (!placementSatisfied)
        {
            result.Messages.Add("Boyuna donati cekirdek bolge icine yerlesmelidir.");
        }
        if (!axialLimitSatisfied)
        {
            result.Messages.Add($"TOP dairesel kuvvet siniri asildi: Nd = {load.Nd:F1} kN > {axialLimit:F1} kN");
        }

        return result;
    }
}
