/*
 * Init-only holder for the outcome of an embedment check: it carries the depths, the active and
 * passive thrusts, the driving and resisting moments, the factor of safety, the passive
 * mobilisation, flags for water and surcharge, warnings and notes. Only Satisfied is computed;
 * every other value is set by whoever builds the object.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public sealed class EmbedmentCheckResult {
    public bool Available { get; init; }
    public bool IsCantilever { get; init; }
    public double ExcavationDepth { get; init; }
    public double EmbedmentDepth { get; init; }
    public double ActiveThrustKnPerM { get; init; }
    public double PassiveThrustKnPerM { get; init; }
    public double DrivingMomentKnmPerM { get; init; }
    public double ResistingMomentKnmPerM { get; init; }
    public double FactorOfSafety { get; init; }
    public double RequiredFactor { get; init; }
    /// <summary>
    /// Evaluated on every read. If both values are left at their default of 0 it reports true, and
    /// a NaN factor gives false.
    /// </summary>
    public bool Satisfied => FactorOfSafety >= RequiredFactor;
    public double RequiredEmbedment { get; init; }
    public bool RequiredEmbedmentFound { get; init; }
    public string RequiredEmbedmentNote { get; init; } = "";
    public double PassiveMobilisation { get; init; }
    public double MobilisedPassiveKnPerM { get; init; }
    public double AvailablePassiveKnPerM { get; init; }
    public bool WaterIncluded { get; init; }
    public bool SurchargeIncluded { get; init; }
    public IReadOnlyList<string> Warnings { get; init; } = [];
    public string Note { get; init; } = "";
}
