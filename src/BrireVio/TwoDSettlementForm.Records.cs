/*
 * Declares immutable nested records that carry settlement analysis values between steps: nodal
 * load arrays, load patches, consolidation solve outcomes, depth profile points and angular
 * distortion results.
 */
using System.Windows.Forms;
#nullable enable
namespace BrireVio;
public partial class TwoDSettlementForm : Form
{
    private sealed partial record PointSettlementCalculation
    {
    }
    /// <summary>
    /// Record equality compares these arrays by reference, not by their elements.
    /// </summary>
    private sealed record StructuralNodalLoads(decimal[] Vertical, decimal[] MomentX, decimal[] MomentY);
    /// <summary>
    /// Quad is optional and stays null unless a caller supplies it.
    /// </summary>
    private sealed record LoadPatch(decimal X, decimal Y, decimal Width, decimal Length, decimal GrossPressure, decimal NetPressure, AnalysisMath.PlateNode[]? Quad = null);
    private readonly record struct ConsolidationSolveOutcome(AnalysisMath.MindlinRaftInteractionResult Solution, bool Converged, bool FallbackUsed, int Iterations, decimal SettlementMetric, decimal ReactionMetric);
    private sealed record SectionDepthPoint(decimal Coordinate, decimal DepthBelowBase, decimal ImmediateCm, decimal ConsolidationCm, decimal TotalCm);
    private readonly record struct TwoBeta(AnalysisMath.AngularDistortionResult Corner, AnalysisMath.AngularDistortionResult Span, AnalysisMath.AngularDistortionResult Governing, decimal UsedSpanM, bool SpanAdjusted);
}
