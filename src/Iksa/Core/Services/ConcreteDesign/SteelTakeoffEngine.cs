/*
 * Input and result types for a steel wall accessory takeoff. The input defaults to 30 m of
 * frontage and 2 percent steel waste. The result collects line items, tender items, warnings and
 * order totals.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class SteelWallAccessoriesTakeoffInput
{
    public double FrontageLengthM { get; set; } = 30;
    public double SteelWastePercent { get; set; } = 2;
    public bool IncludeTenderPoz { get; set; }
}

public sealed class SteelWallAccessoriesTakeoffResult
{
    public List<TakeoffLineItem> Items { get; } = new();
    public List<TenderPozItem> TenderPozItems { get; } = new();
    public List<string> Warnings { get; } = new();
    public double SoldierSteelOrderKg { get; set; }
    public double LaggingVolumeM3 { get; set; }
    public double WalerSteelOrderKg { get; set; }
}
