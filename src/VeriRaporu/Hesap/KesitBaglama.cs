/*
 * Builds a geological cross-section model and its drawable geometry from the boreholes listed on a
 * section line. Kur places the boreholes by plan distance and turns each log into elevation layers
 * with Tabakalar. It then links each neighbouring pair of columns with a stored or automatically
 * computed layer mapping (Bağla, Otomatik) and collects warnings, line points, building intervals
 * and an optional terrain profile. Geometri takes that model, draws extension caps, and for every
 * adjacent pair lets CiftGeometrisi draw matched layers as bands and unmatched layers fading
 * towards the wedge point (Kap) or meeting as pockets (Cep). When a terrain profile exists, Uydur
 * bends the finished geometry onto it.
 */
using QuadeLin.Ortak;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Sondaj kolonlarını kesit hattı üzerine yerleştirir, komşu kolonların tabakalarını eşler ve
/// aralarındaki tabaka geometrisini (eşlenen tabakalar, sönümlenen tabakalar ve kama cepleri) üretir.
/// </summary>
public static class KesitBaglama
{
    /// <summary>
    /// Depth below the column-based surface over which Uydur fades the terrain-profile correction
    /// to zero; for example, a point 2 m down gets 60% of the correction.
    /// </summary>
    public const double UydurmaDerinligiM = 5;

    /// <summary>Katmanın kesit düzeyindeki kimliği: birim adı (yoksa lejant, o da yoksa USCS).</summary>
    public static string Anahtar(LogTabakasi t) =>
        !string.IsNullOrWhiteSpace(t.KullaniciBirimAdi) ? "B:" + t.KullaniciBirimAdi.Trim().ToUpper(OrtakDil.Kultur)
        : !string.IsNullOrWhiteSpace(t.LejantId) ? "L:" + t.LejantId.Trim().ToUpperInvariant()
        : !string.IsNullOrWhiteSpace(t.Uscs) ? "U:" + t.Uscs.Trim().ToUpperInvariant()
        : "?";

    /// <summary>
    /// Turns a borehole log into elevation layers ordered from the top down. Only intervals with
    /// positive thickness are kept, they are sorted by top depth, and each depth becomes an
    /// elevation by subtracting it from the collar elevation. The index counts only emitted layers,
    /// so merged intervals share one index.
    /// </summary>
    public static IReadOnlyList<KesitTabakasi> Tabakalar(Sondaj s)
    {
        var sonuç = new List<KesitTabakasi>();
        var dizin = 0;
        foreach (var log in s.Tabakalar.Where(t => t.AltM > t.UstM).OrderBy(t => t.UstM))
        {
            string ad = Anahtar(log);
            if (ad.Length == 0) ad = "#" + s.Ad + "-" + dizin;
            // Aynı anahtarlı ve kesintisiz devam eden tabaka bir öncekiyle birleştirilir.
            if (sonuç.Count > 0 && sonuç[^1].Anahtar == ad && Math.Abs(sonuç[^1].AltKot - (s.AgizKotuM - log.UstM)) < 1e-6)
                sonuç[^1] = sonuç[^1] with { AltKot = s.AgizKotuM - log.AltM };
            else
            {
                // Example of the merge above: collar 100 with two intervals of the same key at 0–2
                // m and 2–5 m gives one layer from 100 to 95. When the lookup yields no legend,
                // the layer gets a light grey fallback colour.
                var lejant = Ek6Lejant.Bul(log.LejantId);
                sonuç.Add(new KesitTabakasi(dizin++, ad, Ek6Lejant.BirimAdi(log), log.LejantId,
                    lejant?.Rgb ?? (235, 235, 235), s.AgizKotuM - log.UstM, s.AgizKotuM - log.AltM));
            }
        }
        return sonuç;
    }

    /// <summary>
    /// İki katman dizisi arasında kotları en yakın eşlemeyi kurar (LCS, benzerlik toplamını maksimize eder).
    /// Aynı birimden tabakalar, kot farkı ne olursa olsun (ceza en fazla 999) farklı birimlerden önce eşlenir.
    /// </summary>
    public static int[] Otomatik(IReadOnlyList<KesitTabakasi> sol, IReadOnlyList<KesitTabakasi> sag)
    {
        // Fills b from the bottom-right corner, so b[i, j] is the best similarity sum using
        // sol[i..] and sag[j..]. Row m and column n stay zero, so an empty left list gives an
        // empty array and an empty right list gives all -1.
        int m = sol.Count, n = sag.Count;
        var b = new double[m + 1, n + 1];
        for (int i = m - 1; i >= 0; i--)
            for (int j = n - 1; j >= 0; j--)
            {
                // Each cell takes the best of three choices: skip a left layer, skip a right
                // layer, or match the pair and continue diagonally.
                double v = Math.Max(b[i + 1, j], b[i, j + 1]);
                v = Math.Max(v, Benzerlik(sol[i], sag[j]) + b[i + 1, j + 1]);
                b[i, j] = v;
            }
        // Backtracks from (0, 0). It takes a match whenever that reproduces the stored optimum,
        // otherwise it skips on the left, then on the right. Matched right indices therefore rise
        // strictly, which is what Gecerli checks for stored mappings.
        var eşleme = Enumerable.Repeat(-1, m).ToArray();
        int p = 0, q = 0;
        while (p < m && q < n)
        {
            if (Math.Abs(b[p, q] - (Benzerlik(sol[p], sag[q]) + b[p + 1, q + 1])) < 1e-9) { eşleme[p] = q; p++; q++; }
            else if (Math.Abs(b[p, q] - b[p + 1, q]) < 1e-9) p++;
            else q++;
        }
        return eşleme;
    }

    /// <summary>
    /// Same key scores 2000 and different keys 1000, minus 10 per metre of mid-elevation
    /// difference, capped at 999. A same-key pair (at least 1001) therefore always outscores a
    /// different-key pair (at most 1000). For example, 5 m apart gives 1950 versus 950.
    /// </summary>
    private static double Benzerlik(KesitTabakasi sol, KesitTabakasi sag) =>
        (sol.Anahtar == sag.Anahtar ? 2000 : 1000) - Math.Min(999, Math.Abs(sol.OrtaKot - sag.OrtaKot) * 10);

    /// Eşlemenin geçerli olduğu anlamına gelir: her değer -1 ya da var olan bir sağ tabaka ve eşlenenler kesin artan sırada.
    public static bool Gecerli(IReadOnlyList<int> eşleme, int sagSayisi)
    {
        // Holds the last matched right index. Entries of -1 are passed over, so unmatched left
        // layers don't break the ordering; an empty mapping counts as valid.
        int önceki = -1;
        foreach (int e in eşleme)
        {
            if (e < -1 || e >= sagSayisi) return false;
            if (e != -1) { if (e <= önceki) return false; önceki = e; }
        }
        return true;
    }

    /// <summary>
    /// Boreholes are taken in the line's listed order. Any borehole that can't be found, has no
    /// plan position, or has no layer of positive thickness is skipped with a warning, so later
    /// steps see only placeable columns with at least one layer.
    /// </summary>
    public static KesitModeli Kur(VeriRaporuProjesi p, KesitHatti h)
    {
        var uyarı = new List<string>();
        var yerleşen = new List<(Sondaj S, PlanKonumu K)>();
        foreach (string ad in h.Sondajlar)
        {
            Sondaj? s = p.SondajBul(ad);
            if (s is null) { uyarı.Add(OrtakDil.K("Kesit00", h.Ad, ad)); continue; }
            if (VaziyetHesabi.Konum(p, s) is not PlanKonumu k) { uyarı.Add(OrtakDil.K("Kesit01", h.Ad, s.Ad)); continue; }
            if (s.Tabakalar.Count(t => t.AltM > t.UstM) == 0) { uyarı.Add(OrtakDil.K("Kesit02", h.Ad, s.Ad)); continue; }
            yerleşen.Add((s, k));
        }

        // Uzatmalar ancak en az iki sondaj yerleştiyse uygulanır.
        double pBas = yerleşen.Count >= 2 ? Math.Max(0, h.UzatmaBasM) : 0;
        // Negative extensions are clamped to zero, and extensions need two placed boreholes
        // because Uzat takes its direction from the neighbouring borehole.
        double pSon = yerleşen.Count >= 2 ? Math.Max(0, h.UzatmaSonM) : 0;

        var kolonlar = new List<KesitKolonu>();
        // Hat noktaları (E, K, S); arazi profili ve yapı kesişimleri bunlar üzerinden hesaplanır.
        var hatNoktaları = new List<(double E, double K, double S)>();
        // Chainage starts at the start extension, so the first column sits at pBas, and each later
        // column adds the straight plan distance from the previous one. For example, pBas 5 with
        // wells 12 m and then 8 m apart gives 5, 17 and 25.
        double s2 = pBas;
        for (int i = 0; i < yerleşen.Count; i++)
        {
            if (i > 0) s2 += VaziyetHesabi.Uzaklik(yerleşen[i - 1].K, yerleşen[i].K);
            Sondaj s = yerleşen[i].S;
            var tabakalar = Tabakalar(s);
            // Indexing the last layer is safe because boreholes without a positive-thickness layer
            // were skipped above. Its bottom elevation is passed as the column's base.
            kolonlar.Add(new KesitKolonu(s, s2, s.AgizKotuM, tabakalar[^1].AltKot, tabakalar));
            // Line points store the plan Y as E and the plan X as K, together with the chainage.
            hatNoktaları.Add((yerleşen[i].K.Y, yerleşen[i].K.X, s2));
        }
        // Extension points are projected outward from the outer borehole, away from its neighbour.
        // The start point gets chainage 0 and the end point gets the last column's chainage plus
        // pSon.
        if (pBas > 0) hatNoktaları.Insert(0, Uzat(yerleşen[0].K, yerleşen[1].K, pBas, 0));
        if (pSon > 0) hatNoktaları.Add(Uzat(yerleşen[^1].K, yerleşen[^2].K, pSon, s2 + pSon));

        // Columns closer than 0.5 m along the line only raise a warning; they are still kept.
        for (int i = 1; i < kolonlar.Count; i++)
            if (kolonlar[i].Ist - kolonlar[i - 1].Ist < 0.5)
                uyarı.Add(OrtakDil.K("Kesit03", h.Ad, kolonlar[i - 1].Sondaj.Ad, kolonlar[i].Sondaj.Ad));

        var çiftler = new List<CiftBaglanti>();
        // One link is made per adjacent pair, so Ciftler[i] connects column i with column i + 1,
        // which Geometri relies on.
        for (int i = 0; i + 1 < kolonlar.Count; i++) çiftler.Add(Bağla(h, kolonlar[i], kolonlar[i + 1], uyarı));

        double sonS = kolonlar.Count == 0 ? 0 : kolonlar[^1].Ist + pSon;
        // The terrain profile is computed only when there are at least two columns. Otherwise the
        // model holds null, and AraziKotu and Geometri use the straight collar line instead.
        var profil = kolonlar.Count >= 2
            ? Topografya.Profil(p, h, hatNoktaları, kolonlar.Select(k => (k.Sondaj.Ad, k.Ist, k.AgizKot)).ToList(), sonS, uyarı)
            : null;
        return new KesitModeli(h, kolonlar, çiftler,
            Yapilar(p, hatNoktaları), uyarı, hatNoktaları, pBas, pSon, profil);
    }

    /// <summary>Kenar noktasından hat doğrultusunda dışa doğru m kadar uzaklaşmış yapay (uzatma) nokta: (E, K, S).</summary>
    private static (double E, double K, double S) Uzat(
        PlanKonumu uç, PlanKonumu iç, double m, double s)
    {
        // Moves m metres along the unit vector that runs from the inner point through the end
        // point. If the two points coincide there is no direction, so the end point itself is
        // returned with chainage s.
        double u = VaziyetHesabi.Uzaklik(uç, iç);
        return u < 1e-9 ? (uç.Y, uç.X, s)
            : (uç.Y + (uç.Y - iç.Y) / u * m, uç.X + (uç.X - iç.X) / u * m, s);
    }

    private static CiftBaglanti Bağla(
        KesitHatti h, KesitKolonu sol, KesitKolonu sag, List<string> uyarı)
    {
        // Manual settings are matched by borehole name ignoring case, and only in the same
        // left-to-right order.
        KesitCiftAyari? el = h.Ciftler.FirstOrDefault(c =>
            string.Equals(c.Sol, sol.Sondaj.Ad, StringComparison.OrdinalIgnoreCase)
            && string.Equals(c.Sag, sag.Sondaj.Ad, StringComparison.OrdinalIgnoreCase));
        // The wedge ratio defaults to 0.5 and is clamped to 0.1–0.9, so the wedge point never
        // lands on a column.
        double oran = Math.Clamp(el?.KamaOrani ?? 0.5, 0.1, 0.9);
        if (el?.Eslesme.Count > 0)
        {
            // A stored mapping is used only if it fits both columns' current layer counts and
            // passes Gecerli; the true flag is set only on this path. Otherwise a warning is added
            // and the automatic mapping is used.
            if (el.Eslesme.Count == sol.Tabakalar.Count && el.SagTabakaSayisi == sag.Tabakalar.Count
                && Gecerli(el.Eslesme, sag.Tabakalar.Count))
                return new CiftBaglanti(el.Eslesme.ToArray(), oran, true);
            uyarı.Add(OrtakDil.K("Kesit04", h.Ad, sol.Sondaj.Ad, sag.Sondaj.Ad));
        }
        // With no settings for the pair, or an empty stored mapping, the automatic mapping is used
        // without a warning.
        return new CiftBaglanti(Otomatik(sol.Tabakalar, sag.Tabakalar), oran, false);
    }

    /// Yapı köşelerinin oluşturduğu çokgenin içinde kalan hat aralıkları (başlangıç ve bitiş S).
    private static List<(double Bas, double Son)> Yapilar(
        VeriRaporuProjesi p, List<(double E, double K, double S)> hat)
    {
        var parçalar = new List<(double Bas, double Son)>();
        var köşeler = VaziyetHesabi.Noktalar(p.Vaziyet.YapiKoseleri);
        // The building needs at least three corners to form a polygon, and the line needs at least
        // one segment.
        if (köşeler.Count < 3 || hat.Count < 2) return parçalar;
        for (int i = 0; i + 1 < hat.Count; i++)
        {
            var a = (hat[i].E, hat[i].K);
            var b = (hat[i + 1].E, hat[i + 1].K);
            // For each segment, parameters 0 and 1 bracket the polygon-edge crossings. Each
            // resulting sub-interval is kept or dropped by testing whether its midpoint lies
            // inside the polygon.
            var sınırlar = new List<double> { 0 };
            sınırlar.AddRange(VaziyetHesabi.KesisimParametreleri(a, b, köşeler));
            sınırlar.Add(1);
            // t is the segment's chainage length, used to turn the 0–1 parameters into chainage.
            // On a segment from S 10 to 30, parameters 0.25–0.5 become 15–20.
            double t = hat[i + 1].S - hat[i].S;
            for (int j = 0; j + 1 < sınırlar.Count; j++)
            {
                // Zero-length pieces from coinciding crossings are ignored.
                if (sınırlar[j + 1] - sınırlar[j] < 1e-9) continue;
                double mid = (sınırlar[j] + sınırlar[j + 1]) / 2;
                if (!VaziyetHesabi.IcindeMi((a.Item1 + (b.Item1 - a.Item1) * mid, a.Item2 + (b.Item2 - a.Item2) * mid), köşeler))
                    continue;
                double s0 = hat[i].S + sınırlar[j] * t, s1 = hat[i].S + sınırlar[j + 1] * t;
                // Bitişik aralıklar tek parçada birleştirilir.
                if (parçalar.Count > 0 && Math.Abs(parçalar[^1].Son - s0) < 1e-6) parçalar[^1] = (parçalar[^1].Bas, s1);
                else parçalar.Add((s0, s1));
            }
        }
        return parçalar;
    }

    /// <summary>Arazi profili varsa ondan, yoksa kolon ağız kotları arasında doğrusal yüzey kotu.</summary>
    public static double AraziKotu(KesitModeli m, double ist) =>
        m.Profil is { } pr ? pr.Kot(ist) : YuzeyKotu(m, ist);

    // Profil uydurmasından önceki düz çizgi hali.
    public static double YuzeyKotu(KesitModeli m, double ist)
    {
        IReadOnlyList<KesitKolonu> k = m.Kolonlar;
        if (k.Count == 0) return 0;
        // Before the first column and after the last, the collar elevation is held constant;
        // between columns it is interpolated linearly. For example, columns at 0 m (100) and 20 m
        // (90) give 97.5 at 5 m. Columns at the same chainage return the left collar.
        if (ist <= k[0].Ist) return k[0].AgizKot;
        for (int i = 0; i + 1 < k.Count; i++)
            if (ist <= k[i + 1].Ist)
            {
                double aralik = k[i + 1].Ist - k[i].Ist;
                return aralik < 1e-9 ? k[i].AgizKot : k[i].AgizKot + (k[i + 1].AgizKot - k[i].AgizKot) * (ist - k[i].Ist) / aralik;
            }
        return k[^1].AgizKot;
    }

    // -------- Birim-birim geometri --------------------------------------------------------------

    public static KesitGeometrisi Geometri(KesitModeli m)
    {
        // Builds polygons, boundaries and labels in chainage/elevation coordinates; with no
        // columns it returns an empty geometry.
        var g = new KesitGeometrisi();
        IReadOnlyList<KesitKolonu> kl = m.Kolonlar;
        if (kl.Count == 0) return g;

        // The start extension is drawn as flat bands that copy the first column's layers from
        // chainage 0 up to that column. The surface and base lines get a matching point at 0.
        if (m.UzatmaBas > 0)
        {
            g.Yuzey.Add((0, kl[0].AgizKot));
            g.Taban.Add((0, kl[0].DipKot));
            CepEkle(g, kl[0], 0, kl[0].Ist);
        }
        foreach (var k in kl)
        {
            g.Yuzey.Add((k.Ist, k.AgizKot));
            g.Taban.Add((k.Ist, k.DipKot));
        }
        // Each adjacent pair uses its own link and its pair index, and the index seeds the organic
        // wave phase.
        for (int i = 0; i + 1 < kl.Count; i++)
            CiftGeometrisi(g, kl[i], kl[i + 1], m.Ciftler[i], m.Hat.Bicim, m.Hat.DalgaSiddeti, i);
        // The end extension mirrors the start, running from the last column to m.Uzunluk.
        if (m.UzatmaSon > 0)
        {
            g.Yuzey.Add((m.Uzunluk, kl[^1].AgizKot));
            g.Taban.Add((m.Uzunluk, kl[^1].DipKot));
            CepEkle(g, kl[^1], kl[^1].Ist, m.Uzunluk);
        }

        // Bending onto the profile comes last, so Uydur works on the complete geometry.
        return m.Profil is { } pr ? Uydur(g, pr) : g;
    }

    /// <summary>
    /// Draws each layer as a rectangle from a to u at the column's elevations. A dashed boundary
    /// goes under every layer except the last, whose bottom is the base line.
    /// </summary>
    private static void CepEkle(KesitGeometrisi g, KesitKolonu k, double a, double u)
    {
        foreach (KesitTabakasi t in k.Tabakalar)
        {
            g.Parcalar.Add(new KesitParcasi(t.LejantId, t.Renk, [(a, t.UstKot), (u, t.UstKot), (u, t.AltKot), (a, t.AltKot)]));
            if (!ReferenceEquals(t, k.Tabakalar[^1])) g.KesikliSinirlar.Add([(a, t.AltKot), (u, t.AltKot)]);
        }
    }

    /// <summary>
    /// Returns a new geometry; the input geometry is not modified.
    /// </summary>
    public static KesitGeometrisi Uydur(KesitGeometrisi g, AraziProfili pr)
    {
        // Kolon kotlarından çıkan yüzey ile arazi profili arasındaki fark, yüzeyden aşağı doğru
        // UydurmaDerinligiM boyunca azalarak sönümlenir; profil kırıkları tüm çizgilere ara nokta olarak eklenir.
        var yuzey = g.Yuzey.ToList();
        List<double> profilX = pr.Noktalar.Select(n => n.Item1).ToList();
        // K is the unbent surface built from the collar points, and Ham is the terrain profile.
        double K(double x) => Topografya.Enterpole(yuzey, x);
        double Ham(double x) => pr.Kot(x);
        double Yüzey(double x, double kot)
        {
            double gomme = K(x) - kot;
            // pay is 1 at the column-based surface and falls linearly to 0 at UydurmaDerinligiM
            // below it; points above that surface get more than 1.
            double pay = Math.Max(0, 1 - gomme / UydurmaDerinligiM);
            // The result is capped at the terrain, so nothing ends up above ground. Example:
            // surface 100 and terrain 98; a point at 99 gets pay 0.8 and moves to 97.4, while a
            // point at 94 (6 m deep) stays at 94.
            return Math.Min(Ham(x), kot + (Ham(x) - K(x)) * pay);
        }
        // Returns profile chainages strictly inside (a, b), ordered in the direction of travel, so
        // a descending span receives them in descending order.
        IEnumerable<double> AraNoktalar(double a, double b) =>
            profilX.Where(x => x > Math.Min(a, b) + 1e-9 && x < Math.Max(a, b) - 1e-9).OrderBy(x => a < b ? x : -x);
        // Rebuilds a polyline with profile breakpoints inserted along its non-vertical segments.
        // The unbent elevation is interpolated at each breakpoint before the point is bent.
        IReadOnlyList<(double, double)> Yatir(IReadOnlyList<(double X, double Y)> c)
        {
            var sonuç = new List<(double, double)>();
            for (int i = 0; i < c.Count; i++)
            {
                sonuç.Add((c[i].X, Yüzey(c[i].X, c[i].Y)));
                if (i + 1 < c.Count && Math.Abs(c[i + 1].X - c[i].X) > 1e-9)
                    foreach (double x in AraNoktalar(c[i].X, c[i + 1].X))
                    {
                        double y = c[i].Y + (c[i + 1].Y - c[i].Y) * (x - c[i].X) / (c[i + 1].X - c[i].X);
                        sonuç.Add((x, Yüzey(x, y)));
                    }
            }
            return sonuç;
        }

        var yeni = new KesitGeometrisi();
        foreach (KesitParcasi parça in g.Parcalar)
        {
            (double xa, double ustA) = parça.Noktalar[0];
            (double xb, double ustB) = parça.Noktalar[1];
            // Every piece is expected to list its corners as top-left, top-right, bottom-right,
            // bottom-left, which is the order every piece builder in this class uses.
            double altB = parça.Noktalar[2].Item2, altA = parça.Noktalar[3].Item2;
            // Interpolates an edge straight across the piece; a zero-width piece keeps its left
            // value.
            double Dogru(double ya, double yb, double x) =>
                Math.Abs(xb - xa) < 1e-12 ? ya : ya + (yb - ya) * (x - xa) / (xb - xa);
            // The piece is cut at the profile breakpoints and each slice's corners are bent
            // separately, so slice edges stay straight between breakpoints.
            var xler = new List<double> { xa };
            xler.AddRange(AraNoktalar(xa, xb));
            xler.Add(xb);
            for (int i = 0; i + 1 < xler.Count; i++)
            {
                double x0 = xler[i], x1 = xler[i + 1];
                yeni.Parcalar.Add(new KesitParcasi(parça.LejantId, parça.Renk,
                    [(x0, Yüzey(x0, Dogru(ustA, ustB, x0))), (x1, Yüzey(x1, Dogru(ustA, ustB, x1))), (x1, Yüzey(x1, Dogru(altA, altB, x1))), (x0, Yüzey(x0, Dogru(altA, altB, x0)))]));
            }
        }
        foreach (var s in g.Sinirlar) yeni.Sinirlar.Add(Yatir(s));
        foreach (var s in g.KesikliSinirlar) yeni.KesikliSinirlar.Add(Yatir(s));
        yeni.Taban.AddRange(Yatir(g.Taban));
        // The surface becomes the profile itself, limited to the chainage range of the original
        // surface line.
        yeni.Yuzey.AddRange(pr.Noktalar.Where(n => n.Item1 >= yuzey[0].Item1 - 1e-9 && n.Item1 <= yuzey[^1].Item1 + 1e-9));
        // Labels move with the bend, but their thickness value is kept unchanged.
        foreach (var e in g.Etiketler) yeni.Etiketler.Add(e with { Kot = Yüzey(e.Ist, e.Kot) });
        return yeni;
    }

    /// <summary>
    /// Matched layers become bands between consecutive gaps. A gap lies between two matches, above
    /// the first match or below the last, and holds the unmatched layers. Kap draws those layers
    /// fading from their own column to the wedge point xK; when nothing is matched at all, Cep
    /// draws them as pockets meeting at xK.
    /// </summary>
    private static void CiftGeometrisi(KesitGeometrisi g, KesitKolonu sol, KesitKolonu sag,
        CiftBaglanti baglanti, KesitBicimi bicim, double dalga, int endeks)
    {
        IReadOnlyList<KesitTabakasi> A = sol.Tabakalar, B = sag.Tabakalar;
        int m = A.Count, n = B.Count;
        double xS = sol.Ist, xA = sag.Ist, oran = baglanti.KamaOrani;
        // Wedge point example: xS 10, xA 30 and ratio 0.5 give xK 20.
        double xK = xS + oran * (xA - xS);
        bool klasik = bicim == KesitBicimi.Klasik;

        var sınırlar = new List<double> { xS, xK, xA };
        if (!klasik)
        {
            // Styles other than classic add 47 evenly spaced samples so curved fades and waves
            // render smoothly. The classic style keeps only xS, xK and xA, which is enough because
            // its fades are linear and it has no wave.
            for (int i = 1; i < 48; i++) sınırlar.Add(xS + (xA - xS) * i / 48.0);
            sınırlar = sınırlar.Distinct().OrderBy(x => x).ToList();
        }

        // Eşlenen tabaka çiftleri, başa ve sona yapay uçlar eklenerek; ardışık iki uç arası bir boşluktur.
        var eşleme = new List<(int S, int A)> { (-1, -1) };
        // Only matched left layers (value ≥ 0) become anchors. The sentinels (-1, -1) and (m, n)
        // let the first gap start at the column tops and the last gap end at the column bottoms.
        for (int i = 0; i < m; i++) if (baglanti.Eslesme[i] >= 0) eşleme.Add((i, baglanti.Eslesme[i]));
        eşleme.Add((m, n));
        // The gap count is the number of matches plus one; for example, two matches give three
        // gaps.
        int boslukSayisi = eşleme.Count - 1;

        var boslukUst = new Func<double, double>[boslukSayisi];
        var boslukAlt = new Func<double, double>[boslukSayisi];

        // Fades from 1 at t = 0 to 0 at t = 1. It is linear in the classic style and a quarter
        // circle otherwise, which keeps layers thicker near their own column.
        double Sonum(double t) => t <= 0 ? 1 : t >= 1 ? 0 : klasik ? 1 - t : Math.Sqrt(1 - t * t);
        // SolOran is 1 up to the left column and 0 from the wedge point on; SagOran mirrors it for
        // the right column.
        double SolOran(double x) => x <= xS ? 1 : x >= xK ? 0 : Sonum((x - xS) / (xK - xS));
        double SagOran(double x) => x >= xA ? 1 : x <= xK ? 0 : Sonum((xA - x) / (xA - xK));
        double Dogru(double a, double b, double x) => xA - xS < 1e-12 ? a : a + (b - a) * (x - xS) / (xA - xS);
        double Kama(double a, double b) => (1 - oran) * a + oran * b;
        // Gives the thickness of the thinner layer in matched pair e. The sentinel indices give
        // MaxValue, so they never limit the wave.
        double EslesmeKalinligi(int e) => e > 0 && e < boslukSayisi
            ? Math.Min(A[eşleme[e].S].UstKot - A[eşleme[e].S].AltKot, B[eşleme[e].A].UstKot - B[eşleme[e].A].AltKot)
            : double.MaxValue;

        for (int c = 0; c < boslukSayisi; c++)
        {
            (int i0, int j0) = eşleme[c];
            (int i1, int j1) = eşleme[c + 1];
            // Gap edges on each column: the top is below the upper matched layer (or the column
            // top at the start), and the bottom is above the lower matched layer (or the column
            // bottom at the end).
            double solUst = i0 < 0 ? A[0].UstKot : A[i0].AltKot;
            double solAlt = i1 >= m ? A[m - 1].AltKot : A[i1].UstKot;
            double sagUst = j0 < 0 ? B[0].UstKot : B[j0].AltKot;
            double sagAlt = j1 >= n ? B[n - 1].AltKot : B[j1].UstKot;

            bool başta = i0 < 0, sonda = i1 >= m;

            // Eşlenmemiş tabakaların toplam kalınlığı, kendi kolonundan kama noktasına doğru sönümlenir.
            double solKalinlik = Enumerable.Range(i0 + 1, Math.Max(0, i1 - i0 - 1)).Sum(i => A[i].UstKot - A[i].AltKot);
            double sagKalinlik = Enumerable.Range(j0 + 1, Math.Max(0, j1 - j0 - 1)).Sum(j => B[j].UstKot - B[j].AltKot);
            // Left unmatched thickness shrinks from full at xS to nothing at xK, while right
            // unmatched thickness grows from nothing at xK to full at xA.
            Func<double, double> kalinlik = x => solKalinlik * SolOran(x) + sagKalinlik * SagOran(x);

            // The wave exists only in the organic style. Its amplitude is the strength clamped to
            // 0–1, times 35% of the thinner neighbouring matched layer, capped at 0.6. For
            // example, 1 m layers with strength 1 give 0.35.
            double sehim = bicim == KesitBicimi.Organik
                ? Math.Clamp(dalga, 0, 1) * Math.Min(0.6, 0.35 * Math.Min(EslesmeKalinligi(c), EslesmeKalinligi(c + 1)))
                : 0;
            // Phase and cycle count come from the pair and gap indices, so they stay the same
            // between runs. For example, pair 0 and gap 1 give 329 degrees and two cycles.
            double faz = (endeks * 7919 + c * 104729) % 360 * Math.PI / 180;
            int devir = 1 + (endeks + c) % 2;
            // The sine envelope is zero at both columns, so the wave never shifts the gap where it
            // meets a column.
            Func<double, double> yay = x => xA - xS < 1e-12 ? 0 : sehim
                * Math.Sin(Math.PI * (x - xS) / (xA - xS))
                * Math.Sin(2 * Math.PI * devir * (x - xS) / (xA - xS) + faz);

            // Both ends of the gap being sentinels means the mapping has no match at all.
            if (başta && sonda)
            {
                // Hiç eşleşme yok: iki kolon kama noktasında buluşan cepler olarak çizilir.
                double kamaUst = Kama(solUst, sagUst), kamaAlt = Kama(solAlt, sagAlt);
                // Top and bottom run straight from each column to the wedge elevations; for
                // example, tops 100 and 90 with ratio 0.5 meet at 95.
                boslukUst[c] = x => x <= xK ? solUst + (kamaUst - solUst) * (x - xS) / Math.Max(1e-12, xK - xS)
                    : kamaUst + (sagUst - kamaUst) * (x - xK) / Math.Max(1e-12, xA - xK);
                boslukAlt[c] = x => x <= xK ? solAlt + (kamaAlt - solAlt) * (x - xS) / Math.Max(1e-12, xK - xS)
                    : kamaAlt + (sagAlt - kamaAlt) * (x - xK) / Math.Max(1e-12, xA - xK);
                // The pockets are drawn here, and this gap skips Kap and the boundary lines below.
                Cep(g, A, B, eşleme[c], eşleme[c + 1], xS, xK, xA, solUst, solAlt, sagUst, sagAlt, kamaUst, kamaAlt);
                continue;
            }
            // Above the first match, the gap hangs from the straight line between the column tops.
            // Below the last match, it sits on the line between the column bottoms. Otherwise it
            // is centred on the line between the two columns' gap midpoints plus the wave, growing
            // equally up and down.
            if (başta)
            {
                Func<double, double> ust = x => Dogru(solUst, sagUst, x);
                boslukUst[c] = ust;
                boslukAlt[c] = x => ust(x) - kalinlik(x);
            }
            else if (sonda)
            {
                Func<double, double> alt = x => Dogru(solAlt, sagAlt, x);
                boslukAlt[c] = alt;
                boslukUst[c] = x => alt(x) + kalinlik(x);
            }
            else
            {
                Func<double, double> orta = x => Dogru((solUst + solAlt) / 2, (sagUst + sagAlt) / 2, x) + yay(x);
                boslukUst[c] = x => orta(x) + kalinlik(x) / 2;
                boslukAlt[c] = x => orta(x) - kalinlik(x) / 2;
            }

            // Both sides stack their unmatched layers down from the same gap top: left layers only
            // over samples up to xK, right layers from xK on.
            Func<double, double> boslukTavani = boslukUst[c];
            Kap(g, A, i0 + 1, i1, boslukTavani, SolOran,
                sınırlar.Where(x => x <= xK + 1e-12).ToList(), xS, xK, true);
            Kap(g, B, j0 + 1, j1, boslukTavani, SagOran,
                sınırlar.Where(x => x >= xK - 1e-12).ToList(), xK, xA, false);

            // The first gap gets no upper boundary because its top is the surface line. The lower
            // boundary is skipped for the last gap, and wherever the gap has zero thickness at
            // every sample, since it would repeat the top line.
            if (!başta) g.Sinirlar.Add(sınırlar.Select(x => (x, boslukUst[c](x))).ToList());
            if (!sonda && sınırlar.Any(x => Math.Abs(boslukUst[c](x) - boslukAlt[c](x)) > 1e-9))
                g.Sinirlar.Add(sınırlar.Select(x => (x, boslukAlt[c](x))).ToList());
        }

        // Matched pair k lies between the bottom of gap k - 1 and the top of gap k.
        for (int k = 1; k + 1 < eşleme.Count; k++)
        {
            (int eyA, int eyB) = eşleme[k];
            KesitTabakasi sKat = A[eyA], sağKat = B[eyB];
            // e0 is the band's top and e1 its bottom. Math.Min below keeps the bottom from rising
            // above the top where the neighbouring gaps cross.
            Func<double, double> e0 = boslukAlt[k - 1], e1 = boslukUst[k];
            for (int i = 0; i + 1 < sınırlar.Count; i++)
            {
                double x0 = sınırlar[i], x1 = sınırlar[i + 1];
                // Kama noktasına kadar sol, sonrasında sağ kolonun tabakası.
                KesitTabakasi sec = x0 < xK - 1e-12 || (x0 <= xK + 1e-12 && x1 <= xK + 1e-12) ? sKat : sağKat;
                g.Parcalar.Add(new KesitParcasi(sec.LejantId, sec.Renk,
                    [(x0, e0(x0)), (x1, e0(x1)), (x1, Math.Min(e0(x1), e1(x1))), (x0, Math.Min(e0(x0), e1(x0)))]));
            }
            // A single unit gets one label at the wedge point. Two different units get one label
            // each, halfway between their own column and xK.
            if (sKat.Anahtar == sağKat.Anahtar)
                Etiket(g, sKat, xK, (e0(xK) + e1(xK)) / 2, e0(xK) - e1(xK));
            else
            {
                double x1 = xS + 0.5 * (xK - xS), x2 = xK + 0.5 * (xA - xK);
                Etiket(g, sKat, x1, (e0(x1) + e1(x1)) / 2, e0(x1) - e1(x1));
                Etiket(g, sağKat, x2, (e0(x2) + e1(x2)) / 2, e0(x2) - e1(x2));
            }
        }
    }

    /// <summary>
    /// Draws unmatched layers bas to bit - 1 of one column, stacked downward from ustKot, with each
    /// layer's thickness scaled by oran. Strips where the ratio is zero at both ends are skipped,
    /// so the layers vanish past the wedge point.
    /// </summary>
    private static void Kap(KesitGeometrisi g, IReadOnlyList<KesitTabakasi> katlar, int bas, int bit,
        Func<double, double> ustKot, Func<double, double> oran, List<double> xler, double x0, double x1, bool sola)
    {
        // Nothing is drawn when the gap has no unmatched layers or fewer than two sample
        // positions.
        if (bit - bas <= 0 || xler.Count < 2) return;
        double Kalinlik(int i) => katlar[i].UstKot - katlar[i].AltKot;
        // The top of layer i is the gap top minus the faded thicknesses of the layers above it in
        // this run.
        double KotAt(int i, double x) { double k = ustKot(x); for (int q = bas; q < i; q++) k -= Kalinlik(q) * oran(x); return k; }
        for (int i = bas; i < bit; i++)
        {
            for (int j = 0; j + 1 < xler.Count; j++)
            {
                double x = xler[j], y = xler[j + 1];
                if (oran(x) < 1e-12 && oran(y) < 1e-12) continue;
                g.Parcalar.Add(new KesitParcasi(katlar[i].LejantId, katlar[i].Renk,
                    [(x, KotAt(i, x)), (y, KotAt(i, y)), (y, KotAt(i, y) - Kalinlik(i) * oran(y)), (x, KotAt(i, x) - Kalinlik(i) * oran(x))]));
            }
            // Internal boundaries go under every layer except the last, whose bottom coincides
            // with the gap bottom handled by the caller.
            if (i < bit - 1) g.Sinirlar.Add(xler.Select(x => (x, KotAt(i, x) - Kalinlik(i) * oran(x))).ToList());
            // Labels sit 35% of the way from the layer's own column towards xK; for example, xS 10
            // and xK 20 give 13.5.
            double t = sola ? x0 + 0.35 * (x1 - x0) : x1 - 0.35 * (x1 - x0);
            double k = Kalinlik(i) * oran(t);
            Etiket(g, katlar[i], t, KotAt(i, t) - k / 2, k);
        }
    }

    /// <summary>
    /// Handles the no-match case. Each unmatched layer becomes a quadrilateral from its column to
    /// xK, with its edges mapped linearly from the column's gap interval onto the wedge interval.
    /// </summary>
    private static void Cep(KesitGeometrisi g, IReadOnlyList<KesitTabakasi> A, IReadOnlyList<KesitTabakasi> B,
        (int S, int A) baş, (int S, int A) bit,
        double xS, double xK, double xA,
        double solUst, double solAlt, double sagUst, double sagAlt, double kamaUst, double kamaAlt)
    {
        // Kolondaki bir kotu, kolonun boşluk aralığından kama noktasındaki aralığa doğrusal taşır.
        double KamayaTasi(double kot, double ust, double alt) =>
            Math.Abs(alt - ust) < 1e-9 ? kamaUst : kamaUst + (kot - ust) / (alt - ust) * (kamaAlt - kamaUst);

        for (int i = baş.S + 1; i < bit.S; i++)
        {
            KesitTabakasi k = A[i];
            // Example: a column gap of 100–90 and a wedge of 95–85; a layer edge at 95 lies
            // halfway down and maps to 90.
            double kUst = KamayaTasi(k.UstKot, solUst, solAlt);
            double kAlt = KamayaTasi(k.AltKot, solUst, solAlt);
            g.Parcalar.Add(new KesitParcasi(k.LejantId, k.Renk, [(xS, k.UstKot), (xK, kUst), (xK, kAlt), (xS, k.AltKot)]));
            if (i < bit.S - 1) g.Sinirlar.Add([(xS, k.AltKot), (xK, kAlt)]);
            // The label centre and thickness are interpolated 35% of the way from the column
            // towards xK, the same position Kap uses.
            Etiket(g, k, xS + 0.35 * (xK - xS), (Ara(k.UstKot, kUst, 0.35) + Ara(k.AltKot, kAlt, 0.35)) / 2,
                Ara(k.UstKot - k.AltKot, kUst - kAlt, 0.35));
        }
        for (int j = baş.A + 1; j < bit.A; j++)
        {
            KesitTabakasi k = B[j];
            double kUst = KamayaTasi(k.UstKot, sagUst, sagAlt);
            double kAlt = KamayaTasi(k.AltKot, sagUst, sagAlt);
            g.Parcalar.Add(new KesitParcasi(k.LejantId, k.Renk, [(xK, kUst), (xA, k.UstKot), (xA, k.AltKot), (xK, kAlt)]));
            if (j < bit.A - 1) g.Sinirlar.Add([(xK, kAlt), (xA, k.AltKot)]);
            // On the right side, 0.65 from xK is again 35% away from the column.
            Etiket(g, k, xK + 0.65 * (xA - xK), (Ara(kUst, k.UstKot, 0.65) + Ara(kAlt, k.AltKot, 0.65)) / 2,
                Ara(kUst - kAlt, k.UstKot - k.AltKot, 0.65));
        }
        // Kama noktasında iki cebi ayıran düşey sınır.
        if (kamaUst - kamaAlt > 1e-6) g.Sinirlar.Add([(xK, kamaUst), (xK, kamaAlt)]);
    }

    /// <summary>
    /// Linear interpolation: t = 0 gives a and t = 1 gives b.
    /// </summary>
    private static double Ara(double a, double b, double t) => a + (b - a) * t;

    /// <summary>
    /// Each label carries the layer's own label text, its centre elevation and the displayed
    /// thickness.
    /// </summary>
    private static void Etiket(KesitGeometrisi g, KesitTabakasi k, double x, double ortaKot, double kalinlik) =>
        g.Etiketler.Add(new KesitEtiketi(x, ortaKot, k.Etiket, kalinlik));
}
