/*
 * Data models for checking a circular reinforced concrete column: section geometry, material
 * classes, design loads, bar positions and the generated bar layout. Section lengths are in
 * centimetres, while bar and stirrup diameters are entered in millimetres and divided by ten by
 * the Cm properties. Derived geometry and design strengths are computed again on every read, so
 * changing any input changes every dependent value at once. MaterialModel maps class strings to
 * characteristic strengths and applies fixed partial factors.
 */
namespace Iksa.Core.Models.ConcreteDesign;

/// <summary>
/// Dairesel kolonun geometrik girdilerini ve yerel tanimlarini icerir.
/// </summary>
public sealed class SectionModel
{
    public double Diameter { get; set; } = 80.0;

    public double Cover { get; set; } = 4.0;

    public double StirrupDiameter { get; set; } = 10.0;

    public double LongitudinalBarDiameter { get; set; } = 20.0;

    public int LongitudinalBarCount { get; set; } = 20;

    public double StirrupSpacing { get; set; } = 10.0;

    public int StirrupLegCount { get; set; } = 2;

    public string ShearRegion { get; set; } = RequirementReference.MiddlePortion;

    public int InnerBarCount { get; set; }

    public double InnerBarDiameter { get; set; }

    public double InnerRingClearGapCm { get; set; } = 4;

    public double InnerBarDiameterMmEtkin => InnerBarDiameter > 0 ? InnerBarDiameter : LongitudinalBarDiameter;

    /// <summary>
    /// Steps inward from the outer bar circle by half an outer bar, then a clear gap, then half an
    /// inner bar. The gap is the largest of the configured gap, the outer bar diameter in cm and
    /// the inner bar diameter in cm. With the defaults and no inner diameter set, 20 mm is used: 34
    /// - 1 - 4 - 1 = 28 cm.
    /// </summary>
    public double InnerBarRadius => BarRadius - LongitudinalBarDiameterCm / 2.0 - Math.Max(InnerRingClearGapCm, Math.Max(LongitudinalBarDiameterCm, InnerBarDiameterMmEtkin / 10.0)) - InnerBarDiameterMmEtkin / 20.0;

    public double StirrupDiameterCm => StirrupDiameter / 10.0;

    public double LongitudinalBarDiameterCm => LongitudinalBarDiameter / 10.0;

    public double GrossArea =>
        Math.PI * Diameter * Diameter / 4.0;

    /// <summary>
    /// With the defaults this is 80 - 2·4 - 2·1 = 70 cm.
    /// </summary>
    public double CoreDiameter =>
        Diameter - 2.0 * Cover - 2.0 * StirrupDiameterCm;

    public double CoreRadius =>
        CoreDiameter / 2.0;

    public double CoreArea =>
        Math.PI * CoreDiameter * CoreDiameter / 4.0;

    public double BarRadius =>
        Diameter / 2.0 - Cover - StirrupDiameterCm - LongitudinalBarDiameterCm / 2.0;

    public double

        EffectiveDepth => Diameter - Cover - StirrupDiameterCm - LongitudinalBarDiameterCm /
            2.0;
}

public sealed class MaterialModel
{
    public string ConcreteClass { get; set; } = RequirementReference.FcClass30;

    public string SteelClass { get; set; } = RequirementReference.SteelClass;

    public double GammaC => 1.5;

    public double GammaS => 1.15;

    public double AlphaCc => 0.85;

    /// <summary>
    /// Any class string that is not recognized falls back to 30 MPa, the same as the default class.
    /// </summary>
    public double Fck =>
        ConcreteClass switch
        {
            RequirementReference.FcClass20 => 20.0,
            RequirementReference.FcClass25 => 25.0,
            RequirementReference.FcClass30 => 30.0,
            RequirementReference.FcClass35 => 35.0,
            RequirementReference.FcClass40 => 40.0,
            RequirementReference.FcClass45 => 45.0,
            RequirementReference.FcClass50 => 50.0,
            _ => 30.0
        };

    /// <summary>
    /// Every steel class other than the 500 constant yields 420 MPa.
    /// </summary>
    public double Fyk =>
        SteelClass == RequirementReference.SteelClass500
            ? 500.0
            : 420.0;

    public double Fcd =>
        AlphaCc * Fck / GammaC;

    public double Fyd =>
        Fyk / GammaS;

    public double Fctk =>
        0.35 * Math.Sqrt(Fck);

    public double Fctd =>
        Fctk / GammaC;

    public double Es =>
        200000.0;

    public double EpsilonC2 =>
        0.002;

    public double EpsilonCu =>
        0.003;

    /// <summary>
    /// Fck 30 gives 0.85 - 0.006·5 = 0.82. Weaker concrete is capped at 0.85 and strong concrete is
    /// floored at 0.7.
    /// </summary>
    public double K1 =>
        Math.Clamp(0.85 - 0.006 * (Fck - 25.0), 0.7, 0.85);

    public double EpsilonSy =>
        Fyd / Es;
}

public sealed class LoadModel
{
    public double Nd { get; set; }

    public double Md { get; set; }

    public double Vd { get; set; }
}

public sealed class BarCoordinate
{
    public int Index { get; set; }

    public double Angle { get; set; }

    public double X { get; set; }

    public double Y { get; set; }

    public double Area { get; set; }
}

public sealed class ReinforcementModel
{
    public List<BarCoordinate> Bars { get; } = new();

    public double TotalSteelArea { get; set; }

    public double SteelRatio { get; set; }

    public double BarRadius { get; set; }

    public double CoreDiameter { get; set; }
}
