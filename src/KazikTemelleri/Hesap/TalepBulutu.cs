/*
 * Builds a cloud of axial force–moment demand points for a reinforced pile and rates each by
 * |M|/Mr, with Mr computed at that point's own N. Points come first from the design envelope, one
 * per envelope pile. More come from multi-solution piles that have lateral moments and no point
 * yet with the envelope's source label. The points are sorted by rating, and the worst one becomes
 * the governing point. The top enFazla are kept, and a convex hull is traced when three or more
 * remain. DerinlikYolu and NAt give a pile's (N, |M|) path along depth.
 */
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>Her kazığın (N_k,M_k) talep noktasının kapasite zarfına kıyası —
/// hangi noktanın/kombinasyonun <b>zarfı</b> aşıp kullandığını gösterir.
/// <c>Kullanim = |M|/Mr</c>; ADR-TZ-05 çift ölçütlü kabul ile hizalı (<c>Kullanim≤1.0</c>).</summary>
public sealed record TalepNoktasi(
    int KazikNo,
    string Kombinasyon,
    string Durum,
    double NKn,
    double MKnM,
    double MrKnM,
    double Kullanim,
    string Kaynak)
{
    /// <summary>
    /// A small tolerance lets a utilisation that rounds to exactly 1.0 still pass.
    /// </summary>
    public bool Sagliyor => Kullanim <= 1.0 + 1e-9;
    public string Etiket => $"K{KazikNo}" + (string.IsNullOrWhiteSpace(Kombinasyon) ? "" : " " + Kombinasyon);
}

public sealed class TalepBulutuSonucu
{
    public bool Hesaplandi { get; set; }
    /// <summary>Kullanım oranına göre sıralı talep noktaları.</summary>
    public List<TalepNoktasi> Noktalar { get; } = new();
    /// <summary>Kapasiteye en yakın/aşan nokta — rapor vurgusu.</summary>
    public TalepNoktasi? Yoneten { get; set; }
    /// <summary>N–M talep kabuğu (2B projeksiyon).</summary>
    public List<(double x, double y)> Kabuk { get; } = new();
    /// <summary>
    /// Number of demand points with N below -1e-9, counted over all points rather than only the
    /// kept ones.
    /// </summary>
    public int CekmeliAdet { get; set; }
    public List<string> Notlar { get; } = new();
}

public static class TalepBulutu
{
    /// <summary>Mr, kazığın bu talepteki N değeriyle hesaplanır (ADR-TZ-05);
    /// böylece zarf kapasitesi aynı talebe göre kıyaslanır.</summary>
    private static (double mr, double kul) MrVe(KazikTanimi k, double n, double m)
    {
        // A failed section solution or a non-positive Mr yields infinite utilisation. That point
        // then sorts to the top in Kur and becomes the governing point.
        BetonarmeSonucu b = KazikBetonarme.Coz(k, n, m, 0, true);
        if (!b.Hesaplandi || b.MrKnM <= 1e-9) return (0, double.PositiveInfinity);
        return (b.MrKnM, Math.Abs(m) / b.MrKnM);
    }

    public static TalepBulutuSonucu Kur(KazikTanimi kazik, CokluCozumSonucu? coklu, TasarimZarfiSonucu? zarf, int enFazla = 6)
    {
        var s = new TalepBulutuSonucu();
        if (!kazik.Donati.Var)
        {
            s.Notlar.Add(baa.bdw.aqb());
            return s;
        }

        List<TalepNoktasi> tumu = new();

        // Her kazığın kendi kritik talebi zarfta hazır
        if (zarf?.Hesaplandi == true)
        {
            foreach (KazikTasarimZarfi kt in zarf.Kaziklar)
            {
                // N is taken from the matching pile in the multi-solution result and defaults to 0
                // when there is no match.
                KazikCozumu? kc = coklu?.Kaziklar.FirstOrDefault(x => x.No == kt.No);
                double n = kc?.NKn ?? 0;
                (double mr, double kul) = MrVe(kazik, n, kt.MaksBirlesikKnM);
                tumu.Add(new TalepNoktasi(kt.No, kt.Kombinasyon, kt.Durum, n, kt.MaksBirlesikKnM, mr, kul, baa.bdw.aqC()));
            }
        }

        // Ayrıca üik talep çiftleri (zarfa girmemiş olanlar)
        if (coklu?.Hesaplandi == true)
        {
            foreach (KazikCozumu k in coklu.Kaziklar.Where(x => x.YanalVar && x.MaksMKnM > 1e-9))
            {
                // A pile that already has a point whose source label starts with this prefix is
                // skipped, so it gets no second point from this loop.
                if (tumu.Any(t => t.KazikNo == k.No && t.Kaynak.StartsWith(baa.bdw.yx()))) continue;
                (double mr, double kul) = MrVe(kazik, k.NKn, k.MaksMKnM);
                tumu.Add(new TalepNoktasi(k.No, k.Kombinasyon, k.Durum, k.NKn, k.MaksMKnM, mr, kul, baa.bdw.aqc()));
            }
        }

        if (tumu.Count == 0)
        {
            s.Notlar.Add(baa.bdw.aqD());
            return s;
        }

        s.CekmeliAdet = tumu.Count(n => n.NKn < -1e-9);
        // Non-finite utilisations are ranked as double.MaxValue so that they sort first. The
        // governing point is picked from the full list before truncation.
        List<TalepNoktasi> sirali = tumu.OrderByDescending(n => double.IsFinite(n.Kullanim) ? n.Kullanim : double.MaxValue).ToList();
        s.Yoneten = sirali[0];
        // At least one point is kept even when enFazla is zero or negative.
        s.Noktalar.AddRange(sirali.Take(Math.Max(1, enFazla)));

        if (s.Noktalar.Count >= 3)
        {
            // 2B projeksiyon: (M, N)
            var pts = Kabugu(s.Noktalar.Select(p => (p.MKnM, p.NKn)).ToList());
            // The hull is computed with M as x and N as y, then each vertex is swapped so Kabuk
            // holds (N, M) pairs.
            s.Kabuk.AddRange(pts.Select(p => (p.Item2, p.Item1)));
        }
        s.Notlar.Add(OrtakDil.K(baa.bdw.aqd(), tumu.Count, s.Noktalar.Count));
        if (s.Yoneten is not null)
        {
            s.Notlar.Add(baa.bdw.aqE() + s.Yoneten.Etiket + baa.bdw.Kk() + $"{s.Yoneten.NKn:N2}" + baa.bdw.adI() + baa.bdw.aqe() + $"{s.Yoneten.MKnM:N2}" + baa.bdw.aqF() + $"{s.Yoneten.MrKnM:N2}" + baa.bdw.EA() + baa.bdw.aqf() + $"{s.Yoneten.Kullanim:0.###}" + baa.bdw.a() + (s.Yoneten.Sagliyor ? baa.bdw.aqg() : baa.bdw.aqG()) + baa.bdw.aqH() + s.Yoneten.Kaynak + baa.bdw.t());
        }
        s.Notlar.Add(s.CekmeliAdet > 0 ? $"{s.CekmeliAdet}" + baa.bdw.aqI() + baa.bdw.aqi() : baa.bdw.aqh());
        // Collinear points can leave the hull with only two vertices, and in that case the note is
        // left out.
        if (s.Kabuk.Count >= 3)
        {
            s.Notlar.Add(OrtakDil.K(baa.bdw.aqJ()));
        }

        s.Hesaplandi = true;
        return s;
    }

    /// <summary>Kazığın derinlik boyunca (N, |M|) yolu — kapasite zarfıyla karşılaştırmaya yarar.</summary>
    public static List<(double n, double m)> DerinlikYolu(KazikCozumu k, bool birlesik = true)
    {
        var yol = new List<(double, double)>();
        // The combined moment array is used only when it has more than one value; otherwise the
        // plain moments are used.
        double[] m = birlesik && k.MBirlesikKnM.Length > 1 ? k.MBirlesikKnM : k.MKnM;
        if (m.Length < 2 || k.YanalKotM.Length != m.Length) return yol;
        for (int i = 0; i < m.Length; i++)
        {
            // When the axial elevations match the axial force array in length, N is interpolated
            // at each lateral elevation. Otherwise the single NKn is used at every depth.
            double n = k.NzKn.Length > 1 && k.EksenelKotM.Length == k.NzKn.Length ? NAt(k.EksenelKotM, k.NzKn, k.YanalKotM[i]) : k.NKn;
            yol.Add((n, Math.Abs(m[i])));
        }
        return yol;
    }

    /// <summary>
    /// Linearly interpolates axial force at elevation z over elevations km that decrease with
    /// index. Points above the first elevation or below the last take the end values. For example,
    /// km = [0, -10], nz = [500, 700] and z = -4 give t = 0.4 and a result of 580.
    /// </summary>
    private static double NAt(double[] km, double[] nz, double z)
    {
        if (km.Length == 0) return 0;
        if (z >= km[0]) return nz[0];
        if (z <= km[^1]) return nz[^1];
        for (int i = 0; i < km.Length - 1; i++)
        {
            if (z <= km[i] && z >= km[i + 1])
            {
                double h = km[i] - km[i + 1];
                // A zero-height segment yields t = 0, which takes the upper value.
                double t = h > 1e-12 ? (km[i] - z) / h : 0;
                return nz[i] + t * (nz[i + 1] - nz[i]);
            }
        }
        return nz[^1];
    }

    /// <summary>Monotone zincir yöntemiyle dışbükey kabuk.</summary>
    public static List<(double x, double y)> Kabugu(List<(double, double)> p)
    {
        // Fewer than three points come back as an unsorted copy. Otherwise the points, sorted by x
        // then y, build a lower chain left to right and an upper chain right to left. These are
        // joined into a counterclockwise hull that does not repeat its first point.
        if (p.Count < 3) return new List<(double, double)>(p);
        var pts = p.OrderBy(a => a.Item1).ThenBy(a => a.Item2).ToList();
        var alt = new List<(double, double)>();
        // A cross product ≤ 0 pops the last point, so clockwise turns and collinear points are
        // dropped from both chains.
        foreach (var pt in pts)
        {
            while (alt.Count >= 2 && Cross(alt[^2], alt[^1], pt) <= 0) alt.RemoveAt(alt.Count - 1);
            alt.Add(pt);
        }
        var ust = new List<(double, double)>();
        for (int i = pts.Count - 1; i >= 0; i--)
        {
            var pt = pts[i];
            while (ust.Count >= 2 && Cross(ust[^2], ust[^1], pt) <= 0) ust.RemoveAt(ust.Count - 1);
            ust.Add(pt);
        }
        // The last point of each chain is the first point of the other, so it is removed before
        // the two are joined.
        alt.RemoveAt(alt.Count - 1);
        ust.RemoveAt(ust.Count - 1);
        alt.AddRange(ust);
        return alt;
    }

    /// <summary>
    /// This is the z-component of (a − o) × (b − o), which is positive for a counterclockwise turn.
    /// For example, o (0,0), a (1,0) and b (1,1) give 1.
    /// </summary>
    internal static double Cross((double, double) o, (double, double) a, (double, double) b) =>
        (a.Item1 - o.Item1) * (b.Item2 - o.Item2) - (a.Item2 - o.Item2) * (b.Item1 - o.Item1);
}
