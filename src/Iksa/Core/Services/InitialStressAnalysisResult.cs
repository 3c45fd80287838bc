/*
 * Immutable result bundle, filled once through init setters, holding geometry and load inputs,
 * stress nodes for both wall sides, spring and assembly results, and warnings.
 */
using System;
using System.Collections.Generic;

namespace Iksa.Core.Services;

public sealed class InitialStressAnalysisResult
{
    public double MeshInterval { get; init; }
    public double WallHeight { get; init; }
    public double ExcavationSideSurfaceDepth { get; init; }
    public double UniformSurfaceSurcharge { get; init; }
    /// <summary>
    /// Unset, this defaults to a section built from zeros, an empty string and 0.6 rather than
    /// null.
    /// </summary>
    public WallSectionProperties WallSection { get; init; } = new(0, 0, 0, 0, string.Empty, 0.6);
    public IReadOnlyList<SoilLayerInterval> LayerIntervals { get; init; } = Array.Empty<SoilLayerInterval>();
    /// <summary>
    /// Unset lists default to empty arrays, so readers can loop over them without null checks.
    /// </summary>
    public IReadOnlyList<StressNodeResult> RetainedSide { get; init; } = Array.Empty<StressNodeResult>();
    public IReadOnlyList<StressNodeResult> ExcavationSide { get; init; } = Array.Empty<StressNodeResult>();
    public SupportSpringAnalysisResult SupportSprings { get; init; } = new();
    public StructuralAssemblyResult StructuralAssembly { get; init; } = new();
    public WallSpringAnalysisResult WallSpringSolution { get; init; } = new();
    public IReadOnlyList<string> Warnings { get; init; } = Array.Empty<string>();
}
