/*
 * Collects candidate points on the ground surface within the open range (xMin, xMax), passing each
 * through inside with a shared seen set. An ordinary vertex is used as it is. A pair of vertices
 * forming a vertical step is replaced by a point just beside the lower corner, three points up the
 * step's middle x, and the upper corner.
 */
using System;
using System.Collections.Generic;

namespace Renvefen.Core;

public static partial class SurfaceSearch {
    /// <summary>Yüzeydeki x aralığı içindeki aday noktaları döndürür; düşey basamaklarda
    /// basamağın alt köşesi ve basamak boyunca ara noktalar da eklenir.</summary>
    public static IEnumerable<(double X, double Y)> CandidateXs(SlopeModel m, double xMin, double xMax) {
        var pts = m.GroundSurface.Points;
        var seen = new HashSet<(long X, long Y)>();
        for (var i = 0;i < pts.Count;i++) {
            // A step means the next vertex is within 1e-3 in x but more than 1e-3 away in y.
            var dup = i+1 < pts.Count && Math.Abs(pts[i+1].X-pts[i].X) <= 1e-3 && Math.Abs(pts[i+1].Y-pts[i].Y) > 1e-3;
            if (dup) {
                var P = pts[i].Y < pts[i+1].Y ? pts[i] : pts[i+1];
                var Q = pts[i].Y < pts[i+1].Y ? pts[i+1] : pts[i];
                var dir = P.X >= Q.X ? 1.0 : -1.0;
                // With dir 1 (lower point at or right of the upper one), x is the larger x plus
                // 1e-5. Otherwise it is the smaller x minus 1e-5. For example, P.X = 10 and Q.X =
                // 9.9995 give 10.00001.
                var x = Math.Max(P.X, Q.X)*(dir > 0 ? 1 : 0)+Math.Min(P.X, Q.X)*(dir <= 0 ? 1 : 0)+dir*1e-5;
                if (x > xMin && x < xMax && inside(x, P.Y, seen)) yield return (x, P.Y);
                var xs = (P.X+Q.X)/2;
                if (xs > xMin && xs < xMax)
                    foreach (var f in new[] { 0.25, 0.5, 0.75 }) {
                        var y = P.Y+(Q.Y-P.Y)*f;
                        if (inside(xs, y, seen)) yield return (xs, y);
                    }
                if (Q.X > xMin && Q.X < xMax && inside(Q.X, Q.Y, seen)) yield return (Q.X, Q.Y);
                // Skips the step's second vertex, since the step points already cover it.
                i++;
            } else if (pts[i].X > xMin && pts[i].X < xMax && inside(pts[i].X, pts[i].Y, seen))
                yield return (pts[i].X, pts[i].Y);
        }
    }
}
