/*
 * Plain data holders for a circular reinforced-concrete section, its material, its design loads
 * and its bar layout. MaterialModel maps class names to design strengths, and SectionModel derives
 * radii and areas from its settable dimensions each time they are read.
 */
namespace KazikTemelleri.Betonarme;

public sealed class SectionModel
{
    public double Diameter { get; set; } = 80;
    public double Cover { get; set; } = 4;
    public double StirrupDiameter { get; set; } = 10;
    public double LongitudinalBarDiameter { get; set; } = 20;
    public int LongitudinalBarCount { get; set; } = 20;
    public double StirrupSpacing { get; set; } = 10;
    public int StirrupLegCount { get; set; } = 2;
    public string ShearRegion { get; set; } = "Inside critical region";

    public int InnerBarCount { get; set; }
    public double InnerBarDiameter { get; set; }
    public double InnerRingClearGapCm { get; set; } = 4;
    /// <summary>
    /// A zero or negative InnerBarDiameter falls back to the longitudinal bar diameter.
    /// </summary>
    public double InnerBarDiameterMmEtkin => InnerBarDiameter > 0 ? InnerBarDiameter : LongitudinalBarDiameter;
    /// <summary>
    /// Inner ring radius is the outer bar radius, less half an outer bar, less a clear gap of at
    /// least one bar diameter, less half an inner bar; with the defaults this is 34 - 1 - max(4, 2)
    /// - 1 = 28.
    /// </summary>
    public double InnerBarRadius => BarRadius - LongitudinalBarDiameterCm / 2.0 - Math.Max(InnerRingClearGapCm, Math.Max(LongitudinalBarDiameterCm, InnerBarDiameterMmEtkin / 10.0)) - InnerBarDiameterMmEtkin / 20.0;
    public double StirrupDiameterCm => StirrupDiameter / 10.0;
    public double LongitudinalBarDiameterCm => LongitudinalBarDiameter / 10.0;
    public double GrossArea => Math.PI * Diameter * Diameter / 4.0;
    public double CoreDiameter => Diameter - 2 * Cover - 2 * StirrupDiameterCm;
    public double CoreRadius => CoreDiameter / 2.0;
    public double CoreArea => Math.PI * CoreDiameter * CoreDiameter / 4.0;
    /// <summary>
    /// Diameter and Cover are in cm while bar diameters are in mm, hence the /10; the defaults give
    /// 40 - 4 - 1 - 1 = 34, with CoreDiameter 70 and EffectiveDepth 74.
    /// </summary>
    public double BarRadius => Diameter / 2.0 - Cover - StirrupDiameterCm - LongitudinalBarDiameterCm / 2.0;
    public double EffectiveDepth => Diameter - Cover - StirrupDiameterCm - LongitudinalBarDiameterCm / 2.0;
}

public sealed class MaterialModel
{
    public string ConcreteClass { get; set; } = "C30";
    public string SteelClass { get; set; } = "B420C";

    public double GammaC => 1.5;
    public double GammaS => 1.15;
    public double AlphaCc => 0.85;

    /// <summary>
    /// Unrecognised class names fall back to 30, the same as C30.
    /// </summary>
    public double Fck => ConcreteClass switch
    {
        "C20" => 20,
        "C30" => 30,
        "C25" => 25,
        "C35" => 35,
        "C40" => 40,
        "C45" => 45,
        "C50" => 50,
        _ => 30
    };

    /// <summary>
    /// Only the exact text B500C gives 500; any other steel class gives 420, so Fyd is about 365.2
    /// by default.
    /// </summary>
    public double Fyk => SteelClass == "B500C" ? 500 : 420;
    public double Fcd => AlphaCc * Fck / GammaC;
    public double Fyd => Fyk / GammaS;
    public double Fctk => 0.35 * Math.Sqrt(Fck);
    public double Fctd => Fctk / GammaC;
    public double Es => 200000;
    public double EpsilonC2 => 0.002;
    public double EpsilonCu => 0.003;
    /// <summary>
    /// Drops 0.006 per unit of Fck above 25 within [0.7, 0.85]: C30 gives 0.82, and C20 is clamped
    /// to 0.85.
    /// </summary>
    public double K1 => Math.Clamp(0.85 - 0.006 * (Fck - 25), 0.7, 0.85);
    public double EpsilonSy => Fyd / Es;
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
    public List<BarCoordinate> Bars { get; } = [];
    public double TotalSteelArea { get; set; }
    public double SteelRatio { get; set; }
    public double BarRadius { get; set; }
    public double CoreDiameter { get; set; }
}
