/*
 * Result types for a lagging check. A LaggingCheckRow holds one depth's pressure, design pressure,
 * moment, stresses and deflection with a pass flag for each. LaggingResult gathers those rows with
 * the material, thickness, clear span, arching factor, allowables, governing stress, required
 * thickness, overall verdict, warnings and a note.
 */
using System;
using System.Collections.Generic;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class LaggingCheckRow
{
    public double Depth { get; init; }
    public double PressureKpa { get; init; }
    public double DesignPressureKpa { get; init; }
    public double MomentKnmPerM { get; init; }
    public double BendingStressMpa { get; init; }
    public double ShearStressMpa { get; init; }
    public double DeflectionMm { get; init; }
    public bool BendingOk { get; init; }
    public bool ShearOk { get; init; }
    public bool DeflectionOk { get; init; }
    /// <summary>
    /// A depth passes only when bending, shear and deflection all pass.
    /// </summary>
    public bool Ok => BendingOk && ShearOk && DeflectionOk;
}

public sealed class LaggingResult
{
    public bool Available { get; init; }
    public LaggingMaterial Material { get; init; }
    public double ThicknessMm { get; init; }
    public double ClearSpanM { get; init; }
    public double ArchingFactor { get; init; }
    public double AllowableBendingMpa { get; init; }
    public double AllowableShearMpa { get; init; }
    public double GoverningStressMpa { get; init; }
    public double RequiredThicknessMm { get; init; }
    public bool Satisfied { get; init; }
    /// <summary>
    /// Defaults to empty lists, so an unavailable result can still be enumerated without null
    /// checks.
    /// </summary>
    public IReadOnlyList<LaggingCheckRow> Rows { get; init; } = Array.Empty<LaggingCheckRow>();
    public IReadOnlyList<string> Warnings { get; init; } = Array.Empty<string>();
    public string Note { get; init; } = string.Empty;
}
