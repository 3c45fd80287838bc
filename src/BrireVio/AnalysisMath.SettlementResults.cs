/*
 * Declares the immutable positional result types of the AnalysisMath settlement and
 * rock-resistance calculations, each bundling the values one calculation produced so callers can
 * read them by name.
 */
namespace BrireVio;

internal static partial class AnalysisMath
{
    internal sealed partial record BurlandBurbidgeCalculation(
        decimal AverageN60,
        decimal AdjustedN60,
        decimal Ic,
        decimal Fsh,
        decimal Z1,
        decimal Dz,
        decimal F1,
        decimal R3,
        decimal Rt,
        decimal Ftc,
        decimal QnetKpa,
        decimal SettlementMm,
        decimal SettlementCm,
        string Trend,
        string SoilType);

    /// <summary>
    /// As a sealed record it compares by value, so two results holding the same five values are
    /// equal.
    /// </summary>
    internal sealed record EffectiveDepthCalculation(
        bool Found,
        decimal Depth,
        decimal DeltaSigma,
        decimal TenPercentEffectiveStress,
        decimal Residual);
    
    /// <summary>
    /// The final resistance is stored in three units side by side, and nothing here keeps them
    /// consistent, so whoever constructs the record must supply matching values.
    /// </summary>
    internal sealed record EurocodeAnnexGRockCalculation(
        int RockGroup,
        decimal UcsMpa,
        decimal DiscontinuitySpacingMm,
        decimal ChartResistanceMpa,
        decimal UcsLimitMpa,
        decimal FinalResistanceMpa,
        decimal FinalResistanceKpa,
        decimal FinalResistanceTm2,
        string StrengthClass,
        bool InsideChartRange);

    /// <summary>
    /// Being a readonly record struct, each point is copied by value and its coordinates and
    /// settlement cannot change after construction.
    /// </summary>
    internal readonly record struct SettlementSurfacePoint(decimal X, decimal Y, decimal SettlementCm);

    internal readonly partial record struct AngularDistortionResult(
        bool Found,
        decimal StartX,
        decimal StartY,
        decimal EndX,
        decimal EndY,
        decimal DeltaSettlementCm,
        decimal DistanceM,
        decimal Beta,
        decimal Reciprocal,
        decimal TiltAlongB,
        decimal TiltAlongL);
}
