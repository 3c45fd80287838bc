/*
 * Designs a reinforced concrete waler beam loaded by anchors. Analyze validates the input and
 * copies the bar diameter lists from global settings into its three selection engines. It then
 * turns the governing anchor force and the optional self weight into line loads, shears and
 * moments about two axes. Next it either selects or checks top/bottom bars, side-face bars and
 * two-direction stirrups. Capacities come from RectangularCapacityEngine through solvedCapacity
 * and are combined in a square-root biaxial check. All flags feed one overall verdict and a list
 * of localized recommendations.
 */
using Iksa.Core.Localization;
using Iksa.Core.Models.ConcreteDesign;
using System;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class WalerBeamEngine
{
    /// <summary>
    /// Fewest bars per top/bottom face; manual counts below this are raised to it before checking.
    /// </summary>
    public const int MinimumTopBottomCount = 3;

    private readonly ReinforcementSelectionEngine _beamSelectionEngine = new();
    private readonly ReinforcementSelectionEngine _sideSelectionEngine = new();
    private readonly RectangularCapacityEngine _capacityEngine = new();
    private readonly StirrupSelectionEngine _stirrupSelectionEngine = new();

    public WalerBeamResult Analyze(WalerBeamInput input)
    {
        // Runs before the settings are loaded, so bad input throws before any engine is touched.
        Validate(input);
        var settings = GlobalSettings.Load();
        _beamSelectionEngine.BarDiametersMm = settings.WalerLongitudinalDiametersMm
            .Select(d => (double)d).ToArray();
        _sideSelectionEngine.BarDiametersMm = settings.WalerSkinDiametersMm
            .Select(d => (double)d).ToArray();
        _stirrupSelectionEngine.DiametersMm = settings.WalerStirrupDiametersMm
            .Select(d => (double)d).ToArray();

        // Servis ve (isteğe bağlı) deney yüklerinden büyük olanı ankraj
        // kuvveti olarak kabul edilir.
        double serviceForce = Math.Abs(input.AnchorForceKn);
        // The test force counts only when the test-load check is enabled; otherwise the service
        // force governs.
        double testForce = input.CheckAnchorTestLoad
            ? Math.Abs(input.AnchorTestForceKn) : 0d;
        double governingForce = Math.Max(serviceForce, testForce);
        // The test case is named only when it exceeds the service force by more than 1e-9; a tie
        // reports the service case.
        string governingLoadCase = input.CheckAnchorTestLoad
            && testForce > serviceForce + 1e-9
                ? Strings.WalerLoadCaseAnchorTest
                : Strings.WalerLoadCaseService;
        double angle = input.AnchorAngleDegree * Math.PI / 180.0;

        // The anchor force components are spread over the anchor spacing
        // as line loads; self weight is added to the vertical load.
        double horizontalComponent = Math.Abs(governingForce * Math.Cos(angle));
        // For example, 200 kN at 30° gives 173.2 kN horizontal and 100 kN vertical.
        double verticalComponent = Math.Abs(governingForce * Math.Sin(angle));
        double spacing = input.AnchorSpacingM;
        // Self weight in kN/m from cm dimensions turned into metres, e.g. 25 × 0.4 × 0.6 = 6 kN/m.
        double selfWeight = input.IncludeSelfWeight
            ? input.ConcreteUnitWeightKnPerM3 * (input.WidthCm / 100.0) * (input.HeightCm / 100.0)
            : 0;

        // Basit kiriş modelinde M = wL²/8, sürekli kiriş modelinde
        // M = wL²/10 alınır.
        double effectiveLengthDivisor = input.AnalysisModel
            == WalerAnalysisModel.SimpleBeam ? 8d : 10d;
        // Each component is spread over the anchor spacing, which also serves as the span: 173.2
        // kN over 2.5 m gives 69.3 kN/m and, with divisor 8, M ≈ 69.3 × 6.25 / 8 ≈ 54.1 kNm.
        double wx = horizontalComponent / spacing;
        double wz = verticalComponent / spacing + selfWeight;
        // Shear is wL/2; without self weight this is half the anchor component.
        double vx = wx * spacing / 2.0;
        double vz = wz * spacing / 2.0;
        double mx = wx * spacing * spacing / effectiveLengthDivisor;
        double mz = wz * spacing * spacing / effectiveLengthDivisor;

        // Bar depths measured from the face, less cover and a fixed 0.6 cm.
        double deltaY = input.HeightCm - input.CoverCm - 0.6;
        double deltaX = input.WidthCm - input.CoverCm - 0.6;
        double topBottomDefaultAs = ReinforcementSelectionEngine.BeamMinimumAreaPerFace(
            input.WidthCm, deltaY, input.Material);
        // Side faces bend about the other axis, so height takes the place of width and the depth
        // is measured across the width.
        double sideDefaultAs = ReinforcementSelectionEngine.BeamMinimumAreaPerFace(
            input.HeightCm, deltaX, input.Material);
        // Same skin rule as SkinReinforcementHelper; half of the total goes to each side face and
        // raises that face's minimum if it is larger.
        double sideSkinRequired = input.HeightCm > 60.0
            ? 0.001 * input.WidthCm * deltaY : 0.0;
        double sideMinimumPerFace = Math.Max(sideDefaultAs, sideSkinRequired / 2.0);

        // Automatic selection sizes bars for 1.5 × the moment, while manual bars are checked at
        // the actual moment.
        double selectionFactor = input.AutomaticReinforcementSelection ? 1.50 : 1.0;
        BarCountSelection topBottom = input.AutomaticReinforcementSelection
            ? _beamSelectionEngine.SelectSymmetricBeamBars(
                input.WidthCm, input.HeightCm, input.CoverCm,
                input.Material, 0.0, mz * selectionFactor,
                topBottomDefaultAs, 12.0, MinimumTopBottomCount)
            : _beamSelectionEngine.EvaluateSymmetricBeamBars(
                input.WidthCm, input.HeightCm, input.CoverCm,
                input.Material, 0.0, mz, topBottomDefaultAs,
                input.TopBottomBarDiameterMm,
                Math.Max(MinimumTopBottomCount, input.TopBottomBarCountPerFace));

        // Side bars use the swapped section with at least 2 per face in automatic mode; manual
        // counts pass unchanged, because Validate already requires at least 2.
        BarCountSelection sideFaces = input.AutomaticReinforcementSelection
            ? _sideSelectionEngine.SelectSymmetricBeamBars(
                input.HeightCm, input.WidthCm, input.CoverCm,
                input.Material, 0.0, mx * selectionFactor,
                sideMinimumPerFace, 12.0, 2)
            : _sideSelectionEngine.EvaluateSymmetricBeamBars(
                input.HeightCm, input.WidthCm, input.CoverCm,
                input.Material, 0.0, mx, sideMinimumPerFace,
                input.SideBarDiameterMm, input.SideBarCountPerFace);

        var topBottomCapacity = solvedCapacity(
            input.WidthCm, input.HeightCm, input.CoverCm, topBottom, input.Material);
        var sideCapacity = solvedCapacity(
            input.HeightCm, input.WidthCm, input.CoverCm, sideFaces, input.Material);
        // A capacity at or below 1e-9 makes the utilization infinite, so the biaxial check fails.
        double unityX = sideCapacity.MomentCapacityKnm > 1e-9
            ? mx / sideCapacity.MomentCapacityKnm : double.PositiveInfinity;
        double unityZ = topBottomCapacity.MomentCapacityKnm > 1e-9
            ? mz / topBottomCapacity.MomentCapacityKnm : double.PositiveInfinity;
        // Square-root combination, e.g. 0.6 and 0.7 give √0.85 ≈ 0.92, which passes.
        double biaxial = Math.Sqrt(unityX * unityX + unityZ * unityZ);
        bool biaxialOk = biaxial <= 1.0 + 1e-8;

        // Stirrup allowance in cm: 1.6 when selecting, otherwise the given stirrup diameter in cm.
        double stirrupDefaultOffset = input.AutomaticReinforcementSelection
            ? 1.6 : input.StirrupDiameterMm / 10.0;
        // Depth is cover, stirrup and half a bar (diameter / 20 cm) less than the height, with 0.6
        // cm used when no bar was found.
        double primaryCapacityDepth = input.HeightCm - input.CoverCm - stirrupDefaultOffset
            - (topBottom.Found ? topBottom.DiameterMm / 20.0 : 0.6);
        double secondaryCapacityDepth = input.WidthCm - input.CoverCm - stirrupDefaultOffset
            - (sideFaces.Found ? sideFaces.DiameterMm / 20.0 : 0.6);
        double beamArea = input.WidthCm * input.HeightCm;
        // When EtriyeDuzeni.Gerekli holds, the leg multiplier doubles the stirrup area per
        // spacing.
        double stirrupMultiplier = EtriyeDuzeni.Gerekli(input.WidthCm, input.HeightCm) ? 2d : 1d;
        // The primary direction carries horizontal shear vx on web width = height, and the
        // secondary carries vz on web width = width; axial force is zero and the spacing cap is 20
        // cm.
        StirrupSelectionResult stirrup = input.AutomaticReinforcementSelection
            ? _stirrupSelectionEngine.SelectTwoDirections(
                input.HeightCm, secondaryCapacityDepth, vx,
                input.WidthCm, primaryCapacityDepth, vz, beamArea,
                0.0, input.Material, 20.0, stirrupMultiplier)
            : _stirrupSelectionEngine.EvaluateTwoDirections(
                input.HeightCm, secondaryCapacityDepth, vx,
                input.WidthCm, primaryCapacityDepth, vz, beamArea,
                0.0, input.Material, input.StirrupDiameterMm,
                input.StirrupSpacingCm, 20.0, stirrupMultiplier);

        // The stirrup engine's secondary check is therefore vertical shear and its primary check
        // is horizontal shear.
        RectangularShearResult zShear = stirrup.SecondaryCheck;
        RectangularShearResult xShear = stirrup.PrimaryCheck;

        bool skinRequired = sideSkinRequired > 0.0;
        // Skin adequacy reuses the side-face bars, checking their total area against the demand
        // and their clear spacing against 30 cm.
        bool skinSatisfied = !skinRequired
            || sideFaces.Found
               && sideFaces.TotalAreaCm2 + 1e-9 >= sideSkinRequired
               && sideFaces.ClearSpacingCm <= 30.0 + 1e-9;
        string skin = !skinRequired
            ? Strings.WalerSkinBarsNotRequired
            : sideFaces.Found
                ? string.Format(Strings.WalerSkinBarsRequired,
                    sideFaces.Description)
                : Strings.WalerSkinBarsNotFound;

        // A face is safe only with bars found, minimum area met, clear spacing met, a converged
        // capacity solve and the moment within capacity.
        bool beamSafe = topBottom.Found && topBottom.MinimumAreaSatisfied
            && topBottom.ClearSpacingSatisfied && topBottomCapacity.Converged
            && mz <= topBottomCapacity.MomentCapacityKnm + 1e-8;
        bool sideSafe = sideFaces.Found && sideFaces.MinimumAreaSatisfied
            && sideFaces.ClearSpacingSatisfied && sideCapacity.Converged
            && mx <= sideCapacity.MomentCapacityKnm + 1e-8;
        bool overallSafe = beamSafe && sideSafe && biaxialOk
            && stirrup.Found && stirrup.FinalSatisfied
            && xShear.FinalSatisfied && zShear.FinalSatisfied && skinSatisfied;

        var result = new WalerBeamResult
        {
            Input = input,
            GoverningAnchorForceKn = governingForce,
            GoverningLoadCase = governingLoadCase,
            HorizontalComponentKn = horizontalComponent,
            VerticalComponentKn = verticalComponent,
            SelfWeightKnPerM = selfWeight,
            HorizontalLineLoadKnPerM = wx,
            VerticalLineLoadKnPerM = wz,
            HorizontalShearKn = vx,
            VerticalShearKn = vz,
            HorizontalMomentKnm = mx,
            VerticalMomentKnm = mz,
            MomentDenominator = effectiveLengthDivisor,
            CombinedBiaxialUtilization = biaxial,
            CombinedBiaxialSatisfied = biaxialOk,
            SideFaceBars = sideFaces,
            TopBottomBars = topBottom,
            SideFaceCapacity = sideCapacity,
            TopBottomCapacity = topBottomCapacity,
            HorizontalShearCheck = xShear,
            VerticalShearCheck = zShear,
            Stirrup = stirrup,
            RequiredSkinAreaTotalCm2 = sideSkinRequired,
            SkinReinforcementSatisfied = skinSatisfied,
            SkinReinforcement = skin,
            FinalSatisfied = overallSafe
        };

        // Each failure adds its own hint, so several recommendations can appear together.
        if (!sideSafe) result.Recommendations.Add(Strings.WalerRecommendationIncreaseSideBars);
        if (!beamSafe) result.Recommendations.Add(Strings.WalerRecommendationIncreaseTopBottomBars);
        if (!biaxialOk) result.Recommendations.Add(Strings.WalerRecommendationBiaxialMemberRequired);
        if (!skinSatisfied) result.Recommendations.Add(Strings.WalerRecommendationSkinReinforcement);
        if (!stirrup.Found || !zShear.FinalSatisfied || !xShear.FinalSatisfied)
            result.Recommendations.Add(Strings.WalerRecommendationRaiseStrength);
        // A failed upper limit adds a reduce-shear hint on top of the raise-strength hint above.
        if (!zShear.UpperLimitSatisfied || !xShear.UpperLimitSatisfied)
            result.Recommendations.Add(Strings.WalerRecommendationReduceShear);
        return result;
    }

    /// <summary>
    /// Places the selected area in two symmetric layers, each cover plus half a bar from its face,
    /// and solves at zero axial force; an unfound selection returns a default result.
    /// </summary>
    private RectangularCapacityResult solvedCapacity(
        double b, double h, double cover,
        BarCountSelection selection, MaterialModel material)
    {
        if (!selection.Found) return new RectangularCapacityResult();
        double centroid = cover + selection.DiameterMm / 20.0;
        return _capacityEngine.SolveAtAxialForce(
            b, h, _capacityEngine.CreateSymmetricLayers(
                h, centroid, selection.AreaPerFaceCm2), material, 0.0);
    }

    private static void Validate(WalerBeamInput input)
    {
        // Minimum section is 20 cm wide and 30 cm high.
        if (input.WidthCm < 20.0 || input.HeightCm < 30.0)
            throw new ArgumentOutOfRangeException(
                nameof(input), Strings.WalerSectionTooSmall);
        // The two covers must leave room inside the smaller side; e.g. a 40 cm width needs cover
        // below 20 cm.
        if (input.CoverCm <= 0 || 2.0 * input.CoverCm >=
            Math.Min(input.WidthCm, input.HeightCm))
            throw new ArgumentOutOfRangeException(
                nameof(input), Strings.InvalidCover);
        if (input.AnchorForceKn <= 0 || input.AnchorSpacingM <= 0)
            throw new ArgumentOutOfRangeException(
                nameof(input), Strings.WalerAnchorInputInvalid);
        if (input.CheckAnchorTestLoad && input.AnchorTestForceKn <= 0)
            throw new ArgumentOutOfRangeException(
                nameof(input), Strings.WalerAnchorTestInputInvalid);
        if (input.ConcreteUnitWeightKnPerM3 <= 0)
            throw new ArgumentOutOfRangeException(nameof(input));
        // Manual bar and stirrup inputs are checked only when automatic selection is off.
        if (!input.AutomaticReinforcementSelection)
        {
            if (input.TopBottomBarCountPerFace < 2
                || input.SideBarCountPerFace < 2)
                throw new ArgumentOutOfRangeException(
                    nameof(input), Strings.InvalidReinforcementSelection);
            if (input.StirrupDiameterMm <= 0 || input.StirrupSpacingCm <= 0)
                throw new ArgumentOutOfRangeException(
                    nameof(input), Strings.InvalidWalerManualReinforcement);
        }
    }
}
