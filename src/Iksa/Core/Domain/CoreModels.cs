/*
 * Holds the editable input records: soil layers, anchors, struts, surcharges and construction
 * stages. Each property has a default, so a new instance is usable before anything is entered.
 * SoilLayer also has static helpers that derive wall friction, adhesion and oedometric modulus
 * from other values. These helpers clamp out-of-range input instead of throwing.
 */
using System.Text.Json.Serialization;

namespace Iksa.Core.Domain;

public sealed class SoilLayer
{
    public int Number { get; set; }
    public double Thickness { get; set; }
    public string Name { get; set; } = "Dolgu";
    public StressState StressState { get; set; }
    public double NaturalUnitWeight { get; set; } = 18;
    public double SaturatedUnitWeight { get; set; } = 19;
    public double FrictionAngle { get; set; } = 30;
    public double EffectiveCohesion { get; set; } = 0;
    public double UndrainedShearStrength { get; set; } = 50;
    public double UndrainedStrengthIncrease { get; set; } = 0;
    public double WallFrictionRatio { get; set; } = 2.0 / 3.0;

    /// <summary>
    /// Derived value, so it is left out of JSON and recomputed from WallFrictionRatio and
    /// FrictionAngle after loading; with the defaults 2/3 × 30 gives 20.
    /// </summary>
    [JsonIgnore]
    public double WallFrictionAngle => DeltaAcisi(WallFrictionRatio, FrictionAngle);

    /// <summary>
    /// The ratio is clamped to 0..1, and a NaN or infinite ratio falls back to 2/3. A negative
    /// angle counts as 0. For example, ratio 1.5 with phi 30 gives 30.
    /// </summary>
    public static double DeltaAcisi(double oran, double phiDerece)
        => (double.IsFinite(oran) ? Math.Clamp(oran, 0, 1) : VarsayilanDeltaOrani) * Math.Max(0, phiDerece);

    /// <summary>
    /// Inverse of DeltaAcisi: the sign of delta is ignored and the result is capped at 1. For
    /// example, delta 20 with phi 30 gives 0.667, and delta −45 with phi 30 gives 1. If phi is zero
    /// or negative, or delta is not finite, it returns the 2/3 default.
    /// </summary>
    public static double DeltaOrani(double deltaDerece, double phiDerece)
        => phiDerece > 1e-9 && double.IsFinite(deltaDerece)
            ? Math.Min(Math.Abs(deltaDerece) / phiDerece, 1.0)
            : VarsayilanDeltaOrani;

    public const double VarsayilanDeltaOrani = 2.0 / 3.0;

    public double WallAdhesion { get; set; } = 0;

    public const double VarsayilanAdezyonOrani = 0.5;

    /// <summary>
    /// The base is cu in the undrained state and the effective cohesion in every other state. For
    /// example, Undrained with cu 50 gives 25. A negative base yields 0.
    /// </summary>
    public static double VarsayilanAdezyon(StressState durum, double efektifKohezyon, double cu)
    {
        double j = durum == StressState.Undrained ? cu : efektifKohezyon;
        return Math.Max(0.0, VarsayilanAdezyonOrani * j);
    }

    /// <summary>
    /// A stored adhesion above 1e-9 is capped at the default, and zero or negative means "use the
    /// default". With default 25: stored 40 gives 25, stored 10 gives 10, and stored 0 gives 25.
    /// </summary>
    public static double AdezyonKirp(double saklanan, StressState durum, double efektifKohezyon, double cu)
    {
        double j = VarsayilanAdezyon(durum, efektifKohezyon, cu);
        return saklanan > 1e-9 ? Math.Min(saklanan, j) : j;
    }

    public double PoissonRatio { get; set; } = 0.3;
    public double Ocr { get; set; } = 1;
    public double K0 { get; set; } = 0.5;
    public bool UseManualK0 { get; set; }
    public bool YuksekBoslukSuyu { get; set; }
    public double OedometricModulus { get; set; } = 20000;
    public double UndrainedModulusFactor { get; set; } = 1.75;
    public double YoungModulus { get; set; } = 15000;
    public double CohesionFactor { get; set; } = 1;
    public double MenardModulus { get; set; } = 0;
    public double MenardAlpha { get; set; } = 1.0 / 3.0;
    public string ColorHex { get; set; } = "#D8C7A3";

    /// <summary>
    /// MemberwiseClone copies each field. Since every field here is a value type, enum or string,
    /// the copy can be edited without affecting the source.
    /// </summary>
    public SoilLayer Kopya() => (SoilLayer)MemberwiseClone();

    public SoilLayer Clone() => (SoilLayer)MemberwiseClone();

    /// <summary>
    /// Poisson's ratio is clamped to 0..0.49 to keep the denominator away from zero. The out flag
    /// reports only values above 0.49; negative values are clamped silently and give back E. For
    /// example, E 15000 with nu 0.3 gives 15000·0.7/(1.3·0.4) ≈ 20192. E ≤ 0 returns 0.
    /// </summary>
    public static double OedometrikModul(double youngModulus, double poissonRatio, out bool kirpildi)
    {
        kirpildi = poissonRatio > 0.49;
        double nu = Math.Clamp(poissonRatio, 0.0, 0.49);
        double payda = (1 + nu) * (1 - 2 * nu);
        return youngModulus <= 0 || payda <= 1e-9 ? 0 : youngModulus * (1 - nu) / payda;
    }
}

public sealed class AnchorModel
{
    public int Number { get; set; }
    public double Depth { get; set; }
    public double FreeLength { get; set; } = 7;
    public double RootLength { get; set; } = 10;
    public double Inclination { get; set; } = 15;
    public double Spacing { get; set; } = 2.4;
    public double RootDiameter { get; set; } = 0.15;
    public int StrandCount { get; set; } = 3;
    public string StrandDiameter { get; set; } = "Ø15,7 = 99 mm²";
    public double TotalNominalArea { get; set; } = 0.00041999999999999996;
    public double BreakingStrength { get; set; } = 781.1999999999999;
    public double RootModulus { get; set; } = 10000000;
    public double RootSoilResistance { get; set; } = 65;
    public double PrestressForce { get; set; } = 300;
    public bool Passive { get; set; }
    public bool CentralPlacement { get; set; } = true;
    public IlkAnkrajKonumu IlkKonum { get; set; }
    public bool HasWalerBeam { get; set; } = true;
    public double BeamHeight { get; set; } = 0.70;
    public double BeamWidth { get; set; } = 0.40;
    public double HeadPlateWidth { get; set; } = 0.30;
    public double HeadPlateThicknessMm { get; set; } = 30;
    public double BearingDiameterMm { get; set; } = 120;
    public double HeadPlateHeight { get; set; } = 0.30;

    /// <summary>
    /// Only the number and depth are set; every other member keeps its property default.
    /// </summary>
    public static AnchorModel CreateDefault(int number, double depth) => new()
    {
        Number = number,
        Depth = depth
    };

    public AnchorModel Clone() => (AnchorModel)MemberwiseClone();
}

public sealed class StrutModel
{
    public int Number { get; set; }
    public double Depth { get; set; }
    public double Length { get; set; } = 14;
    public double Diameter { get; set; } = 0.812;
    public double Thickness { get; set; } = 0.016;
    public double Spacing { get; set; } = 4.5;
    public double ElasticModulus { get; set; } = 200000000;
    public double YieldStrengthMpa { get; set; } = 355;
    public double Preload { get; set; } = 0;
    public bool CentralPlacement { get; set; } = true;
    public bool HasWalerBeam { get; set; } = true;
    public double BeamHeight { get; set; } = 1.1;
    public double BeamWidth { get; set; } = 0.5;

    public static StrutModel CreateDefault(int number, double depth) => new()
    {
        Number = number,
        Depth = depth
    };

    public StrutModel Clone() => (StrutModel)MemberwiseClone();
}

public sealed class SurchargeModel
{
    public int Number { get; set; }
    public SurchargeType Type { get; set; }
    public string Name { get; set; } = "Hareketli Yük";
    public double DistanceFromWall { get; set; }
    public double Width { get; set; }
    public double Load { get; set; }
    public double DepthFromTop { get; set; }
    public bool Active { get; set; } = true;

    public bool IsBuilding { get; set; }

    /// <summary>
    /// True only for Strip surcharges; IsBuilding is ignored for the other types. Not serialized.
    /// </summary>
    [JsonIgnore]
    public bool YapiMi => IsBuilding && Type == SurchargeType.Strip;

    public SurchargeModel Clone() => (SurchargeModel)MemberwiseClone();
}

public sealed class ConstructionStage
{
    public int Number { get; set; }
    public string Name { get; set; } = string.Empty;
    public double ExcavationDepth { get; set; }
    public string Description { get; set; } = string.Empty;
    public bool Active { get; set; } = true;
    /// <summary>
    /// Both lists start empty rather than null, so callers can add to them or enumerate them
    /// without a null check.
    /// </summary>
    public List<int> ActiveAnchorNumbers { get; set; } = [];
    public List<int> ActiveStrutNumbers { get; set; } = [];

    public bool IsSeismicCheck { get; set; }
}
