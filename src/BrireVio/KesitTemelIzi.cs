/*
 * Finds the range of S values over which a straight line crosses a polygon, and returns it as (s0,
 * s1) or null. Hesapla runs the line through the lowest-S and highest-S wells. TekKuyu runs it
 * through one well, along a direction that Dogrultu takes from the polygon's minimum-area bounding
 * rectangle. Both keep every edge hit as an S value and return the smallest and largest.
 */
using System.Linq;

namespace BrireVio;

internal static class KesitTemelIzi
{

    internal readonly record struct Kuyu(double S, double X, double Y);

    internal static (double s0, double s1)? Hesapla(

        System.Collections.Generic.IReadOnlyList<Kuyu> kuyular, System.Collections.Generic.IReadOnlyList<BrireVio.Models.VnNokta> poligon)
    {
        if (kuyular.Count < 2 || poligon.Count < 3) return null;
        // After sorting, only the first and last wells define the line, so wells in between have
        // no effect on the result.
        var sirali = kuyular.OrderBy(k => k.S).ToList();
        var p0 = sirali[0]; var p1 = sirali[^1];
        double dS = p1.S - p0.S, dX = p1.X - p0.X, dY = p1.Y - p0.Y;
        if (System.Math.Abs(dS) < 1e-6 || dX*dX + dY*dY < 1e-6) return null;
        // The direction is displacement per unit S, so t is itself an S offset. For example, wells
        // at S=0 (0,0) and S=10 (10,0) give (1,0), and a square spanning x 2..6 yields (2,6).
        double cx = dX / dS, cy = dY / dS;
        var tlar = new System.Collections.Generic.List<double>();
        for (int i = 0; i < poligon.Count; i++)
        {
            var a = poligon[i]; var b = poligon[(i + 1) % poligon.Count];
            double ex = b.X - a.X, ey = b.Y - a.Y;
            // Solves p0 + t·c = a + u·e by Cramer's rule; a near-zero determinant means the edge
            // is parallel to the line, so it is skipped.
            double den = cx * (-ey) - cy * (-ex);
            if (System.Math.Abs(den) < 1e-12) continue;
            double rx = a.X - p0.X, ry = a.Y - p0.Y;
            double t = (rx * -ey - ry * -ex) / den;
            double u = (cx * ry - cy * rx) / den;
            // A u outside [0,1] puts the hit on the edge's extension, not on the edge itself.
            if (u < -1e-9 || u > 1 + 1e-9) continue;
            tlar.Add(p0.S + t);
        }
        // A line that only touches a vertex gets two equal hits, and the span check below rejects
        // them.
        if (tlar.Count < 2) return null;
       var sm = tlar.Min(); var sb = tlar.Max();
        return sb - sm < 1e-3 ? null : (sm, sb);
    }
    
    internal static (double s0, double s1)? TekKuyu(
    Kuyu k,
    System.Collections.Generic.IReadOnlyList<BrireVio.Models.VnNokta> poligon,
    bool uzunKenar = false)
    {
        if (poligon.Count < 3) return null;
       
        // The direction here is a unit vector, so t is a plain distance added to the well's S.
        var (cx, cy) = Dogrultu(poligon, uzunKenar);
        
        var tlar = new System.Collections.Generic.List<double>();
        for (int i = 0; i < poligon.Count; i++)
        {
            var a = poligon[i]; var b = poligon[(i + 1) % poligon.Count];
            double ex = b.X - a.X, ey = b.Y - a.Y;
            double den = cx * (-ey) - cy * (-ex);
            if (System.Math.Abs(den) < 1e-12) continue;
            double rx = a.X - k.X, ry = a.Y - k.Y;
            double t = (rx * -ey - ry * -ex) / den;   // S_k'ye göre uzaklık
            double u = (cx * ry - cy * rx) / den;     // kenar üzerindeki konum
            if (u < -1e-9 || u > 1 + 1e-9) continue;
            tlar.Add(k.S + t);
        }
        if (tlar.Count < 2) return null;
        double sm = tlar.Min(), sb = tlar.Max();
        // Aralık sıfırsa veya negatifse (gövde geçersiz) null — güvenli düşüş
        return sb - sm < 1e-3 ? null : (sm, sb);
    }

    /// Poligonun ana doğrultusu: uzunKenar=false → dar/kalın yön (gövdenin kalınlığı),
    /// uzunKenar=true → uzun/ince yön.

    
    internal static (double cx, double cy) Dogrultu(
        System.Collections.Generic.IReadOnlyList<BrireVio.Models.VnNokta> poligon, bool uzunKenar)
    {
        // If every edge is shorter than 1e-9, nothing is updated and the defaults (1,0) and (0,1)
        // are returned.
        double enDar = double.MaxValue;
        (double, double) kalin = (1, 0), uzun = (0, 1);
        for (int i = 0; i < poligon.Count; i++)
        {
            var a = poligon[i]; var b = poligon[(i + 1) % poligon.Count];
            double ex = b.X - a.X, ey = b.Y - a.Y;
            double m = System.Math.Sqrt(ex * ex + ey * ey);
            if (m < 1e-9) continue;
            double ux = ex / m, uy = ey / m;       // kenar birim
            double nx = -uy, ny = ux;              // kenara dik
            double a1 = double.MaxValue, b1 = double.MinValue, a2 = double.MaxValue, b2 = double.MinValue;
            foreach (var v in poligon)
            {
                double pj = v.X * ux + v.Y * uy;
                double qj = v.X * nx + v.Y * ny;
                if (pj < a1) a1 = pj; if (pj > b1) b1 = pj;
                if (qj < a2) a2 = qj; if (qj > b2) b2 = qj;
            }
            double gen = b1 - a1, tk = b2 - a2;
            // Each edge direction gives a rectangle around all vertices, and the smallest area
            // wins; on ties within 1e-9 the earlier edge is kept.
            if (gen * tk < enDar - 1e-9)
            {
                enDar = gen * tk;
                // dar yön kalın, uzun yön = ona dik
                kalin = gen <= tk ? (ux, uy) : (nx, ny);
                uzun = gen <= tk ? (nx, ny) : (ux, uy);
            }
        }
        var sonuc = uzunKenar ? uzun : kalin;
        // Makes x non-negative, or y when x is about zero, so the result does not depend on the
        // polygon's winding.
        if (sonuc.Item1 < -1e-12 || (System.Math.Abs(sonuc.Item1) <= 1e-12 && sonuc.Item2 < 0))
            sonuc = (-sonuc.Item1, -sonuc.Item2);
        return sonuc;
    }    
}
