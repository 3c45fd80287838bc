/*
 * Checks whether the concrete footing under a stone wall stays within the 45° spread rule, where
 * each projection is at most the footing thickness, and finds the overturning pivot for stone
 * walls. With a concrete base, the pivot is the front point of the body-footing joint. For a
 * DXF-drawn body without one, the front face line is extended down to the base, and the thin part
 * in front of it is split off as a footing projection. When that rule cannot be applied cleanly,
 * the pivot falls back to the leftmost point with a warning.
 */
namespace BrireVio.RetainingStructures;

using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Taş duvar beton temeli için çıkma kontrolü (45° yayılma: çıkma ≤ kalınlık) ve
/// DXF gövdelerinde ön çıkıntıya göre devrilme pivotunun belirlenmesi.
/// </summary>
public static class RetainingTasTemel
{
    /// <summary>
    /// Donatısız beton temelde ön ve arka çıkmanın temel kalınlığını aşıp aşmadığının hükmü.
    /// </summary>
    public sealed record CikmaHukmu(
        bool Uygulanir,
        bool Uygun,
        double OnCikmaM,
        double ArkaCikmaM,
        double KalinlikM,
        string Gerekce);

    public static CikmaHukmu Cikma(RetainingWallAlternative wall)
    {
        // Walls that are not stone with an unreinforced concrete base get a not-applicable verdict
        // that still reports Uygun = true, so callers reading only Uygun do not flag them.
        if (wall.WallType != RetainingWallType.Stone || !wall.HasConcreteBase || !wall.BetonTemelDonatisiz)
            return new CikmaHukmu(false, true, 0, 0, 0, string.Empty);

        // Thickness is clamped to 0.2–2.0 m, so a stored 0.1 m is judged and reported as 0.20 m.
        double t = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2.0);
        // Negative toe or heel extensions count as zero projection.
        double on = Math.Max(0.0, wall.ConcreteBaseToeExt);
        double arka = Math.Max(0.0, wall.ConcreteBaseHeelExt);
        // The 1e-9 tolerance lets equal values pass. With t = 0.5, a 0.5 m toe is adequate and a
        // 0.6 m toe is not.
        bool uygun = on <= t + 1e-9 && arka <= t + 1e-9;
        // Invariant culture keeps a dot as the decimal separator in the messages, whatever the UI
        // culture.
        var ci = CultureInfo.InvariantCulture;
        string gerekceTr = string.Format(ci,
            "ön çıkma {0:0.00} m, arka çıkma {1:0.00} m, kalınlık {2:0.00} m",
            on, arka, t);
        string gerekceEn = string.Format(ci,
            "toe projection {0:0.00} m, heel projection {1:0.00} m, thickness {2:0.00} m",
            on, arka, t);
        // Both a Turkish and an English sentence are built, and OrtakDil.Sec receives both.
        string gerekce = uygun
            ? OrtakDil.Sec($"Donatısız temel: {gerekceTr} — çıkma ≤ kalınlık (45° yayılma) SAĞLANIYOR.",
                           $"Unreinforced footing: {gerekceEn} — projection ≤ thickness (45° spread) SATISFIED.")
            : OrtakDil.Sec($"Donatısız temel YETERSİZ: {gerekceTr} — çıkma kalınlığı AŞIYOR (45° yayılma: çıkma ≤ t). Kalınlığı artırın, çıkmayı kısaltın ya da temeli betonarme yapın.",
                           $"Unreinforced footing INADEQUATE: {gerekceEn} — the projection EXCEEDS the thickness (45° spread: projection ≤ t). Increase the thickness, shorten the projection or make the footing reinforced.");

        return new CikmaHukmu(true, uygun, on, arka, t, gerekce);
    }

    /// <summary>
    /// Beton temelli taş duvarda gövde tabanı seviyesindeki ön nokta (gövde-temel derzi).
    /// </summary>
    public static RPoint GovdeDerzPivotu(RetainingWallAlternative wall)
    {
        // Returns null rather than a point when there is no stone body on a concrete base, or the
        // polygon has fewer than three vertices.
        if (wall.WallType != RetainingWallType.Stone || !wall.HasConcreteBase || wall.WallPolygon.Count < 3)
            return null;
        // The body base level is the wall top minus the stone body height, which is the level of
        // the body-footing joint.
        double yTop = RetainingGeometry.WallTopY(wall) - RetainingGeometry.TasGovdeYuksekligi(wall);
        // The passive-side boundary x is sampled 1e-4 m above the joint level rather than exactly
        // at it.
        return new RPoint(RetainingGeometry.PassiveBoundaryXAtY(wall, yTop + 1e-4), yTop);
    }

    /// <summary>
    /// DXF taş gövdesinde ön yüz çizgisini tabana uzatarak devrilme pivotunu bulur; bu çizginin
    /// önünde kalan ince çıkıntı temel çıkıntısı olarak ayrılır. Kural güvenle uygulanamazsa
    /// en sol nokta etrafında, uyarıyla döner.
    /// </summary>
    public static DxfPivotSonucu DxfPivot(RetainingWallAlternative wall)
    {
        // When the rule does not apply, the result is Yok: not applied and no warning, unlike the
        // Uyar fallback.
        if (!DxfKuraliGecerli(wall))
            return Yok;

        List<RPoint> p = wall.WallPolygon;
        int size = p.Count;
        double yBase = p.Min(q => q.Y);
        double yPeak = p.Max(q => q.Y);
        double xL    = p.Min(q => q.X);
        double yH    = yPeak - yBase;
        // A flat or degenerate polygon has no height to work with, so no pivot is derived.
        if (yH <= 1e-6) return Yok;

        // Tepe seviyesindeki köşelerden en soldaki: ön-üst köşe.
        List<int> zirveIdx = Enumerable.Range(0, size).Where(i => Math.Abs(p[i].Y - yPeak) < 1e-6).ToList();
        if (zirveIdx.Count == 0) return Uyar(wall, "tepe köşesi bulunamadı", "top corner not found");
        // Several vertices can share the peak level; the leftmost one is taken as the front-top
        // corner.
        int zirve = zirveIdx.OrderBy(i => p[i].X).First();

        // Ön-üst köşenin aşağı inen komşularından en soldaki: ön yüz kenarının alt ucu.
        List<int> komsu = new[] { (zirve - 1 + size) % size, (zirve + 1) % size }
            .Where(j => p[j].Y < yPeak - 1e-6).ToList();
        if (komsu.Count == 0) return Uyar(wall, "ön yüz kenarı bulunamadı", "front face edge not found");
        int cepCan = komsu.OrderBy(j => p[j].X).First();

        RPoint onHust = p[zirve], p0 = p[cepCan];
        // If the chosen edge drops less than half the total height, the front is treated as
        // stepped. For example, yH = 3 m with an edge drop of 1.2 m (below 1.5 m) gives a warning.
        if ((onHust.Y - p0.Y) < 0.5 * yH - 1e-9)
            return Uyar(wall, "ön yüz tek bir kenar değil (kademeli / birden çok aday)", "the front face is not a single edge (stepped / several candidates)");

        // Ön yüz eğimi (dx/dy): x = onHust.x + (y − onHust.y)·egim
        double egim = (onHust.X - p0.X) / (onHust.Y - p0.Y);
        // Extends the front face line to yBase. For example, with onHust (1.0, 3.0), p0 (1.0, 0.5)
        // and yBase 0, egim = 0 and xP = 1.0.
        double xP   = onHust.X + (yBase - onHust.Y) * egim;
        // A front line that reaches the leftmost point leaves nothing in front of it.
        if (xP <= xL + 1e-3) return Yok;                      // ön yüz zaten dikey — çıkıntı yok

        // Çıkıntı: gövdenin ön yüz çizgisinin önünde kalan parçası.
        List<RPoint> cikinti = YarimDuzlemKirp(p, q => q.X - (onHust.X + (q.Y - onHust.Y) * egim));
        double cx, cikintiAlan;
        if (cikinti.Count < 3)
        {
            cx = 0; cikintiAlan = 0;
        }
        else
        {
            var ag = RetainingGeometry.PolygonAreaCentroid(cikinti);
            cikintiAlan = Math.Abs(ag.Item1); cx = ag.Item2;
        }
        // An empty or zero-area clip means there is no projection to separate.
        if (cikintiAlan <= 1e-6) return Yok;

        double cikintiY = cikinti.Max(q => q.Y) - yBase;
        // In the example above with xL = 0, the projection is 1.0 m, and a 0.4 m tall toe counts
        // as thin (0.4 < 1.0).
        double cikintiCikma = xP - xL;
        if (cikintiY >= cikintiCikma - 1e-9)
            return Uyar(wall,
                string.Format(CultureInfo.InvariantCulture, "ön çıkıntı ince değil (yükseklik {0:0.00} m ≥ çıkma {1:0.00} m)", cikintiY, cikintiCikma),
                string.Format(CultureInfo.InvariantCulture, "the front projection is not thin (height {0:0.00} m ≥ projection {1:0.00} m)", cikintiY, cikintiCikma));

        var ci = CultureInfo.InvariantCulture;
        string mesaj = OrtakDil.Sec(
            string.Format(ci, "DXF gövdesi: ön yüz çizgisi tabana uzatıldı, devrilme pivotu x = {0:0.00} m (en sol nokta x = {1:0.00} m DEĞİL). Öndeki {2:0.00} m × {3:0.00} m çıkıntı TEMEL ÇIKINTISI sayıldı: gövde devrilmesine girmez, taşıma ve zeminde kaymaya bütünle girer. Kesitte işaretlidir — tuhaf geometride kontrol edin.",
                          xP, xL, cikintiCikma, cikintiY),
            string.Format(ci, "DXF body: the front face line was extended to the base, overturning pivot x = {0:0.00} m (NOT the leftmost point x = {1:0.00} m). The {2:0.00} m × {3:0.00} m front projection was taken as a FOOTING PROJECTION: it is excluded from body overturning and included in bearing and sliding on soil. It is marked on the section — check unusual geometries.",
                          xP, xL, cikintiCikma, cikintiY));

        // Marks the rule as applied without a warning. It carries the pivot (xP, yBase) plus the
        // projection polygon, its area and its centroid x for use elsewhere.
        return new DxfPivotSonucu(true, false, xP, yBase, cikinti, cikintiAlan, cx, mesaj);
    }

    /// <summary>
    /// DXF pivot kuralı yalnız beton temelsiz, DXF şablonlu ve en az dört köşeli taş duvarlarda geçerlidir.
    /// </summary>
    public static bool DxfKuraliGecerli(RetainingWallAlternative wall)
        => wall.WallType == RetainingWallType.Stone
           && wall.Template == RetainingTemplate.Dxf
           && !wall.HasConcreteBase
           && wall.WallPolygon.Count >= 4;

    /// <summary>
    /// A shared not-applied result with no warning, an empty projection and an empty message.
    /// </summary>
    private static readonly DxfPivotSonucu Yok =
        new(false, false, 0, 0, Array.Empty<RPoint>(), 0, 0, string.Empty);

    /// <summary>
    /// Returns Uygulandi = false with Uyari = true, so callers can tell a fallback apart from a
    /// plain not-applicable case.
    /// </summary>
    private static DxfPivotSonucu Uyar(RetainingWallAlternative wall, string nedenTr, string nedenEn)
    {
        // Eski kural: pivot en sol noktadır.
        List<RPoint> p = wall.WallPolygon;
        double xL = p.Min(q => q.X);
        // Several vertices can sit at the minimum x; the lowest of them is the pivot, at the base
        // of that left column.
        double yBase = p.Where(q => q.X < xL + 1e-6).Min(q => q.Y);     // en sol kolonun tabanı
        return new DxfPivotSonucu(false, true, xL, yBase, Array.Empty<RPoint>(), 0, 0,
            OrtakDil.Sec(
                $"Pivot otomatik bulunamadı — kontrol edin ({nedenTr}); devrilme eski kuralla, en sol nokta etrafında hesaplandı.",
                $"Pivot could not be found automatically — please check ({nedenEn}); overturning was computed with the old rule, about the leftmost point."));
    }

    /// <summary>f(nokta) &lt; 0 yarı düzlemini Sutherland–Hodgman ile keser.</summary>
    internal static List<RPoint> YarimDuzlemKirp(IReadOnlyList<RPoint> poly, Func<RPoint, double> f)
    {
        // For each edge a→b, a is kept if it is inside (f < 0). A crossing point is added when a
        // and b fall on opposite sides. The output can have fewer than three points, and callers
        // check for that.
        var cikti = new List<RPoint>();
        for (int i = 0; i < poly.Count; i++)
        {
            RPoint a = poly[i], b = poly[(i + 1) % poly.Count];
            double fa = f(a), fb = f(b);
            bool ia = fa < 0, ib = fb < 0;
            if (ia) cikti.Add(a);
            // The 1e-12 guard avoids dividing by a near-zero difference.
            if (ia != ib && Math.Abs(fa - fb) > 1e-12)
            {
                // Linear interpolation to where f = 0. For fa = −1 and fb = 3, t = 0.25.
                double t = fa / (fa - fb);
                cikti.Add(new RPoint(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y)));
            }
        }
        return cikti;
    }

    /// <summary>Poligonun y &gt; <paramref name="yKes"/> parçasının alanı.</summary>
    public static double UstAlan(IReadOnlyList<RPoint> poly, double yKes)
    {
        // yKes − y < 0 keeps the part above the cut.
        var ust = YarimDuzlemKirp(poly, q => yKes - q.Y);
        // Area is taken as absolute, so vertex orientation does not matter.
        return ust.Count < 3 ? 0 : Math.Abs(RetainingGeometry.PolygonAreaCentroid(ust).Item1);
    }

    public sealed record DxfPivotSonucu(
        bool Uygulandi, bool Uyari, double Xp, double Yp,
        IReadOnlyList<RPoint> Cikinti, double CikintiAlanM2, double CikintiCx, string Mesaj);
}
