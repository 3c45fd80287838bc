/*
 * Declares immutable result records for Hoek-Brown rock and SPT bearing calculations within the
 * partial AnalysisMath class, plus a partial pressuremeter record.
 */
namespace BrireVio;

internal static partial class AnalysisMath
{
    internal sealed partial record PressuremeterCalculation;

    /// <summary>
    /// Mb, S and A are the Hoek-Brown criterion parameters; the record stores values unchecked.
    /// </summary>
    internal sealed record HoekBrownCalculation(
        decimal Mb,
        decimal S,
        decimal A,
        decimal RockMassUcs,
        decimal CohesionMpa,
        decimal FrictionAngleDegrees,
        decimal Sigma3Normalized,
        decimal FoundationFactor,
        decimal CharacteristicResistance,
        decimal DesignResistance);

    /// <summary>
    /// Positional record, so equality compares all six decimals.
    /// </summary>
    internal sealed record SptBearingCalculation(
        decimal AverageN,
        decimal Kd,
        decimal QaKpa,
        decimal QaTm2,
        decimal ZoneTop,
        decimal ZoneBottom);

}
