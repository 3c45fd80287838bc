using System.Collections.Generic;

namespace Renvefen.Core.Uygulama;

/// <summary>Çalışma alanı anlık görüntüsü. Segment listesi (x1,y1,x2,y2,rol,
/// kilitli), bölge atamaları (x,y,tür,kaynak,k) ve açıklama.</summary>
public sealed class WorkspaceSnapshot
{
    /// <summary>
    /// The tuple is positional, so producers and readers must agree on element order.
    /// </summary>
    public List<(double, double, double, double, SegmentRole, bool)> Segments { get; init; } = new();

    public List<(double, double, RegionKind, int, double)> Assignments { get; init; } = new();

    public string Description { get; init; } = string.Empty;
}
