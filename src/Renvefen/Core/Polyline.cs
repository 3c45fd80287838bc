using System.Collections.Generic;

namespace Renvefen.Core;

public sealed partial class Polyline {
    /// <summary>Profilin verildiği x yayılımı içindeki kırma x'leri dizi sırasında, artan.</summary>
    public IEnumerable<double> BreakXsBetween(double a, double b) {
        foreach (var p in points)
            if (p.X > a + 1e-9 && p.X < b - 1e-9) yield return p.X;
    }

    /// <summary>İki profilin (a, b) aralığında birbirini kestiği x'leri artan sırada döndürür.</summary>
    public IEnumerable<double> CrossingXs(Polyline other, double a, double b) {
        var xs = new List<double> { a, b };
        xs.AddRange(BreakXsBetween(a, b));
        xs.AddRange(other.BreakXsBetween(a, b));
        xs.Sort();
        for (var k = 0;k < xs.Count - 1;k++) {
            var x0 = xs[k]; var x1 = xs[k + 1];
            // Skips coincident cut points, such as a break at a or one shared by both profiles, so
            // no zero-width interval is tested.
            if (x1 - x0 < 1e-9) continue;
            var d0 = YAt(x0) - other.YAt(x0); var d1 = YAt(x1) - other.YAt(x1);
            if (d0 == 0 || (d0 < 0) == (d1 < 0)) continue;
            // Both profiles are linear between cut points, so the gap is too. For example, d0 = 2
            // and d1 = -1 give t = 2/3.
            var t = d0 / (d0 - d1);
            yield return x0 + t * (x1 - x0);
        }
    }
}
