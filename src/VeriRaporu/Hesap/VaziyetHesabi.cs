/*
 * Turns a project's site data into plan coordinates and measures them: it picks a TM3 zone,
 * resolves borehole, test-pit and survey-line positions to plan points, and computes distances,
 * polygon area, convex hull, minimum bounding rectangle, containment and edge crossings. Konum is
 * the hub: it tries the entered plan numbers first, then projects latitude/longitude with the
 * configured or guessed zone, and finally falls back to the raw numbers. Both Dilim and
 * DilimTahmini read the same coordinate texts from KoordinatMetinleri. The geometry helpers work
 * on (My, Mx) tuple lists that Noktalar builds from plan points.
 */
using aqa;
using VeriRaporu.Model;
using QuadeLin.Ortak;
namespace VeriRaporu.Hesap;
public static class VaziyetHesabi
{
    public static int Dilim(VeriRaporuProjesi p)
    {
        // A configured zone is used only if it is one of Tm3.Dilimler; otherwise a longitude
        // between 24 and 46 read from the coordinate texts suggests one, and 0 means no zone,
        // which Konum treats as unknown.
        if (Array.IndexOf(Tm3.Dilimler, p.Vaziyet.DilimBoylami) >= 0)
            return p.Vaziyet.DilimBoylami;
        foreach (var metin in KoordinatMetinleri(p))
            if (TebligBekcisi.Koordinat(metin, out var b) && b > 24 && b < 46)
                return Tm3.DilimOner(b);
        return 0;
    }
    
    /// <summary>
    /// Looser than Dilim: any longitude within ±180 is rounded to the nearest multiple of 3, e.g.
    /// 34.6 gives 34.6/3 = 11.53, rounded to 12, so zone 36.
    /// </summary>
    private static int? DilimTahmini(VeriRaporuProjesi p)
    {
        foreach (var metin in KoordinatMetinleri(p))
            if (TebligBekcisi.Koordinat(metin, out var b) && Math.Abs(b) <= 180)
                return (int)Math.Round(b / 3) * 3;
        return null;
    }

    private static IEnumerable<string> KoordinatMetinleri(VeriRaporuProjesi p)
    {
        yield return p.Vaziyet.EkranKoordinatYazisi;
        // The projection text is only searched when it starts with a fixed prefix, and the part
        // after that prefix is parsed as a coordinate.
        if (p.Vaziyet.Projeksiyon.StartsWith(ath.BE()))
            yield return p.Vaziyet.Projeksiyon.Substring(ath.aTw().Length);
    }
    public static PlanKonumu? Konum(VeriRaporuProjesi p, Sondaj s)
        => Konum(p, s.Y, s.X, s.Enlem, s.Boylam);
    public static PlanKonumu? Konum(VeriRaporuProjesi p, ArastirmaCukuru c)
        => Konum(p, c.Y, c.X, c.Enlem, c.Boylam);
    /// <summary>
    /// Each fallback runs only after the ones before it fail: plan numbers in either order,
    /// projection with the known zone inside a 30–50 latitude and 20–50 longitude window,
    /// projection with a guessed zone, raw numbers, then null.
    /// </summary>
    public static PlanKonumu? Konum(VeriRaporuProjesi p, string yMetin, string xMetin,
        string enlem, string boylam)
    {
        var yGMD = Sayi(yMetin);
        if (yGMD.HasValue && Sayi(xMetin) is { } xGMD)
        {
            double y = yGMD.Value, x = xGMD;
            // The third argument tags how the position was obtained, so callers can tell direct,
            // swapped, projected and raw results apart.
            if (Tm3.Makul(y, x)) return new PlanKonumu(y, x, ath.DG());
            if (Tm3.Makul(x, y)) return new PlanKonumu(x, y, ath.agd());
        }
        var dilim = Dilim(p);
        if (dilim > 0
            && TebligBekcisi.Koordinat(enlem, out var e) && TebligBekcisi.Koordinat(boylam, out var b)
            && e is > 30 and < 50 && b is > 20 and < 50)
        {
            var (gy, gx) = Tm3.Ileri(e, b, dilim);
            return new PlanKonumu(gy, gx, ath.Dg());
        }
        if (TebligBekcisi.Koordinat(enlem, out var enlemOndalik)
            && TebligBekcisi.Koordinat(boylam, out var boylamOndalik)
            && Math.Abs(enlemOndalik) <= 90 && Math.Abs(boylamOndalik) <= 180)
        {
            if (DilimTahmini(p) is { } dilimAcik)
            {
                var (gy, gx) = Tm3.Ileri(enlemOndalik, boylamOndalik, dilimAcik);
                return new PlanKonumu(gy, gx, ath.Dg());
            }
            // TM3 dilimi bilinmiyorsa yanlış dilimde TM koordinatı üretmemek için
            // burada döndürme
        }
        // Reached when the plan numbers parsed but failed both plausibility checks; any finite
        // pair is still accepted.
        if (yGMD.HasValue && Sayi(xMetin) is { } xGMD2)
        {
            var y = yGMD.Value; var x = xGMD2;
            if (double.IsFinite(y) && double.IsFinite(x))
                return new PlanKonumu(y, x, ath.agE());
        }
        return null;
    }
    /// <summary>
    /// The stamp is the trimmed Y, a separator, and the trimmed X; a stored stamp is compared
    /// against it later to see whether the coordinates were filled by a calculation.
    /// </summary>
    public static string GrHesabiDamgasi(string y, string x)
        => (y ?? ath.E()).Trim() + ath.age() + (x ?? ath.E()).Trim();
    public static bool GrHesabiMi(Sondaj s) => DamgaUyuyorMu(s.KonumGrHesabi, s.Y, s.X);
    public static bool GrHesabiMi(ArastirmaCukuru c) => DamgaUyuyorMu(c.KonumGrHesabi, c.Y, c.X);
    /// <summary>
    /// True only if the stored stamp is non-empty, Y is not blank and the stamp equals one rebuilt
    /// from the current Y and X, so editing either coordinate afterwards makes this false.
    /// </summary>
    private static bool DamgaUyuyorMu(string damga, string e, string b)
        => !string.IsNullOrEmpty(damga) && (e ?? ath.E()).Trim().Length > 0
           && string.Equals(damga, GrHesabiDamgasi(e ?? ath.E(), b ?? ath.E()), StringComparison.Ordinal);
    public static (PlanKonumu, PlanKonumu)? SerimKonumu(VeriRaporuProjesi p, JeofizikSerimi j)
    {
        // Blank plan strings skip the first and last fallbacks, so each end of a line is placed
        // only by projecting its latitude/longitude.
        var bas = Konum(p, ath.E(), ath.E(), j.BasEnlem, j.BasBoylam);
        var son = Konum(p, ath.E(), ath.E(), j.SonEnlem, j.SonBoylam);
        if (bas is not { } b || son is not { } s) return null;
        return (b, s);
    }
    public static double Uzaklik(PlanKonumu a, PlanKonumu b) =>
        Math.Sqrt(((a.Y - b.Y) * (a.Y - b.Y)) + ((a.X - b.X) * (a.X - b.X)));
    /// <summary>
    /// Every unordered pair appears once, so n located boreholes give n(n-1)/2 entries, e.g. 4 give
    /// 6; boreholes without a position are left out by SondajKonumlari.
    /// </summary>
    public static List<(string, string, double)> Mesafeler(VeriRaporuProjesi p)
    {
        var k = SondajKonumlari(p);
        var sonuc = new List<(string, string, double)>();
        for (var a = 0; a < k.Count; a++)
            for (var b = a + 1; b < k.Count; b++)
                sonuc.Add((k[a].Ad, k[b].Ad, Uzaklik(k[a].P, k[b].P)));
        return sonuc;
    }
    public static List<(string Ad, PlanKonumu P)> SondajKonumlari(VeriRaporuProjesi p)
    {
        var liste = new List<(string Ad, PlanKonumu P)>();
        foreach (var s in p.Sondajlar)
            if (Konum(p, s) is { } m) liste.Add((s.Ad, m));
        return liste;
    }
    public static List<(double My, double Mx)> Noktalar(IEnumerable<PlanNoktasi> kose)
        => kose.Select(b => (b.Y, b.X)).ToList();
    /// <summary>
    /// Shoelace formula; the absolute value makes vertex order irrelevant. Square
    /// (0,0),(0,2),(2,2),(2,0) sums 0-4-4+0 = -8, giving area 4.
    /// </summary>
    public static double Alan(IReadOnlyList<(double My, double Mx)> c)
    {
        if (c.Count < 3) return 0;
        double t = 0;
        for (var i = 0; i < c.Count; i++)
        {
            var (y1, x1) = c[i];
            var (y2, x2) = c[(i + 1) % c.Count];
            t += y1 * x2 - y2 * x1;
        }
        return Math.Abs(t) / 2;
    }
    /// <summary>
    /// Tries each hull edge as the rectangle's direction, projects all hull points onto that edge
    /// and its normal, and keeps the extents with the smallest area, returned as (short, long).
    /// </summary>
    public static (double Kisa, double Uzun) SaranDikdortgen(IReadOnlyList<(double My, double Mx)> c)
    {
        var ortu = DisbukeyOrtu(c);
        if (ortu.Count < 2) return (0, 0);
        var enAz = double.MaxValue;
        double kisa = 0, uzun = 0;
        for (var i = 0; i < ortu.Count; i++)
        {
            var (y1, x1) = ortu[i];
            var (y2, x2) = ortu[(i + 1) % ortu.Count];
            var du = y2 - y1;
            var dv = x2 - x1;
            var uzunluk = Math.Sqrt((du * du) + (dv * dv));
            // Skips zero-length edges so the direction can be normalised without dividing by zero.
            if (uzunluk < 1e-9) continue;
            du /= uzunluk; dv /= uzunluk;
            var uMin = double.MaxValue; var uMax = double.MinValue;
            var vMin = double.MaxValue; var vMax = double.MinValue;
            foreach (var (x, y) in ortu)
            {
                var uu = (x * du) + (y * dv);
                var vv = (-x * dv) + (y * du);
                uMin = Math.Min(uMin, uu);
                uMax = Math.Max(uMax, uu);
                vMin = Math.Min(vMin, vv);
                vMax = Math.Max(vMax, vv);
            }
            var uzun2 = uMax - uMin;
            var kisa2 = vMax - vMin;
            if (uzun2 * kisa2 < enAz)
            {
                enAz = uzun2 * kisa2;
                kisa = Math.Min(uzun2, kisa2);
                uzun = Math.Max(uzun2, kisa2);
            }
        }
        return (kisa, uzun);
    }
    /// <summary>Monotone zincir — çevreli kutu için dışbükey gövde.</summary>
    public static List<(double My, double Mx)> DisbukeyOrtu(IReadOnlyList<(double My, double Mx)> c)
    {
        // Duplicates are removed and points sorted by My then Mx, which the monotone chain needs;
        // fewer than three points come back as this sorted list.
        var n = c.Distinct().OrderBy(b => b.My).ThenBy(b => b.Mx).ToList();
        if (n.Count < 3) return n;
        static double Capraz((double My, double Mx) o, (double My, double Mx) a, (double My, double Mx) b)
            => (a.My - o.My) * (b.Mx - o.Mx) - (a.Mx - o.Mx) * (b.My - o.My);
        var alt = new List<(double My, double Mx)>();
        foreach (var b in n)
        {
            while (alt.Count >= 2 && Capraz(alt[^2], alt[^1], b) <= 0) alt.RemoveAt(alt.Count - 1);
            alt.Add(b);
        }
        var ust = new List<(double My, double Mx)>();
        for (var i = n.Count - 1; i >= 0; i--)
        {
            var b = n[i];
            while (ust.Count >= 2 && Capraz(ust[^2], ust[^1], b) <= 0) ust.RemoveAt(ust.Count - 1);
            ust.Add(b);
        }
        // The last point of each chain is the first of the other, so each is removed once before
        // joining.
        alt.RemoveAt(alt.Count - 1); ust.RemoveAt(ust.Count - 1);
        alt.AddRange(ust);
        return alt;
    }
    /// <summary>Isın bir dış sınırın içinde kalıp kalmadığını bildirir; sınırda da içerde sayılır.</summary>
    public static bool IcindeMi((double My, double Mx) q, IReadOnlyList<(double My, double Mx)> c)
    {
        // Crossings are counted on a ray along My; x1 and x2 differ whenever the straddle test
        // passes, so the division cannot be by zero.
        if (c.Count < 3) return false;
        var icerde = false;
        for (int i = 0, j = c.Count - 1; i < c.Count; j = i++)
        {
            var (y1, x1) = c[i]; var (y2, x2) = c[j];
            if (KenarUzerindeMi(q, (y1, x1), (y2, x2))) return true;
            if ((x1 > q.Mx != x2 > q.Mx)
                && (q.My < (y2 - y1) * (q.Mx - x1) / (x2 - x1) + y1))
                icerde = !icerde;
        }
        return icerde;
    }
    private static bool KenarUzerindeMi((double My, double Mx) q, (double My, double Mx) a, (double My, double Mx) b)
    {
        var capraz = (b.Mx - a.Mx) * (q.My - a.My) - (b.My - a.My) * (q.Mx - a.Mx);
        // The collinearity tolerance grows with the edge's extent, and a bounding-box check then
        // confirms q lies between the endpoints.
        if (Math.Abs(capraz) > 1e-6 * (1 + Math.Abs(b.Mx - a.Mx) + Math.Abs(b.My - a.My))) return false;
        return q.Mx >= Math.Min(a.Mx, b.Mx) - 1e-9 && q.Mx <= Math.Max(a.Mx, b.Mx) + 1e-9
               && q.My >= Math.Min(a.My, b.My) - 1e-9 && q.My <= Math.Max(a.My, b.My) + 1e-9;
    }
    /// <summary>Bir doğru parçasının dış sınırın kenarlarıyla kesiştiği noktaların [0,1] parametreleri (sıralı).</summary>
    public static List<double> KesisimParametreleri((double My, double Mx) p, (double My, double Mx) q,
        IReadOnlyList<(double My, double Mx)> c)
    {
        var sonuc = new List<double>();
        for (var i = 0; i < c.Count; i++)
        {
            var (y1, x1) = c[i]; var (y2, x2) = c[(i + 1) % c.Count];
            var dx = q.Mx - p.Mx; var dy = q.My - p.My;
            var ex = x2 - x1; var ey = y2 - y1;
            var paydalama = dx * ey - dy * ex;
            // Parallel edges are skipped, so an edge overlapping the segment contributes no
            // parameter; a hit at a shared vertex can be listed twice.
            if (Math.Abs(paydalama) < 1e-12) continue;
            var t = ((x1 - p.Mx) * ey - (y1 - p.My) * ex) / paydalama;
            var u = ((x1 - p.Mx) * dy - (y1 - p.My) * dx) / paydalama;
            if (t >= -1e-9 && t <= 1 + 1e-9 && u >= -1e-9 && u <= 1 + 1e-9)
                sonuc.Add(Math.Clamp(t, 0, 1));
        }
        sonuc.Sort();
        return sonuc;
    }
    /// <summary>
    /// Parses user-typed numbers that may use a comma decimal; when several dots or both separators
    /// appear, one character kind is stripped as grouping before commas become dots and
    /// invariant-culture parsing runs.
    /// </summary>
    public static double? Sayi(string metin)
    {
        if (string.IsNullOrWhiteSpace(metin)) return null;
        var t = metin.Trim().Replace(ath.aM(), ath.E());
        if (t.Count(b => b == '.') > 1 || (t.Contains('.') && t.Contains(',')))
            t = t.Replace(ath.aU(), ath.E());
        t = t.Replace(',', '.');
        return double.TryParse(t, System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : null;
    }
}
