/*
 * Declares plain mutable data holders for a pile takeoff: one input class whose initializers give
 * a working default setup, and three result shapes for a lap plan, a quantity line and a tender
 * line. No type here carries logic or validation, so whoever fills these objects must keep any
 * range or consistency rule.
 */
using System.IO.Compression;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Kazıklı Temel sadece imalat/metraj blokları için kullanıcı girdileri.</summary>
public sealed class PileTakeoffInput
{
    /// <summary>
    /// Row count defaults to one, but as an int it can still be set to zero or below, and nothing
    /// here rejects that.
    /// </summary>
    public int WalerRowCount { get; set; } = 1;
    /// <summary>
    /// Units follow the suffix: M is metres, Cm is centimetres and Mm is millimetres. So the 20.00
    /// here is metres, the 7.5 cover below is centimetres and a diameter of 16 is millimetres.
    /// </summary>
    public double PileLengthM { get; set; } = 20.00;
    public double FretSiklastirmaBoyuM { get; set; }
    public double FretSiklastirmaAralikCm { get; set; }
    public double PileSpacingM { get; set; } = 0.90;
    public bool SekantSasirtmali { get; set; }
    public double FrontageLengthM { get; set; } = 30.00;
    /// <summary>
    /// Nullable, so an unset count (null) stays distinguishable from an explicit zero.
    /// </summary>
    public int? KazikAdedi { get; set; }
    public double StockBarLengthM { get; set; } = 12.00;
    public double LapLengthMultiplier { get; set; } = 60.0;
    /// <summary>
    /// These are percent values, so the default 3.0 stands for three percent rather than a 0.03
    /// fraction.
    /// </summary>
    public double SteelWastePercent { get; set; } = 3.0;
    public double ConcreteWastePercent { get; set; } = 5.0;
    public double RingStartDepthM { get; set; } = 2.00;
    public double ZRodStartDepthM { get; set; } = 3.00;
    public double ZRodIntervalM { get; set; } = 6.00;
    public double ZRodDiameterMm { get; set; } = 16;
    public int ZRodBarsPerBay { get; set; } = 2;
    public double ZRodArmLengthCm { get; set; } = 40.0;
    public double ZRodBendAngleDegree { get; set; } = 45.0;
    public double WalerDowelDiameterMm { get; set; } = 16;
    public int WalerDowelCountPerPile { get; set; } = 2;
    public double WalerDowelEmbedmentCm { get; set; } = 25.0;
    public bool DiyaframMi { get; set; } = false;
    public double DiyaframKalinlikM { get; set; } = 0.65;
    public double DiyaframAnoGenisligiM { get; set; } = 2.80;
    public double DiyaframPaspayiCm { get; set; } = 7.5;
    public double DiyaframDuseyCapMm { get; set; } = 20;
    public double DiyaframDuseyAralikCm { get; set; } = 15.0;
    public double DiyaframYatayCapMm { get; set; } = 14;
    public double DiyaframYatayAralikCm { get; set; } = 15.0;
    public double DiyaframEtriyeCapMm { get; set; } = 10;
    public double DiyaframEtriyeAralikCm { get; set; } = 20.0;
    public double DiyaframCirozCapMm { get; set; } = 14;
    public double DiyaframCirozAralikCm { get; set; } = 60.0;
    public double DiyaframKaldirmaCapMm { get; set; } = 20;
    public double RingIntervalM { get; set; } = 4.00;
    public double RingDiameterMm { get; set; } = 16;
    public double RingWeldAllowancePhi { get; set; } = 10.0;
    public double StirrupHookAllowancePhiPerHook { get; set; } = 15.0;
    /// <summary>
    /// Capping and waler sizes and counts have no initializer and start at zero, apart from the 4.0
    /// cm capping cover below.
    /// </summary>
    public double CappingBeamWidthM { get; set; }
    public double CappingBeamHeightM { get; set; }
    public double CappingCoverCm { get; set; } = 4.0;
    public double CappingBarDiameterMm { get; set; }
    public int CappingTopBarCount { get; set; }
    public int CappingBottomBarCount { get; set; }
    public int CappingSideCountPerFace { get; set; }
    public double CappingSideDiameterMm { get; set; }
    public double CappingStirrupDiameterMm { get; set; }
    public double CappingStirrupSpacingCm { get; set; }
    public int WalerTopCount { get; set; }
    public int WalerBottomCount { get; set; }
    public int WalerSideCountPerFace { get; set; }
    public double WalerTopBottomDiameterMm { get; set; }
    public double WalerSideDiameterMm { get; set; }
    /// <summary>
    /// Both flags start false, and every price and cost below starts at zero.
    /// </summary>
    public bool IncludeTenderPoz { get; set; }
    public bool IncludeApproximateCost { get; set; }
    public double SteelUnitPriceTlPerTon { get; set; }
    public double ConcreteUnitPriceTlPerM3 { get; set; }
    public double DrillingUnitPriceTlPerM { get; set; }
    public double MobilizationAndSiteSetupCostTl { get; set; }
    public double SurveyingSettingOutServiceCostTl { get; set; }
}

/// <summary>
/// Describes the laps of one continuous bar line. The M-suffixed values are metres, and the two
/// counts are whole pieces and whole laps.
/// </summary>
public sealed class LapPlan
{
    public double RequiredNetLengthM { get; set; }
    public double StockBarLengthM { get; set; }
    public double LapLengthM { get; set; }
    public int PieceCountPerContinuousLine { get; set; }
    public int LapCountPerContinuousLine { get; set; }
    public double RequiredCutLengthPerContinuousLineM { get; set; }
}

/// <summary>Tek satır kg / adet / poz.</summary>
public sealed class TakeoffLineItem
{
    /// <summary>
    /// Strings default to empty rather than null.
    /// </summary>
    public string Group { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public double DiameterMm { get; set; }
    public int PieceCount { get; set; }
    public double TotalLengthM { get; set; }
    public double UnitWeightKgPerM { get; set; }
    /// <summary>
    /// WeightKg is stored on its own rather than derived from TotalLengthM and UnitWeightKgPerM, so
    /// nothing here keeps the three consistent.
    /// </summary>
    public double WeightKg { get; set; }
    /// <summary>
    /// Quantity pairs with Unit, whose text this class does not restrict.
    /// </summary>
    public double Quantity { get; set; }
    public string Unit { get; set; } = string.Empty;
    public string PozNumber { get; set; } = string.Empty;
    public string PozDescription { get; set; } = string.Empty;
    public string Notes { get; set; } = string.Empty;
}

/// <summary>İhale pozları satırı.</summary>
public sealed class TenderPozItem
{
    /// <summary>
    /// Carries the same poz number, description, unit and quantity fields as a line item but no
    /// weights or lengths, and its strings also default to empty.
    /// </summary>
    public string PozNumber { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string Unit { get; set; } = string.Empty;
    public double Quantity { get; set; }
    public string Notes { get; set; } = string.Empty;
}
