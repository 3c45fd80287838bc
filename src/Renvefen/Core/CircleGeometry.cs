using System;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Kayma dairesinin alt yayı ile doğru parçaları ve çok çizgiler arasındaki kesişim geometrisi.
/// </summary>
public static partial class CircleGeometry
{
    /// <summary>Merkezin altındaki dairenin x'teki yüksekliği; yay alanının dışı <see cref="double.NaN"/>.</summary>
    public static double LowerArcY(double cx, double cy, double r, double x)
    {
        // With centre (0, 10), r = 5 and x = 3, the height is 10 − 4 = 6. The result is NaN when
        // |x − cx| > r.
        double dx = x - cx;
        double d2 = r * r - dx * dx;
        return d2 < 0 ? double.NaN : cy - Math.Sqrt(d2);
    }

    /// <summary>
    /// A→B segmenti ile dairenin alt yayının kesişimlerinin x'leri.
    /// </summary>
    public static IEnumerable<double> IntersectSegmentWithLowerArc(
        Pt a, Pt b, double cx, double cy, double r)
    {
        // Coordinates are taken relative to the centre, u = x − cx.
        double ua = a.X - cx, ub = b.X - cx, uq = ub - ua;

        if (Math.Abs(uq) > 1e-12)
        {
            // Doğru: y − cy = m·u + k; daire denklemine konunca u için ikinci derece denklem.
            double m = (b.Y - a.Y) / uq;
            double k = a.Y - cy - m * ua;
            // Substituting y' = m·u + k into u² + y'² = r² gives (1 + m²)u² + 2mk·u + k² − r² = 0.
            double qa = 1 + m * m, qb = 2 * m * k, qc = k * k - r * r;
            double disc = qb * qb - 4 * qa * qc;
            // When disc is 0 both roots coincide and the same x is returned twice.
            // IntersectPolylineWithLowerArc removes the duplicate.
            if (disc >= 0)
            {
                double s = Math.Sqrt(disc);
                foreach (var u in new[] { (-qb - s) / (2 * qa), (-qb + s) / (2 * qa) })
                {
                    double t = (u - ua) / uq;
                    // t is the position along A→B, and the 1e-9 margin keeps hits that fall
                    // exactly on the endpoints.
                    if (t < -1e-9 || t > 1 + 1e-9) continue;
                    // Yalnızca merkezin altındaki (alt yay) kesişimler.
                    double yt = a.Y + t * (b.Y - a.Y);
                    // A hit exactly at centre height counts as part of the lower arc.
                    if (yt <= cy)
                        yield return a.X + t * (b.X - a.X);
                }
            }
        }
        else if (r * r - ua * ua >= 0)
        {
            // Düşey segment: yay yüksekliği segmentin y aralığındaysa kesişir.
            double yArc = cy - Math.Sqrt(r * r - ua * ua);
            double lo = Math.Min(a.Y, b.Y), hi = Math.Max(a.Y, b.Y);
            if (yArc >= lo - 1e-9 && yArc <= hi + 1e-9)
                yield return a.X;
        }
    }

    /// <summary>Çok çizginin segmentleri ile alt yayın kesişimleri, x'e göre sıralı ve tekrarsız.</summary>
    public static List<double> IntersectPolylineWithLowerArc(Polyline line, double cx, double cy, double r)
    {
        var xs = new List<double>();
        // A line with fewer than two points yields no intersections.
        for (int i = 0; i < line.Count - 1; i++)
            foreach (double x in IntersectSegmentWithLowerArc(line.Points[i], line.Points[i + 1], cx, cy, r))
                xs.Add(x);
        xs.Sort();
        // Komşu segmentlerin ortak köşesinde aynı kesişim iki kez bulunabilir;
        // sıfır genişlikli dilim oluşmasın diye tekrarlar atılır.
        for (int i = xs.Count - 1; i > 0; i--)
            if (Math.Abs(xs[i] - xs[i - 1]) < 1e-7) xs.RemoveAt(i);
        return xs;
    }
}
