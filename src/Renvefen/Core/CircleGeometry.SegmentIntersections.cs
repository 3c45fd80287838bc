/*
 * Finds where the segment P0–P1 crosses the circle of radius r about (cx, cy) by solving the
 * quadratic in the segment parameter t. It keeps only roots on the segment that lie at or below
 * the centre's y.
 */
using System;
using System.Collections.Generic;

namespace Renvefen.Core;

public static partial class CircleGeometry {
    /// <summary>Çemberin alt yarısının P0–P1 segmentiyle kesişimlerindeki x'leri döndürür.</summary>
    public static IEnumerable<double> SegmentIntersections(
        Pt P0, Pt P1, double cx, double cy, double r) {
        var ddx = P1.X-P0.X; var ddy = P1.Y-P0.Y;
        var fx = P0.X-cx; var fy = P0.Y-cy;
        // These are the coefficients of a·t²+b·t+c=0 for the distance |P0+t·(P1−P0)−C| equal to r;
        // a is zero when the segment has no length.
        var a = ddx*ddx+ddy*ddy; var b = 2*(fx*ddx+fy*ddy); var c = fx*fx+fy*fy-r*r;
        if (a < 1e-15) yield break;
        var d = b*b-4*a*c; if (d < 0) yield break;
        var s = Math.Sqrt(d);
        // A tangent gives d = 0, so both roots are equal and that x is yielded twice.
        foreach (var t in new[] { (-b-s)/(2*a), (-b+s)/(2*a) })
            if (t >= -1e-9 && t <= 1+1e-9 && P0.Y+t*ddy <= cy+1e-9)
                yield return P0.X+t*ddx;
    }
}
