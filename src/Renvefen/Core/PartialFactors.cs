/*
 * Holds partial safety factors with defaults and selects the one that applies to soil weight or a
 * load.
 */
namespace Renvefen.Core;

public sealed class PartialFactors
{
    public double PermanentUnfavourable { get; set; } = 1.35;

    public double PermanentFavourable { get; set; } = 1.0;

    public double VariableUnfavourable { get; set; } = 1.50;

    public double VariableFavourable { get; set; } = 0.0;

    public double Cohesion { get; set; } = 1.0;

    public double Friction { get; set; } = 1.0;

    public double UndrainedStrength { get; set; } = 1.0;

    public double EarthResistance { get; set; } = 1.10;

    public double AnchorResistance { get; set; } = 1.10;

    public double Seismic { get; set; } = 1.0;

    public bool SingleSourceAssumption { get; set; }

    public static PartialFactors Kdyy() => new();

    /// <summary>
    /// With SingleSourceAssumption set, soil weight takes the unfavourable factor whether driving
    /// or resisting; otherwise resisting weight uses PermanentFavourable.
    /// </summary>
    public double SoilWeightFactor(bool driving) =>
        SingleSourceAssumption
            ? PermanentUnfavourable
            : (driving ? PermanentUnfavourable : PermanentFavourable);

    /// <summary>
    /// Only LoadKind.Surcharge uses permanent factors; any other kind uses variable ones, so
    /// resisting variable loads get 0.0 by default.
    /// </summary>
    public double SurchargeFactor(LoadKind kind, bool driving) =>
        kind == LoadKind.Surcharge
            ? (driving ? PermanentUnfavourable : PermanentFavourable)
            : (driving ? VariableUnfavourable : VariableFavourable);
}
