namespace Estimating;

internal sealed class CostItems
{
    public int Floors { get; init; }
    public int Rooms { get; init; }
    public long BaseCost { get; init; }
    public long WallCost { get; init; }
    public long RoofCost { get; init; }
    public long FloorCost { get; init; }
    public long FoundationCost { get; init; }
    public long ElectricalCost { get; init; }
    public long PlumbingCost { get; init; }
    public long HeatingCost { get; init; }

    /// <summary>
    /// Eight flags each add one cost; the other flags never change the total, and no flags set
    /// gives 0. With only IncludeCharts and IncludeRevisions, BaseCost 300000 plus WallCost 250000
    /// gives 550000.
    /// </summary>
    public long Total(ExportFlags options)
    {
        long total = 0;
        if (options.IncludeCharts) total += BaseCost;
        if (options.IncludeRevisions) total += WallCost;
        if (options.IncludeMaterials) total += RoofCost;
        if (options.IncludeFormulas) total += FloorCost;
        if (options.IncludeComments) total += FoundationCost;
        if (options.IncludeLinks) total += ElectricalCost;
        if (options.IncludeHeaders) total += PlumbingCost;
        if (options.IncludeFooters) total += HeatingCost;
        return total;
    }
}
