/*
 * Declares the input settings and per-row output quantities for an anchor takeoff. The inputs are
 * the frontage length, stock bar length, head allowance, steel and grout waste percentages, and
 * optional unit prices behind the IncludeTenderPoz and IncludeApproximateCost switches. Each
 * output row holds, for one anchor, its count along the frontage, drill length, steel weight,
 * grout volume, and head and stressing counts.
 */
using Iksa.Core;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class AnchorTakeoffInput
{
    /// <summary>Frontage length (m) along which the anchors are placed.</summary>
    public double FrontageLengthM { get; set; } = 30.0;
    /// <summary>
    /// The defaults are 12 m stock bars, a 0.5 m head allowance, 3 percent steel waste and 15
    /// percent grout waste.
    /// </summary>
    public double StockBarLengthM { get; set; } = 12.0;
    public double HeadAllowanceM { get; set; } = 0.5;
    public double SteelWastePercent { get; set; } = 3.0;
    public double GroutWastePercent { get; set; } = 15.0;
    public bool IncludeTenderPoz { get; set; }
    public bool IncludeApproximateCost { get; set; }
    /// <summary>
    /// The unit prices default to zero, so any cost built from them stays zero until they are set.
    /// </summary>
    public double DrillingUnitPriceTlPerM { get; set; }
    public double SteelUnitPriceTlPerTon { get; set; }
    public double GroutUnitPriceTlPerM3 { get; set; }
    public double HeadUnitPriceTlPerPiece { get; set; }
    public double StressingUnitPriceTlPerPiece { get; set; }
}

public sealed class AnchorRowTakeoff
{
    public int AnchorNumber { get; set; }
    public double DepthM { get; set; }
    public int CountAlongFrontage { get; set; }
    public double TotalLengthPerAnchorM { get; set; }
    public double DrillLengthTotalM { get; set; }
    public double SteelWeightTotalKg { get; set; }
    public double GroutVolumeTotalM3 { get; set; }
    public int HeadCount { get; set; }
    public int StressingCount { get; set; }
    public bool Passive { get; set; }
}
