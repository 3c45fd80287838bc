/*
 * Holds the analysis settings as mutable properties with defaults: earth-pressure methods, staged
 * excavation, mesh interval, seismic coefficients, displacement ratios and stability search
 * switches. Through QuadeLin.Ortak.ITasarimYonetmeligiSahibi it exposes TasarimYonetmeligi,
 * initialised from TbdyYearSelector.DefaultLabel, and a fixed YonetmelikKapsami. No property
 * checks its value.
 */
namespace Iksa.Core.Domain;

public sealed class AnalysisOptions : QuadeLin.Ortak.ITasarimYonetmeligiSahibi
{
    public string TasarimYonetmeligi { get; set; } = TbdyYearSelector.DefaultLabel;
    /// <summary>
    /// This is an explicit implementation, so it is reached only through the interface. It always
    /// returns YonetmelikKapsamlari.Tum and cannot be set.
    /// </summary>
    string QuadeLin.Ortak.ITasarimYonetmeligiSahibi.YonetmelikKapsami => QuadeLin.Ortak.YonetmelikKapsamlari.Tum;
    /// <summary>
    /// SpringMethod and DrainedActiveMethod have no initializer, so they start at the enum member
    /// whose value is zero.
    /// </summary>
    public SoilSpringMethod SpringMethod { get; set; }
    public PressureMethod DrainedActiveMethod { get; set; }
    public PressureMethod DrainedPassiveMethod { get; set; } = PressureMethod.CaquotKerisel;
    public PressureMethod UndrainedMethod { get; set; } = PressureMethod.TotalStress;
    public bool StagedConstruction { get; set; } = true;
    public double ExcavationBelowSupport { get; set; } = 0.5; // m
    public bool PlansizKaziAsamasiEklensin { get; set; }
    public double PlansizKaziPayiM { get; set; } = 0.5; // m
    public double MeshInterval { get; set; } = 0.05; // m (varsayılan 0,05 m ızgara)
    public bool EarthquakeEnabled { get; set; } = false;
    public double Sds { get; set; } = 1.0; // Eski Code: Sds = 1.0
    public double SdsDD2 { get; set; } = 1.0; // Eski Code jsds=1.0
    public double SdsDD3 { get; set; } = 0.4; // Eski Code jsds=0.4
    public bool UseSds144Formula { get; set; } = true;
    public bool UseOuSurchargeMethod { get; set; } = true;
    public double Kh { get; set; } = 0.4; // Eski Code: Kh=0.4
    public double Kv { get; set; } = 0.2; // Eski Code: Kv=0.2
    public bool AutoCalculateKhKv { get; set; } = true;
    public bool AllowLargerSeismicDisplacement { get; set; } = false;
    public bool ManualDisplacementLimit { get; set; } = false;
    /// <summary>
    /// Both ratios are stored as fractions, so 0.005 is the 0,5 % warning level and 0.01 is the 1,0
    /// % limit.
    /// </summary>
    public double DisplacementWarningRatio { get; set; } = 0.005; // 0,5 %
    public double DisplacementLimitRatio { get; set; } = 0.01; // 1,0 %
    public bool MinimumLoadingConditionEnabled { get; set; } = true; // jswitchyuksdur
    /// <summary>
    /// This is a free string, and nothing here limits it to "Normal" or to any other set of names.
    /// </summary>
    public string StabilitySearchDensity { get; set; } = "Normal";
    public bool StabilitySeismic { get; set; }
    public bool StabilityTbdyCompliantOnly { get; set; } = false;
    public bool StabilityIncludeStirrups { get; set; } = false;
    public bool StabilityShowAllSurfaces { get; set; } = false;
    public double MinimumActiveCoefficient { get; set; } = 0.15;
}
