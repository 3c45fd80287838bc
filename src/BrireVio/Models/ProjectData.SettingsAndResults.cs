/*
 * Plain mutable data classes hold a project's calculation settings and the results of several
 * analyses: hydrostatic uplift, a two-dimensional settlement grid, per-borehole checks, SPT blow
 * counts and consolidation test points. Almost nothing is computed here. The exceptions are one
 * settings method that rewrites its own design-code string, one SPT property summed on each read,
 * and one lab-point property that aliases another. Defaults come from property initializers, so
 * each new instance starts from them. No field is kept consistent with any other, so related
 * values (limits and their ratios, flags and their counterparts) must be set together by whoever
 * fills these objects.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using System.Collections.Generic;

namespace BrireVio.Models;

/// <summary>
/// Holds every user-adjustable option as an independent auto-property with an initializer. Nothing
/// here validates ranges, so zero or negative numbers and unexpected strings are stored as given.
/// </summary>
public sealed class ProjectSettings : ITasarimYonetmeligiSahibi
{
    /// <summary>
    /// Explicit interface implementation, so this scope is visible only through an
    /// ITasarimYonetmeligiSahibi reference and not on ProjectSettings itself. The same literal "gr"
    /// is repeated in YonetmelikDuzelt below, so changing one without the other makes the two
    /// disagree.
    /// </summary>
    string ITasarimYonetmeligiSahibi.YonetmelikKapsami => "gr";
    /// <summary>
    /// Passes the scope "gr" and the current TasarimYonetmeligi to OrtakYonetmelik.Duzelt and
    /// overwrites the property with whatever comes back. Calling it again therefore feeds the
    /// previous result back in.
    /// </summary>
    public void YonetmelikDuzelt() { TasarimYonetmeligi = OrtakYonetmelik.Duzelt("gr", TasarimYonetmeligi); }
    public string TasarimYonetmeligi { get; set; } = "TBDY2018";
    public bool UseN60Formula { get; set; } = false;
    public bool UseFullN60Correction { get; set; } = false;
    public bool ApplyClayCnCorrection { get; set; } = false;
    public bool BearingWaterDepthEffect { get; set; } = false;
    public bool SlidingKpHesapla { get; set; } = false;
    public bool ConsolidationEffectiveDepthLimited { get; set; } = false;
    /// <summary>
    /// The three method descriptions here and the three numeric values below are separate
    /// properties. Changing CsMethod, CbMethod or CeMethod does not update CsValue, CbValue or
    /// CeValue, so both must be set together.
    /// </summary>
    public string CsMethod { get; set; } = "Standart numune alıcı (iç tüpü olan)";
    public string CbMethod { get; set; } = "Çap 65 mm–115 mm arasında";
    public string CeMethod { get; set; } = "Otomatik darbeli tokmak";
    /// <summary>
    /// All three values default to 1, so until they are set, multiplying by them leaves a number
    /// unchanged.
    /// </summary>
    public decimal CsValue { get; set; } = 1;
    public decimal CbValue { get; set; } = 1;
    public decimal CeValue { get; set; } = 1;
    /// <summary>
    /// Both values default to 1.5, and no check here rejects zero or negative input.
    /// </summary>
    public decimal FirstSptElevation { get; set; } = 1.5m;
    public decimal SptInterval { get; set; } = 1.5m;
    /// <summary>
    /// An int with no bounds check; any value, including 0, is accepted.
    /// </summary>
    public int RefusalValue { get; set; } = 80;
    public decimal BearingAdhesionRatio { get; set; } = 0.6m;
    public decimal HansenAlphaQ { get; set; } = 2m;
    public decimal HansenAlphaGamma { get; set; } = 2m;

    public string BearingLoadDirection { get; set; } = "B";
    /// <summary>
    /// Stored independently of BearingLoadDirection; setting one does not adjust the other.
    /// </summary>
    public decimal BearingLoadAngleDeg { get; set; } = 90m;
    public string BearingNgammaMethod { get; set; } = "TBDY";
public string LiquefactionMethod { get; set; } = "NCEER";
    public bool UploadReportToCloud { get; set; } = false;
    public bool UndrainedImmediateSettlement { get; set; } = true;
    public decimal RigidBaseModulusRatio { get; set; } = 10m;
    /// <summary>
    /// The RTF and plain-text forms are separate strings that both start empty. Neither is derived
    /// from the other here, so an edit to one must be mirrored in the other by the caller.
    /// </summary>
    public string CompanyInfoRtf { get; set; } = string.Empty;
    public string CompanyInfoText { get; set; } = string.Empty;
    public string ConsolidationStressMethod { get; set; } = "Boussinesq";
    public decimal AllowableSettlementCm { get; set; } = 7.5m;
    public string LayerVisualMode { get; set; } = "ÇŞB Tarama";
    // Bodrumlu Temel hidrostatik yüzdürme kontrolü
    public decimal ConcreteUnitWeight { get; set; } = 2.50m;
    public decimal WaterUnitWeight { get; set; } = 1.00m;
    public decimal BasementWallThickness { get; set; } = 0.25m;
    public decimal BasementSlabThickness { get; set; } = 0.30m;
    /// <summary>
    /// HydrostaticUpliftResult has fields with matching meanings (BasementStoreyHeight,
    /// WallThickness, SlabThickness), but nothing in this file copies these settings into it.
    /// </summary>
    public decimal BasementStoreyHeight { get; set; } = 3.00m;
    /// <summary>
    /// These defaults, 1.00 and 0.50, match the initial GridSpacing and VerticalStep of
    /// TwoDSettlementResult, but the two sets are not linked and can drift apart once either is
    /// edited.
    /// </summary>
    public decimal TwoDSettlementGridSpacing { get; set; } = 1.00m;
    public decimal TwoDSettlementVerticalStep { get; set; } = 0.50m;
    public string ElasticSettlementModulusMode { get; set; } = "DirectEs";
    public string SoilFlexibilityModel { get; set; } = "LayeredIntegration";
    /// <summary>
    /// The same class and denominator pair, with the same defaults, also exists on
    /// TwoDSettlementResult.
    /// </summary>
    public string FoundationBendingLimitClass { get; set; } = "Klasik Yapılar";
    /// <summary>
    /// The default 500 corresponds to the 0.002 default of
    /// TwoDSettlementResult.FoundationBendingAllowableBeta (1 / 500 = 0.002). Nothing recomputes
    /// that ratio when this denominator changes.
    /// </summary>
    public decimal FoundationBendingLimitDenominator { get; set; } = 500m;
    /// <summary>
    /// TwoDSettlementResult keeps ColumnSpanRequestedM, ColumnSpanUsedM and ColumnSpanAdjusted as
    /// separate fields, so the span stored here is not the only place a span value appears.
    /// </summary>
    public decimal ColumnSpanM { get; set; } = 4.0m;
}

/// <summary>
/// Result container for the check described by the comment above the basement settings. Calculated
/// starts false and both status strings start as "Hesaplanmadı", so a fresh instance reads as not
/// yet computed.
/// </summary>
public sealed class HydrostaticUpliftResult
{
    public bool Calculated { get; set; }
    public string BoreholeName { get; set; } = string.Empty;
    public string FoundationSoilCode { get; set; } = string.Empty;
    /// <summary>
    /// Two independent flags, both false by default; nothing here derives Eligible from SuYok or
    /// from any other field.
    /// </summary>
    public bool SuYok { get; set; }
    public bool Eligible { get; set; }
    public decimal FoundationArea { get; set; }
    public decimal FoundationDepth { get; set; }
    public decimal FoundationThickness { get; set; }
    public int BasementCount { get; set; }
    public decimal BasementStoreyHeight { get; set; }
    public decimal WallThickness { get; set; }
    public decimal SlabThickness { get; set; }
    public int SlabCount { get; set; }
    public decimal WallHeight { get; set; }

    /// <summary>
    /// The short-term weights, total, pressures and ratio are all stored values.
    /// ShortTotalStabilizingWeight is not computed from the three component weights here, so a
    /// writer must fill it consistently.
    /// </summary>
    public decimal ShortFoundationWeight { get; set; }
    public decimal ShortWallWeight { get; set; }
    public decimal ShortSlabWeight { get; set; }
    public decimal ShortTotalStabilizingWeight { get; set; }
    public decimal ShortStabilizingPressure { get; set; }
    public decimal ShortWaterPressure { get; set; }
    public decimal ShortRatio { get; set; }
    public string ShortStatus { get; set; } = "Hesaplanmadı";

    /// <summary>
    /// The long-term group has no weight breakdown of its own and stores only head, pressures,
    /// ratio and status.
    /// </summary>
    public decimal LongWaterHead { get; set; }
    public decimal LongStabilizingPressure { get; set; }
    public decimal LongWaterPressure { get; set; }
    public decimal LongRatio { get; set; }
    public string LongStatus { get; set; } = "Hesaplanmadı";
    /// <summary>
    /// These two factors default to 1.10 and 0.90 on each instance. They are not read anywhere in
    /// this file.
    /// </summary>
    public decimal GuvenlikSayisi { get; set; } = 1.10m;
    public decimal KaliciYukCarpani { get; set; } = 0.90m;
}

/// <summary>
/// One sampled point of a surface load: a plan coordinate pair and a pressure, with no units
/// enforced.
/// </summary>
public sealed class TwoDSurfaceLoadPoint
{
    public decimal X { get; set; }
    public decimal Y { get; set; }
    public decimal Pressure { get; set; }
}

/// <summary>
/// One structural element's reaction data: its names, force and moment components, applied moments,
/// centre and footprint. NormalForce and RawF1 are stored separately and neither is derived from
/// the other here.
/// </summary>
public sealed class TwoDStructuralReactionElement
{
    public string Name { get; set; } = string.Empty;
    public string SourceName { get; set; } = string.Empty;
    public string ElementType { get; set; } = string.Empty;
    public decimal NormalForce { get; set; }
    public decimal RawF1 { get; set; }
    public decimal F2 { get; set; }
    public decimal F3 { get; set; }
    public decimal M1 { get; set; }
    public decimal M2 { get; set; }
    public decimal M3 { get; set; }
    public decimal AppliedMomentX { get; set; }
    public decimal AppliedMomentY { get; set; }
    public decimal SourceLocation { get; set; }
    public decimal CenterX { get; set; }
    public decimal CenterY { get; set; }
    public decimal FootprintArea { get; set; }
    /// <summary>
    /// Starts as an empty list. FootprintArea is a separate stored value and is not computed from
    /// these points here.
    /// </summary>
    public List<FoundationPlanPoint> Footprint { get; set; } = new();
}

/// <summary>
/// Output of the two-dimensional settlement analysis: inputs echoed back, summary extremes,
/// iteration diagnostics, short- and long-term distortion measures, and the per-point grid in
/// Points. Every list starts empty and every unset number starts at zero.
/// </summary>
public sealed class TwoDSettlementResult
{
    public bool Calculated { get; set; }
    /// <summary>
    /// IsStale defaults to false with an empty StaleReason. Nothing here sets either when inputs
    /// change; that is left to the code that compares InputFingerprint.
    /// </summary>
    public bool IsStale { get; set; }
    public int CellProfileBoreholeCount { get; set; }
    public string StaleReason { get; set; } = string.Empty;
    public string InputFingerprint { get; set; } = string.Empty;
    /// <summary>
    /// These labels are plain strings stored beside the fingerprint; nothing in this class computes
    /// or compares them.
    /// </summary>
    public string InputFingerprintAlgorithm { get; set; } = "SHA256/2D-v1";
    public string SolverVersion { get; set; } = "MITC4-2D/0.11.45.0";
    public string BoreholeName { get; set; } = string.Empty;
    public string CellProfileSummary { get; set; } = string.Empty;
    public decimal GridSpacing { get; set; } = 1.00m;
    public decimal VerticalStep { get; set; } = 0.50m;
    public string LoadMode { get; set; } = "Uniform";
    public string PressureSurfaceMethod { get; set; } = "Multiplicative";
    public List<TwoDPressureProfilePoint> PressureProfileB { get; set; } = new();
    public List<TwoDPressureProfilePoint> PressureProfileL { get; set; } = new();
    public List<TwoDSurfaceLoadPoint> AppliedSurfacePoints { get; set; } = new();
    public string StructuralReactionDxfName { get; set; } = string.Empty;
    public string StructuralReactionExcelName { get; set; } = string.Empty;
    public string StructuralReactionCombination { get; set; } = string.Empty;
    public string StructuralReactionFloor { get; set; } = string.Empty;
    public string StructuralReactionCompressionConvention { get; set; } = string.Empty;
    public string StructuralReactionMomentConvention { get; set; } = string.Empty;
    public string StructuralReactionForceUnit { get; set; } = string.Empty;
    public string StructuralReactionMomentUnit { get; set; } = string.Empty;
    /// <summary>
    /// Both scale factors default to 1, so used as multipliers they leave values unchanged until
    /// set, for example 100 × 1 = 100.
    /// </summary>
    public decimal StructuralReactionForceScaleToTf { get; set; } = 1m;
    public decimal StructuralReactionMomentScaleToTfm { get; set; } = 1m;
    public string StructuralReactionDxfUnit { get; set; } = string.Empty;
    public string StructuralReactionFoundationLayer { get; set; } = string.Empty;
    public string StructuralReactionFoundationSelectionMethod { get; set; } = string.Empty;
    public List<TwoDStructuralReactionElement> StructuralReactionElements { get; set; } = new();
    /// <summary>
    /// FullContact (true), ContactAreaRatio (1) and PartialContact (false) are three unlinked
    /// fields. Anyone writing contact results must keep them agreeing.
    /// </summary>
    public bool FullContact { get; set; } = true;
    public decimal ContactAreaRatio { get; set; } = 1m;
    public string RigidCompatibilityTarget { get; set; } = string.Empty;
    public string FiniteRaftRigidityAssumption { get; set; } = "Doğrusal elastik, çatlamamış eşdeğer radye";
    /// <summary>
    /// A descriptive label only; the formula text is never evaluated here. Read as written, q = 100
    /// and q_exc = 120 would give max(0, −20) = 0.
    /// </summary>
    public string ConsolidationNetPressureRule { get; set; } = "q_net = max(0, q - q_exc)";
    public string FoundationGeometrySource { get; set; } = "Project";
    public decimal TimeYears { get; set; } = 1m;
    public string FoundationBendingLimitClass { get; set; } = "Klasik Yapılar";
    public decimal FoundationBendingLimitDenominator { get; set; } = 500m;
    /// <summary>
    /// The default 0.002 equals 1 / 500, matching FoundationBendingLimitDenominator's default.
    /// Changing either one leaves the other untouched.
    /// </summary>
    public decimal FoundationBendingAllowableBeta { get; set; } = 0.002m;
    public string FoundationBendingStatus { get; set; } = "Hesaplanmadı";
    public string TimeFoundationBendingStatus { get; set; } = "Hesaplanmadı";
    public decimal FoundationB { get; set; }
    public decimal FoundationL { get; set; }
    public decimal FoundationDepth { get; set; }
    public decimal GrossPressure { get; set; }
    public decimal NetPressure { get; set; }
    public decimal AnalysisThickness { get; set; }
    public int GridCountX { get; set; }
    public int GridCountY { get; set; }
    /// <summary>
    /// Minimum and maximum values are stored per settlement component. DifferentialSettlementCm is
    /// its own field and is not computed from them in this class.
    /// </summary>
    public decimal MinimumImmediateSettlementCm { get; set; }
    public decimal MaximumImmediateSettlementCm { get; set; }
    public decimal MinimumConsolidationSettlementCm { get; set; }
    public decimal MaximumConsolidationSettlementCm { get; set; }
    public decimal MinimumTotalSettlementCm { get; set; }
    public decimal MaximumTotalSettlementCm { get; set; }
    public decimal DifferentialSettlementCm { get; set; }
    public decimal MaximumTotalX { get; set; }
    public decimal MaximumTotalY { get; set; }
    public decimal ServiceVerticalLoad { get; set; }
    public decimal ServiceMomentX { get; set; }
    public decimal ServiceMomentY { get; set; }
    public decimal PressureProfileCenterValue { get; set; }
    public decimal AppliedUniformPressure { get; set; }
    public decimal MinimumBasePressure { get; set; }
    public decimal MaximumBasePressure { get; set; }
    public bool PartialContact { get; set; }
    public int ContactIterations { get; set; }
    public decimal ContactResidualN { get; set; }
    public decimal ContactResidualMx { get; set; }
    public decimal ContactResidualMy { get; set; }
    public bool RigidCompatibilityUsed { get; set; }
    public decimal RigidReferenceSettlementCm { get; set; }
    public decimal RigidTiltX { get; set; }
    public decimal RigidTiltY { get; set; }
    public bool FiniteRaftUsed { get; set; }
    public decimal FiniteRaftThicknessM { get; set; }
    public decimal FiniteRaftConcreteEcMpa { get; set; }
    /// <summary>
    /// The ultimate and time-dependent consolidation solves each record their own converged flag,
    /// fallback flag, iteration count and two metrics. All start at false or zero.
    /// </summary>
    public bool UltimateConsolidationConverged { get; set; }
    public bool UltimateConsolidationFallbackUsed { get; set; }
    public int UltimateConsolidationIterations { get; set; }
    public decimal UltimateConsolidationSettlementMetric { get; set; }
    public decimal UltimateConsolidationReactionMetric { get; set; }
    public bool TimeConsolidationConverged { get; set; }
    public bool TimeConsolidationFallbackUsed { get; set; }
    public int TimeConsolidationIterations { get; set; }
    public decimal TimeConsolidationSettlementMetric { get; set; }
    public decimal TimeConsolidationReactionMetric { get; set; }
    public int SolverCellCountX { get; set; }
    public int SolverCellCountY { get; set; }
    public int SolverActiveCellCount { get; set; }
    public decimal SolverGeometryAreaErrorPercent { get; set; }
    /// <summary>
    /// False by default. While it stays false, the Time* settlement and distortion fields keep
    /// their zero defaults.
    /// </summary>
    public bool TimeDependentAvailable { get; set; }
    public decimal MinimumTimeConsolidationSettlementCm { get; set; }
    public decimal MaximumTimeConsolidationSettlementCm { get; set; }
    public decimal MinimumTimeTotalSettlementCm { get; set; }
    public decimal MaximumTimeTotalSettlementCm { get; set; }
    public decimal TimeDifferentialSettlementCm { get; set; }
    /// <summary>
    /// The distortion and its reciprocal are stored separately, for example 0.002 alongside 500,
    /// and nothing here keeps them in step.
    /// </summary>
    public decimal MaximumAngularDistortion { get; set; }
    public decimal AngularDistortionReciprocal { get; set; }
    public decimal CriticalLineStartX { get; set; }
    public decimal CriticalLineStartY { get; set; }
    public decimal CriticalLineEndX { get; set; }
    public decimal CriticalLineEndY { get; set; }
    public decimal CriticalLineDeltaSettlementCm { get; set; }
    public decimal CriticalLineLengthM { get; set; }
    public decimal CornerCenterBeta { get; set; }
    public decimal CornerCenterReciprocal { get; set; }
    public decimal ColumnSpanBeta { get; set; }
    public decimal ColumnSpanReciprocal { get; set; }
    public decimal ColumnSpanRequestedM { get; set; }
    public decimal ColumnSpanUsedM { get; set; }
    public bool ColumnSpanAdjusted { get; set; }
    public decimal TimeCornerCenterBeta { get; set; }
    public decimal TimeCornerCenterReciprocal { get; set; }
    public decimal TimeColumnSpanBeta { get; set; }
    public decimal TimeColumnSpanReciprocal { get; set; }
    public decimal FoundationTiltAlongB { get; set; }
    public decimal FoundationTiltAlongL { get; set; }
    public decimal TimeMaximumAngularDistortion { get; set; }
    public decimal TimeAngularDistortionReciprocal { get; set; }
    public decimal TimeCriticalLineStartX { get; set; }
    public decimal TimeCriticalLineStartY { get; set; }
    public decimal TimeCriticalLineEndX { get; set; }
    public decimal TimeCriticalLineEndY { get; set; }
    public decimal TimeCriticalLineDeltaSettlementCm { get; set; }
    public decimal TimeCriticalLineLengthM { get; set; }
    public decimal TimeFoundationTiltAlongB { get; set; }
    public decimal TimeFoundationTiltAlongL { get; set; }
    /// <summary>
    /// Starts empty; each entry carries its own coordinates and the full set of per-point
    /// settlement components.
    /// </summary>
    public List<TwoDSettlementPointResult> Points { get; set; } = new();
}

/// <summary>
/// A position and pressure pair, collected in PressureProfileB and PressureProfileL of
/// TwoDSettlementResult.
/// </summary>
public sealed class TwoDPressureProfilePoint
{
    public decimal Position { get; set; }
    public decimal Pressure { get; set; }
}

public sealed class TwoDSettlementPointResult
{
    public decimal X { get; set; }
    public decimal Y { get; set; }
    public decimal AppliedPressure { get; set; }
    public decimal BasePressure { get; set; }
    public decimal ImmediateSettlementCm { get; set; }
    public decimal ConsolidationSettlementCm { get; set; }
    public decimal TotalSettlementCm { get; set; }
    public decimal TimeConsolidationSettlementCm { get; set; }
    public decimal TimeTotalSettlementCm { get; set; }
    public decimal RigidPlaneSettlementCm { get; set; }
}

/// <summary>
/// One laboratory reading pairing a pressure with a void ratio.
/// </summary>
public sealed class ConsolidationLaboratoryPoint
{
    public decimal PressureKpa { get; set; }
    /// <summary>
    /// An alias with no storage or conversion of its own: setting LoadKn to 50 makes PressureKpa
    /// 50, and reading it returns PressureKpa.
    /// </summary>
    public decimal LoadKn { get => PressureKpa; set => PressureKpa = value; }
    public decimal VoidRatio { get; set; }
}

/// <summary>
/// Stores the three raw blow counts for one test elevation along with corrected values.
/// </summary>
public sealed class SptRecord
{
    public decimal Elevation { get; set; }
    public int N0_15 { get; set; }
    public int N15_30 { get; set; }
    public int N30_45 { get; set; }
    public bool Refusal { get; set; }
    /// <summary>
    /// Recomputed on every read from the second and third counts only. The first count and the
    /// Refusal flag have no effect, so counts 5, 8 and 11 give N = 19.
    /// </summary>
    public int N => N15_30 + N30_45;
    /// <summary>
    /// The corrected counts are plain stored values; nothing here derives them from N.
    /// </summary>
    public decimal N60 { get; set; }
    public decimal N1_60 { get; set; }
    public decimal N1_60F { get; set; }
}

/// <summary>
/// Per-borehole summary. Status and class strings start as "Hesaplanmadı", "Belirlenmedi" or
/// "Değerlendirilmedi", and unset numbers stay zero until filled.
/// </summary>
public sealed class BoreholeAnalysisResult
{
    public bool Calculated { get; set; }
    public string SiteClass { get; set; } = "Belirlenmedi";
    public decimal N60_30 { get; set; }
    public decimal BearingCharacteristic { get; set; }
    public decimal BearingDesign { get; set; }
    public string BearingStatus { get; set; } = "Hesaplanmadı";
    public decimal ImmediateSettlementCm { get; set; }
    public string ImmediateSettlementStatus { get; set; } = "Hesaplanmadı";
    public decimal MvConsolidationSettlementCm { get; set; }
    public decimal IndexConsolidationSettlementCm { get; set; }
    /// <summary>
    /// The two method-specific consolidation values, this combined value and ConsolidationMethod
    /// are independent fields; nothing here selects between them.
    /// </summary>
    public decimal ConsolidationSettlementCm { get; set; }
    public string ConsolidationMethod { get; set; } = string.Empty;
    public decimal TotalSettlementCm { get; set; }
    public decimal TotalAllowableSettlementCm { get; set; }
    public string SettlementStatus { get; set; } = "Hesaplanmadı";
    public string SlidingResultX { get; set; } = "Hesaplanmadı";
    public string SlidingResultY { get; set; } = "Hesaplanmadı";
    public string SwellingPotential { get; set; } = "Değerlendirilmedi";
    public int SwellingPressureWarningCount { get; set; }
    public bool LiquefactionExists { get; set; }
    /// <summary>
    /// Starts as an empty list, so it can be read before any liquefaction result is stored.
    /// </summary>
    public List<string> LiquefyingSptNames { get; set; } = new();
    public decimal LiquefactionSettlementCm { get; set; }
    public decimal LiquefactionPotentialIndex { get; set; }
    public string LiquefactionPotentialClass { get; set; } = "Hesaplanmadı";
    public decimal VsLiquefactionPotentialIndex { get; set; }
    public string VsLiquefactionPotentialClass { get; set; } = "Hesaplanmadı";
    public bool VsLiquefactionCalculated { get; set; }
    public bool VsLiquefactionExists { get; set; }
    public string VsLiquefactionStatus { get; set; } = "Hesaplanmadı";
    public decimal VsLiquefactionMinimumFs { get; set; }
    public decimal VsLiquefactionCriticalDepth { get; set; }
    public string VsLiquefactionMethod { get; set; } = "Andrus–Stokoe (2000)";
    public decimal SubgradeModulus { get; set; }
    public decimal SptBearingQaKpa { get; set; }
    public decimal SptBearingQaTm2 { get; set; }
    public decimal SptBearingAverageN { get; set; }
    /// <summary>
    /// Flag and value are stored separately, and setting SptBearingManualN does not turn the flag
    /// on. The same pattern holds for SptSettlementUseManualN60 and SptSettlementManualN60.
    /// </summary>
    public bool SptBearingUseManualN { get; set; }
    public decimal SptBearingManualN { get; set; }
    public decimal SptBearingKd { get; set; }
    public decimal SptBearingZoneTop { get; set; }
    public decimal SptBearingZoneBottom { get; set; }
    public decimal SptSettlementCm { get; set; }
    /// <summary>
    /// Defaults to 40, unlike most numeric results here, which start at zero.
    /// </summary>
    public decimal SptSettlementYears { get; set; } = 40m;
    public string SptSettlementSoilType { get; set; } = string.Empty;
    public decimal SptSettlementAverageN60 { get; set; }
    public bool SptSettlementUseManualN60 { get; set; }
    public decimal SptSettlementManualN60 { get; set; }
    public decimal SptSettlementAdjustedN60 { get; set; }
    public decimal SptSettlementIc { get; set; }
    public decimal SptSettlementFsh { get; set; }
    public decimal SptSettlementZ1 { get; set; }
    public decimal SptSettlementDz { get; set; }
    public decimal SptSettlementF1 { get; set; }
    public decimal SptSettlementFtc { get; set; }
    public decimal SptSettlementQnetKpa { get; set; }
    public bool SptSettlementDynamicLoading { get; set; }
    public string SptModuleNote { get; set; } = string.Empty;
}

/// <summary>
/// A small outcome record holding a GorselSinirDurumu value, a byte total kept as a long, a count,
/// a flag and a message that starts as an empty string.
/// </summary>
public sealed class GommeSonucu
{
    public GorselSinirDurumu Durum { get; set; }
    public long ToplamBayt { get; set; }
    public int Adet { get; set; }
    public bool Gomuldu { get; set; }
    public string Mesaj { get; set; } = "";
}
