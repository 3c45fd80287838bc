/*
 * Designs a unit strip of diaphragm wall for axial force, moment and shear per metre, and returns
 * a DiaphragmWallResult with an overall pass flag and recommendation texts. Analyze validates the
 * input and loads bar-diameter lists from GlobalSettings into two ReinforcementSelectionEngine
 * instances. It then picks or checks vertical bars and solves section capacity and the interaction
 * curve with them. Shear runs once with no horizontal steel to size the horizontal bars, and again
 * with the bars chosen. The order matters because shear depth depends on the vertical bar diameter
 * and the horizontal bars depend on the first shear pass.
 */
using System;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign
{
    public sealed class DiaphragmWallEngine
    {
        /// <summary>
        /// Analyze replaces both selectors' BarDiametersMm at the start of every call, so their
        /// defaults never apply here. These instances and their lists are shared by all calls on
        /// one DiaphragmWallEngine.
        /// </summary>
        private readonly ReinforcementSelectionEngine _verticalSelector = new();
        private readonly ReinforcementSelectionEngine _horizontalSelector = new();
        private readonly RectangularCapacityEngine _capacityEngine = new();
        private readonly RectangularInteractionEngine _interactionEngine = new();
        private readonly RectangularShearEngine _shearEngine = new();
        private readonly WallTieEngine _tieEngine = new();

        public DiaphragmWallResult Analyze(DiaphragmWallInput input)
        {
            Validate(input);
            var codeSettings = GlobalSettings.Load();
            // The lists are reloaded and converted to double on each call, so a settings change
            // applies from the next Analyze.
            _verticalSelector.BarDiametersMm = codeSettings.DiaphragmLongitudinalDiametersMm.Select(value => (double)value).ToArray();
            _horizontalSelector.BarDiametersMm = codeSettings.DiaphragmHorizontalDiametersMm.Select(value => (double)value).ToArray();
            // Gross strip area in cm²: width 100 and thickness 30 give 3000, so minimumTotal is
            // 0.0015 × 3000 = 4.5 cm². This is the floor for both vertical and horizontal totals.
            var gross = input.StripWidthCm * input.ThicknessCm;
            var minimumTotal = 0.0015 * gross;
            // The spacing cap is 1.5 × thickness, but never above 30 cm: thickness 15 gives 22.5,
            // and thickness 20 or more gives 30.
            var spacingLimit = Math.Min(1.5 * input.ThicknessCm, 30.0);
            // Axial ceiling of 0.9·Fcd·gross scaled by 0.1: Fcd 20 and gross 3000 give 5400. It is
            // compared with NdKnPerM further down.
            var axialLimitKn = 0.9 * input.Material.Fcd * gross * 0.1;

            // Automatic mode searches the selector's diameter and spacing grid; manual mode checks
            // the user's pair. Both receive the moment as an absolute value, while the interaction
            // call below gets the signed moment.
            var vertical = input.AutomaticReinforcementSelection
                ? _verticalSelector.SelectSymmetricWallBars(
                    input.StripWidthCm,
                    input.ThicknessCm,
                    input.CoverCm,
                    input.Material,
                    input.NdKnPerM,
                    Math.Abs(input.MdKnmPerM),
                    minimumTotal,
                    spacingLimit)
                : _verticalSelector.EvaluateSymmetricWallBars(
                    input.StripWidthCm,
                    input.ThicknessCm,
                    input.CoverCm,
                    input.Material,
                    input.NdKnPerM,
                    Math.Abs(input.MdKnmPerM),
                    minimumTotal,
                    spacingLimit,
                    input.VerticalBarDiameterMm,
                    input.VerticalBarSpacingCm);

            // If no vertical bars are found, these empty results are returned unchanged;
            // verticalFound is already false through vertical.Found.
            var capacity = new RectangularCapacityResult();
            var interaction = new RectangularInteractionResult();
            // Fallback shear depth used when no vertical bars exist, floored at 0.1 cm so it never
            // reaches zero or a negative value.
            var effectiveShearDepth = Math.Max(0.1, input.ThicknessCm - input.CoverCm - 0.6);
            if (vertical.Found)
            {
                // Bar centre distance from the face is cover plus half the diameter in cm (mm/20).
                // Cover 5 with a 16 mm bar gives 5.8, so a 30 cm wall gets a shear depth of 24.2
                // in place of the fallback.
                var bottomRow = input.CoverCm + vertical.DiameterMm / 20.0;
                effectiveShearDepth = input.ThicknessCm - bottomRow;
                var layers = _capacityEngine.CreateSymmetricLayers(input.ThicknessCm, bottomRow, vertical.AreaPerFaceCm2PerM);
                capacity = _capacityEngine.SolveAtAxialForce(input.StripWidthCm, input.ThicknessCm, layers, input.Material, input.NdKnPerM);
                interaction = _interactionEngine.Generate(input.StripWidthCm, input.ThicknessCm, layers, input.Material, input.NdKnPerM, input.MdKnmPerM, 121);
            }

            // First shear pass, with zero horizontal steel area and a nominal 10 cm spacing, used
            // to get the required Asw/s and the maximum spacing.
            var shearBeforeReinforcement = _shearEngine.Calculate(
                input.StripWidthCm,
                effectiveShearDepth,
                gross,
                input.NdKnPerM,
                input.VdKnPerM,
                input.Material,
                0,
                10.0,
                spacingLimit);
            // Asw/s per cm times 100 gives cm² per metre, and the larger of that and the 0.15%
            // minimum governs. For example, 0.03 cm²/cm becomes 3.0, which is below a 4.5 minimum,
            // so 4.5 applies.
            var requiredHorizontalMinimum = Math.Max(minimumTotal, shearBeforeReinforcement.RequiredAswPerSCm2PerCm * 100.0);
            // Horizontal spacing has to meet both the wall cap and the shear engine's maximum.
            var maximumHorizontalSpacing = Math.Min(spacingLimit, shearBeforeReinforcement.MaximumSpacingCm);
            // In automatic mode horizontal bars are limited to 10 mm and above.
            var horizontal = input.AutomaticReinforcementSelection
                ? _horizontalSelector.SelectDistributedBarsByArea(requiredHorizontalMinimum, maximumHorizontalSpacing, 10.0)
                : _horizontalSelector.EvaluateDistributedBarsByArea(requiredHorizontalMinimum, maximumHorizontalSpacing, input.HorizontalBarDiameterMm, input.HorizontalBarSpacingCm);

            // When no horizontal bars qualify, the tie check still runs with the input horizontal
            // diameter, which Validate checks only in manual mode.
            var tieDiameter = horizontal.Found ? horizontal.DiameterMm : input.HorizontalBarDiameterMm;
            var tie = _tieEngine.Analyze(input, tieDiameter);
            // Second pass with the chosen bars, their area converted back to cm² per cm. Without
            // bars the first pass stands, so the shear result reflects no horizontal steel.
            var shear = horizontal.Found
                ? _shearEngine.Calculate(
                    input.StripWidthCm,
                    effectiveShearDepth,
                    gross,
                    input.NdKnPerM,
                    input.VdKnPerM,
                    input.Material,
                    horizontal.TotalAreaCm2PerM / 100.0,
                    horizontal.SpacingCm,
                    spacingLimit)
                : shearBeforeReinforcement;

            // The 1e-8 tolerance lets a force exactly at the limit pass despite rounding.
            var axialLimitSatisfied = (input.NdKnPerM <= axialLimitKn + 1e-8);
            // Vertical design is accepted only when the selection checks, capacity convergence and
            // the interaction demand all hold.
            var verticalFound = vertical.Found && vertical.MinimumAreaSatisfied && vertical.SpacingSatisfied
                && vertical.CapacitySatisfied && capacity.Converged && interaction.DemandSatisfied;
            var horizontalFound = horizontal.Found && horizontal.MinimumAreaSatisfied && horizontal.SpacingSatisfied;
            // All five groups must pass. The recommendations below are added independently, so one
            // failure can add several messages.
            var finalSatisfied = verticalFound && horizontalFound && tie.FinalSatisfied
                && axialLimitSatisfied && shear.FinalSatisfied;

            var result = new DiaphragmWallResult
            {
                Input = input,
                GrossAreaCm2 = gross,
                MinimumVerticalTotalCm2PerM = minimumTotal,
                MinimumHorizontalTotalCm2PerM = minimumTotal,
                MaximumCodeSpacingCm = spacingLimit,
                Vertical = vertical,
                Horizontal = horizontal,
                Tie = tie,
                Capacity = capacity,
                Interaction = interaction,
                Shear = shear,
                AxialLimitSatisfied = axialLimitSatisfied,
                AxialLimitKn = axialLimitKn,
                FinalSatisfied = finalSatisfied
            };

            // Any vertical shortfall, including no bar fitting at all, maps to a thicker wall
            // rather than more steel.
            if (!vertical.Found || !vertical.MinimumAreaSatisfied || !vertical.CapacitySatisfied || !interaction.DemandSatisfied)
                result.Recommendations.Add(AppStrings.DiaphragmRecommendations.IncreaseThickness());
            if (vertical.Found && !vertical.SpacingSatisfied)
                result.Recommendations.Add(AppStrings.DiaphragmRecommendations.VerticalSpacing(spacingLimit));
            // Fires on missing horizontal bars, low area or unmet shear reinforcement. The spacing
            // message below needs bars to exist and quotes the tighter of the two spacing limits.
            if (!horizontal.Found || !horizontal.MinimumAreaSatisfied || !shear.ReinforcementSatisfied)
                result.Recommendations.Add(AppStrings.DiaphragmRecommendations.IncreaseHorizontal());
            if (horizontal.Found)
            {
                if (!horizontal.SpacingSatisfied || !shear.SpacingSatisfied)
                    result.Recommendations.Add(AppStrings.DiaphragmRecommendations.ReduceHorizontalSpacing(Math.Min(maximumHorizontalSpacing, shear.MaximumSpacingCm)));
            }

            if (!tie.QuantitySatisfied)
                result.Recommendations.Add(AppStrings.DiaphragmRecommendations.IncreaseTie(tie.RequiredQuantityPerM2));
            if (!tie.DiameterSatisfied)
                result.Recommendations.Add(AppStrings.DiaphragmRecommendations.IncreaseTieDiameter(tie.MinimumDiameterMm));
            if (!shear.UpperLimitSatisfied)
                result.Recommendations.Add(AppStrings.DiaphragmRecommendations.ShearUpperLimit());
            if (!axialLimitSatisfied)
                result.Recommendations.Add(AppStrings.DiaphragmRecommendations.AxialLimit());

            return result;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException at the first failed rule: thickness under 15 cm,
        /// non-positive strip width, or cover that is non-positive or at least half the thickness
        /// (a 15 cm wall needs cover below 7.5). Bar, spacing and tie values are required only in
        /// manual mode.
        /// </summary>
        private static void Validate(DiaphragmWallInput input)
        {
            if (input.ThicknessCm < 15)
                throw new ArgumentOutOfRangeException(nameof(input.ThicknessCm), AppStrings.DiaphragmRecommendations.ThicknessIsTooSmall);
            if (input.StripWidthCm <= 0)
                throw new ArgumentOutOfRangeException(nameof(input.StripWidthCm));
            if (input.CoverCm <= 0 || 2.0 * input.CoverCm >= input.ThicknessCm)
                throw new ArgumentOutOfRangeException(nameof(input.CoverCm), AppStrings.DiaphragmRecommendations.CoverIsTooLarge);
            if (!input.AutomaticReinforcementSelection)
            {
                if (input.VerticalBarDiameterMm <= 0 || input.VerticalBarSpacingCm <= 0)
                    throw new ArgumentOutOfRangeException(nameof(input.VerticalBarDiameterMm), AppStrings.DiaphragmRecommendations.VerticalOptionRequired);
                if (input.HorizontalBarDiameterMm <= 0 || input.HorizontalBarSpacingCm <= 0)
                    throw new ArgumentOutOfRangeException(nameof(input.HorizontalBarDiameterMm), AppStrings.DiaphragmRecommendations.HorizontalOptionRequired);
                if (input.TieBarDiameterMm <= 0 || input.TieHorizontalSpacingCm <= 0 || input.TieVerticalSpacingCm <= 0)
                    throw new ArgumentOutOfRangeException(nameof(input.TieBarDiameterMm), AppStrings.DiaphragmRecommendations.TieOptionRequired);
            }
        }
    }
}
