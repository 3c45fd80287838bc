/*
 * Holds the outcome of one limit-equilibrium solve: method, convergence, safety factor, moment and
 * force factors, lambda, correction factor, iteration count, message and an acceptability flag.
 */
namespace Renvefen.Core;

/// <summary>GLE denge çözümcüsünün sonucu.</summary>
public sealed class GleResult
{
    public LimitEquilibriumMethod Method { get; init; }

    public bool Converged { get; init; }

    public double FactorOfSafety { get; init; }

    public double MomentFactor { get; init; } = double.NaN;

    /// <summary>
    /// The anchor and support totals use set rather than init, so they can be filled in after the
    /// result is constructed.
    /// </summary>
    public int ActiveAnchorCount { get; set; }

    public int ResistingAnchorCount { get; set; }

    public double SupportTotal { get; set; }

    public double SupportHorizontal { get; set; }

    public double ShearTotal { get; set; }

    public double ForceFactor { get; init; } = double.NaN;

    public double Lambda { get; init; } = double.NaN;

    public double CorrectionFactor { get; init; } = 1.0;

    public int Iterations { get; init; }

    public string Message { get; init; } = string.Empty;

    public bool KabulEdilemez { get; init; }
}
