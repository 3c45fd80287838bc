namespace Iksa.Core.Services;

/// <summary>
/// Positional record with value equality: two nodes with identical fields compare equal.
/// </summary>
public sealed record WallNodeSolution(
    int NodeNumber,
    double Depth,
    double HorizontalDisplacement,
    double Rotation,
    double RetainedPressure,
    double ExcavationPressure,
    double NetPressure,
    SoilSpringState RetainedState,
    SoilSpringState ExcavationState,
    double RetainedTangentStiffness,
    double ExcavationTangentStiffness,
    double BendingMoment,
    double ShearForce)
{
    /// <summary>
    /// Init-only and nullable, so it stays null unless an object initializer sets it; readers must
    /// handle null.
    /// </summary>
    public IReadOnlyDictionary<string, double>? SupportInstallDisplacements { get; init; }
}

public sealed record WallElementSolution(
    int Number,
    double StartDepth,
    double EndDepth,
    double ShearStart,
    double MomentStart,
    double ShearEnd,
    double MomentEnd);

public sealed record SolvedSupportForce(
    string Type,
    int Number,
    int NodeNumber,
    double Depth,
    double InitialHorizontalLoad,
    double ElasticHorizontalLoad,
    double TotalHorizontalLoad);
