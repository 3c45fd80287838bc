/*
 * Plain property bags that describe materials, point assignments, reinforcement elements and
 * surface loads; their defaults come only from property initializers, and none of them has any
 * behaviour of its own.
 */
namespace Renvefen.Core.Integration;

/// <summary>Dış modelden gelen malzeme tanımı.</summary>
public sealed class MaterialSpec
{
    public string Name { get; set; } = S.zcs(355);
    public string Kind { get; set; } = S.zcs(356);
    public double UnitWeight { get; set; } = 19.0;
    public double SaturatedUnitWeight { get; set; } = 20.5;
    public double Cohesion { get; set; }
    public double FrictionAngle { get; set; }
    public double UndrainedShearStrength { get; set; }
    public string StrengthModel { get; set; } = S.zcs(357);
    public double UndrainedStrengthIncrease { get; set; }
    public bool IsImpenetrable { get; set; }
}

/// <summary>Bir noktadaki bölgeye malzeme ya da yük ataması.</summary>
public sealed class AssignmentSpec
{
    public double X { get; set; }
    public double Y { get; set; }
    public string Kind { get; set; } = S.zcs(356);
    /// <summary>
    /// Defaults to -1, which is outside every zero-based list position, so it points to no material
    /// until it is set.
    /// </summary>
    public int MaterialIndex { get; set; } = -1;
    public double SurchargePressure { get; set; }
}

/// <summary>Güçlendirme elemanı (ankraj, çivi vb.) tanımı.</summary>
public sealed class ReinforcementSpec
{
    public string Name { get; set; } = S.zcs(358);
    public string Kind { get; set; } = S.zcs(359);
    public double HeadX { get; set; }
    public double HeadY { get; set; }
    public double AngleDeg { get; set; } = 15.0;
    public bool PointsLeft { get; set; }
    public double FreeLength { get; set; }
    public double BondLength { get; set; }
    public double DesignForce { get; set; }
    public double HorizontalSpacing { get; set; } = 2.5;
    public bool PassiveApplication { get; set; }
    public double ShearCapacity { get; set; }
    public double ShearAnchorageLength { get; set; }
    public double BondResistancePerMetre { get; set; }
    public string SubType { get; set; } = string.Empty;
    public double MomentCapacity { get; set; }
    public double HingeSpacing { get; set; }
    public double LateralWidth { get; set; }
    /// <summary>
    /// Defaults to NaN rather than zero; every comparison with NaN is false, so a reader has to
    /// check it with double.IsNaN before using it.
    /// </summary>
    public double SoilLimitTopY { get; set; } = double.NaN;
    public bool Compression { get; set; }
    /// <summary>
    /// Also NaN by default, so it has the same double.IsNaN caveat as SoilLimitTopY.
    /// </summary>
    public double WallToeY { get; set; } = double.NaN;
}

/// <summary>Yüzey yükü tanımı.</summary>
public sealed class SurchargeSpec
{
    public string Name { get; set; } = S.zcs(360);
    public double StartX { get; set; }
    public double EndX { get; set; }
    public double Q1 { get; set; }
    /// <summary>
    /// Nullable, so a missing second intensity is kept apart from an explicit zero, unlike Q1.
    /// </summary>
    public double? Q2 { get; set; }
    public bool RijitTemel { get; set; }
    public LoadKind Kind { get; set; } = LoadKind.Variable;
}
