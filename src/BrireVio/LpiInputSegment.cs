/*
 * Immutable record of one depth segment's SPT, soil, safety-factor and eligibility values.
 */
namespace BrireVio;

internal sealed record LpiInputSegment(
    string SptName,
    decimal TopDepth,
    decimal BottomDepth,
    decimal RepresentativeDepth,
    string SoilCode,
    decimal SafetyFactor,
    bool FsApplicable,
    bool EligibleForLpi,
    string TbdyResult,
    string Explanation
);
