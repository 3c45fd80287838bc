/*
 * Holds the stress, pressure, coefficient and spring values for one wall node on one soil side, as
 * an immutable record filled through object initializers. Nullable numbers can be left without a
 * value, while plain doubles default to zero. Text and list members start empty rather than null,
 * so readers need not null-check them.
 */
using System;
using System.Collections.Generic;

namespace Iksa.Core.Services;

/// <summary>
/// Stress, earth pressure and subgrade spring values computed at a single wall node.
/// </summary>
public sealed record StressNodeResult
{
    public int NodeNumber { get; init; }
    public double Depth { get; init; }
    public WallSoilSide Side { get; init; }
    /// <summary>
    /// Nullable, so a node can have no layer number, while LayerName still defaults to an empty
    /// string.
    /// </summary>
    public int? LayerNumber { get; init; }
    public string LayerName { get; init; } = string.Empty;
    public double TotalVerticalStress { get; init; }
    public double PoreWaterPressure { get; init; }
    public double EffectiveVerticalStress { get; init; }
    public double UniformSurfaceSurcharge { get; init; }
    public double SurfaceSurchargeStress { get; init; }
    public double StripSurchargeStress { get; init; }
    public double LineSurchargeStress { get; init; }
    public double PointSurchargeStress { get; init; }
    public double TotalSurchargeStress { get; init; }
    public double OuSurchargeHorizontalPressure { get; init; }
    /// <summary>
    /// Ka and Kp are nullable but K0 is not, so K0 always holds a number, which is zero if never
    /// set.
    /// </summary>
    public double? Ka { get; init; }
    public double K0 { get; init; }
    public double? Kp { get; init; }
    public string K0Source { get; init; } = string.Empty;
    public string ActiveMethod { get; init; } = string.Empty;
    public string PassiveMethod { get; init; } = string.Empty;
    public string CoefficientNote { get; init; } = string.Empty;
    public string WaterDiagramNote { get; init; } = string.Empty;
    public double? ActiveEffectivePressure { get; init; }
    public double? AtRestEffectivePressure { get; init; }
    public double? PassiveEffectivePressure { get; init; }
    public double? ActiveTotalPressure { get; init; }
    public double? CrackWaterPressure { get; init; }
    public double? AtRestTotalPressure { get; init; }
    public double? PassiveTotalPressure { get; init; }
    public double? SchmittSubgradeModulus { get; init; }
    public double? ChadeissonSubgradeModulus { get; init; }
    public double? SelectedSubgradeModulus { get; init; }
    public double TributaryHeight { get; init; }
    public double NodalSpringStiffness { get; init; }
    /// <summary>
    /// Both lists default to empty arrays. Record equality compares these list references, not
    /// their contents.
    /// </summary>
    public IReadOnlyList<PressureMethodResult> MethodResults { get; init; } = Array.Empty<PressureMethodResult>();
    public IReadOnlyList<SurchargeInfluenceResult> SurchargeInfluences { get; init; } = Array.Empty<SurchargeInfluenceResult>();
    public double? SeismicActiveCoefficient { get; init; }
    /// <summary>
    /// Unlike SeismicActiveCoefficient, this is not nullable, so it reads zero when unset.
    /// </summary>
    public double SeismicPressureIncrement { get; init; }
}
