using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;

namespace QuadeLin.Garnerex.Cizim;

/// <summary>Harita alanını raster ızgaraya ya da renk bantlarına ayrılmış çokgenlere çizer.</summary>
public static class HaritaBoyayici
{
    /// <summary>Sızma ağının üçgenlerini raster ızgaraya işler; <paramref name="donustur"/> Dünya → ızgara.</summary>
    public static void Rasterle(SizmaAgi ag, HaritaAlani alan, RenkOlcegi o, int genislik, int yukseklik,
        Func<double, double, (double, double)> donustur, Action<int, int, byte, byte, byte> nokta)
    {
        var n = ag.Dugumler;
        var p = new (double, double)[n.Count];
        // Each node is transformed once here instead of once per triangle that uses it.
        for (int i = 0; i < n.Count; i++) p[i] = donustur(n[i].X, n[i].Y);
        foreach (var (i0, i1, i2) in ag.Ucgenler)
        {
            var (p0, p1, p2) = (p[i0], p[i1], p[i2]);
            // Twice the signed area in grid space. Dividing by it gives correct weights whichever
            // way the triangle winds.
            double payda = (p1.Item1 - p0.Item1) * (p2.Item2 - p0.Item2) - (p2.Item1 - p0.Item1) * (p1.Item2 - p0.Item2);
            // Degenerate triangles would divide by near zero, so they draw nothing.
            if (Math.Abs(payda) < 1e-12) continue;
            int x0 = Math.Max(0, (int)Math.Floor(Math.Min(p0.Item1, Math.Min(p1.Item1, p2.Item1))));
            int x1 = Math.Min(genislik - 1, (int)Math.Ceiling(Math.Max(p0.Item1, Math.Max(p1.Item1, p2.Item1))));
            int y0 = Math.Max(0, (int)Math.Floor(Math.Min(p0.Item2, Math.Min(p1.Item2, p2.Item2))));
            int y1 = Math.Min(yukseklik - 1, (int)Math.Ceiling(Math.Max(p0.Item2, Math.Max(p1.Item2, p2.Item2))));
            // Triangles entirely outside the grid leave an empty range after clamping and are
            // skipped.
            if (x0 > x1 || y0 > y1) continue;
            double d0 = alan.Deger[i0], d1 = alan.Deger[i1], d2 = alan.Deger[i2];
            if (double.IsNaN(d0) || double.IsNaN(d1) || double.IsNaN(d2)) continue;
            var mz = alan.Maske; // negatif değerli köşeler çizilmez
            double k0 = mz?[i0] ?? 1, k1 = mz?[i1] ?? 1, k2 = mz?[i2] ?? 1;
            // A triangle is dropped only when all three corners are masked. Partly masked
            // triangles are decided per pixel below.
            if (mz != null && k0 < 0 && k1 < 0 && k2 < 0) continue;
            for (int y = y0; y <= y1; y++)
            {
                // Pixels are sampled at their centres.
                double cy = y + 0.5;
                for (int x = x0; x <= x1; x++)
                {
                    double cx = x + 0.5;
                    double w0 = ((cx - p0.Item1) * (p2.Item2 - p0.Item2) - (p2.Item1 - p0.Item1) * (cy - p0.Item2)) / payda;
                    double w1 = ((p1.Item1 - p0.Item1) * (cy - p0.Item2) - (cx - p0.Item1) * (p1.Item2 - p0.Item2)) / payda;
                    double w2 = 1 - w0 - w1;
                    // The small negative tolerance keeps pixels on a shared edge from being missed
                    // by both neighbouring triangles.
                    if (w0 < -1e-6 || w1 < -1e-6 || w2 < -1e-6) continue;
                    // w2 weights p0, w0 weights p1 and w1 weights p2. The same pairing is used for
                    // the mask and the value.
                    if (mz != null && w2 * k0 + w0 * k1 + w1 * k2 < 0) continue; // maske enterpolasyonu negatif
                    var (r, gg, b) = o.Renk(w2 * d0 + w0 * d1 + w1 * d2);
                    nokta(x, y, r, gg, b);
                }
            }
        }
    }

    /// <summary>Sızma ağının üçgenlerini renk ölçeğinin bant sınırlarında keserek her bant için
    /// çokgen parçalar üretir. Maske verilmişse yalnız maskenin negatif olmayan kısmı tutulur.</summary>
    public static List<BantParcasi> Bantlar(SizmaAgi ag, HaritaAlani alan, RenkOlcegi o)
    {
        var cikis = new List<BantParcasi>();
        var dugumler = ag.Dugumler;
        foreach (var (i0, i1, i2) in ag.Ucgenler)
        {
            double d0 = alan.Deger[i0], d1 = alan.Deger[i1], d2 = alan.Deger[i2];
            if (double.IsNaN(d0) || double.IsNaN(d1) || double.IsNaN(d2)) continue;
            var mz = alan.Maske;
            // Köşe tanımları: (x, y, değer, maske)
            var kose = new List<(double x, double y, double p, double mk)>
            {
                (dugumler[i0].X, dugumler[i0].Y, d0, mz?[i0] ?? 1),
                (dugumler[i1].X, dugumler[i1].Y, d1, mz?[i1] ?? 1),
                (dugumler[i2].X, dugumler[i2].Y, d2, mz?[i2] ?? 1),
            };
            var liste = kose;
            if (mz != null)
            {
                // If less than a triangle's worth of vertices is left, the triangle is wholly
                // masked out.
                liste = KesitKes(liste, k => k.mk, 0, true); // maske >= 0 olan kısım
                if (liste.Count < 3) continue;
            }
            double vMin = liste.Min(k => k.p), vMax = liste.Max(k => k.p);
            int bMin = o.Bant(vMin), bMax = o.Bant(vMax);
            if (bMin == bMax)
            {
                // The whole piece lies in one band, so it is emitted unclipped.
                cikis.Add(new BantParcasi(bMin, liste.Select(k => new Nk(k.x, k.y)).ToArray()));
                continue;
            }
            for (int b = bMin; b <= bMax; b++)
            {
                var parca = liste;
                // Band 0 gets no lower clip and the last band gets no upper clip.
                if (b > 0) parca = KesitKes(parca, k => k.p, o.Sinir(b), true);        // deger >= sinir(b)
                if (parca.Count >= 3 && b < o.BantSayisi - 1)
                    parca = KesitKes(parca, k => k.p, o.Sinir(b + 1), false);          // deger <= sinir(b+1)
                if (parca.Count >= 3)
                    cikis.Add(new BantParcasi(b, parca.Select(k => new Nk(k.x, k.y)).ToArray()));
            }
        }
        return cikis;
    }

    // c doğruysa f >= b, değilse f <= b koşulunu sağlayan kısmı tutan Sutherland–Hodgman kesimi; kesişimlerde doğrusal enterpolasyon.
    private static List<(double x, double y, double p, double mk)> KesitKes(List<(double x, double y, double p, double mk)> p,
        Func<(double x, double y, double p, double mk), double> f, double b, bool c)
    {
        var e = new List<(double, double, double, double)>(p.Count + 2);
        for (int i = 0; i < p.Count; i++)
        {
            var s = p[i];
            var o = p[(i + 1) % p.Count];
            double fs = f(s), fo = f(o);
            bool ss = KosulSaglar(fs, c, b), oo = KosulSaglar(fo, c, b);
            if (ss) e.Add(s);
            if (ss != oo && Math.Abs(fo - fs) > 1e-300)
            {
                // For example, fs = 2, fo = 6 and b = 3 give t = 0.25, a quarter of the way from s
                // to o.
                double t = (b - fs) / (fo - fs);
                // All four fields are interpolated, so a later clip on value or mask still sees
                // correct numbers at new vertices.
                e.Add((s.x + t * (o.x - s.x), s.y + t * (o.y - s.y), s.p + t * (o.p - s.p), s.mk + t * (o.mk - s.mk)));
            }
        }
        return e;
    }

    private static bool KosulSaglar(double x, bool c, double b) => !c ? x <= b : x >= b;
}

/// <summary>Harita çizim ayarları.</summary>
public sealed class HaritaAyari
{
    public HaritaDegiskeni Degisken { get; set; } = HaritaDegiskeni.ToplamYuk;
    public RenkPaleti Palet { get; set; }
    public int BantSayisi { get; set; } = 20;
    /// <summary>Ölçek sabitleme: NaN değilse otomatik [min,max] yerine kullanılır.</summary>
    public double ElleMin { get; set; } = double.NaN;
    public double ElleMax { get; set; } = double.NaN;
    /// <summary>Debileri m³/gün etiketleri olarak göster.</summary>
    public bool DebiEtiketleri { get; set; } = true;
    public int PaftaOlcegi { get; set; } = 200;

    /// <summary>Renk ölçeği: elle sınır verilmişse (ElleMin&lt;ElleMax) o kullanılır, yoksa otomatik.</summary>
    public RenkOlcegi Olcek(HaritaAlani a)
    {
        var o = RenkOlcegi.Oto(a, BantSayisi, Palet);
        // An unset or inverted manual range falls back to the automatic scale. The band count
        // always comes from the automatic scale.
        return (double.IsNaN(ElleMin) || double.IsNaN(ElleMax) || ElleMax <= ElleMin) ? o
            : new RenkOlcegi { Min = ElleMin, Max = ElleMax, BantSayisi = o.BantSayisi, Palet = Palet };
    }
}

/// <summary>Sızma kesitinde bir sınır kenarı, iç sabit-yük çizgisi ya da kuyu filtresi için debi etiketi.</summary>
public readonly record struct DebiEtiketi(
    Nk Konum,            // kenar ortası ya da filtre merkezi
    double DebiM3GunM,   // debi m³/gün (koşulun ham değeri m³/s × 86400)
    string Aciklama,     // koşul açıklaması
    bool Dikey = false,  // kenar yataydan çok dikeyse
    bool Ic = false);    // iç sabit-yük çizgisinden ya da kuyudan mı

public static class DebiEtiketleri
{
    /// <summary>Sınır koşulu kenarları, iç sabit-yük çizgileri ve kuyu filtreleri için m³/gün debi etiketleri üretir.
    /// Toplam mutlak debinin binde birinden küçük debiler etiketlenmez.
    /// Konum: kenar için kenarın orta noktası; iç sabit-yük çizgisi için uçların ortası;
    /// kuyu için x = kuyu XM, y = (FiltreUstKotM+FiltreAltKotM)/2.</summary>
    public static List<DebiEtiketi> Kur(SizmaModeli m, SizmaSonucu s)
    {
        var cikis = new List<DebiEtiketi>();
        if (!s.Basarili) return cikis;
        // Ölçek: tüm sınır debilerinin mutlak değerleri toplamı (ham m³/s).
        double olcek = s.SinirDebileri.Select(x => Math.Abs(x.Item2)).DefaultIfEmpty(0).Sum();
        if (olcek <= 0) return cikis;
        foreach (var (kosul, debi) in s.SinirDebileri)
        {
            // For example, a total of 10 m³/s skips any flow below 0.01 m³/s.
            if (Math.Abs(debi) < 0.001 * olcek) continue; // ~0 debili koşullar etiket üretmez
            // Conditions pointing at a missing region or edge are skipped rather than throwing.
            if (kosul.BolgeIndeksi < 0 || kosul.BolgeIndeksi >= m.Bolgeler.Count) continue;
            var kosedler = m.Bolgeler[kosul.BolgeIndeksi].Koseler;
            if (kosul.KenarIndeksi < 0 || kosul.KenarIndeksi >= kosedler.Count) continue;
            var a = kosedler[kosul.KenarIndeksi];
            // The last corner wraps to the first, treating the region as a closed polygon.
            var b = kosedler[(kosul.KenarIndeksi + 1) % kosedler.Count];
            if (kosul.Tur == SinirTuru.SabitYuk)
            {
                // Sabit-yük kenarının yük kotunun üstünde kalan kısmı kırpılır.
                if (a.Y > kosul.Deger && b.Y > kosul.Deger) continue;
                // For example, a = (0, 10), b = (4, 2) and head 6 give a = (2, 6). At most one of
                // these two lines runs, so the next line still sees the original a.
                if (a.Y > kosul.Deger) a = new Nk(a.X + (b.X - a.X) * (kosul.Deger - a.Y) / (b.Y - a.Y), kosul.Deger);
                if (b.Y > kosul.Deger) b = new Nk(a.X + (b.X - a.X) * (kosul.Deger - a.Y) / (b.Y - a.Y), kosul.Deger);
            }
            // 86400 converts m³/s to m³/day. The label is vertical when the edge rises more than
            // it runs.
            cikis.Add(new DebiEtiketi(new Nk((a.X + b.X) / 2, (a.Y + b.Y) / 2), debi * 86400.0,
                kosul.Aciklama, Math.Abs(b.X - a.X) < Math.Abs(b.Y - a.Y)));
        }
        // iç sabit-yük çizgileri
        foreach (var cg in m.IcSabitYukCizgileri)
        {
            // Region index -1 marks internal fixed-head lines, matched by name. All their segments
            // are summed.
            double debi = s.SinirDebileri
                .Where(x => x.Item1.BolgeIndeksi == -1
                    && x.Item1.Aciklama == cg.Ad).Sum(x => x.Item2);
            if (Math.Abs(debi) < 0.001 * olcek) continue;
            cikis.Add(new DebiEtiketi(new Nk((cg.Baslangic.X + cg.Bitis.X) / 2, (cg.Baslangic.Y + cg.Bitis.Y) / 2),
                debi * 86400.0, cg.Ad, false, true));
        }
        // kuyular
        foreach (var kuyu in m.Kuyular)
        {
            // Region index -2 marks wells. The name must match exactly or be followed by a space,
            // so "K1 a" counts for K1 but "K10" does not.
            double debi = s.SinirDebileri
                .Where(x => x.Item1.BolgeIndeksi == -2
                    && (x.Item1.Aciklama == kuyu.Ad || x.Item1.Aciklama.StartsWith(kuyu.Ad + " ", StringComparison.Ordinal))).Sum(x => x.Item2);
            if (Math.Abs(debi) < 0.001 * olcek) continue;
            cikis.Add(new DebiEtiketi(new Nk(kuyu.XM, (kuyu.FiltreUstKotM + kuyu.FiltreAltKotM) / 2),
                debi * 86400.0, kuyu.Ad, false, true));
        }
        return cikis;
    }
}
