/*
 * Checks the overall stability of a reinforced-soil wall by searching circular slip surfaces that
 * cut the reinforcement rows and keeping the lowest factor of safety. Hesapla builds a text key
 * from every input and returns a cached result when one exists; otherwise it runs HesaplaAsil and
 * stores the result in a static cache guarded by a lock. HesaplaAsil pairs the given rows with
 * strips from RetainingGeometry and looks up soil weight and strength at any point. It then scores
 * each trial circle with a Bishop-type iteration in which reinforcement adds resisting moment. A
 * second grid pass with the horizontal coefficient yields only the seismic minimum.
 */
using System.Globalization;

namespace BrireVio.RetainingStructures;

/// <summary>
/// MSE donatıları için Bishop benzeri yatay diskret donatı dairesel kayma analizi.
/// Boşluk suyu yoktur ve zemin modeli yatay tabakalıdır.
/// </summary>
public static class RetainingMseBilesik
{
    public static RetainingMseBilesikSonuc Hesapla(RetainingWallAlternative wall, IReadOnlyList<RetainingMseSira> siralar,
        double kav, double qInf, bool seritMi, double sh, double gammaR, double phiR, double hedef = 1.3)
    {
        var inv = CultureInfo.InvariantCulture;
        // The "R" format with invariant culture makes the key change with any change in a double,
        // whatever the locale.
        var donusumSec = new Func<double, string>(v => v.ToString("R", inv));
        string anahtar = string.Join("|",
            donusumSec(kav), donusumSec(qInf), seritMi ? "1" : "0", donusumSec(sh), donusumSec(gammaR),
            donusumSec(phiR), donusumSec(hedef), donusumSec(wall.MseStripLength), donusumSec(wall.Height),
            donusumSec(wall.Embedment), donusumSec(wall.BackfillSlopeDeg), wall.GroundShape.ToString(), donusumSec(wall.BenchRise),
            donusumSec(wall.RetainedSurfaceDepth),
            string.Join(",", siralar.Select(x => donusumSec(x.Ta) + ":" + donusumSec(x.Pr) + ":" + donusumSec(x.Le) + ":" + donusumSec(x.Z))),
            string.Join(",", wall.Soils.Select(x => donusumSec(x.TopDepth) + ":" + donusumSec(x.BottomDepth) + ":" + donusumSec(x.Gamma) + ":" + donusumSec(x.Phi) + ":" + donusumSec(x.Cohesion) + ":" + donusumSec(x.Cu))),
            string.Join(",", wall.WallPolygon.Select(x => donusumSec(x.X) + ":" + donusumSec(x.Y))));
        lock (_onbellek) if (_onbellek.TryGetValue(anahtar, out var onbellek)) return onbellek;
        var sonuc = HesaplaAsil(wall, siralar, kav, qInf, seritMi, sh, gammaR, phiR, hedef);
        lock (_onbellek)
        {
            // When more than 24 entries are held, the whole cache is dropped before the insert, so
            // it never holds more than 25.
            if (_onbellek.Count > 24) _onbellek.Clear();
            _onbellek[anahtar] = sonuc;
        }
        return sonuc;
    }

    private static RetainingMseBilesikSonuc HesaplaAsil(RetainingWallAlternative wall, IReadOnlyList<RetainingMseSira> siralar,
        double kav, double qInf, bool seritMi, double sh, double gammaR, double phiR, double hedef)
    {
        try
        {
            // Every failure path returns Hesaplandi false with zero factors and the reason in Not.
            if (siralar.Count == 0 || wall.WallPolygon.Count < 3)
                return new RetainingMseBilesikSonuc(false, 0, 0, hedef, 0, 0, 0, 0, "donatı ya da geometri yok");
            RetainingGeometry.EnsureGround(wall);
            var (_, _, baseY, topY) = RetainingGeometry.WallBounds(wall);
            // The floors on H and L keep the grid, the slice width and the fill zone nonzero for
            // degenerate geometry.
            double H = Math.Max(0.5, topY - baseY);
            double L = Math.Max(0.6, wall.MseStripLength);
            double yFront = topY - RetainingGeometry.PassiveSurfaceDepth(wall);
            double xFaceTop = RetainingGeometry.PassiveBoundaryXAtY(wall, topY - 1e-6);
            List<RPoint> ground = wall.RetainedGround;

            // Strips are sorted top-down by elevation and paired by index with siralar, so the
            // rows must come in the same top-to-bottom order. A count mismatch stops the analysis.
            var sirali = RetainingGeometry.BuildMseStrips(wall)
                .OrderByDescending(x => x.Item1).ToList();
            if (sirali.Count != siralar.Count)
                return new RetainingMseBilesikSonuc(false, 0, 0, hedef, 0, 0, 0, 0, "donatı sıraları eşleşmedi");
            var soils = wall.Soils.OrderBy(s => s.TopDepth).ToList();

            RetainingMseBilesik.Malz Cep(double depth)
            {
                // With no layers, the material falls back to 1.9 unit weight, no cohesion and 30°
                // friction. Otherwise it takes the first layer by TopDepth whose BottomDepth lies
                // below the depth, or else the deepest layer.
                if (soils.Count == 0)
                    return new() { Gamma = 1.9, C = 0, Phi = 30 };
                var s = soils[^1];
                foreach (var z in soils)
                    if (depth < z.BottomDepth) { s = z; break; }
                // A layer with near-zero friction and positive cu is treated as undrained: cu
                // becomes its cohesion and its friction is zero. Unit weight is floored at 0.5.
                bool killi = s.Phi <= 1e-9 && s.Cu > 1e-9;
                return new() { Gamma = Math.Max(0.5, s.Gamma), C = killi ? s.Cu : s.Cohesion, Phi = killi ? 0 : s.Phi };
            }

            var fill = new RetainingMseBilesik.Malz { Gamma = gammaR, C = 0, Phi = phiR };
            // Ground elevation at x. In front of the face top it is the passive level. Left of the
            // ground polyline it is the retained-surface level. With fewer than two ground points
            // it is the wall top.
            double topAt(double x) =>
                x <= xFaceTop ? yFront :
                (ground.Count >= 2 && x < ground.Min(p => p.X)) ? topY - Math.Max(0, wall.RetainedSurfaceDepth) :
                ground.Count < 2 ? topY : RetainingGeometry.GroundYAt(ground, x);
            // Within the wall height, points from the passive boundary to L behind it take the
            // backfill properties with no cohesion. Every other point is native soil, found by
            // depth below the top.
            RetainingMseBilesik.Malz Cep2(double x, double y)
            {
                if (y >= baseY && y <= topY + 1e-9)
                {
                    double xSinir = RetainingGeometry.PassiveBoundaryXAtY(wall, Math.Clamp(y, baseY + 1e-6, topY - 1e-6));
                    if (x >= xSinir && x <= xSinir + L) return fill;
                }
                return Cep(topY - y);
            }

            var kat = new List<(double y, double xBas, double xSon, double donatiTa, double tabakaAta)>();
            for (int i = 0; i < sirali.Count; i++)
            {
                var sira = siralar[i];
                // For strips, values are divided by the spacing sh (floored at 0.05) to give
                // per-metre-width values. For example, Ta 40 at sh 0.5 gives 80, and Pr 30 over Le
                // 3 gives 10 per metre of length, doubled to 20.
                double carpan = seritMi ? 1 / Math.Max(0.05, sh) : 1;
                double aynaTa = Math.Max(0, sira.Ta) * carpan;
                double ata = sira.Le > 1e-6 ? sira.Pr / sira.Le * carpan : 0;
                kat.Add((sirali[i].Item1, sirali[i].Item2, sirali[i].Item3, aynaTa, ata));
            }

            // This is the window for circle centres. With H = 6, centres run from 3.6 m in front
            // of the face top to 9.6 m behind it, and from 0.9 m to 13.2 m above the top.
            var e = xFaceTop - 0.6 * H; var f = xFaceTop + 1.6 * H;
            var g = topY + 0.15 * H; var h = topY + 2.2 * H;
            double FS = double.MaxValue, FSSis = double.MaxValue;
            double BestX = 0, BestY = 0, BestR = 0; int nBestYirtik = 0;
            double qTop = Math.Max(0, qInf);

            (bool ok, double fs, int ynk) C(double xc, double yc, double R, double khv)
            {
                double left = xc - R, right = xc + R;
                // H = 6 gives 0.2 m, because H/40 is only 0.15.
                double dx = Math.Max(0.2, H / 40.0);
                int n = (int)Math.Ceiling((right - left) / dx);
                var dilimler = new List<(double dW, double sin, double cos, double c, double tanPhi, double bas, double zc)>();
                for (int i = 0; i < n; i++)
                {
                    double x = left + (i + 0.5) * dx;
                    double dx0 = x - xc;
                    if (Math.Abs(dx0) >= R * 0.999) continue;
                    double basY = yc - Math.Sqrt(R * R - dx0 * dx0);
                    double topI = topAt(x);
                    if (basY >= topI - 1e-6) continue;
                    double sinI = dx0 / R;
                    double cosI = Math.Sqrt(1 - sinI * sinI);
                    const int dN = 14;
                    double hd = (topI - basY) / dN;
                    double wt = 0;
                    // Fourteen midpoint samples up the slice let the weight follow the layers and
                    // the fill zone it crosses. The surcharge is added only behind the face top.
                    for (int k = 0; k < dN; k++) wt += Cep2(x, basY + (k + 0.5) * hd).Gamma * hd;
                    wt *= dx;
                    if (x >= xFaceTop) wt += qTop * dx;
                    var toprak = Cep2(x, basY + 1e-4);
                    dilimler.Add((wt, sinI, cosI, toprak.C, Math.Tan(toprak.Phi * Deg), dx / cosI, (basY + topI) / 2));
                }
                if (dilimler.Count < 6) return (false, 0, 0);
                double Nsur = 0, M = 0;
                foreach (var t in dilimler) { Nsur += t.dW * t.sin; M += khv * t.dW * (yc - t.zc) / R; }
                double mol = Nsur + M;
                if (mol <= 1e-6) return (false, 0, 0);
                int ynk = 0; double wr = 0;
                foreach (var k in kat)
                {
                    double dy = k.y - yc; if (Math.Abs(dy) >= R) continue;
                    double x = xc + Math.Sqrt(R * R - dy * dy);
                    if (x <= k.xBas) continue; if (x >= k.xSon) continue;
                    if (k.y >= topAt(x) - 1e-6) continue;
                    double arka = k.xSon - x;
                    // A row carries the lesser of its tensile capacity and its pullout along the
                    // length behind the circle. With the values above, 2 m behind gives 40, which
                    // is below 80, so T = 40. It adds resisting moment with lever ratio (yc −
                    // y)/R.
                    double T = Math.Min(k.donatiTa, k.tabakaAta * arka);
                    if (T <= 1e-9) continue;
                    wr += T * (yc - k.y) / R; ynk++;
                }
                // Lambda is the trial factor, starting at 1.5. It is replaced by (soil resistance
                // + reinforcement) / driving moment until the change is under 1e-4 or 40 passes
                // are done. Each update is clamped to 0.05–20.
                double lambda = 1.5;
                for (int it = 0; it < 40; it++)
                {
                    double d = 0;
                    foreach (var t in dilimler)
                    {
                        double den = t.cos + t.sin * t.tanPhi / lambda;
                        if (den < 0.2) return (false, 0, 0);
                        d += (t.c * t.bas * t.cos + t.dW * t.tanPhi) / den;
                    }
                    double fYeni = (d + wr) / mol;
                    if (Math.Abs(fYeni - lambda) < 1e-4) { lambda = fYeni; break; }
                    lambda = Math.Clamp(fYeni, 0.05, 20);
                }
                return (true, lambda, ynk);
            }

            for (int i = 0; i <= 16; i++)
            for (int k = 0; k <= 10; k++)
            {
                double xc = e + (f - e) * i / 16.0;
                double yc = g + (h - g) * k / 10.0;
                for (int j = 0; j <= 11; j++)
                {
                    // R here is the lowest elevation the circle reaches, from 1.2H below the base
                    // up to about 0.89H above it. The radius is yc minus that, and circles under
                    // 0.3H are skipped.
                    double R = baseY - 1.2 * H + 2.2 * H * 0.95 * j / 11.0;
                    double radius = yc - R;
                    if (radius < 0.3 * H) continue;
                    var s = C(xc, yc, radius, 0);
                    // Only circles cutting at least one row compete. The winner's centre, radius
                    // and row count are kept.
                    if (s.ok && s.ynk >= 1 && s.fs < FS) { FS = s.fs; BestX = xc; BestY = yc; BestR = radius; nBestYirtik = s.ynk; }
                }
            }
            if (FS == double.MaxValue)
                return new RetainingMseBilesikSonuc(false, 0, 0, hedef, 0, 0, 0, 0, "donatıyı kesen geçerli daire bulunamadı");
            // Repeats the same grid with kav and keeps only the minimum. If no circle qualifies,
            // FsSismik is reported as 0.
            if (kav > 1e-9)
            {
                for (int i = 0; i <= 16; i++)
                for (int k = 0; k <= 10; k++)
                {
                    double xc = e + (f - e) * i / 16.0;
                    double yc = g + (h - g) * k / 10.0;
                    for (int j = 0; j <= 11; j++)
                    {
                        double R = baseY - 1.2 * H + 2.2 * H * 0.95 * j / 11.0;
                        double radius = yc - R;
                        if (radius < 0.3 * H) continue;
                        var qq = C(xc, yc, radius, kav);
                        if (qq.ok && qq.ynk >= 1 && qq.fs < FSSis) FSSis = qq.fs;
                    }
                }
            }
            return new RetainingMseBilesikSonuc(true, FS, FSSis == double.MaxValue ? 0 : FSSis, hedef, nBestYirtik,
                BestX, BestY, BestR,
                "Basitleştirilmiş Bishop, donatı yatay diskret direnç; boşluk suyu yok; yatay tabakalı zemin.");
        }
        catch (Exception ex)
        {
            // Any exception becomes a failed result with the message in Not.
            return new RetainingMseBilesikSonuc(false, 0, 0, hedef, 0, 0, 0, 0, "hesap hatası: " + ex.Message);
        }
    }

    const double Deg = Math.PI / 180;
    private static readonly Dictionary<string, RetainingMseBilesikSonuc> _onbellek = new();

    /// <summary>
    /// Unit weight, cohesion and friction angle in degrees, converted with Deg.
    /// </summary>
    private sealed class Malz { public double Gamma, C, Phi; }
}
