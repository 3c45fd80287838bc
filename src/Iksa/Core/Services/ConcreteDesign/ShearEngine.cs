/*
 * Checks the shear capacity and stirrup spacing of a circular section, using the diameter as web
 * width and the effective depth as depth. It derives a cracking shear from Fctd scaled by an axial
 * stress factor and takes 80% of it as the concrete share. It adds a stirrup share from
 * Asw/s·Fyd·d and caps demand at an upper limit from Fcd. Spacing limits from strength, minimum
 * steel, detailing, confinement and shear-region rules are gathered by name, and the smallest one
 * governs. The confinement result only supplies an optional spacing limit.
 */
using Iksa.Core.Models.ConcreteDesign;
namespace Iksa.Core.Services.ConcreteDesign;

public sealed class ShearEngine
{
    /// <summary>
    /// Stirrup spacing must lie between 5 and 20. The value 20 also always enters the limit set, so
    /// the governing spacing never exceeds it and a source is always named.
    /// </summary>
    private const double GeometricSpacingLimit = 5.0;
    private const double MaximumSpacingLimit = 20.0;
    /// <summary>
    /// Shear-region spacing recommendation; it is checked and messaged but does not enter
    /// FinalSatisfied.
    /// </summary>
    private const double ShearDetailSpacingLimitCm = 10.0;

    public ShearResult Calculate(
        SectionModel section,
        MaterialModel material,
        LoadModel load,
        ConfinementResult confinement)
    {
        double diameter = section.Diameter;
        double effectiveDepth = section.EffectiveDepth;
        double grossArea = section.GrossArea;
        double stirrupDiameter = section.StirrupDiameterCm;
        double stirrupSpacing = section.StirrupSpacing;
        bool shearRegion = string.Equals(
            section.ShearRegion.Trim(),
            WebElementConvention.ShearRegion,
            StringComparison.OrdinalIgnoreCase);

        // One leg's area is π·d²/4, multiplied by the leg count. Asw/s is then steel area per unit
        // length along the member.
        double stirrupLegArea = Math.PI * stirrupDiameter * stirrupDiameter / 4.0;
        double totalStirrupArea = section.StirrupLegCount * stirrupLegArea;
        double aswPerS = totalStirrupArea / stirrupSpacing;
        double rhoW = totalStirrupArea / (diameter * stirrupSpacing);
        // kN per cm² times 10 gives MPa. For example, 2000 kN on 2827 cm² (diameter 60) is about
        // 7.07 MPa.
        double axialStressMpa = grossArea > 0.0 ? Math.Abs(load.Nd) / grossArea * 10.0 : 0.0;

        double gamma;
        string axialCase;
        // Compression uses γ = 0.07, so 7.07 MPa gives a multiplier of about 1.49. Tension below
        // 0.5 MPa uses γ = 0, and larger tension uses γ = −0.3.
        if (load.Nd >= 0.0)
        {
            gamma = 0.07;
            axialCase = WebElementConvention.CompressionAxialCase;
        }
        else
        {
            gamma = axialStressMpa < 0.5 ? 0.0 : -0.3;
            axialCase = WebElementConvention.TensionAxialCase;
        }

        double axialMultiplier = 1.0 + gamma * axialStressMpa;
        // Tension can push the multiplier below zero (4 MPa gives 1 − 1.2 = −0.2). Clamping to 0
        // removes the concrete share instead of making it negative.
        double axialMultiplierReduced = Math.Max(0.0, axialMultiplier);
        // 0.65·Fctd·b·d times the multiplier, with 0.1 turning MPa·cm² into kN. Capacity uses 0.8
        // of this.
        double capVcr = 0.65 * material.Fctd * diameter * effectiveDepth * axialMultiplierReduced * 0.1;
        double startup = 0.8 * capVcr;
        double stirrupContribution = aswPerS * material.Fyd * effectiveDepth * 0.1;
        double totalCapacity = startup + stirrupContribution;
        // Upper limit 0.22·Fcd·b·d in kN; demand above it fails regardless of stirrups.
        double upperLimit = 0.22 * material.Fcd * diameter * effectiveDepth * 0.1;

        double designShear = Math.Abs(load.Vd);
        // Stirrups carry only what the concrete share leaves, so demand below that share needs no
        // strength steel.
        double requiredStirrupForce = Math.Max(0.0, designShear - startup);
        double requiredAswByStrength = material.Fyd > 0.0 && effectiveDepth > 0.0
            ? requiredStirrupForce / (material.Fyd * effectiveDepth * 0.1)
            : double.PositiveInfinity;
        // Minimum Asw/s is 0.3·Fctd·b/Fyd. A non-positive Fyd makes both requirements infinite.
        double requiredAswByMinimum = material.Fyd > 0.0
            ? 0.3 * material.Fctd * diameter / material.Fyd
            : double.PositiveInfinity;
        double requiredAswFinal = Math.Max(requiredAswByStrength, requiredAswByMinimum);

        // Spacing at which the provided stirrup area exactly carries the required force; infinite
        // when nothing is required.
        double spacingFromStrength = requiredStirrupForce > 0.0
            ? totalStirrupArea * material.Fyd * effectiveDepth * 0.1 / requiredStirrupForce
            : double.PositiveInfinity;
        double spacingFromMinimum = requiredAswByMinimum > 0.0
            ? totalStirrupArea / requiredAswByMinimum
            : double.PositiveInfinity;
        // The smaller of the two when positive and finite, otherwise +∞. That can never govern
        // because the 20 limit is always present.
        double spacingFromShearDesign = SmallestPositiveFinite(
            spacingFromStrength,
            spacingFromMinimum);

        // The smaller of 12 bar diameters and 20; for example, a 1.6 bar gives 19.2.
        double ts500ColumnSpacingLimit = Math.Min(12.0 * section.LongitudinalBarDiameterCm, 20.0);
        // Demand above three times the cracking shear halves the detailing limit from d/2 to d/4.
        double shearDetailSpacingLimit = designShear > 3.0 * capVcr
            ? effectiveDepth / 4.0
            : effectiveDepth / 2.0;
        // Applies only when the confinement check is required and gives a positive spacing.
        double confinementRatioSpacingLimit = confinement.RhoCheckRequired
            && confinement.RequiredMaximumSpacing > 0.0
            ? confinement.RequiredMaximumSpacing
            : double.PositiveInfinity;

        // Shear region only: the least of D/3, 15 and six bar diameters. D = 60 with a 1.6 bar
        // gives min(20, 15, 9.6) = 9.6.
        double shearRegionRecommendedSpacing = shearRegion
            ? Math.Min(
                Math.Min(section.Diameter / 3.0, 15.0),
                6.0 * section.LongitudinalBarDiameterCm)
            : double.PositiveInfinity;

        // Keys come from nameof of the locals and constant, so renaming them changes the text
        // reported as GoverningSpacingSource.
        var designSpacingLimits = new Dictionary<string, double>
        {
            [nameof(ts500ColumnSpacingLimit)] = ts500ColumnSpacingLimit,
            [nameof(shearDetailSpacingLimit)] = shearDetailSpacingLimit,
            ["spacingFromShearCalculation"] = spacingFromShearDesign,
            [nameof(MaximumSpacingLimit)] = MaximumSpacingLimit,
        };
        // Optional limits are added only when finite, so an infinite entry never shows up as a
        // source.
        if (!double.IsPositiveInfinity(confinementRatioSpacingLimit))
        {
            designSpacingLimits[nameof(confinementRatioSpacingLimit)] = confinementRatioSpacingLimit;
        }
        if (!double.IsPositiveInfinity(shearRegionRecommendedSpacing))
        {
            designSpacingLimits[nameof(shearRegionRecommendedSpacing)] = shearRegionRecommendedSpacing;
        }

        // Reported only; the shear-region value that enters the minimum is
        // shearRegionRecommendedSpacing.
        double regionRecommendedSpacing = shearRegion
            ? ShearDetailSpacingLimitCm
            : double.PositiveInfinity;

        string governingSpacingSource = string.Empty;
        double finalMaximumSpacing = double.PositiveInfinity;
        // The strict less-than means that on a tie, the entry met first in enumeration stays the
        // source.
        foreach (var (source, limit) in designSpacingLimits)
        {
            if (limit < finalMaximumSpacing)
            {
                finalMaximumSpacing = limit;
                governingSpacingSource = source;
            }
        }

        bool geometricSatisfied = stirrupSpacing >= GeometricSpacingLimit
            && stirrupSpacing <= MaximumSpacingLimit + 1.0e-9;
        bool spacingSatisfied = stirrupSpacing <= finalMaximumSpacing + 1.0e-9;
        // Same quantity as aswPerS, with a small allowance so exact equality passes.
        bool minimumSatisfied = totalStirrupArea / stirrupSpacing + 1.0e-12 >= requiredAswByMinimum;
        bool shearSatisfied = designShear <= totalCapacity + 1.0e-9;
        bool capacitySatisfied = designShear <= upperLimit + 1.0e-9;
        bool recommendationSatisfied = !shearRegion || stirrupSpacing <= ShearDetailSpacingLimitCm;
        // The shear-region recommendation is left out of the final verdict.
        bool finalSatisfied = minimumSatisfied && shearSatisfied && capacitySatisfied && spacingSatisfied && geometricSatisfied;

        var result = new ShearResult
        {
            Region = section.ShearRegion,
            AxialCase = axialCase,
            StirrupLegCount = section.StirrupLegCount,
            EffectiveDepth = effectiveDepth,
            WebWidth = diameter,
            GrossArea = grossArea,
            DesignShearForce = designShear,
            ConcreteContribution = startup,
            StirrupLegArea = stirrupLegArea,
            TotalStirrupArea = totalStirrupArea,
            RhoW = rhoW,
            StirrupContribution = stirrupContribution,
            TotalCapacity = totalCapacity,
            Utilization = totalCapacity > 0.0 ? designShear / totalCapacity : double.PositiveInfinity,
            ProvidedAswPerS = aswPerS,
            MinimumAswPerS = requiredAswByMinimum,
            Fctd = material.Fctd,
            Fcd = material.Fcd,
            Fywd = material.Fyd,
            Vcr = capVcr,
            Vmax = upperLimit,
            AxialStress = axialStressMpa,
            Gamma = gamma,
            AxialMultiplier = axialMultiplierReduced,
            RequiredStirrupForce = requiredStirrupForce,
            RequiredAswPerSByStrength = requiredAswByStrength,
            RequiredAswPerSFinal = requiredAswFinal,
            SpacingFromStrength = spacingFromStrength,
            SpacingFromMinimumReinforcement = spacingFromMinimum,
            SpacingFromShearCalculation = spacingFromShearDesign,
            Ts500ColumnSpacingLimit = ts500ColumnSpacingLimit,
            ShearDetailSpacingLimit = shearDetailSpacingLimit,
            ConfinementRatioSpacingLimit = confinementRatioSpacingLimit,
            RegionRecommendedSpacing = regionRecommendedSpacing,
            AbsoluteMinimumSpacing = GeometricSpacingLimit,
            AbsoluteMaximumSpacing = MaximumSpacingLimit,
            FinalMaximumSpacing = finalMaximumSpacing,
            GoverningSpacingSource = governingSpacingSource,
            MinimumStirrupSatisfied = minimumSatisfied,
            StrengthSatisfied = shearSatisfied,
            UpperLimitSatisfied = capacitySatisfied,
            SpacingSatisfied = spacingSatisfied,
            GeometricSpacingSatisfied = geometricSatisfied,
            ConfinementRecommendationSatisfied = recommendationSatisfied,
            FinalSatisfied = finalSatisfied,
        };

        // Messages cover only the spacing bounds, the shear-region recommendation and the upper
        // limit. Strength and minimum-steel failures show only in their flags.
        if (stirrupSpacing < GeometricSpacingLimit)
        {
            result.Messages.Add($"Etriye araligi {stirrupSpacing:F1} cm, minimum 5 cm olmalidir.");
        }

        if (stirrupSpacing > MaximumSpacingLimit)
        {
            result.Messages.Add($"Etriye araligi {stirrupSpacing:F1} cm, maksimum 20 cm olmalidir.");
        }

        if (shearRegion && !recommendationSatisfied)
        {
            result.Messages.Add($"Kesme bolgesi icin onerilen maksimum araliklar asildi: {result.FinalMaximumSpacing:F1} cm");
        }

        if (!capacitySatisfied)
        {
            result.Messages.Add($"Kesme kapasitesi ust siniri asildi: Vd = {designShear:F1} kN > {upperLimit:F1} kN");
        }

        return result;
    }

    /// <summary>
    /// Skips NaN, infinite, zero and negative values, and returns +∞ if nothing qualifies.
    /// </summary>
    private static double SmallestPositiveFinite(params double[] values)
    {
        double smallest = double.PositiveInfinity;
        foreach (double value in values)
        {
            if (double.IsFinite(value) && value > 0.0 && value < smallest)
            {
                smallest = value;
            }
        }

        return smallest;
    }
}
