/*
 * Holds the outcome of an iterative wall analysis in init-only properties, so each result is
 * filled once when it is built; string and collection properties start empty rather than null.
 */
using System.Collections.Generic;

namespace Iksa.Core.Services;

public sealed class WallSpringAnalysisResult
{
    public bool Converged { get; init; }

    public string Status { get; init; } = string.Empty;

    public int IterationCount { get; init; }

    /// <summary>
    /// The linear values sit beside the final DisplacementVector and MaximumDisplacement, so
    /// callers can compare the two.
    /// </summary>
    public double[] LinearDisplacementVector { get; init; } = [];

    public double LinearMaximumDisplacement { get; init; }

    public double[] DisplacementVector { get; init; } = [];

    public double[] HorizontalNodalLoadVector { get; init; } = [];

    public double MaximumDisplacement { get; init; }

    public double MaximumRotation { get; init; }

    public double MaximumMoment { get; init; }

    public double MaximumShear { get; init; }

    public IReadOnlyList<WallNodeSolution> Nodes { get; init; } = [];

    public IReadOnlyList<WallElementSolution> Elements { get; init; } = [];

    public IReadOnlyList<SolvedSupportForce> Supports { get; init; } = [];

    public IReadOnlyList<WallSpringIteration> Iterations { get; init; } = [];

    public IReadOnlyList<string> Warnings { get; init; } = [];
}
