/*
 * Finds or checks shear stirrups for a rectangular section in one or two shear directions. The
 * four public methods all call the private Select or Evaluate. The one-direction forms pass their
 * own width and depth again as the second direction with zero shear, and Evaluate then replaces
 * that check with preset satisfied flags. Evaluate turns a diameter and spacing into stirrup area
 * per unit length and checks it in each direction with RectangularShearEngine. Select runs
 * Evaluate over every configured diameter and each preset spacing within the code maximum, and
 * keeps the pairs that pass.
 */
using Iksa.Core.Models.ConcreteDesign;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class StirrupSelectionEngine
{
    /// <summary>
    /// Spacings in cm, from widest to tightest; Select drops any above the code maximum.
    /// </summary>
    private static readonly double[] SpacingCandidates =
    [
        20.0, 17.5, 15.0, 12.5, 10.0, 7.5, 5.0
    ];
    private readonly RectangularShearEngine _shearEngine = new();

    /// <summary>
    /// Diameters in mm that Select tries; WalerBeamEngine replaces this list from settings before
    /// each use.
    /// </summary>
    public double[] DiametersMm { get; set; } = [8, 10, 12, 14, 16, 18, 20];

    public StirrupSelectionResult SelectOneDirection(
        double webWidthCm, double effectiveDepthCm, double grossAreaCm2,
        double ndKn, double vdKn, MaterialModel material,
        double codeMaximumSpacingCm = 20.0, double legMultiplier = 1.0)
    {
        return Select(
            webWidthCm, effectiveDepthCm, vdKn,
            webWidthCm, effectiveDepthCm, 0.0,
            grossAreaCm2, ndKn, material, codeMaximumSpacingCm, false,
            legMultiplier);
    }

    public StirrupSelectionResult SelectTwoDirections(
        double primaryWebWidthCm, double primaryEffectiveDepthCm,
        double primaryVdKn,
        double secondaryWebWidthCm, double secondaryEffectiveDepthCm,
        double secondaryVdKn,
        double grossAreaCm2, double ndKn, MaterialModel material,
        double codeMaximumSpacingCm = 20.0, double legMultiplier = 1.0)
    {
        return Select(
            primaryWebWidthCm, primaryEffectiveDepthCm, primaryVdKn,
            secondaryWebWidthCm, secondaryEffectiveDepthCm, secondaryVdKn,
            grossAreaCm2, ndKn, material, codeMaximumSpacingCm, true,
            legMultiplier);
    }

    public StirrupSelectionResult EvaluateOneDirection(
        double webWidthCm, double effectiveDepthCm, double grossAreaCm2,
        double ndKn, double vdKn, MaterialModel material,
        double diameterMm, double spacingCm,
        double codeMaximumSpacingCm = 20.0, double legMultiplier = 1.0)
    {
        return Evaluate(
            webWidthCm, effectiveDepthCm, vdKn,
            webWidthCm, effectiveDepthCm, 0.0,
            grossAreaCm2, ndKn, material, diameterMm, spacingCm,
            codeMaximumSpacingCm, false, legMultiplier);
    }

    public StirrupSelectionResult EvaluateTwoDirections(
        double primaryWebWidthCm, double primaryEffectiveDepthCm,
        double primaryVdKn,
        double secondaryWebWidthCm, double secondaryEffectiveDepthCm,
        double secondaryVdKn,
        double grossAreaCm2, double ndKn, MaterialModel material,
        double diameterMm, double spacingCm,
        double codeMaximumSpacingCm = 20.0, double legMultiplier = 1.0)
    {
        return Evaluate(
            primaryWebWidthCm, primaryEffectiveDepthCm, primaryVdKn,
            secondaryWebWidthCm, secondaryEffectiveDepthCm, secondaryVdKn,
            grossAreaCm2, ndKn, material, diameterMm, spacingCm,
            codeMaximumSpacingCm, true, legMultiplier);
    }

    private StirrupSelectionResult Select(
        double primaryWebWidthCm, double primaryEffectiveDepthCm,
        double primaryVdKn,
        double secondaryWebWidthCm, double secondaryEffectiveDepthCm,
        double secondaryVdKn,
        double grossAreaCm2, double ndKn, MaterialModel material,
        double codeMaximumSpacingCm, bool twoDirections,
        double legMultiplier)
    {
        var candidates = new List<StirrupSelectionResult>();
        foreach (double diameter in DiametersMm)
        {
            // The 1e-9 tolerance keeps a spacing equal to the maximum, e.g. 20 cm under the
            // default 20; a maximum below 5 cm leaves no spacing, so the empty default result
            // comes back.
            foreach (double spacing in SpacingCandidates.Where(
                s => s <= codeMaximumSpacingCm + 1e-9))
            {
                var candidate = Evaluate(
                    primaryWebWidthCm, primaryEffectiveDepthCm,
                    primaryVdKn,
                    secondaryWebWidthCm, secondaryEffectiveDepthCm,
                    secondaryVdKn,
                    grossAreaCm2, ndKn, material, diameter, spacing,
                    codeMaximumSpacingCm, twoDirections, legMultiplier);
                // A candidate must pass the final check in both directions; in one-direction mode
                // the second check is the preset result from Evaluate.
                if (candidate.Found && candidate.PrimaryCheck.FinalSatisfied
                    && candidate.SecondaryCheck.FinalSatisfied)
                    candidates.Add(candidate);
            }
        }

        // En az etriye alanı veren aday seçilir; eşitlikte daha geniş
        // aralık, ardından daha ince çap tercih edilir.
        return candidates.OrderBy(c => c.ProvidedAswPerSCm2PerCm)
            .ThenByDescending(c => c.SpacingCm)
            .ThenBy(c => c.DiameterMm)
            .FirstOrDefault() ?? new StirrupSelectionResult();
    }

    /// <summary>
    /// Builds one diameter and spacing pair and checks it in the primary direction and, when
    /// twoDirections is set, in the secondary one.
    /// </summary>
    private StirrupSelectionResult Evaluate(
        double primaryWebWidthCm, double primaryEffectiveDepthCm,
        double primaryVdKn,
        double secondaryWebWidthCm, double secondaryEffectiveDepthCm,
        double secondaryVdKn,
        double grossAreaCm2, double ndKn, MaterialModel material,
        double diameterMm, double spacingCm, double codeMaximumSpacingCm,
        bool twoDirections, double legMultiplier)
    {
        // A non-positive diameter or spacing returns an unfound result, so Select's filter rejects
        // it.
        if (diameterMm <= 0 || spacingCm <= 0)
            return new StirrupSelectionResult { UserDefined = true };

        double diameterCm = diameterMm / 10.0;
        double singleAreaCm2 = Math.PI * diameterCm * diameterCm / 4.0;
        // Two legs, scaled by legMultiplier, per cm of spacing; e.g. 10 mm bars (0.785 cm²) at 15
        // cm with multiplier 1 give 2 × 0.785 / 15 ≈ 0.105 cm²/cm.
        double providedAsw = legMultiplier * 2.0 * singleAreaCm2 / spacingCm;
        RectangularShearResult primary = _shearEngine.Calculate(
            primaryWebWidthCm, primaryEffectiveDepthCm,
            grossAreaCm2, ndKn, primaryVdKn,
            material, providedAsw, spacingCm, codeMaximumSpacingCm);
        RectangularShearResult secondary;
        if (!twoDirections)
        {
            // With one direction the second check has all four flags set true, so it cannot block
            // the pair.
            secondary = new RectangularShearResult
            {
                StrengthSatisfied = true,
                UpperLimitSatisfied = true,
                ReinforcementSatisfied = true,
                SpacingSatisfied = true
            };
        }
        else
        {
            // The same area and spacing are checked against the second direction's width, depth
            // and shear.
            secondary = _shearEngine.Calculate(
                secondaryWebWidthCm, secondaryEffectiveDepthCm,
                grossAreaCm2, ndKn, secondaryVdKn,
                material, providedAsw, spacingCm, codeMaximumSpacingCm);
        }

        // Found is set whatever the checks say; adequacy must be read from PrimaryCheck and
        // SecondaryCheck.
        return new StirrupSelectionResult
        {
            Found = true,
            UserDefined = true,
            DiameterMm = diameterMm,
            SpacingCm = spacingCm,
            ProvidedAswPerSCm2PerCm = providedAsw,
            PrimaryCheck = primary,
            SecondaryCheck = secondary
        };
    }
}
