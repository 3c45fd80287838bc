/*
 * Holds the mutable inputs and results of a borehole-based geotechnical project: site, building,
 * soil, bearing capacity, settlement, sliding, subgrade, pressuremeter and rock data, plus
 * per-borehole layers and SPT records. Most types are property bags with defaults and no
 * behaviour. RockBearingResult decides whether each rock method counts as active and falls back
 * from Hoek-specific fields to the general ones. BoreholeData derives its depth from its layers
 * and leaves it out of JSON. SoilLayer tracks hand-entered lab fields in two modes, inferred from
 * defaults until LabIzlemeyeGecir switches it to an explicit list, and its Clone copies its lists
 * while VsProfileRecord.Clone is a plain member-wise copy.
 */
using System.Text.Json.Serialization;

namespace BrireVio.Models;

public sealed class BoreholeDepthReportSettings
{
    public bool ApplyOnePointFiveBCheck { get; set; } = true;
    public string SelectedBoreholeName { get; set; } = string.Empty;
}

/// <summary>
/// Refers to boreholes by name strings rather than by BoreholeData references, and
/// ActiveBoreholeNames starts empty.
/// </summary>
public sealed class BoreholeSectionDefinition
{
    public string Name { get; set; } = "1-1";
    public List<string> ActiveBoreholeNames { get; set; } = new();
    public bool OrganicMode { get; set; } = true;
    public bool TemelGoster { get; set; } = true;
    public bool SptGoster { get; set; } = true;
    public bool RaporaEkle { get; set; } = true;
    public bool SematikYapi { get; set; }
    public bool TekSondajUzunKenar { get; set; }
}

public sealed class SiteInfo
{
    public string ProjectName { get; set; } = string.Empty;
    public string City { get; set; } = string.Empty;
    public string District { get; set; } = string.Empty;
    public string Neighborhood { get; set; } = string.Empty;
    public string Sheet { get; set; } = string.Empty;
    public string Block { get; set; } = string.Empty;
    public string Parcel { get; set; } = string.Empty;
    public string Area { get; set; } = string.Empty;
    /// <summary>
    /// Coordinates are stored as text with a comma as the decimal separator, so code that parses
    /// them needs a culture that reads the comma that way.
    /// </summary>
    public string Latitude { get; set; } = "41,2867";
    public string Longitude { get; set; } = "36,3300";
    public string Slope { get; set; } = "Düz / %0–5";
    public string ZoningInfo { get; set; } = string.Empty;
    public decimal ParcelShortEdge { get; set; }
    public decimal ParcelLongEdge { get; set; }
}

public sealed class BuildingInfo
{
    /// <summary>
    /// The defaults agree with each other: 10 × 20 gives the footprint 200, and 2000 / 200 gives
    /// the average pressure 10. The properties are independent, though, so changing one here does
    /// not update the others.
    /// </summary>
    public decimal ShortSide { get; set; } = 10;
    public decimal LongSide { get; set; } = 20;
    public decimal FootprintArea { get; set; } = 200;
    public int BasementCount { get; set; } = 1;
    public int FloorCount { get; set; } = 6;
    public decimal FoundationDepth { get; set; } = 2;
    public decimal MaxExcavationDepth { get; set; } = 2;
    public decimal FoundationThickness { get; set; } = 0.6M;
    public string FoundationConcreteClass { get; set; } = "C30/37";
    public decimal BuildingWeight { get; set; } = 2_000;
    public decimal AveragePressure { get; set; } = 10;
    public decimal MaximumPressure { get; set; } = 20;
    public string FoundationType { get; set; } = "Radye";
    public bool AutomaticWeight { get; set; } = false;
    public decimal FoundationShortSide { get; set; }
    public decimal FoundationLongSide { get; set; }
    public decimal CircularFoundationDiameter { get; set; }
    /// <summary>Poligon / DXF temel plan koordinatları (TM3, metre).</summary>
    public List<FoundationPlanPoint> FoundationPlanPolygon { get; set; } = new();
    /// <summary>Orijin TM3 (Y, X) imzası.</summary>
    public string FoundationPlanOriginSignature { get; set; } = string.Empty;
    /// <summary>
    /// Nullable, so an unset origin stays null instead of reading as coordinate 0 like the other
    /// decimals.
    /// </summary>
    public decimal? FoundationPlanOriginTm3Y { get; set; }
    public decimal? FoundationPlanOriginTm3X { get; set; }
    public string FoundationPlanGeometryMode { get; set; } = "Project";
    /// <summary>Yüklenen DXF adı.</summary>
    public string FoundationPlanDxfName { get; set; } = string.Empty;
}

public sealed class FoundationPlanPoint
{
    public decimal X { get; set; }
    public decimal Y { get; set; }
}

public sealed class SoilSettings
{
    /// <summary>
    /// The level keeps its value when NoGroundWater is set, so the flag and the level have to be
    /// read together.
    /// </summary>
    public decimal GroundWaterLevel { get; set; } = 5;
    public bool NoGroundWater { get; set; }
    public decimal BoreholeTopElevation { get; set; }
    public decimal FirstSptElevation { get; set; } = 1.5M;
    public decimal SptInterval { get; set; } = 1.5M;
    public decimal BoreholeOffset { get; set; }
    public bool SptNotPerformed { get; set; }
    public bool TrialPit { get; set; }
    /// <summary>
    /// A separate copy of foundation depth from BuildingInfo.FoundationDepth. Both default to 2,
    /// and nothing in this class keeps them in step.
    /// </summary>
    public decimal FoundationDepth { get; set; } = 2;
    public bool SiteClassFixed { get; set; }
    public decimal Vs30 { get; set; }
    public decimal N60_30 { get; set; }
    public decimal Sds { get; set; } = 1;
    public decimal Mw { get; set; } = 7.2M;
    public string SelectedSiteClass { get; set; } = "Belirlenmedi";
    public List<VsProfileRecord> VsProfile { get; set; } = new();
}

public sealed class VsProfileRecord
{
    public decimal StartDepth { get; set; }
    public decimal EndDepth { get; set; }
    public decimal ShearWaveVelocity { get; set; }

    /// <summary>Yüzeysel kopya.</summary>
    public VsProfileRecord Clone()
    {
        // All three properties are decimals, so the member-wise copy shares no state with the
        // source.
        return (VsProfileRecord)MemberwiseClone();
    }
}

public sealed class BearingCapacitySettings
{
    public decimal VerticalLoad { get; set; } = 2_000;
    public decimal MomentX { get; set; }
    public decimal MomentY { get; set; }
    public decimal HorizontalLoad { get; set; }
    public decimal LoadInclination { get; set; }
    public bool UseLoadInclination { get; set; }
    public string CorrectionMethod { get; set; } = "Meyerhof";
    public bool UseEffectiveDimensions { get; set; }
    public bool UseManualSurcharge { get; set; }
    public decimal ManualSurcharge { get; set; }
    public decimal AdhesionRatio { get; set; } = 0.6M;
    public decimal HansenAlphaQ { get; set; } = 2;
    public decimal HansenAlphaGamma { get; set; } = 2;
    public bool ReduceFrictionAngle { get; set; } = true;
    public bool ReduceCohesion { get; set; } = true;
    public decimal PhiZeroNc { get; set; } = 5.14M;
    /// <summary>
    /// The user factor keeps its own value of 2 whether or not this flag is on.
    /// </summary>
    public bool UseTbdySafetyFactor { get; set; } = true;
    public decimal UserSafetyFactor { get; set; } = 2;
    /// <summary>
    /// Result values live on the same object as the inputs and start at 0.
    /// </summary>
    public decimal CharacteristicResistance { get; set; }
    public decimal DesignResistance { get; set; }
    /// <summary>
    /// Separate from SettlementSettings.HesapSondaji; each settings object holds its own borehole
    /// name.
    /// </summary>
    public string HesapSondaji { get; set; } = string.Empty;
    public bool OneriKullan { get; set; }
    public decimal OnerilenTm2 { get; set; }
    public string OneriGerekce { get; set; } = string.Empty;
}

public sealed class SettlementSettings
{
    /// <summary>
    /// Gross and net both default to 10, the same as BuildingInfo.AveragePressure, but no link
    /// between them is kept here.
    /// </summary>
    public decimal GrossPressure { get; set; } = 10;
    public decimal NetPressure { get; set; } = 10;
    public bool UseManualGrossPressure { get; set; } = false;
    public decimal CompressibleThickness { get; set; } = 10;
    public bool UseManualThickness { get; set; } = false;
    public decimal InfluenceShapeFactor { get; set; } = 1;
    public decimal EmbedmentFactor { get; set; } = 1;
    public decimal WeightedAverageElasticModulus { get; set; }
    public decimal WeightedAveragePoissonRatio { get; set; }
    public bool UseWeightedAverageElasticModulus { get; set; } = true;
    /// <summary>Cc–Cr–e₀ | Mv | İndeks (Terzaghi)</summary>
    public string GoverningConsolidationMethod { get; set; } = "Cc–Cr–e₀";
    public decimal ConsolidationTimeYears { get; set; } = 1M;
    public bool CalculateLiquefactionSettlement { get; set; } = true;
    /// <summary>
    /// Three limits share this object: 7.5 here, 5 for immediate settlement and 7.5 for total, each
    /// stored independently.
    /// </summary>
    public decimal AllowableSettlementCm { get; set; } = 7.5M;
    public decimal CompressibleThicknessLimit { get; set; }
    public decimal SensitivityCriticalThickness { get; set; }
    public decimal SensitivityMaximumSettlementCm { get; set; }
    public decimal ImmediateAllowableSettlementCm { get; set; } = 5M;
    /// <summary>
    /// Both status strings start as the text "Hesaplanmadı".
    /// </summary>
    public string ImmediateSettlementStatus { get; set; } = "Hesaplanmadı";
    public decimal TotalAllowableSettlementCm { get; set; } = 7.5M;
    public string SettlementStatus { get; set; } = "Hesaplanmadı";
    /// <summary>
    /// Null by default; unlike the lists in this file, this reference is not created up front.
    /// </summary>
    public SikisabilirKalinlikKaydi? HSecimi { get; set; }
    public decimal EffectiveDepth { get; set; }
    public decimal ConsolidationDepthLimit { get; set; }
    public decimal ImmediateSettlementCm { get; set; }
    public decimal MvConsolidationSettlementCm { get; set; }
    public decimal IndexConsolidationSettlementCm { get; set; }
    public decimal ConsolidationSettlementCm { get; set; }
    public decimal ConsolidationTimeSettlementCm { get; set; }
    public decimal ConsolidationTimeDegree { get; set; }
    public decimal LiquefactionSettlementCm { get; set; }
    public decimal TotalSettlementCm { get; set; }
    public string ImmediateMethodNote { get; set; } = string.Empty;
    public string HesapSondaji { get; set; } = string.Empty;
    public string SettlementLimitBasis { get; set; } = "Temel tipine göre otomatik";
    public bool UndrainedImmediateUsed { get; set; }
    public decimal UndrainedImmediateCm { get; set; }
    public decimal ElasticImmediateCm { get; set; }
    /// <summary>Ani oturma hesabında kullanılan E.</summary>
    public decimal HesapE { get; set; }
    /// <summary>Ani oturma hesabında kullanılan Poisson oranı.</summary>
    public decimal HesapNu { get; set; }
}

public sealed class SikisabilirKalinlikKaydi
{
    public decimal H { get; set; }
    public decimal HSigma { get; set; }
    public decimal BesB { get; set; }
    public decimal RijitOrani { get; set; }
    public decimal RijitH { get; set; }
    public decimal RijitE { get; set; }
    public decimal RijitUstE { get; set; }
    public decimal KayaAdliH { get; set; }
    public decimal KayaAdliE { get; set; }
    public decimal KayaAdliUstE { get; set; }
    public bool KayaAdliRijit { get; set; }
    public string Kural { get; set; } = string.Empty;
    public string RijitTabaka { get; set; } = string.Empty;
    public string KayaAdliTabaka { get; set; } = string.Empty;
    /// <summary>
    /// The only reference-type member here, created empty so it is non-null on a new record.
    /// </summary>
    public List<string> EksikETabakalar { get; set; } = new();
}

public sealed class SlidingSettings
{
    public decimal HorizontalLoadX { get; set; }
    public decimal HorizontalLoadY { get; set; }
    public decimal UndrainedStrength { get; set; }
    public decimal TotalFoundationArea { get; set; }
    /// <summary>Drenajlı (Coulomb) / drenajsız (kohezyon/Cu).</summary>
    public bool Drained { get; set; } = true;
    public string InterfaceCondition { get; set; } = "Yerinde dökme beton – beton";
    /// <summary>tan(taban sürtünme); varsayılan 0.50.</summary>
    public decimal InterfaceFriction { get; set; } = 0.5M;
    public bool UsePassiveResistance { get; set; }
    public decimal PassiveKp { get; set; } = 1;
    public decimal PassiveHeight { get; set; }
    /// <summary>Ham pasif direnç değerleri.</summary>
    public decimal RawPassiveResistanceX { get; set; }
    public decimal RawPassiveResistanceY { get; set; }
    public decimal PassiveResistanceX { get; set; }
    public decimal PassiveResistanceY { get; set; }
    public decimal BaseResistance { get; set; }
    public decimal SeismicKh { get; set; }
    public decimal SeismicKv { get; set; }
    public decimal ThetaPositive { get; set; }
    public decimal ThetaNegative { get; set; }
    /// <summary>
    /// All six result strings start as "Hesaplanmadı".
    /// </summary>
    public string ResultXBase { get; set; } = "Hesaplanmadı";
    public string ResultYBase { get; set; } = "Hesaplanmadı";
    public string ResultXPassive { get; set; } = "Hesaplanmadı";
    public string ResultYPassive { get; set; } = "Hesaplanmadı";
    public string ResultX { get; set; } = "Hesaplanmadı";
    public string ResultY { get; set; } = "Hesaplanmadı";
}

public sealed class SubgradeSettings
{
    public bool UseFixedTerzaghiFactor40 { get; set; }
    /// <summary>
    /// Already defaults to 40 independently of UseFixedTerzaghiFactor40.
    /// </summary>
    public decimal TerzaghiFactor { get; set; } = 40;
    public decimal CalculatedModulus { get; set; }
    public decimal SelectedModulus { get; set; }
    public bool IsSelectedModulusFixed { get; set; }
    public bool KayaElastikKullanildi { get; set; }
    public string YontemGerekcesi { get; set; } = string.Empty;
}

public sealed class PressuremeterResult
{
    public decimal EquivalentLimitPressure { get; set; }
    public decimal BearingFactor { get; set; }
    public decimal UltimateResistance { get; set; }
    public decimal DesignResistance { get; set; }
    public decimal MenardSettlementCm { get; set; }
    public List<PressuremeterTestPoint> TestPoints { get; set; } = new();
    public List<PressuremeterProfile> Profiles { get; set; } = new();
    /// <summary>
    /// Matches the default PressuremeterProfile.Name, so a single default profile has the same name
    /// as the default selection.
    /// </summary>
    public string SelectedProfileName { get; set; } = "PT-1";
}

public sealed class PressuremeterProfile
{
    public string Name { get; set; } = "PT-1";
    public string BoreholeName { get; set; } = string.Empty;
    public string BearingBehavior { get; set; } = "Az kompakt Taneli Zeminler";
    public bool DetectConditionFromEmPln { get; set; }
    public string SoilType { get; set; } = "Kum";
    public string Condition { get; set; } = "Normal konsolide";
    public decimal SafetyFactor { get; set; } = 1.4M;
    public decimal EquivalentLimitPressure { get; set; }
    public decimal BearingFactor { get; set; }
    public decimal UltimateResistance { get; set; }
    public decimal DesignResistance { get; set; }
    public decimal MenardSettlementCm { get; set; }
    public List<PressuremeterTestPoint> TestPoints { get; set; } = new();
}

public sealed class PressuremeterTestPoint
{
    public string Name { get; set; } = string.Empty;
    public decimal Depth { get; set; }
    public decimal Em { get; set; }
    public decimal Pln { get; set; }
    public decimal Pl { get; set; }
}

public sealed class RockBearingResult
{
    public decimal CharacteristicResistance { get; set; }
    public decimal DesignResistance { get; set; }
    public bool HasDetailedInputs { get; set; }
    public bool HoekHesaplandi { get; set; }
    public bool PointHesaplandi { get; set; }
    public bool UcsHesaplandi { get; set; }

    /// <summary>
    /// True only when HasDetailedInputs is set, and then either when HoekHesaplandi is set or when
    /// DesignResistance is positive and Method contains "Hoek" in any case. For example, with
    /// detailed inputs, the flag off, DesignResistance 3 and Method "hoek-brown", the result is
    /// true; with DesignResistance 0 it is false. Method defaults to empty, so the text branch
    /// starts false.
    /// </summary>
    public bool HoekAktif()
    {
        return HasDetailedInputs && (HoekHesaplandi || (DesignResistance > 0 && Method.Contains("Hoek", StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// Same rule as HoekAktif with the text "Nokta" and the PointHesaplandi flag; the checks are
    /// independent, so more than one method can report active at once.
    /// </summary>
    public bool NoktaAktif()
    {
        return HasDetailedInputs && (PointHesaplandi || (DesignResistance > 0 && Method.Contains("Nokta", StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// Same rule with the text "Tek eksenli" and the UcsHesaplandi flag.
    /// </summary>
    public bool UcsAktif()
    {
        return HasDetailedInputs && (UcsHesaplandi || (DesignResistance > 0 && Method.Contains("Tek eksenli", StringComparison.OrdinalIgnoreCase)));
    }
    public string Method { get; set; } = string.Empty;
    public string RockName { get; set; } = string.Empty;
    public string StrengthSource { get; set; } = string.Empty;
    public string HoekApplication { get; set; } = "GENEL";
    public decimal SigmaCiKgCm2 { get; set; }
    public decimal Mi { get; set; }
    public decimal Gsi { get; set; }
    public decimal Disturbance { get; set; }
    public decimal UnitWeight { get; set; } = 2m;
    public decimal SafetyFactor { get; set; } = 3;
    public decimal FoundationB { get; set; }
    public decimal FoundationL { get; set; }
    public decimal SlopeHeight { get; set; }
    /// <summary>Hoek yöntemine özel B/L/Is50/Kp; 0 ise genel alanlar kullanılır.</summary>
    public decimal HoekFoundationB { get; set; }
    public decimal HoekFoundationL { get; set; }
    public decimal HoekPointIs50 { get; set; }
    public decimal HoekPointKp { get; set; }
    /// <summary>
    /// Each accessor treats zero or negative as unset and returns the general field instead. For
    /// example, HoekFoundationB 0 with FoundationB 12 gives 12, while HoekFoundationB 8 gives 8.
    /// </summary>
    public decimal HoekB() => HoekFoundationB > 0 ? HoekFoundationB : FoundationB;
    public decimal HoekL() => HoekFoundationL > 0 ? HoekFoundationL : FoundationL;
    public decimal HoekIs50() => HoekPointIs50 > 0 ? HoekPointIs50 : PointIs50;
    public decimal HoekKp() => HoekPointKp > 0 ? HoekPointKp : PointKp;

    /// <summary>
    /// Only when Hoek is active, copies the general values into any Hoek-specific field that is
    /// zero or negative. Afterwards the Hoek accessors return the stored copy, so later edits to
    /// FoundationB, FoundationL, PointIs50 or PointKp no longer reach them.
    /// </summary>
    public void HoekAlanlariniGocur()
    {
        if (!HoekAktif()) return;
        if (HoekFoundationB <= 0) HoekFoundationB = FoundationB;
        if (HoekFoundationL <= 0) HoekFoundationL = FoundationL;
        if (HoekPointIs50 <= 0) HoekPointIs50 = PointIs50;
        if (HoekPointKp <= 0) HoekPointKp = PointKp;
    }
    public decimal HoekSigma3Normalized { get; set; } = 0.25M;
    public decimal PointIs50 { get; set; }
    public decimal PointRqd { get; set; }
    /// <summary>
    /// With this default, HoekKp() returns 12 until either Kp field is changed.
    /// </summary>
    public decimal PointKp { get; set; } = 12m;
    public decimal PointSafetyFactor { get; set; } = 7;
    public decimal UcsKgCm2 { get; set; }
    public decimal UcsRqd { get; set; }
    public decimal UcsSafetyFactor { get; set; } = 7;
    public int Ec7RockGroup { get; set; }
    public decimal Ec7UcsMpa { get; set; }
    public string Ec7RockType { get; set; } = string.Empty;
    public string Ec7SpacingClass { get; set; } = string.Empty;
    public string Ec7JointCondition { get; set; } = "Kapalı / sıkı";
    public decimal Ec7DiscontinuitySpacingMm { get; set; }
    public decimal Ec7ChartResistanceMpa { get; set; }
    public decimal Ec7UcsLimitMpa { get; set; }
    public decimal Ec7FinalResistanceMpa { get; set; }
}

public sealed class BoreholeData
{
    public string Name { get; set; } = "SK-1";
    public bool UseProjectGroundWater { get; set; } = true;
    public decimal GroundWaterLevel { get; set; } = 5;
    public decimal TopElevation { get; set; }
    public decimal SectionDistance { get; set; }
    public bool PlanCoordinateSet { get; set; }
    public decimal PlanX { get; set; }
    public decimal PlanY { get; set; }
    public bool NoGroundWater { get; set; }
    public bool SptNotPerformed { get; set; }
    public bool TrialPit { get; set; }
    [JsonIgnore]
    public decimal Depth => Layers.Count == 0 ? 0 : Layers.Max(layer => layer.BottomElevation);
    public List<SoilLayer> Layers { get; set; } = new();
    public List<SptRecord> SptRecords { get; set; } = new();
    /// <summary>
    /// Starts as a new instance, so it is non-null on a fresh borehole.
    /// </summary>
    public BoreholeAnalysisResult AnalysisResult { get; set; } = new();
}

public sealed class SoilLayer
{
    public decimal TopElevation { get; set; }
    public decimal BottomElevation { get; set; }
    /// <summary>Derinlik tabakanın içindeyse true: üst sınır dahil, alt sınır hariç.</summary>
    public bool ContainsExclusive(decimal depth) => depth >= TopElevation && depth < BottomElevation;
    public bool UseEscs { get; set; }
    public string SoilCode { get; set; } = "GW";
    public string Description { get; set; } = "İyi derecelenmiş çakıl";
    
    public string LithologyId { get; set; } = string.Empty;

    /// <summary>Litoloji kodu (örn: CL, CH, SW)</summary>
    public string LithologyCode { get; set; } = string.Empty;

    /// <summary>Litoloji adı (örn: Kil, Killi çakıl)</summary>
    public string LithologyName { get; set; } = string.Empty;
    
    /// <summary>
    /// The defaults 1.8, 5 and 50 on these three fields are the exact values ElleGirildiMi treats
    /// as not entered in its inferred mode. Changing a default here without changing that switch
    /// makes new layers count as hand-entered.
    /// </summary>
    public decimal NaturalUnitWeight { get; set; } = 1.8M;
    public decimal SaturatedUnitWeight { get; set; } = 1.9M;
    public decimal ElasticModulus { get; set; } = 35;
    public decimal PoissonRatio { get; set; } = 0.3M;
    public decimal UndrainedStrength { get; set; }
    public decimal WaterContent { get; set; }
    public decimal FineContent { get; set; } = 5;
    public decimal ClayContent { get; set; } = 50;
    public decimal SwellingPressure { get; set; }
    /// <summary>
    /// "NP" is the value DegerGirilmis treats as not entered, in any letter case.
    /// </summary>
    public string LiquidLimit { get; set; } = "NP";
    public string PlasticLimit { get; set; } = "NP";
    public string PlasticityIndex { get; set; } = "NP";
    public decimal CompressionIndex { get; set; }
    public decimal RecompressionIndex { get; set; }
    public decimal SwellingIndex { get; set; }
    public decimal PreconsolidationPressure { get; set; }
    public decimal VolumetricCompressibility { get; set; }
    public decimal VoidRatio { get; set; }
    public decimal ConsolidationCoefficientCvM2Year { get; set; }
    public decimal ConsolidationCvT50Minutes { get; set; }
    public decimal ConsolidationCvT90Minutes { get; set; }
    public string ConsolidationDrainageCondition { get; set; } = "Çift drenaj";
    public decimal ConsolidationCvSpecimenHeightMm { get; set; } = 20;
    public string ConsolidationCvSource { get; set; } = string.Empty;
    public string CorrelationBasis { get; set; } = "Rapor korelasyon seti (otomatik)";
    public List<MvLaboratoryPoint> MvLaboratoryPoints { get; set; } = new();
    public List<ConsolidationLaboratoryPoint> ConsolidationLaboratoryPoints { get; set; } = new();
    public decimal ConsolidationSpecimenDiameterMm { get; set; } = 50;
    /// <summary>
    /// The point indexes start at -1, outside any list index.
    /// </summary>
    public int ConsolidationCurvaturePointIndex { get; set; } = -1;
    public int ConsolidationVirginPoint1Index { get; set; } = -1;
    public int ConsolidationVirginPoint2Index { get; set; } = -1;
    public int ConsolidationCcPoint1Index { get; set; } = -1;
    public int ConsolidationCcPoint2Index { get; set; } = -1;
    public int ConsolidationCrPoint1Index { get; set; } = -1;
    public int ConsolidationCrPoint2Index { get; set; } = -1;
    public string ConsolidationLaboratorySelectionMode { get; set; } = "Yok";
    public bool SensitiveClay { get; set; }
    public bool OrganicSoil { get; set; }
    public bool AutoElasticModulus { get; set; }
    public bool AutoFrictionAngle { get; set; }
    public bool AutoPoissonRatio { get; set; }
    public bool AutoCohesion { get; set; }
    public bool AutoUndrainedStrength { get; set; }
    public bool AutoVolumetricCompressibility { get; set; }
    public bool AutoCompressionIndices { get; set; }
    public int ConsolidationOneriYontemi { get; set; }
    /// <summary>
    /// Chooses ElleGirildiMi's mode: false infers entries by comparing values with defaults, true
    /// reads ElleGirilenLab.
    /// </summary>
    public bool LabElleIzleniyor { get; set; }

    /// <summary>
    /// Uses nameof, so renaming a property keeps these names in sync. This order is the order
    /// LabIzlemeyeGecir records entries in.
    /// </summary>
    public static readonly string[] LabAlanlari =
    {
        nameof(NaturalUnitWeight), nameof(FineContent), nameof(ClayContent), nameof(WaterContent),
        nameof(LiquidLimit), nameof(PlasticLimit), nameof(PlasticityIndex),
    };

    /// <summary>
    /// False for null, empty, whitespace or "NP" in any case with surrounding spaces; for example "
    /// np " gives false and "32" gives true.
    /// </summary>
    internal static bool DegerGirilmis(string s) => !string.IsNullOrWhiteSpace(s) && !string.Equals(s.Trim(), "NP", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Creates the list if it is null and adds each name at most once. It does not set
    /// LabElleIzleniyor, so marks have no effect on ElleGirildiMi until tracking is switched on.
    /// </summary>
    public void ElleIsaretle(string alan)
    {
        ElleGirilenLab ??= new();
        if (!ElleGirilenLab.Contains(alan)) ElleGirilenLab.Add(alan);
    }
    /// <summary>
    /// Does nothing when the list is null.
    /// </summary>
    public void ElleIsaretiniKaldir(string alan) => ElleGirilenLab?.Remove(alan);
    /// <summary>
    /// In tracked mode, returns list membership, and false when the list is null. Otherwise it
    /// infers from values: NaturalUnitWeight 1.85 is true, while 1.8 or 0 is false, and any
    /// positive WaterContent is true. A hand-typed value equal to its default therefore reads as
    /// not entered, and an unknown field name gives false.
    /// </summary>
    public bool ElleGirildiMi(string alan)
    {
        if (LabElleIzleniyor) return ElleGirilenLab?.Contains(alan) ?? false;
        return alan switch
        {
            nameof(NaturalUnitWeight) => NaturalUnitWeight > 0 && NaturalUnitWeight != 1.8M,
            nameof(FineContent) => FineContent > 0 && FineContent != 5,
            nameof(ClayContent) => ClayContent > 0 && ClayContent != 50,
            nameof(WaterContent) => WaterContent > 0,
            nameof(LiquidLimit) => DegerGirilmis(LiquidLimit),
            nameof(PlasticLimit) => DegerGirilmis(PlasticLimit),
            nameof(PlasticityIndex) => DegerGirilmis(PlasticityIndex),
            _ => false,
        };
    }
    /// <summary>
    /// A one-way switch that snapshots the inferred flags into the list and then turns tracking on.
    /// The list must be built before the flag is set, because ElleGirildiMi reads the flag and
    /// would otherwise return the old list's contents. A second call returns early and keeps the
    /// existing list.
    /// </summary>
    public void LabIzlemeyeGecir()
    {
        if (LabElleIzleniyor) return;
        var liste = LabAlanlari.Where(ElleGirildiMi).ToList();
        ElleGirilenLab = liste;
        LabElleIzleniyor = true;
    }
    /// <summary>
    /// Starts as an empty list but can be set to null through its setter, which is why
    /// ElleIsaretle, ElleIsaretiniKaldir, ElleGirildiMi and Clone all guard for null.
    /// </summary>
    public List<string>? ElleGirilenLab { get; set; } = new();
    
    public decimal FrictionAngle { get; set; } = 30;
    public decimal Cohesion { get; set; } = 0.2M;
    
    public SoilLayer Clone()
    {
        // The member-wise copy shares list references with the source, so the following lines
        // replace all three lists with new ones.
        SoilLayer k = (SoilLayer)MemberwiseClone();
        // A null source list becomes an empty list in the copy.
        k.ElleGirilenLab = (ElleGirilenLab ?? new()).ToList();
        // Builds new point objects, so edits to the copy's points leave the source untouched.
        k.MvLaboratoryPoints = (MvLaboratoryPoints ?? new()).Select(p => new MvLaboratoryPoint { DeltaSigmaKgCm2 = p.DeltaSigmaKgCm2, MvCm2Kg = p.MvCm2Kg }).ToList();
        // PressureKpa falls back to LoadKn when it is zero or negative, so PressureKpa 0 with
        // LoadKn 100 yields a copy with PressureKpa 100. LoadKn itself is not set on the copied
        // points.
        k.ConsolidationLaboratoryPoints = (ConsolidationLaboratoryPoints ?? new()).Select(p => new ConsolidationLaboratoryPoint { PressureKpa = p.PressureKpa > 0 ? p.PressureKpa : p.LoadKn, VoidRatio = p.VoidRatio }).ToList();
        return k;
    }
}

/// <summary>
/// A pair of values with no behaviour; SoilLayer.Clone copies both fields into new instances.
/// </summary>
public sealed class MvLaboratoryPoint
{
    public decimal DeltaSigmaKgCm2 { get; set; }
    public decimal MvCm2Kg { get; set; }
}
