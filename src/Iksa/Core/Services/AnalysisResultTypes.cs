/*
 * Holds the results of a solved wall analysis: values at each node, shear and moment at each
 * element's ends, and the load on each support. A classifier reads a support's Type string by
 * case-insensitive prefix and maps it to an anchor, a strut or other.
 */
namespace Iksa.Core.Services;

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
    /// Nullable and init-only, so readers must handle null.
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

/// <summary>What a solved support is, read from its type name ("Anchor…"/"Ankraj…", "Strut…"/"Payanda…").</summary>
public enum WallSpringSupportKind
{
    Other,
    Anchor,
    Strut
}

public static class SolvedSupportForceKind
{
    /// <summary>
    /// This extension block lets Kind read as a property on SolvedSupportForce.
    /// </summary>
    extension(SolvedSupportForce support)
    {
        // Anchor prefixes are tested first. For example, "ANKRAJ-1" gives Anchor, "payanda" gives
        // Strut, and "Tieback" gives Other.
        public WallSpringSupportKind Kind =>
            support.Type.StartsWith("Anchor", StringComparison.OrdinalIgnoreCase) || support.Type.StartsWith("Ankraj", StringComparison.OrdinalIgnoreCase)
                ? WallSpringSupportKind.Anchor
                : support.Type.StartsWith("Strut", StringComparison.OrdinalIgnoreCase) || support.Type.StartsWith("Payanda", StringComparison.OrdinalIgnoreCase)
                    ? WallSpringSupportKind.Strut
                    : WallSpringSupportKind.Other;
    }
}
