using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

public sealed partial class GeometryGraph {
    /// <summary>Düğüme değen bölgeler (düğüm çevriminde bulunanlar).</summary>
    public IEnumerable<Region> RegionsTouching(int node) => regionsContaining(node);

    /// <summary>Düğüm çevriminde e düğümü bulunan bölgeleri döndürür.</summary>
    private IEnumerable<Region> regionsContaining(int e) {
        foreach (var reg in Regions)
            if (reg.NodeCycle.Contains(e)) yield return reg;
    }
    /// <summary>Aynı x yayılımını paylaşıp m'nin altına ya da üstüne bitişen bölgeleri döndürür.</summary>
    private IEnumerable<Region> regionsTouching(Region m) {
        // Tolerance is 2% of m's width with a floor of 1e-4. For example, a width of 10 gives 0.2.
        var tol = Math.Max((m.MaxX-m.MinX)*0.02, 1e-4);
        // Both x edges must match, and one region's bottom must meet the other's top. m itself is
        // excluded.
        foreach (var reg in Regions)
            if (!ReferenceEquals(reg, m) && Math.Abs(reg.MinX-m.MinX) <= tol && Math.Abs(reg.MaxX-m.MaxX) <= tol
                && (Math.Abs(reg.MinY-m.MaxY) <= tol || Math.Abs(reg.MaxY-m.MinY) <= tol))
                yield return reg;
    }
}
