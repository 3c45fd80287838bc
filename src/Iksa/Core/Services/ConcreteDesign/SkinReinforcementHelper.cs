/*
 * Chooses or checks the side-face (skin) bars of a beam. Select pairs each allowed diameter with 2
 * to 12 bars per face and runs every pair through Evaluate. It keeps the pairs that meet both the
 * area and the spacing rule and returns the one with the least total area. Both methods get the
 * demand from requiredTotalArea, which is nonzero only for beams deeper than 60 cm.
 * SkinReinforcementSelection carries the outcome and builds a localized description from it.
 */
using Iksa.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class SkinReinforcementSelection
{
    /// <summary>
    /// Required means the demand area is positive; Found means an arrangement was produced, or that
    /// none is needed.
    /// </summary>
    public bool Required { get; init; }
    public bool Found { get; init; }
    public bool UserDefined { get; init; }
    public int CountPerFace { get; init; }
    public double DiameterMm { get; init; }
    public double TotalAreaCm2 { get; init; }
    public double RequiredTotalAreaCm2 { get; init; }
    public double SpacingCm { get; init; }
    public bool AreaSatisfied { get; init; }
    public bool SpacingSatisfied { get; init; }
    /// <summary>
    /// Required or any given bars lead to the per-face text (count, diameter in mm, spacing in cm)
    /// or the not-found text, chosen by Found; otherwise the not-required text is used.
    /// </summary>
    public string Description => Required || CountPerFace > 0
        ? Found ? string.Format(Strings.WalerSkinBarsPerFace,
            CountPerFace, DiameterMm, SpacingCm)
            : Strings.WalerSkinBarsNotFound
        : Strings.WalerSkinBarsNotRequired;
}

public static class SkinReinforcementHelper
{
    public static SkinReinforcementSelection Select(
        double beamWidthCm, double beamHeightCm, double coverCm,
        double effectiveDepthCm,
        System.Collections.Generic.IReadOnlyList<double> allowedDiametersMm)
    {
        double required = requiredTotalArea(
            beamWidthCm, beamHeightCm, effectiveDepthCm);
        // Zero demand (height 60 cm or less) returns a satisfied result with no bars, so
        // Description reports the bars as not required.
        if (required <= 0.0)
            return new SkinReinforcementSelection
            {
                Required = false, Found = true,
                AreaSatisfied = true, SpacingSatisfied = true
            };

        var candidates = new List<SkinReinforcementSelection>();
        // An empty diameter list builds no candidate, and the not-found fallback below is
        // returned.
        foreach (double diameter in allowedDiametersMm)
            for (int count = 2; count <= 12; count++)
            {
                var candidate = Evaluate(beamWidthCm, beamHeightCm, coverCm,
                    effectiveDepthCm, diameter, count);
                if (candidate.Found && candidate.AreaSatisfied
                    && candidate.SpacingSatisfied)
                    candidates.Add(candidate);
            }

        // Ties on total area go to the thinner bar and then to fewer bars; for example, 1.131 cm²
        // bars with cover 4 on an 80 cm height: 2 bars are 72 cm apart and 3 are 36 cm apart, both
        // over 30, so 4 per face at 24 cm wins.
        return candidates.OrderBy(c => c.TotalAreaCm2)
            .ThenBy(c => c.DiameterMm)
            .ThenBy(c => c.CountPerFace)
            .FirstOrDefault() ?? new SkinReinforcementSelection
            {
                Required = true,
                RequiredTotalAreaCm2 = required
            };
    }

    public static SkinReinforcementSelection Evaluate(
        double beamWidthCm, double beamHeightCm, double coverCm,
        double effectiveDepthCm, double diameterMm, int countPerFace)
    {
        double required = requiredTotalArea(
            beamWidthCm, beamHeightCm, effectiveDepthCm);
        bool isRequired = required > 0.0;
        // A non-positive diameter or a negative count gives an unfound result that carries only
        // the demand.
        if (diameterMm <= 0 || countPerFace < 0)
            return new SkinReinforcementSelection
            {
                Required = isRequired,
                UserDefined = true,
                RequiredTotalAreaCm2 = required
            };
        // Zero bars counts as found and satisfied only when no skin bars are required.
        if (countPerFace == 0)
            return new SkinReinforcementSelection
            {
                Required = isRequired,
                Found = !isRequired,
                UserDefined = true,
                RequiredTotalAreaCm2 = required,
                AreaSatisfied = !isRequired,
                SpacingSatisfied = !isRequired
            };
        // Turns a diameter in mm into an area in cm²: π(d/10)²/4 = πd²/400, e.g. 12 mm gives 1.131
        // cm².
        double areaCm2 = Math.PI * diameterMm * diameterMm / 400.0;
        double distributedHeightCm = Math.Max(
            0.0, beamHeightCm - 2.0 * coverCm);
        // Center spacing uses count − 1 gaps over the height between covers; a single bar gives
        // infinite spacing, which fails the 30 cm limit when bars are required.
        double spacing = countPerFace <= 1
            ? double.PositiveInfinity
            : distributedHeightCm / (countPerFace - 1);
        // The count is per face, so both side faces are added.
        double totalArea = 2.0 * countPerFace * areaCm2;
        return new SkinReinforcementSelection
        {
            Required = isRequired,
            Found = true,
            UserDefined = true,
            CountPerFace = countPerFace,
            DiameterMm = diameterMm,
            TotalAreaCm2 = totalArea,
            RequiredTotalAreaCm2 = required,
            SpacingCm = spacing,
            AreaSatisfied = !isRequired || totalArea + 1e-9 >= required,
            SpacingSatisfied = !isRequired || spacing <= 30.0 + 1e-9
        };
    }

    /// <summary>
    /// Demand is 0.001 × width × effective depth only when height exceeds 60 cm; e.g. 30 × 75 gives
    /// 2.25 cm², and exactly 60 cm gives zero.
    /// </summary>
    private static double requiredTotalArea(
        double beamWidthCm, double beamHeightCm,
        double effectiveDepthCm) => beamHeightCm > 60.0
            ? 0.001 * beamWidthCm * effectiveDepthCm : 0.0;
}
