/*
 * Immutable result types for the analysis math: a derived maximum on the raft interaction result,
 * a swelling classification record, and a consolidation curve result built from pressure and void
 * ratio points.
 */
namespace BrireVio;

internal static partial class AnalysisMath
{
    internal readonly partial record struct MindlinRaftInteractionResult
    {
        /// <summary>Largest settlement value in the result, or zero when there are none.</summary>
        internal decimal MaximumSettlementM => SettlementsM.Length == 0 ? 0m : SettlementsM.Max();
    }

    /// <summary>
    /// Positional record, so equality compares all six values, including both class strings.
    /// </summary>
    internal sealed record SwellingCalculation(
        bool Evaluated,
        decimal Activity,
        decimal SwellingPercent,
        string ActivityClass,
        string SwellingClass,
        int Rank);


    /// <summary>
    /// One curve sample: pressure in kPa and the void ratio measured at it.
    /// </summary>
    internal sealed record ConsolidationCurvePoint(decimal PressureKpa, decimal VoidRatio);

    /// <summary>
    /// The last two values default to zero, so callers that leave them out still compile; a reader
    /// cannot tell an omitted value from a computed zero.
    /// </summary>
    internal sealed record ConsolidationCurveCalculation(
        bool Success,
        string Message,
        IReadOnlyList<ConsolidationCurvePoint> Points,
        decimal CompressionIndex,
        decimal RecompressionIndex,
        decimal InitialVoidRatio,
        decimal PreconsolidationPressureKpa,
        decimal MaximumCurvaturePressureKpa,
        decimal TangentSlope,
        decimal BisectorSlope,
        decimal VirginSlope,
        decimal VirginIntercept,
        decimal RecompressionSlope,
        decimal RecompressionIntercept,
        decimal VirginR2,
        decimal RecompressionR2,
        decimal MaximumCurvatureVoidRatio = 0m,
        decimal PachecoSilvaPressureKpa = 0m);
}
