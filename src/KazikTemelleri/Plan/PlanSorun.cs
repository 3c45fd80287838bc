/*
 * Plain data holders that pair a plan result with positioned text issues, (x, y, cap) entries and
 * nested lists of Nk.
 */
using System.Collections.Generic;

namespace KazikTemelleri.Plan;

public sealed class PlanSorunu
{
    public string Metin { get; set; } = "";
    public double XM { get; set; }
    public double YM { get; set; }
}

public sealed class EslemeliPlanSonucu
{
    public UstYapiPlanSonucu Plan { get; } = new();
    /// <summary>
    /// These get-only lists start empty, so callers add items to them instead of replacing them.
    /// </summary>
    public List<PlanSorunu> Sorunlar { get; } = new();
    public List<(double x, double y, double cap)> Kaziklar { get; } = new();
    public List<List<Nk>> RadyeBosluklari { get; } = new();
}
