/*
 * Imports topography from DXF curves and points into the site plan and derives ground levels from
 * it. Aktar clips curves to the site box from SahaKutusu, simplifies them with Sadelestir and
 * replaces the plan's topography. HatVerisi turns contour crossings and nearby points along a
 * station-tagged polyline into (station, level) pairs. Profil, TopoKotu and Izgara each build on
 * those pairs or on the raw contour edges. EsYukseltiUret instead draws contours from any surface
 * function and chains them through ZinciriBirlestir. All state lives in the VaziyetPlani passed
 * in.
 */
using QuadeLin.Ortak;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Topoğrafyayı raporun hesap omurgasına bağlar: DXF'ten eğri/nokta aktarımı, çizgi
/// sadeleştirme, izohips üretimi, kesit hattı boyunca arazi profili ve nokta kotu.
///
/// Bütün matematik saf statik metotlardır; sorgular parsel+tampon kutusuna budanır.
/// </summary>
public static partial class Topografya
{
    /// <summary>Topoğrafya noktasının kesit hattına alınacağı en büyük plan uzaklığı (m).</summary>
    public const double NoktaTamponuM = 5.0;

    /// <summary>Sondaj kotu ile arazi arasındaki farkın profile yayıldığı en büyük yarıçap (m, boy).</summary>
    public const double AgizEtkiYaricapiM = 15.0;

    /// <summary>
    /// True when any of the three sources holds data: contours, DXF points, or the plan's own
    /// topography points. Profil and TopoKotu return null when it is false.
    /// </summary>
    public static bool VeriVar(VaziyetPlani v) =>
        v.Topo.Egriler.Count > 0 || v.Topo.Noktalar.Count > 0 || v.TopoNoktalari.Count > 0;

    /// <summary>
    /// Topoğrafya kotunu projenin sıfır kotuna getirir. Künyede deniz seviyesine göre
    /// sıfır kotu verilmişse kottan düşülür; verilmemişse kot değişmez.
    /// </summary>
    public static double ProjeKotu(VeriRaporuProjesi p, double z) =>
        p.Kunye.SifirKotuDenizM is double s0 ? z - s0 : z;

    /// <summary>
    /// Bir DXF dosyasından seçili katmanların topoğrafyasını vaziyet planına aktarır.
    /// Saha kutusu biliniyorsa (parsel, yapı, sondaj ve çukur konumları + pay) yalnız o
    /// kutudakiler alınır; kutu yoksa her şey gelir. Eğriler 0.1 m toleransla sadeleştirilir.
    /// </summary>
    public static (int Egri, int Nokta) Aktar(
        VeriRaporuProjesi p, DxfTopoSonucu s, ICollection<string> katmanlar, string kaynak)
    {
        var vz = p.Vaziyet;
        // A null box means no site location is known, and the clip and point filters below then
        // let everything through.
        var kutu = SahaKutusu(p, 150.0);           // parsel+yapı+sondaj+çukur + 150 m pay

        // Replaces the previous topography object outright, so an earlier import is discarded
        // rather than merged.
        vz.Topo = new TopoVerisi { Kaynak = kaynak };
        foreach (var (katman, eg) in s.Egriler)
        {
            if (!katmanlar.Contains(katman)) continue;
            // With a box, KutuyaKirp yields two-point pieces, which Sadelestir returns unchanged;
            // simplification only thins curves when there is no box.
            foreach (var parca in KutuyaKirp(eg, kutu))
            {
                var sade = Sadelestir(parca, 0.1);
                if (sade.NoktaSayisi >= 2) vz.Topo.Egriler.Add(sade);
            }
        }
        foreach (var (katman, nokta) in s.Noktalar)
        {
            if (!katmanlar.Contains(katman)) continue;
            // The point is tested in (Y, X) order, the same axis order the box uses.
            if (kutu is { } k && !Iceride(k, nokta.Y, nokta.X)) continue;
            vz.Topo.Noktalar.Add(nokta);
        }
        // Counts are read after the import, and the old data was cleared above, so they equal what
        // this call added.
        return (vz.Topo.Egriler.Count, vz.Topo.Noktalar.Count);
    }

    /// <summary>Parsel köşeleri, yapı köşeleri, sondaj ve çukur konumlarını kapsayan kutu,
    /// her yönde <paramref name="payM"/> kadar genişletilmiş. Konum yoksa null.</summary>
    public static (double Y0, double X0, double Y1, double X1)? SahaKutusu(VeriRaporuProjesi p, double payM)
    {
        var noktalar = new List<(double Y, double X)>();
        // Points from all four sources are pooled in one list; sondaj and çukur entries whose
        // Konum is null are simply skipped.
        noktalar.AddRange(VaziyetHesabi.Noktalar(p.Vaziyet.ParselKoseleri));
        noktalar.AddRange(VaziyetHesabi.Noktalar(p.Vaziyet.YapiKoseleri));
        foreach (var s in p.Sondajlar)
            if (VaziyetHesabi.Konum(p, s) is { } ks) noktalar.Add((ks.Y, ks.X));
        foreach (var c in p.Cukurlar)
            if (VaziyetHesabi.Konum(p, c) is { } kc) noktalar.Add((kc.Y, kc.X));
        if (noktalar.Count == 0) return null;       // kutu bilinmiyor: aktarma budamasız yapılır
        // Example: Y spanning 100..200 and X spanning 50..80 with payM 150 give (−50, −100, 350,
        // 230).
        return (noktalar.Min(q => q.Y) - payM, noktalar.Min(q => q.X) - payM,
                noktalar.Max(q => q.Y) + payM, noktalar.Max(q => q.X) + payM);
    }

    /// <summary>
    /// Bounds are inclusive, so a point lying exactly on the box edge counts as inside.
    /// </summary>
    private static bool Iceride((double Y0, double X0, double Y1, double X1) k, double yc, double xc)
        => yc >= k.Y0 && yc <= k.Y1 && xc >= k.X0 && xc <= k.X1;

    /// <summary>
    /// Eğriyi kutuyla kırpar: kutuya değen her kenar ayrı bir parça olarak döner.
    /// Kutu yoksa eğri olduğu gibi döner.
    /// </summary>
    private static IEnumerable<EsYukselti> KutuyaKirp(
        EsYukselti e, (double Y0, double X0, double Y1, double X1)? kutu)
    {
        // Without a box, the same curve instance is yielded whole.
        if (kutu is null) { yield return e; yield break; }
        int n = e.NoktaSayisi;
        // Closed curves get one extra iteration for the edge from the last point back to point 0.
        // Example: a closed curve with n = 4 visits edges 0–1, 1–2, 2–3 and 3–0, while an open one
        // stops after 2–3.
        for (int i = 0; i + 1 < n + (e.Kapali ? 1 : 0); i++)
        {
            var (y0, x0) = e.Nokta(i);
            var (y1, x1) = e.Nokta((i + 1) % n);
            // This tests only bounding-box overlap, and the edge is kept at full length. Its
            // endpoints are not cut back to the box.
            if (Math.Max(y0, y1) < kutu.Value.Y0 || Math.Min(y0, y1) > kutu.Value.Y1
                || Math.Max(x0, x1) < kutu.Value.X0 || Math.Min(x0, x1) > kutu.Value.X1) continue;
            // Each kept edge becomes its own open two-point curve carrying Z and Ek; neighbouring
            // edges are not joined back together.
            yield return new EsYukselti { Z = e.Z, Kapali = false, YX = new List<double> { y0, x0, y1, x1 }, Ek = e.Ek };
        }
    }

    /// <summary>
    /// Douglas–Peucker çizgi sadeleştirme: <paramref name="tol"/> (m) içinde kalan ara
    /// noktalar atılır, uç noktalar her zaman korunur.
    /// </summary>
    public static EsYukselti Sadelestir(EsYukselti e, double tol)
    {
        int m = e.NoktaSayisi;
        // Curves with two or fewer points come back as the same instance, not as a copy.
        if (m <= 2) return e;
        bool[] kalan = new bool[m];
        kalan[0] = kalan[m - 1] = true;
        // Index ranges are processed from an explicit stack instead of by recursion.
        var yigin = new Stack<(int Ilk, int Son)>();
        yigin.Push((0, m - 1));
        while (yigin.Count > 0)
        {
            var (i0, i1) = yigin.Pop();
            var (qy, qx) = e.Nokta(i0);
            var (ay, ax) = e.Nokta(i1);
            double maks = -1;
            int maksI = -1;
            // For adjacent indices this loop does not run, maks stays −1 and the range is never
            // split further.
            for (int t = i0 + 1; t < i1; t++)
            {
                double d = NoktagaUzaklik(e.Nokta(t), (qy, qx), (ay, ax));
                if (d > maks) { maks = d; maksI = t; }
            }
            // The comparison is strict, so a point lying exactly tol away from the chord is
            // dropped.
            if (maks > tol)
            {
                kalan[maksI] = true;
                yigin.Push((i0, maksI));
                yigin.Push((maksI, i1));
            }
        }
        // Only Z and Kapali are copied to the result; the kept points are appended in their
        // original order.
        var cıkti = new EsYukselti { Z = e.Z, Kapali = e.Kapali };
        for (int i = 0; i < m; i++)
            if (kalan[i]) { var (y, x) = e.Nokta(i); cıkti.YX.Add(y); cıkti.YX.Add(x); }
        return cıkti;
    }

    /// <summary>
    /// Returns the distance from q to segment a–b. When a and b coincide, it is the distance to a.
    /// </summary>
    private static double NoktagaUzaklik((double Y, double X) q, (double Y, double X) a, (double Y, double X) b)
    {
        double dy = b.Y - a.Y, dx = b.X - a.X;
        double kar = dy * dy + dx * dx;
        if (kar < 1e-18) return Math.Sqrt((q.Y - a.Y) * (q.Y - a.Y) + (q.X - a.X) * (q.X - a.X));
        // t is the projection of q onto the segment, clamped to [0, 1]. Example: a=(0,0),
        // b=(10,0), q=(15,3) gives t=1.5→1, foot (10,0), distance √34 ≈ 5.83.
        double t = Math.Clamp(((q.Y - a.Y) * dy + (q.X - a.X) * dx) / kar, 0, 1);
        double py = a.Y + t * dy, px = a.X + t * dx;
        return Math.Sqrt((q.Y - py) * (q.Y - py) + (q.X - px) * (q.X - px));
    }

    /// <summary>f(y, x) yüzeyinden düzenli ızgara üzerinde (marching squares) her
    /// <paramref name="aralik"/> kotu için eş yükselti eğrileri üretir.</summary>
    public static List<EsYukselti> EsYukseltiUret(
        Func<double, double, double> f,
        double y0, double x0, double y1, double x1, double hucre, double aralik)
    {
        // Cell counts are rounded up, so the last node can lie past y1/x1. Example: a span of 10.5
        // with hucre 1 gives n = 11 and 12 nodes, the last at 11.
        int n = (int)Math.Ceiling((y1 - y0) / hucre), mm = (int)Math.Ceiling((x1 - x0) / hucre);
        var v = new double[n + 1, mm + 1];
        double vmin = double.MaxValue, vmax = double.MinValue;
        for (int i = 0; i <= n; i++)
            for (int j = 0; j <= mm; j++)
            {
                v[i, j] = f(y0 + i * hucre, x0 + j * hucre);
                vmin = Math.Min(vmin, v[i, j]);
                vmax = Math.Max(vmax, v[i, j]);
            }
        var cıkti = new List<EsYukselti>();
        // The first level is the smallest multiple of aralik at or above vmin, e.g. vmin 12.3 with
        // aralik 0.5 starts at 12.5. The levels then advance by repeated addition.
        for (double z = Math.Ceiling(vmin / aralik) * aralik; z <= vmax; z += aralik)
        {
            var parcalar = new List<((double, double), (double, double))>();
            for (int i = 0; i < n; i++)
                for (int j = 0; j < mm; j++)
                {
                    // The corners are listed in cyclic order, so each q → q+1 pair is one side of
                    // the cell.
                    var kose = new[] { (i, j), (i + 1, j), (i + 1, j + 1), (i, j + 1) };
                    var kesit = new List<(double, double)>();
                    for (int q = 0; q < 4; q++)
                    {
                        var (a1, a2) = kose[q];
                        var (b1, b2) = kose[(q + 1) % 4];
                        double wa = v[a1, a2] - z, wb = v[b1, b2] - z;
                        // A node exactly at level z counts as non-negative, so a crossing is
                        // recorded only where the sign really changes.
                        if ((wa < 0) != (wb < 0))
                        {
                            // Linear interpolation along the cell side. Example: wa = 0.3 and wb =
                            // −0.7 give t = 0.3 from the first corner.
                            double t = wa / (wa - wb);
                            kesit.Add((y0 + (a1 + t * (b1 - a1)) * hucre, x0 + (a2 + t * (b2 - a2)) * hucre));
                        }
                    }
                    // Pairing follows side order only: crossings 0–1 and 2–3 are joined without
                    // checking the cell's centre value.
                    if (kesit.Count == 2) parcalar.Add((kesit[0], kesit[1]));
                    else if (kesit.Count == 4)
                    {
                        parcalar.Add((kesit[0], kesit[1]));     // eyer hücresi: iki ayrı hat parçası
                        parcalar.Add((kesit[2], kesit[3]));
                    }
                }
            // Each chain becomes one curve, and its coordinates and level are rounded to 3
            // decimals.
            foreach (var hat in ZinciriBirlestir(parcalar))
            {
                var eg = new EsYukselti { Z = Math.Round(z, 3) };
                foreach (var (ky, kx) in hat) { eg.YX.Add(Math.Round(ky, 3)); eg.YX.Add(Math.Round(kx, 3)); }
                if (eg.NoktaSayisi >= 2) cıkti.Add(eg);
            }
        }
        return cıkti;
    }

    // Uçları ortak (mm hassasiyetinde) hat parçalarını iki yöne uzatarak zincirlere birleştirir.
    private static List<List<(double, double)>> ZinciriBirlestir(List<((double, double), (double, double))> p)
    {
        // Maps each millimetre-rounded endpoint to the indices of every segment that touches it.
        var uclar = new Dictionary<(long, long), List<int>>();
        for (int i = 0; i < p.Count; i++)
            foreach (var q in new[] { p[i].Item1, p[i].Item2 })
            {
                var a = Anahtar(q);
                if (!uclar.TryGetValue(a, out var sl)) uclar[a] = sl = new List<int>();
                sl.Add(i);
            }
        var ziyaret = new bool[p.Count];
        var cıkti = new List<List<(double, double)>>();
        // Each unvisited segment starts a chain, which is grown first from its tail and then from
        // its head.
        for (int baslangic = 0; baslangic < p.Count; baslangic++)
        {
            if (ziyaret[baslangic]) continue;
            ziyaret[baslangic] = true;
            var zincir = new LinkedList<(double, double)>(new[] { p[baslangic].Item1, p[baslangic].Item2 });
            foreach (bool sona in new[] { true, false })
                while (true)
                {
                    var uc = sona ? zincir.Last!.Value : zincir.First!.Value;
                    // Picks the first unvisited segment that shares this end, or −1 when there is
                    // none, which ends growth in that direction.
                    int idx = uclar[Anahtar(uc)].FirstOrDefault(k => !ziyaret[k], -1);
                    if (idx < 0) break;
                    ziyaret[idx] = true;
                    var (a, b) = p[idx];
                    // Takes the far end of the matched segment. A closed loop therefore ends by
                    // repeating its starting point.
                    var sonraki = Anahtar(a) == Anahtar(uc) ? b : a;
                    if (sona) zincir.AddLast(sonraki); else zincir.AddFirst(sonraki);
                }
            cıkti.Add(zincir.ToList());
        }
        return cıkti;
    }

    /// <summary>
    /// Quantises to millimetres. Example: (12.3456, 7.0004) → (12346, 7000).
    /// </summary>
    internal static (long, long) Anahtar((double, double) q) =>
        ((long)Math.Round(q.Item1 * 1000), (long)Math.Round(q.Item2 * 1000));

    /// <summary>
    /// Hat boyunca (istasyon, kot) noktaları: hattı kesen eş yükselti eğrileri ile hatta
    /// <see cref="NoktaTamponuM"/> içinde kalan topoğrafya noktaları. Aynı istasyon ve kottaki
    /// tekrarlar atılır. Ayrıca kullanılan eğri kesişimi ve nokta sayısı döner.
    /// </summary>
    public static (List<(double Ist, double Kot)> Noktalar, int EgriSayisi, int NoktaSayisi) HatVerisi(VaziyetPlani v, IReadOnlyList<(double Y, double X, double Ist)> hat)
    {
        var onNoktalar = new List<(double Ist, double Kot)>();
        int egriSayisi = 0, noktaSayisi = 0;
        for (int i = 0; i + 1 < hat.Count; i++)
        {
            var a = (hat[i].Y, hat[i].X);
            var b = (hat[i + 1].Y, hat[i + 1].X);
            // Station length comes from the Ist difference, not from the geometric segment length,
            // and the crossing ratio is scaled by it.
            double uzBoy = hat[i + 1].Ist - hat[i].Ist;
            // Segment bounding box used to cheaply reject contour edges that cannot cross it.
            double minY = Math.Min(a.Item1, b.Item1), maxY = Math.Max(a.Item1, b.Item1);
            double minX = Math.Min(a.Item2, b.Item2), maxX = Math.Max(a.Item2, b.Item2);
            foreach (var eg in v.Topo.Egriler)
            {
                int n = eg.NoktaSayisi;
                for (int t = 0, sonK = n + (eg.Kapali ? 1 : 0); t + 1 < sonK; t++)
                {
                    var q = eg.Nokta(t);
                    var r = eg.Nokta((t + 1) % n);
                    if (Math.Max(q.Y, r.Y) < minY || Math.Min(q.Y, r.Y) > maxY || Math.Max(q.X, r.X) < minX || Math.Min(q.X, r.X) > maxX) continue;
                    if (SegmentKesisim(a, b, q, r) is { } t1)
                    {
                        // Example: a segment running from Ist 10 to 30 with t1 = 0.25 gives a
                        // station of 15.
                        onNoktalar.Add((hat[i].Ist + t1 * uzBoy, eg.Z));
                        egriSayisi++;
                    }
                }
            }
        }
        // Points from both lists are projected, and each goes to the closest polyline segment it
        // projects onto.
        foreach (var nokta in Enumerable.Concat(v.Topo.Noktalar, v.TopoNoktalari))
        {
            double enYakin = double.MaxValue, noktaIst = 0;
            for (int i = 0; i + 1 < hat.Count; i++)
            {
                double ay = hat[i].Y, ax = hat[i].X;
                double dy = hat[i + 1].Y - ay, dx = hat[i + 1].X - ax;
                double kar = dy * dy + dx * dx;
                // Zero-length segments are skipped because they have no direction to project onto.
                if (kar < 1e-12) continue;
                double t = ((nokta.Y - ay) * dy + (nokta.X - ax) * dx) / kar;
                // Only a foot falling within the segment counts, so points beyond the line's ends,
                // or outside a corner, are never taken.
                if (t < 0 || t > 1) continue;
                // Perpendicular distance from the cross product divided by the segment length.
                double mesafe = Math.Abs((nokta.Y - ay) * dx - (nokta.X - ax) * dy) / Math.Sqrt(kar);
                if (mesafe < enYakin)
                {
                    enYakin = mesafe;
                    noktaIst = hat[i].Ist + t * (hat[i + 1].Ist - hat[i].Ist);
                }
            }
            // The 5 m buffer is inclusive.
            if (enYakin <= NoktaTamponuM)
            {
                onNoktalar.Add((noktaIst, nokta.Z));
                noktaSayisi++;
            }
        }
        var sirali = new List<(double Ist, double Kot)>();
        // Sorted by station, then by level, so equal pairs end up next to each other.
        foreach (var (ist, kot) in Enumerable.OrderBy(onNoktalar, x => x.Ist).ThenBy(x => x.Kot))
        {
            // Pairs within 1 mm of station and at the same level collapse into one. Each drop
            // lowers the crossing count, for example when one crossing is found on both sides of a
            // shared polyline vertex. Math.Max keeps the count from going negative.
            if (sirali.Count > 0 && Math.Abs(sirali[^1].Ist - ist) < 0.001 && Math.Abs(sirali[^1].Kot - kot) < 1e-9)
                egriSayisi--;
            else
                sirali.Add((ist, kot));
        }
        return (sirali, Math.Max(0, egriSayisi), noktaSayisi);
    }

    // İki doğru parçasının kesişimi: kesişiyorsa ilk parça üzerindeki oran (0..1), yoksa null.
    private static double? SegmentKesisim((double, double) p, (double, double) q, (double, double) c, (double, double) d)
    {
        // Lines written as p + t·r and c + u·s; t is the position along the first segment.
        double rY = q.Item1 - p.Item1, rX = q.Item2 - p.Item2;
        double sY = d.Item1 - c.Item1, sX = d.Item2 - c.Item2;
        double payda = rY * sX - rX * sY;
        // Parallel or collinear segments return null.
        if (Math.Abs(payda) < 1e-12) return null;
        double t = ((c.Item1 - p.Item1) * sX - (c.Item2 - p.Item2) * sY) / payda;
        double u = ((c.Item1 - p.Item1) * rX - (c.Item2 - p.Item2) * rY) / payda;
        // Both ratios must lie in [0, 1] inclusive, so touching at an endpoint counts as a
        // crossing.
        return t is >= 0 and <= 1 && u is >= 0 and <= 1 ? t : null;
    }

    /// <summary>
    /// Kesit hattı boyunca arazi profili. Topoğrafya yoksa ya da hattan veri çıkmazsa null.
    /// Kotlar proje sıfırına getirilir; sondaj kotu ile arazi arasındaki fark sondajın
    /// çevresine doğrusal azalarak yayılır, eşiği aşan farklar uyarıya yazılır.
    /// </summary>
    public static AraziProfili? Profil(VeriRaporuProjesi p, KesitHatti h, IReadOnlyList<(double Y, double X, double Ist)> hat,
        IReadOnlyList<(string Ad, double Ist, double Kot)> sondajlar, double toplamBoy, List<string> uyari)
    {
        // With fewer than two polyline vertices there is no segment to sample.
        if (!VeriVar(p.Vaziyet) || hat.Count < 2) return null;
        var (hamNoktalar, egriSayisi, noktaSayisi) = HatVerisi(p.Vaziyet, hat);
        if (hamNoktalar.Count == 0) return null;
        // hattın uçlarında veri yoksa uç kotları topoğrafyadan alınır
        if (hamNoktalar[0].Ist > 0.001 && TopoKotu(p.Vaziyet, hat[0].Y, hat[0].X) is { } dGiris)
            hamNoktalar.Insert(0, (hat[0].Ist, dGiris));
        // Mirrors the start-of-line step: a missing far end is filled from TopoKotu when it
        // returns a value.
        if (hamNoktalar[^1].Ist < hat[^1].Ist - 0.001 && TopoKotu(p.Vaziyet, hat[^1].Y, hat[^1].X) is { } dCikis)
            hamNoktalar.Add((hat[^1].Ist, dCikis));
        // proje kotuna çevir; 1 cm'den yakın istasyonların kotu ortalanır
        var noktalar = new List<(double Ist, double Kot)>();
        // Levels are shifted to the project datum. A station within 1 cm of the last kept one is
        // averaged into it pairwise, so three close stations weigh the third at half.
        foreach (var (ist0, kot0) in hamNoktalar)
        {
            double kot1 = ProjeKotu(p, kot0);
            if (noktalar.Count > 0 && Math.Abs(noktalar[^1].Ist - ist0) < 0.01)
                noktalar[^1] = (noktalar[^1].Ist, (noktalar[^1].Kot + kot1) / 2);
            else
                noktalar.Add((ist0, kot1));
        }

        // sondaj kotu ile arazi farkı; etki yarıçapı komşu sondaja uzaklığın 0.45'i, en çok AgizEtkiYaricapiM
        var sonBoy = new List<(double Ist, double Fark, double Yaricap)>();
        for (int i = 0; i < sondajlar.Count; i++)
        {
            var (ad, ist, kot) = sondajlar[i];
            // Ground level at the borehole, read from the datum-shifted profile; fark is the
            // borehole level minus ground.
            double zemin = Enterpole(noktalar, ist);
            double fark = kot - zemin;
            // The radius uses the distance to the neighbouring list entries. Example: neighbours
            // 10 m away give 4.5 m, 40 m away give the 15 m cap, and the floor is 0.5 m.
            double aralik = double.MaxValue;
            if (i > 0) aralik = Math.Min(aralik, ist - sondajlar[i - 1].Ist);
            if (i + 1 < sondajlar.Count) aralik = Math.Min(aralik, sondajlar[i + 1].Ist - ist);
            sonBoy.Add((ist, fark, Math.Max(0.5, Math.Min(AgizEtkiYaricapiM, 0.45 * aralik))));
            // Differences beyond the plan threshold add one localised warning line per borehole.
            if (Math.Abs(fark) > p.Vaziyet.KotFarkEsigiM)
                uyari.Add(OrtakDil.K("goz.vrp.topografyaSondajDil", new object[] { h.Ad, ad, kot.ToString("0.00", OrtakDil.Kultur), zemin.ToString("0.00", OrtakDil.Kultur), fark.ToString("0.00;−0.00;0.00", OrtakDil.Kultur) }));
        }

        // kırılma noktaları: hattın uçları, arazi noktaları, sondajlar ve etki sınırları
        var Istasyonlar = new SortedSet<double> { 0, toplamBoy };
        // Terrain stations outside 0..toplamBoy are left out; borehole stations and their radius
        // edges are added by the loop below.
        foreach (var (ist, _) in noktalar) if (ist >= 0 && ist <= toplamBoy) Istasyonlar.Add(ist);
        foreach (var (ist, _, yaricap) in sonBoy)
        {
            Istasyonlar.Add(ist);
            if (ist - yaricap > 0) Istasyonlar.Add(ist - yaricap);
            if (ist + yaricap < toplamBoy) Istasyonlar.Add(ist + yaricap);
        }
        var son = new List<(double Ist, double Kot)>();
        foreach (var ist in Istasyonlar)
        {
            double kot = Enterpole(noktalar, ist);
            foreach (var (sIst, fark, yaricap) in sonBoy)
                kot += fark * Math.Max(0, 1 - Math.Abs(ist - sIst) / yaricap);
            son.Add((ist, kot));
        }
        string aciklama = OrtakDil.K("goz.vrp.topografyaArazi2", new object[] { egriSayisi, noktaSayisi });
        return new AraziProfili(son, egriSayisi, noktaSayisi, aciklama);
    }

    /// <summary>Doğrusal enterpolasyon; aralık dışında en yakın uç kot döner.</summary>
    public static double Enterpole(IReadOnlyList<(double Ist, double Kot)> l, double ist)
    {
        // An empty list gives 0. The list is read as sorted by station.
        if (l.Count == 0) return 0;
        if (ist <= l[0].Ist) return l[0].Kot;
        for (int i = 0; i + 1 < l.Count; i++)
            if (ist <= l[i + 1].Ist)
            {
                double ap = l[i + 1].Ist - l[i].Ist;
                // Stations closer than 1e-12 return the later level instead of dividing by a
                // near-zero gap.
                return ap < 1e-12 ? l[i + 1].Kot
                    : l[i].Kot + (l[i + 1].Kot - l[i].Kot) * (ist - l[i].Ist) / ap;
            }
        return l[^1].Kot;
    }

    /// <summary>
    /// Noktanın ham topoğrafya kotu (m, DXF). 2 m içinde topoğrafya noktası varsa en yakınının
    /// kotu; yoksa dört doğrultuda 200 m'lik hatlar boyunca eş yükselti eğrilerinden
    /// enterpole edilen kotların ortalaması. Hiçbiri yoksa null.
    /// </summary>
    public static double? TopoKotu(VaziyetPlani v, double y, double x)
    {
        if (!VeriVar(v)) return null;
        // Finds the nearest point from either list within 2 m. With none, the default tuple has a
        // null Nokta.
        var nokta = Enumerable.OrderBy(Enumerable.Concat(v.Topo.Noktalar, v.TopoNoktalari)
            .Select(t => (Nokta: t, Mesafe: Math.Sqrt((t.Y - y) * (t.Y - y) + (t.X - x) * (t.X - x)))).Where(t => t.Mesafe <= 2.0),
            t => t.Mesafe).FirstOrDefault();
        if (nokta.Nokta is not null) return nokta.Nokta.Z;
        var dz = new List<double>();
        for (int k = 0; k < 4; k++)
        {
            // Angles of 0°, 45°, 90° and 135° give four 200 m lines, each centred on the query
            // point at station 100.
            double aci = k * Math.PI / 4;
            double c = Math.Cos(aci) * 100, s = Math.Sin(aci) * 100;
            var hatV = new List<(double Y, double X, double Ist)> { (y - c, x - s, 0), (y + c, x + s, 200) };
            // A temporary plan holding only the contours, so points do not feed this step.
            var noktalar = HatVerisi(new VaziyetPlani { Topo = new TopoVerisi { Egriler = v.Topo.Egriler } }, hatV).Noktalar;
            // Nearest crossing at or before station 100 and at or after it; −1 marks a missing
            // side.
            var sol = Enumerable.OrderByDescending(Enumerable.Where(noktalar, q => q.Ist <= 100), q => q.Ist).FirstOrDefault((-1d, 0d));
            var sag = Enumerable.OrderBy(Enumerable.Where(noktalar, q => q.Ist >= 100), q => q.Ist).FirstOrDefault((-1d, 0d));
            if (sol.Item1 >= 0 && sag.Item1 >= 0)
                dz.Add(Math.Abs(sag.Item1 - sol.Item1) < 1e-9 ? sol.Item2 : sol.Item2 + (sag.Item2 - sol.Item2) * (100 - sol.Item1) / (sag.Item1 - sol.Item1));
        }
        // Averages the directions where contours bracket the point on both sides; null when no
        // direction does.
        return dz.Count > 0 ? dz.Average() : null;
    }

    /// <summary>
    /// Eş yükselti eğrilerinden kot ızgarası (ny satır × nx sütun; satırlar X'e göre kuzeyden
    /// güneye, sütunlar Y boyunca). Her hücre, satır ve sütun taramalarında komşu eğri
    /// kesişimleri arasında enterpole edilen kotların ortalamasıdır; değer yoksa null.
    /// </summary>
    public static double?[,] Izgara(VaziyetPlani v, double y0, double x0, double y1, double x1, int ny, int nx)
    {
        var izl = new double?[ny, nx];
        // All contour edges are flattened into one list, including the closing edges of closed
        // curves.
        var egriler = new List<(double, double, double, double, double)>();    // y0 x0 y1 x1 kot
        foreach (var eg in v.Topo.Egriler)
        {
            int n = eg.NoktaSayisi;
            for (int i = 0, son = n + (eg.Kapali ? 1 : 0); i + 1 < son; i++)
            {
                var (qy, qx) = eg.Nokta(i);
                var (ry, rx) = eg.Nokta((i + 1) % n);
                egriler.Add((qy, qx, ry, rx, eg.Z));
            }
        }
        // Without contours the array is returned with every cell null.
        if (egriler.Count == 0) return izl;
        var hucre = new double[ny, nx];
        var sayi = new int[ny, nx];
        // önce satırlar (sabit X), sonra sütunlar (sabit Y) taranır
        for (int j = 0; j < 2; j++)
        {
            bool satirMi = j == 0;
            int dDikey = satirMi ? ny : nx, dyatay = satirMi ? nx : ny;
            for (int a = 0; a < dDikey; a++)
            {
                // The fixed coordinate of the scan line is the centre of this row band (X) or
                // column band (Y).
                double sabit = satirMi ? IzgaraX(a, x0, x1, ny) : IzgaraY(a, y0, y1, nx);
                var arak = new List<(double Yatay, double Kot)>();
                foreach (var (a1, b1, a2, b2, z) in egriler)
                {
                    double da = satirMi ? b1 : a1, db = satirMi ? b2 : a2;
                    // An edge is skipped when it lies wholly on one side of the scan line or runs
                    // parallel to it; an endpoint exactly on the line counts.
                    if ((da - sabit) * (db - sabit) > 0 || Math.Abs(db - da) < 1e-12) continue;
                    double f = (sabit - da) / (db - da);
                    // Position of the crossing along the scan direction, paired with the contour
                    // level.
                    arak.Add((satirMi ? a1 + f * (a2 - a1) : b1 + f * (b2 - b1), z));
                }
                if (arak.Count == 0) continue;
                arak.Sort((p, q) => p.Yatay.CompareTo(q.Yatay));
                for (int b = 0; b < dyatay; b++)
                {
                    double yatay = satirMi ? IzgaraY(b, y0, y1, nx) : IzgaraX(b, x0, x1, ny);
                    // Finds the first crossing at or beyond the cell centre. Cells before the
                    // first or after the last crossing get no value from this scan, so nothing is
                    // extrapolated.
                    int t = 0;
                    while (t < arak.Count && arak[t].Yatay < yatay) t++;
                    if (t == 0 || t == arak.Count) continue;
                    var p = arak[t - 1];
                    double bol = arak[t].Yatay - p.Yatay;
                    double deger = bol < 1e-12 ? p.Kot
                        : p.Kot + (arak[t].Kot - p.Kot) * (yatay - p.Yatay) / bol;
                    // Maps back to [row, column] whichever direction is being scanned.
                    int i = satirMi ? a : b, d = satirMi ? b : a;
                    hucre[i, d] += deger;
                    sayi[i, d]++;
                }
            }
        }
        for (int i = 0; i < ny; i++)
            for (int d = 0; d < nx; d++)
                if (sayi[i, d] > 0) izl[i, d] = hucre[i, d] / sayi[i, d];
        return izl;
    }

    /// <summary>
    /// Column centre. Example: y0 0, y1 100, nx 10 → j = 0 gives 5 and j = 9 gives 95.
    /// </summary>
    private static double IzgaraY(int j, double y0, double y1, int nx) => y0 + (j + 0.5) * (y1 - y0) / nx;

    /// <summary>
    /// Row centres run from x1 downwards, so row 0 sits half a row below x1.
    /// </summary>
    private static double IzgaraX(int i, double x0, double x1, int ny) => x1 - (i + 0.5) * (x1 - x0) / ny;
}
