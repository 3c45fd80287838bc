namespace Iksa
{

/// <summary>
/// Fixed identifiers and texts of the RC section design. Material class identifiers are the names
/// that the project materials carry ("C30", "B420C"); the region identifier is its own name. The
/// status and advice texts are not in the repository and serve empty strings.
/// </summary>
internal static class RequirementReference
{
    internal const string AxialCompressionLimitExceeded = "";
    internal const string AxialLimitPoint = nameof(AxialLimitPoint);
    internal const string BalancedPoint = nameof(BalancedPoint);
    internal const string BalancedPointLabel = "";
    internal const string Code = "";
    internal const string ConfinementThresholdNotExceeded = "";
    internal const string ConfinementVolumeNotSatisfied = "";
    internal const string ConsiderSectionOrReinforcementOptimization = "";
    internal const string DesignAxialPoint = nameof(DesignAxialPoint);
    internal const string ElasticPerfectlyPlasticSteelModel = "";
    internal const string Failed = "";
    internal const string FailedBelowThreshold = "";
    internal const string FcClass20 = "C20";
    internal const string FcClass25 = "C25";
    internal const string FcClass30 = "C30";
    internal const string FcClass35 = "C35";
    internal const string FcClass40 = "C40";
    internal const string FcClass45 = "C45";
    internal const string FcClass50 = "C50";
    internal const string GeometricStirrupSpacingRangeNotSatisfied = "";
    internal const string Inactive = "";
    internal const string IncreaseBarDiameter = "";
    internal const string IncreaseSectionDimensions = "";
    internal const string IncreaseSectionOrReduceAppliedShear = "";
    internal const string IncreaseShearReinforcement = "";
    internal const string IncreaseSteelRatio = "";
    internal const string IncreaseStirrupDiameterOrCoreArea = "";
    internal const string IncreaseStirrupDiameterOrLegCount = "";
    internal const string InsufficientBarClearSpacing = "";
    internal const string LapMaximumSteelRatioExceeded = "";
    internal const string MiddlePortion = nameof(MiddlePortion);
    internal const string MinimumBarDiameterNotSatisfied = "";
    internal const string MinimumSteelRatioNotSatisfied = "";
    internal const string MinimumStirrupSupplyNotSatisfied = "";
    internal const string NoFurtherActionRequired = "";
    internal const string NormalMaximumSteelRatioExceeded = "";
    internal const string ParabolaRectangleConcreteModel = "";
    internal const string PlacementRadialClearanceInsufficient = "";
    internal const string PmCapacityExceeded = "";
    internal const string PureCompressionPoint = nameof(PureCompressionPoint);
    internal const string PureFlexurePoint = nameof(PureFlexurePoint);
    internal const string PureTensionPoint = nameof(PureTensionPoint);
    internal const string ReduceAxialOrSteelRatio = "";
    internal const string ReduceSteelRatioOrIncreaseSection = "";
    internal const string ReduceStirrupSpacingForConfinement = "";
    internal const string ReduceStirrupSpacingToMaximum = "";
    internal const string ReportedAxialLimitPoint = "";
    internal const string ReportedDesignAxialPoint = "";
    internal const string ReportedMaximumCapacityPoint = "";
    internal const string ReportedPureCompressionPoint = "";
    internal const string ReportedPureFlexurePoint = "";
    internal const string ReportedPureTensionPoint = "";
    internal const string RevalidateLapSplices = "";
    internal const string RevalidateShearLoad = "";
    internal const string ReviewBoundaryMemberOption = "";
    internal const string ReviewConfinementInputs = "";
    internal const string Satisfied = "";
    internal const string SatisfiedBelowThreshold = "";
    internal const string SelectLargerLongitudinalBar = "";
    internal const string SelectReportedSpacingAboveLowerLimit = "";
    internal const string SelectSmallerPlanningBar = "";
    internal const string ShearStrengthNotSatisfied = "";
    internal const string ShearUpperLimitNotSatisfied = "";
    internal const string SteelClass = "B420C";
    internal const string SteelClass500 = "B500C";
    internal const string StirrupSpacingNotSatisfied = "";
    internal const string TightenPlanningConstraint = "";
}

/// <summary>Shear region identifiers of a circular section.</summary>
internal static class CircularShearRegion
{
    /// <summary>Confinement (end) zone of the pile.</summary>
    internal const string ConfinementRegion = nameof(ConfinementRegion);
    /// <summary>General (middle) portion of the pile.</summary>
    internal const string GeneralRegion = RequirementReference.MiddlePortion;
}

/// <summary>The region in which the web/shear rules of the confinement zone apply.</summary>
internal static class WebElementConvention
{
    internal const string ShearRegion = CircularShearRegion.ConfinementRegion;

    // Labels of the axial case of the shear check; not in the repository.
    internal const string CompressionAxialCase = "";
    internal const string TensionAxialCase = "";
}

/// <summary>Region identifier of a shear result that names no region.</summary>
internal static class ConcreteStructuralRegion
{
    internal const string UnknownRegion = nameof(UnknownRegion);
}
}

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>Concrete class identifiers in TS 500 order (C20 … C50), as the k1 table reads them.</summary>
    internal static class Resources
    {
        internal const string A = RequirementReference.FcClass20;
        internal const string B = RequirementReference.FcClass25;
        internal const string C = RequirementReference.FcClass30;
        internal const string D = RequirementReference.FcClass35;
        internal const string E = RequirementReference.FcClass40;
        internal const string F = RequirementReference.FcClass45;
        internal const string G = RequirementReference.FcClass50;
    }
}
