/*
 * Turns an ordered list of table points into a stone-wall cross-section polygon, or into a failed
 * reading whose reason text explains the rejection. Coz drops repeated points and rejects shapes
 * that cross themselves, enclose no area, have an out-of-range height or have a pointed top. It
 * then shifts the polygon so its lowest and leftmost extents sit at zero, and measures height, top
 * width, base width and area. Warnings gathered along the way travel in the result. Tablola goes
 * the other way and lists an alternative's polygon as table rows, while KendiniKesiyor and Kesisir
 * supply the crossing test and Bos builds every rejected result.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// TAŞ DUVAR: tablodaki serbest kesit noktalarından poligon okuma.
///
/// <para>Tablodaki noktalar SIRALI bir yol belirtir; baştaki ve sondaki nokta
/// kapatılarak poligona çevrilir. Tepe yatay bir yüzey olmalıdır.</para>
/// </summary>
public static class RetainingKesitNoktalari
{
    public static TasKesitOkuma Coz(System.Collections.Generic.IReadOnlyList<(double x, double y)>? noktalar)
    {
        // Null or fewer than three entries fail at once; a closing point that repeats the first is
        // still counted here, so a closed triangle needs four entries.
        if (noktalar == null || noktalar.Count < 3)
            return Bos("En az ÜÇ nokta gerekir; iki noktadan kesit olmaz.");

        var yon = new System.Collections.Generic.List<string>();
        var poly = noktalar.Select(p => new RPoint(p.x, p.y)).ToList();

        // Ardışık tekrarlar.
        var tek = new System.Collections.Generic.List<RPoint> { poly[0] };
        // Only consecutive repeats within 1e-9 on both axes are dropped; each point is compared
        // with the last kept one, not with the raw previous entry.
        for (int i = 1; i < poly.Count; i++)
            if (Math.Abs(poly[i].X - tek[^1].X) >= 1e-9 || Math.Abs(poly[i].Y - tek[^1].Y) >= 1e-9)
                tek.Add(poly[i]);
        // İlk ve son aynıysa (kapalı) sondakini at.
        if (tek.Count >= 3
            && Math.Abs(tek[^1].X - tek[0].X) < 1e-9 && Math.Abs(tek[^1].Y - tek[0].Y) < 1e-9)
            tek.RemoveAt(tek.Count - 1);

        if (tek.Count < 3)
            return Bos("Tekrarlar ayıklandıktan sonra üç noktadan az kaldı.");
        // The difference counts both dropped consecutive repeats and a removed closing point, so a
        // closed ring of five entries whose last equals its first yields a note of one removed
        // point.
        if (tek.Count != noktalar.Count)
            yon.Add(OrtakDil.K("{0} yinelenen nokta ayıklandı.", noktalar.Count - tek.Count));

        // Kendini kesen poligon: yanlış sırayla girilmiş kesit.
        if (KendiniKesiyor(tek))
            return Bos("Poligon kendi kenarlarını kesiyor. Noktaları kesit çevresi boyunca SIRAYLA " +
                       "(saat yönünde ya da tersinde) girin; atlamalı sıra kapalı bir kesit üretmez.");

        // Area is taken as an absolute value, so clockwise and counter-clockwise entry are both
        // accepted; only a near-zero area (all points on one line) is rejected.
        if (Math.Abs(RetainingGeometry.PolygonAreaCentroid(tek).Area) < 1e-9)
            return Bos("Noktalar tek bir doğru üzerinde: kapalı bir alan oluşmuyor.");

        // Sola-alta yaslanmış koordinat.
        double minX = tek.Min(q => q.X), minY = tek.Min(q => q.Y);
        // Shifting by the minima puts the lowest vertex at y = 0, so the maximum Y read next is
        // the wall height and the base band below can be measured from zero.
        var poly2 = tek.Select(q => new RPoint(q.X - minX, q.Y - minY)).ToList();

        double yukseklik = poly2.Max(q => q.Y);
        double alan = Math.Abs(RetainingGeometry.PolygonAreaCentroid(poly2).Area);

        if (yukseklik < 0.5 || yukseklik > 30.0)
            return Bos($"Duvar yüksekliği {yukseklik.ToString("0.##", CultureInfo.CurrentCulture)} m — " +
                       $"makul aralığın ({(0.5):0.#}–{(30.0):0.#} m) dışında.");

        // ÜST YÜZEY düz mü.
        double ustTolerans = Math.Max(0.01, yukseklik * 0.02);
        // The tolerance is 2% of height but at least 1 cm; for a 3 m wall it is 0.06 m, so every
        // vertex with y ≥ 2.94 belongs to the top, and at least two are required because a single
        // apex is a pointed top.
        var ust = poly2.Where(q => q.Y >= yukseklik - ustTolerans).ToList();
        if (ust.Count < 2)
            return Bos("Kesitin tepesinde YATAY bir yüzey yok (tek tepe noktası). " +
                       "Taş duvarın üstü DÜZ olmalıdır: sivri ya da yamuk tepe, ağırlık merkezini ve itki kolunu belirsizleştirir.");
        double ustKotFarki = poly2.Max(q => q.Y) - ust.Min(q => q.Y);
        if (ustKotFarki > ustTolerans)
            return Bos($"Üst yüzey DÜZ DEĞİL (kot farkı {ustKotFarki.ToString("0.###", CultureInfo.CurrentCulture)} m > " +
                       $"izin {ustTolerans.ToString("0.###", CultureInfo.CurrentCulture)} m). Yamuk tepe kabul edilmiyor.");

        // Top width is the horizontal spread of the top-band vertices, so for a flat top it is the
        // length of the crest.
        double ustGenislik = ust.Max(q => q.X) - ust.Min(q => q.X);
        if (ustGenislik < 0.05)
            return Bos("Üst genişlik 5 cm'den küçük: kesit taş duvar olamaz.");

        double altTolerans = ustTolerans;
        var alt = poly2.Where(q => q.Y <= altTolerans).ToList();
        // Base points use the same tolerance band above y = 0; if fewer than two fall in it, the
        // polygon's full horizontal extent is used as the base width.
        double tabanGenislik = alt.Count >= 2 ? alt.Max(q => q.X) - alt.Min(q => q.X)
                               : poly2.Max(q => q.X) - poly2.Min(q => q.X);
        if (tabanGenislik < 0.2)
            return Bos("Taban genişliği 20 cm'den küçük: kesit taş duvar olamaz.");

        // Only a warning: an inverted trapezoid still produces a successful reading.
        if (tabanGenislik < ustGenislik)
            yon.Add(OrtakDil.K(
                "Taban genişliği üst genişlikten KÜÇÜK — ters yamuk bir gövde. Çizim doğruysa sorun yok, ama alışılmış bir taş duvar kesiti değildir."));

        if (poly2.Count > 60)
            yon.Add(OrtakDil.K("{0} köşe var; imalatta karşılığı olmayan bir ayrıntı, hesabı da yavaşlatır.", poly2.Count));
        yon.Add(OrtakDil.K(
            "MODELE YAZILAN TEK ŞEY DUVAR GÖVDESİDİR. Zemin profili, su, sürşarj, drenaj ve hatıl bilgileri korunur."));

        // The success result carries the shifted polygon, so its coordinates differ from the table
        // input whenever the minima were not already zero.
        return new TasKesitOkuma(true, poly2, yukseklik, tabanGenislik, alan, ustGenislik, "metre", 1.0, false,
            yon, "Kesit tablodan okundu.");
    }

    /// <summary>Geçerli alternatifin poligonunu tablo biçiminde verir — düzenleme tablosunu bununla doldururuz.</summary>
    public static System.Collections.Generic.List<(double x, double y)> Tablola(RetainingWallAlternative? wall)
    {
        var p = wall?.WallPolygon;
        // Two or fewer points give an empty list, matching the three-point minimum that Coz
        // accepts.
        if (p == null || p.Count <= 2) return new System.Collections.Generic.List<(double, double)>();
        return p.Select(q => (q.X, q.Y)).ToList();
    }

    /// <summary>Poligonun kendini kesip kesmediği (kenarlar arası kesişme testi; kapalı halka varsayar).</summary>
    private static bool KendiniKesiyor(System.Collections.Generic.IReadOnlyList<RPoint> p)
    {
        int n = p.Count;
        // With three vertices every pair of edges shares a vertex, so a triangle cannot cross
        // itself.
        if (n < 4) return false;
        for (int i = 0; i < n; i++)
        {
            RPoint a1 = p[i], a2 = p[(i + 1) % n];
            for (int j = i + 1; j < n; j++)
            {
                // Each pair is visited once (j > i); edges sharing a vertex with edge i, including
                // the wrap-around pair of last and first edge, are skipped because they always
                // meet at that vertex.
                if (j == i || (j + 1) % n == i || j == (i + 1) % n) continue; // komşu kenar
                RPoint b1 = p[j], b2 = p[(j + 1) % n];
                if (Kesisir(a1, a2, b1, b2)) return true;
            }
        }
        return false;
    }

    private static bool Kesisir(RPoint p1, RPoint p2, RPoint p3, RPoint p4)
    {
        static double Yon(RPoint a, RPoint b, RPoint c) =>
            (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        // Yon gives the side of line ab on which point c lies. Two segments count as crossing only
        // when each one's ends lie strictly on opposite sides of the other's line, and a value
        // within 1e-9 of zero counts as on the line. Touching at a vertex or collinear overlap is
        // therefore not reported.
        double d1 = Yon(p3, p4, p1), d2 = Yon(p3, p4, p2);
        double d3 = Yon(p1, p2, p3), d4 = Yon(p1, p2, p4);
        const double E = 1e-9;
        return ((d1 > E && d2 < -E) || (d1 < -E && d2 > E)) &&
               ((d3 > E && d4 < -E) || (d3 < -E && d4 > E));
    }

    private static TasKesitOkuma Bos(string gerekce) =>
        new(false, System.Array.Empty<RPoint>(), 0, 0, 0, 0, "metre", 1.0, false,
            System.Array.Empty<string>(), gerekce);
}
