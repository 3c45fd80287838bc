namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class ReinforcementSolutionTrLanguage
{
    internal static string CriticalNegativePositiveDiameters => string.Empty;
    internal static string CrushingRiskNewtonRaphson => string.Empty;
    internal static string CrushingRiskStatusKey => string.Empty;
    internal static string Decision => string.Empty;
    internal static string DoubleLayerWalerType => string.Empty;
    internal static string EnvMaxMin => string.Empty;
    internal static string NoSourceDemandYet => string.Empty;
    internal static string NotConvergedStatusKey => string.Empty;
    internal static string PositiveControls => string.Empty;
    internal static string PropertiesStressBlockInteractionHint => string.Empty;
    internal static string ReinforcementReasoning => string.Empty;
    internal static string SatisfactoryDecisionText => string.Empty;
    internal static string SectionUnsuitableStatus => string.Empty;
    internal static string SingleLayerWalerType => string.Empty;
    internal static string SolutionNotConvergedStatus => string.Empty;
    internal static string SourceDesignLoads => string.Empty;
    internal static string StaticSectionInputs => string.Empty;
    internal static string SuitableStatus => string.Empty;
    internal static string UnsatisfiedDecisionText => string.Empty;
    internal static string UnsuitableStatusKey => string.Empty;
    internal static string WalerReasoning => string.Empty;
}
