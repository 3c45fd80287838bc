/*
 * Yields the x of each region point strictly inside (a, b), with 1e-9 margins, after calling
 * ensurePoints.
 */
using System.Collections.Generic;

namespace Renvefen.Core;

public sealed partial class Region {
    public IEnumerable<double> BreakXsBetween(double a, double b) {
        ensurePoints();
        foreach (var p in ptsI) if (p.X > a+1e-9 && p.X < b-1e-9) yield return p.X;
    }
}
