/*
 * Holds the outputs of the anchor internal stability check. Each row covers one active anchor,
 * holding its slip-block geometry, the forces on the block, the allowable and design anchor
 * forces, and the verdict. The result object collects the rows, the warnings and the overall
 * outcome.
 */
namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Compensated-block anchor internal stability calculation outputs.</summary>
public sealed class AnchorInternalStabilityRow
{
    public int AnchorNumber { get; set; }
    public double DepthM { get; set; }
    public double BlockBaseAngleDeg { get; set; }
    public double BlockWeightKn { get; set; }
    public double AverageFrictionAngleDeg { get; set; }
    public double CohesionResistanceKn { get; set; }
    public double ActiveThrustAdKn { get; set; }
    public double ActiveThrustBcKn { get; set; }
    public double WallFrictionAngleDeg { get; set; }
    public double OtherAnchorsHorizontalKn { get; set; }
    public double OtherAnchorsVerticalKn { get; set; }
    /// <summary>
    /// True only when the Kranz equilibrium was solved; if the block geometry fails, Note says why
    /// and the force fields keep their defaults.
    /// </summary>
    public bool Solved { get; set; }
    public double AllowableAnchorForceKn { get; set; }
    public double SlipSurfaceReactionKn { get; set; }
    public double ActualAnchorForceKn { get; set; }
    /// <summary>
    /// Allowable force divided by design force, or positive infinity when the design force is at
    /// most 1e-9.
    /// </summary>
    public double SafetyFactor { get; set; }
    public bool Satisfied { get; set; }
    public string Note { get; set; } = string.Empty;
}

public sealed class AnchorInternalStabilityResult
{
    public List<AnchorInternalStabilityRow> Rows { get; } = [];
    public List<string> Warnings { get; } = [];
    /// <summary>
    /// False when there are no rows; otherwise true only if every row is Satisfied.
    /// </summary>
    public bool AllSatisfied { get; set; }
    public double RequiredSafetyFactor { get; set; } = 1.5;
}
