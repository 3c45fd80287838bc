/*
 * Holds a building's floor and room counts and its per-component costs, and sums only the costs
 * whose matching export option is switched on.
 */
namespace Estimating;

internal sealed class CostItems
{
    public int Floors { get; set; }
    public int Rooms { get; set; }
    public long BaseCost { get; set; }
    public long WallCost { get; set; }
    public long RoofCost { get; set; }
    public long FloorCost { get; set; }
    public long FoundationCost { get; set; }
    public long ElectricalCost { get; set; }
    public long PlumbingCost { get; set; }
    public long HeatingCost { get; set; }

    /// <summary>
    /// Starts at zero and adds one fixed cost per set flag. For example, BaseCost 100 and WallCost
    /// 50 with only IncludeCharts and IncludeRevisions set give 150, and no flags give 0. Floors
    /// and Rooms never enter the sum.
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
