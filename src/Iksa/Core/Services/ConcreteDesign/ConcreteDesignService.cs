/*
 * Three stateless calculators turn a circular section and its loads into transverse-steel,
 * confinement and overall design verdicts. TransverseReinforcementEngine works from the section
 * alone, and its result feeds ConfinementEngine, which compares the provided volumetric ratio with
 * the required one. DesignRecommendationEngine then reads the P-M, longitudinal, confinement and
 * shear outcomes and builds deduplicated lists of failure reasons and recommended actions. No
 * engine holds fields, so one instance can serve any number of sections.
 */
using Iksa.Core.Models.ConcreteDesign;

namespace Iksa.Core.Services.ConcreteDesign;

// -----------------------------------------------------------------------------
// Transverse Reinforcement Engine
// -----------------------------------------------------------------------------

public sealed class TransverseReinforcementEngine
{
    /// <summary>
    /// Areas come out in cm² because the stirrup diameter is converted from mm first. With 10 mm
    /// stirrups, 2 legs, a 70 cm core and 10 cm spacing, one bar is 0.785 cm², Ash is 1.571 cm² and
    /// RhoSh = 1.571 / (70 × 10) ≈ 0.00224.
    /// </summary>
    public TransverseReinforcementResult Calculate(
        SectionModel section)
    {
        double diameter = section.StirrupDiameterCm;

        double oneBarArea =
            Math.PI *
            diameter *
            diameter /
            4.0;

        double ash =
            section.StirrupLegCount *
            oneBarArea;

        // A zero or negative core diameter or spacing yields 0 instead of dividing by it.
        double rhoS =
            section.CoreDiameter > 0.0 &&
            section.StirrupSpacing > 0.0
                ? ash / (
                    section.CoreDiameter *
                    section.StirrupSpacing)
                : 0.0;

        // Uses four bar areas whatever StirrupLegCount is, which is the volumetric ratio of a
        // circular hoop. With the defaults this is 4 × 0.785 / (10 × 70) ≈ 0.00449.
        double rhoSActual =
            section.CoreDiameter > 0.0 &&
            section.StirrupSpacing > 0.0
                ? 4.0 * oneBarArea /
                  (section.StirrupSpacing * section.CoreDiameter)
                : 0.0;

        return new TransverseReinforcementResult
        {
            Region = section.ShearRegion,
            LegCount = section.StirrupLegCount,
            CoreDiameter = section.CoreDiameter,
            OneBarArea = oneBarArea,
            Ash = ash,
            RhoSh = rhoS,
            RhoSActual = rhoSActual
        };
    }
}

// -----------------------------------------------------------------------------
// Confinement Engine
// -----------------------------------------------------------------------------

public sealed class ConfinementEngine
{
    public ConfinementResult Calculate(
        SectionModel section,
        MaterialModel material,
        LoadModel load,
        TransverseReinforcementResult transverse)
    {
        double grossArea = section.GrossArea;
        double coreArea = section.CoreArea;

        double oneBarArea = transverse.OneBarArea;
        double rhoAct = transverse.RhoSActual;

        // The requirement is the larger of an area-based limit and a flat limit. With the defaults
        // (Ag 5026.5 cm², Ac 3848.5 cm², fck 30, fyk 420), limit1 = 0.45 × 0.306 × 0.0714 ≈
        // 0.00984 and limit2 = 0.12 × 0.0714 ≈ 0.00857, so limit1 governs.
        double rhoLimit1 =
            0.45 *
            (grossArea / coreArea - 1.0) *
            (material.Fck / material.Fyk);

        double rhoLimit2 =
            0.12 *
            (material.Fck / material.Fyk);

        double rhoRequired =
            Math.Max(
                rhoLimit1,
                rhoLimit2);

        // Fck in MPa times an area in cm² gives hundreds of newtons, and the 0.1 factor turns that
        // into kN. With the defaults: 0.2 × 5026.5 × 30 × 0.1 ≈ 3016.
        double axialLimit =
            0.20 *
            grossArea *
            material.Fck *
            0.1;

        bool confinementRequired =
            load.Nd > axialLimit;

        // When Nd does not exceed the axial threshold, only two thirds of the requirement is
        // reported and checked, so 0.00984 becomes 0.00656. Every later ratio, spacing and status
        // uses this reduced value.
        double rhoRequiredReported =
            confinementRequired
                ? rhoRequired
                : 0.6666666666666666 * rhoRequired;

        // Only the middle-portion region, matched after trimming and ignoring case, is checked.
        // Every other region passes the ratio check and gets the inactive status.
        bool sCategory =
            string.Equals(
                section.ShearRegion.Trim(),
                RequirementReference.MiddlePortion,
                StringComparison.OrdinalIgnoreCase);

        bool rhoCheckRequired =
            sCategory;

        bool rhoCheckSatisfied =
            !sCategory ||
            rhoAct >= rhoRequiredReported;

        bool finalSatisfied =
            rhoCheckSatisfied;

        // A zero requirement yields an infinite ratio rather than dividing by zero.
        double adequacyRatio =
            rhoRequiredReported > 0.0
                ? rhoAct / rhoRequiredReported
                : double.PositiveInfinity;

        // Solves the actual-ratio formula for spacing. With the defaults and the full requirement:
        // 3.142 / (0.00984 × 70) ≈ 4.56 cm. A zero requirement reports 0.
        double requiredMaximumSpacing =
            rhoRequiredReported > 0.0
                ? 4.0 *
                  oneBarArea /
                  (rhoRequiredReported *
                   section.CoreDiameter)
                : 0.0;

        double actualSpacing =
            section.StirrupSpacing;

        // Inactive outside the middle portion. Inside it, satisfied or failed, using the
        // below-threshold variants when Nd does not exceed the axial limit.
        string status;
        if (!sCategory)
        {
            status = RequirementReference.Inactive;
        }
        else if (confinementRequired)
        {
            status = rhoCheckSatisfied
                ? RequirementReference.Satisfied
                : RequirementReference.Failed;
        }
        else
        {
            status = rhoCheckSatisfied
                ? RequirementReference.SatisfiedBelowThreshold
                : RequirementReference.FailedBelowThreshold;
        }

        return new ConfinementResult
        {
            Code = RequirementReference.Code,

            GrossArea = grossArea,
            CoreArea = coreArea,
            CoreDiameter = section.CoreDiameter,

            OneBarArea = oneBarArea,
            AshTotal = transverse.Ash,

            Fck = material.Fck,
            Fywk = material.Fyk,

            RhoSActual = rhoAct,
            RhoSLimit1 = rhoLimit1,
            RhoSLimit2 = rhoLimit2,
            RhoSRequired = rhoRequiredReported,

            AdequacyRatio = adequacyRatio,
            AxialForce = load.Nd,
            AxialForceLimit = axialLimit,
            ConfinementRequired = confinementRequired,
            RhoCheckRequired = rhoCheckRequired,
            RhoCheckSatisfied = rhoCheckSatisfied,
            FinalSatisfied = finalSatisfied,
            RequiredMaximumSpacing = requiredMaximumSpacing,
            ActualSpacing = actualSpacing,
            Region = section.ShearRegion,
            Status = status
        };
    }
}

// -----------------------------------------------------------------------------
// Design Recommendation Engine
// -----------------------------------------------------------------------------

public sealed class DesignRecommendationEngine
{
    /// <summary>
    /// Pass flags are copied from the incoming results. Each failing check then appends its reason
    /// and follow-up actions in a fixed order, so the message order mirrors the check order.
    /// </summary>
    public DesignAssessmentResult Evaluate(
        SectionModel section,
        LoadModel load,
        double momentCapacity,
        double pmUtilization,
        bool pmCapacitySatisfied,
        LongitudinalReinforcementResult longitudinal,
        ConfinementResult confinement,
        ShearResult shear)
    {
        var assessment = new DesignAssessmentResult
        {
            PMPassed = pmCapacitySatisfied,
            LongitudinalPassed = longitudinal.FinalSatisfied,
            ConfinementPassed = confinement.FinalSatisfied,
            ShearPassed = shear.FinalSatisfied
        };

        if (!pmCapacitySatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                string.Format(
                    RequirementReference.PmCapacityExceeded,
                    pmUtilization));

            // A larger bar is suggested only while the steel ratio is still under the normal
            // maximum and the current layout fits.
            if (longitudinal.SteelRatio < longitudinal.MaximumRatioNormal &&
                longitudinal.PlacementSatisfied)
            {
                AddUnique(
                    assessment.Recommendations,
                    RequirementReference.IncreaseBarDiameter);
            }

            AddUnique(
                assessment.Recommendations,
                RequirementReference.IncreaseSectionDimensions);

            // Boundary member review is suggested when the axial compression limit fails or Nd
            // exceeds 60% of it. For example, a limit of 5000 with Nd 3100 triggers it.
            if (!longitudinal.AxialCompressionLimitSatisfied ||
                load.Nd > 0.6 * longitudinal.AxialCompressionLimit)
            {
                AddUnique(
                    assessment.Recommendations,
                    RequirementReference.ReviewBoundaryMemberOption);
            }
        }

        if (!longitudinal.MinimumRatioSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.MinimumSteelRatioNotSatisfied);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.IncreaseSteelRatio);
        }

        if (!longitudinal.MaximumRatioNormalSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.NormalMaximumSteelRatioExceeded);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.ReduceSteelRatioOrIncreaseSection);
        }

        if (!longitudinal.MaximumRatioLapSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.LapMaximumSteelRatioExceeded);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.RevalidateLapSplices);
        }

        if (!longitudinal.BarDiameterSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.MinimumBarDiameterNotSatisfied);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.SelectLargerLongitudinalBar);
        }

        if (!longitudinal.BarCountSatisfied)
        {
            // Unlike the other checks, this reason and its recommendation are literal strings, and
            // the recommendation embeds the minimum bar count.
            AddUnique(
                assessment.FailureReasons,
                "Yetersiz boyuna donati bar sayisi");

            AddUnique(
                assessment.Recommendations,
                string.Format(
                    "En az {0} adet boyuna donati barı seciniz.",
                    longitudinal.MinimumBarCount));
        }

        if (!longitudinal.ClearSpacingSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.InsufficientBarClearSpacing);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.SelectSmallerPlanningBar);
        }

        if (!longitudinal.PlacementSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.PlacementRadialClearanceInsufficient);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.TightenPlanningConstraint);
        }

        if (!longitudinal.AxialCompressionLimitSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.AxialCompressionLimitExceeded);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.ReduceAxialOrSteelRatio);
        }

        if (!confinement.FinalSatisfied)
        {
            // Reports the ratio comparison when Nd exceeded the axial threshold, and the
            // below-threshold message otherwise.
            AddUnique(
                assessment.FailureReasons,
                confinement.ConfinementRequired
                    ? string.Format(
                        RequirementReference.ConfinementVolumeNotSatisfied,
                        confinement.RhoSActual,
                        confinement.RhoSRequired)
                    : RequirementReference.ConfinementThresholdNotExceeded);

            // Spacing advice needs a finite, positive spacing, so the 0 reported for a zero
            // requirement is skipped.
            if (double.IsFinite(confinement.RequiredMaximumSpacing) &&
                confinement.RequiredMaximumSpacing > 0.0)
            {
                AddUnique(
                    assessment.Recommendations,
                    string.Format(
                        RequirementReference.ReduceStirrupSpacingForConfinement,
                        confinement.RequiredMaximumSpacing));
            }

            AddUnique(
                assessment.Recommendations,
                RequirementReference.IncreaseStirrupDiameterOrCoreArea);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.ReviewConfinementInputs);
        }

        if (!shear.MinimumStirrupSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.MinimumStirrupSupplyNotSatisfied);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.IncreaseStirrupDiameterOrLegCount);
        }

        // Strength failure is reported only while the upper limit holds. When the upper limit
        // fails, the next block's message covers the case alone.
        if (!shear.StrengthSatisfied && shear.UpperLimitSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                string.Format(
                    RequirementReference.ShearStrengthNotSatisfied,
                    shear.DesignShearForce,
                    shear.TotalCapacity));

            AddUnique(
                assessment.Recommendations,
                RequirementReference.IncreaseShearReinforcement);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.ConsiderSectionOrReinforcementOptimization);

            AddUnique(
                assessment.Recommendations,
                RequirementReference.RevalidateShearLoad);
        }

        if (!shear.UpperLimitSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                string.Format(
                    RequirementReference.ShearUpperLimitNotSatisfied,
                    shear.DesignShearForce,
                    shear.Vmax));

            AddUnique(
                assessment.Recommendations,
                RequirementReference.IncreaseSectionOrReduceAppliedShear);
        }

        if (!shear.GeometricSpacingSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                RequirementReference.GeometricStirrupSpacingRangeNotSatisfied);

            AddUnique(
                assessment.Recommendations,
                string.Format(
                    RequirementReference.SelectReportedSpacingAboveLowerLimit,
                    shear.AbsoluteMinimumSpacing,
                    shear.AbsoluteMaximumSpacing));
        }

        if (!shear.SpacingSatisfied)
        {
            AddUnique(
                assessment.FailureReasons,
                string.Format(
                    RequirementReference.StirrupSpacingNotSatisfied,
                    section.StirrupSpacing,
                    shear.FinalMaximumSpacing));

            AddUnique(
                assessment.Recommendations,
                string.Format(
                    RequirementReference.ReduceStirrupSpacingToMaximum,
                    shear.FinalMaximumSpacing));
        }

        // The overall result comes from the four pass flags only, not from the collected messages.
        assessment.OverallPassed =
            assessment.PMPassed &&
            assessment.LongitudinalPassed &&
            assessment.ConfinementPassed &&
            assessment.ShearPassed;

        // On an overall pass, any reasons gathered from secondary checks are discarded and
        // replaced by a single no-action message.
        if (assessment.OverallPassed)
        {
            assessment.FailureReasons.Clear();
            assessment.Recommendations.Clear();
            assessment.Recommendations.Add(
                RequirementReference.NoFurtherActionRequired);
        }

        return assessment;
    }

    /// <summary>
    /// Linear, case-insensitive duplicate check. The first spelling added is kept, and later
    /// variants of the same text are dropped.
    /// </summary>
    private static void AddUnique(
        ICollection<string> messages,
        string message)
    {
        foreach (string existing in messages)
        {
            if (string.Equals(
                    existing,
                    message,
                    StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
        }

        messages.Add(message);
    }
}
