/*
 * Assigns each pile to the raft step that contains it, totals extra excavation and concrete for
 * the steps, cuts a polygon into diagonal scan segments, and reads and writes step lists as
 * semicolon-separated text. Uygula overwrites the step fields of every pile in the model, and
 * Metraj calls it first, so its counts always match the current steps. Yazi writes axis-aligned
 * rectangles in the six-field form and other steps as a corner list, and Ayristir reads both forms
 * back.
 */
using System.Globalization;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Radye kademelerinde *poligona göre* kazık düşümü, metraj ve kademe
/// listesinin metin olarak okunup yazılması.
/// </summary>
public static class RadyeKademeHesabi
{
    /// <summary>
    /// Bir nokta hangi kademenin İÇİNDE (birden çok kademe varsa en derin
    /// düşümlü kazanır). Kademe dışı → null.
    /// </summary>
    public static RadyeKademesi? Kademe(KazikProjeModeli m, Nk n)
    {
        // Among steps with equal drops, OrderByDescending keeps list order, so the earlier step
        // wins.
        return m.RadyeKademeleri
            .Where(k => k.Var && k.Iceride(n))
            .OrderByDescending(k => k.DususM)
            .FirstOrDefault();
    }

    /// <summary>
    /// Her kazık için BasDususuM / KademeKisalmaM / KademeAdi kademelere göre
    /// yeniden hesaplanır.
    /// </summary>
    public static void Uygula(KazikProjeModeli m)
    {
        // Only in UcKotuSabit mode is the pile shortened by the drop; in the other mode the head
        // drop is still recorded but the shortening stays 0.
        bool kisalt = m.KademeDavranisi == KademeKazikDavranisi.UcKotuSabit;
        foreach (var k in m.Kaziklar)
        {
            // With no steps, every pile is reset to zero drop and an empty name, which clears
            // values left from earlier runs.
            var key = m.RadyeKademeleri.Count == 0 ? null : Kademe(m, k.Nokta);
            k.BasDususuM = key?.DususM ?? 0;
            k.KademeKisalmaM = key != null && kisalt ? key.DususM : 0;
            k.KademeAdi = key?.Ad ?? "";
        }
    }

    public sealed record KademeMetraji(
        double EkKaziM3, double EkBetonM3,
        double KazikBoyFarkiM, int EtkilenenKazik, List<string> Notlar);

    /// <summary>
    /// Ek kazı / ek beton (poligon alanlarından) + kazık boyu farkı.
    /// Ek kazı = düşüm alanı × düşüm; ek beton = çevre × düşüm × radye kalınlığı.
    /// </summary>
    public static KademeMetraji Metraj(KazikProjeModeli m)
    {
        Uygula(m);
        var notlar = new List<string>();
        double ekAlan = 0, ekBeton = 0;
        // A negative slab thickness is clamped to 0, which gives no side-wall concrete.
        double t = Math.Max(0, m.RadyeKalinlikM);
        foreach (var k in m.RadyeKademeleri.Where(k => k.Var))
        {
            double alan = k.AlanM2;
            // Example: area 20 m² and drop 0.5 m give 10 m³ of excavation; with perimeter 18 m and
            // t = 0.6 m, the concrete is 18 × 0.5 × 0.6 = 5.4 m³.
            double kazi = alan * k.DususM;            // ek kazı kabı
            double beton = k.CevreM * k.DususM * t;   // yan duvarlar
            ekAlan += kazi;
            ekBeton += beton;
            notlar.Add(OrtakDil.K("KademeMetNotu", k.Ad, alan, k.DususM, kazi, beton, k.CevreM, t));
        }

        int etk = m.Kaziklar.Count(k => k.BasDususuM > 1e-9);
        // This is negative or zero, and it is 0 outside UcKotuSabit mode because KademeKisalmaM is
        // 0 there; the note below negates it to show a positive total.
        double boyFarki = -m.Kaziklar.Sum(k => Math.Max(0, k.KademeKisalmaM));
        if (m.RadyeKademeleri.Count > 0)
            notlar.Add(m.KademeDavranisi == KademeKazikDavranisi.UcKotuSabit
                ? OrtakDil.K("KademeMetKisaltma", etk, -boyFarki)
                : OrtakDil.K("KademeMetUzama", etk));
        if (m.RadyeKademeleri.Count > 0)
            notlar.Add(OrtakDil.K("KademeNot3"));

        return new KademeMetraji(ekAlan, ekBeton, boyFarki, etk, notlar);
    }

    /// <summary>
    /// Poligonu G = X − Y sabit doğrularıyla aralikM adımında tarar (en fazla
    /// 2000 doğru); her doğrunun kenarlarla kesişimlerini X'e göre sıralayıp
    /// ardışık çiftleri parça olarak döndürür.
    /// </summary>
    public static List<(Nk Sol, Nk Sag)> Tarama(IReadOnlyList<Nk> p, double aralikM)
    {
        var sonuc = new List<(Nk, Nk)>();
        // Fewer than three vertices or a non-positive spacing returns an empty list.
        if (p.Count < 3 || aralikM <= 1e-9) return sonuc;

        var g = p.Select(n => n.X - n.Y).ToList();
        double gMin = g.Min(), gMax = g.Max();
        int guvenlik = 0;
        // Lines start half a step inside the range: with gMin 0, gMax 3 and spacing 1, tar is 0.5,
        // 1.5 and 2.5.
        for (double tar = gMin + aralikM / 2.0; tar < gMax && guvenlik < 2000;
             tar += aralikM, guvenlik++)
        {
            var kesim = new List<Nk>();
            for (int i = 0; i < p.Count; i++)
            {
                var a = p[i];
                var b = p[(i + 1) % p.Count];
                double ga = a.X - a.Y - tar, gb = b.X - b.Y - tar;
                // An edge is skipped when both ends lie on the same side of the line; a vertex
                // exactly on the line counts as the non-positive side.
                if ((ga > 0) == (gb > 0) || Math.Abs(ga - gb) < 1e-12) continue;
                // t is the fraction along edge a→b where X − Y equals tar, found by linear
                // interpolation.
                double t = ga / (ga - gb);
                kesim.Add(new Nk(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y)));
            }
            // On a line of constant X − Y, sorting by X also orders points along the line, so each
            // consecutive pair bounds a stretch; a leftover odd point is dropped.
            kesim.Sort((u, v) => u.X.CompareTo(v.X));
            for (int i = 0; i + 1 < kesim.Count; i += 2)
                sonuc.Add((kesim[i], kesim[i + 1]));
        }
        return sonuc;
    }

    // ---------- TOPLU İÇE AKTAR (metin) ----------

    /// <summary>
    /// Metinden toplu kademe listesi üret. Biçim (satır başına):
    /// Ad;X1;Y1;X2;Y2;DususM → dikdörtgen; Ad;X1;Y1;…;Xn;Yn;DususM (n ≥ 3)
    /// → çokgen. Ondalık ayracı , veya . olabilir; ; alan ayırıcıdır.
    /// </summary>
    public static List<RadyeKademesi> Ayristir(string metin, out int hatali)
    {
        var liste = new List<RadyeKademesi>();
        hatali = 0;
        // Lines split on '\n'; a trailing '\r' is removed by Trim below, and null text yields an
        // empty list.
        foreach (var raw in (metin ?? "").Split('\n'))
        {
            if (string.IsNullOrWhiteSpace(raw)) continue;
            var a = raw.Trim().Split(';').ToList();
            while (a.Count > 0 && string.IsNullOrWhiteSpace(a[^1])) a.RemoveAt(a.Count - 1);
            if (a.Count == 0) continue;
            // The default name uses the count of accepted steps, so rejected lines do not use up
            // numbers.
            var k = SatirdanKademe(a.ToArray(), liste.Count + 1);
            if (k == null) { hatali++; continue; }
            liste.Add(k);
        }
        return liste;
    }

    private static RadyeKademesi? SatirdanKademe(string[] a, int no)
    {
        if (a.Length < 6) return null;
        string ad = string.IsNullOrWhiteSpace(a[0]) ? $"Kademe {no}" : a[0].Trim();
        var deger = new double[a.Length - 1];
        for (int i = 1; i < a.Length; i++)
        {
            double? d = Sayi(a[i]);
            // For 7 fields or an odd count above 7, the last field is never read below, so an
            // unparsable value there becomes 0 and the line is not rejected.
            if (d == null && i == a.Length - 1 && (a.Length == 7 || a.Length > 7 && a.Length % 2 == 1))
                d = 0;
            if (d == null) return null;
            deger[i - 1] = d.Value;
        }
        // Six or seven fields form a rectangle from the first four values, with the fifth as the
        // drop.
        if (a.Length <= 7)
        {
            double duz = deger[4];
            if (duz <= 0) return null;
            return RadyeKademesi.Dikdortgen(ad, deger[0], deger[1], deger[2], deger[3],
                Math.Abs(duz));
        }
        bool kapali = a.Length % 2 == 1;
        // Example: ten fields (name, four corners, drop) give kose = 4 and the drop at deger[8].
        int kose = (a.Length - (kapali ? 3 : 2)) / 2;
        if (kose < 3) return null;
        double d2 = deger[2 * kose];
        if (d2 <= 0) return null;
        var pts = new List<Nk>();
        for (int i = 0; i < kose; i++) pts.Add(new Nk(deger[2 * i], deger[2 * i + 1]));
        // Zero-area polygons, such as collinear corners, are rejected.
        if (Math.Abs(Geometri.Alan(pts)) < 1e-9) return null;
        return new RadyeKademesi
        {
            Ad = ad, Koseler = pts, DususM = Math.Abs(d2)
        };
    }

    private static double? Sayi(string s)
    {
        // Replacing ',' lets "1,5" parse as 1.5 under the invariant culture; NaN and infinities
        // are rejected.
        s = (s ?? "").Trim().Replace(',', '.');
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
               && double.IsFinite(d) ? d : null;
    }

    /// <summary>
    /// Kademe dört köşeli ve kenarları eksenlere paralel bir dikdörtgen mi?
    /// </summary>
    public static bool EksenDikdortgeni(RadyeKademesi z)
    {
        if (z.Koseler.Count != 4) return false;
        // Rounding to six decimals makes near-equal coordinates count as one.
        int xSayisi = z.Koseler.Select(n => Math.Round(n.X, 6)).Distinct().Count();
        int ySayisi = z.Koseler.Select(n => Math.Round(n.Y, 6)).Distinct().Count();
        if (xSayisi != 2 || ySayisi != 2) return false;
        for (int i = 0; i < 4; i++)
        {
            var a = z.Koseler[i];
            var b = z.Koseler[(i + 1) % 4];
            // Each edge must be horizontal or vertical, which rejects the four corners listed in a
            // crossing order.
            if (Math.Abs(a.X - b.X) > 1e-6 && Math.Abs(a.Y - b.Y) > 1e-6) return false;
        }
        return true;
    }

    public static string Yazi(IEnumerable<RadyeKademesi> liste)
    {
        var ci = CultureInfo.GetCultureInfo(OrtakDil.DilKodu);
        return string.Join(OrtakDil.Ayir,
            liste.Select(k =>
            {
                // The min/max form has six fields, which Ayristir reads back as a rectangle.
                if (EksenDikdortgeni(k))
                    return string.Join(";", new[]
                    {
                        k.Ad, Bicim(k.Koseler.Min(n => n.X)), Bicim(k.Koseler.Min(n => n.Y)),
                        Bicim(k.Koseler.Max(n => n.X)), Bicim(k.Koseler.Max(n => n.Y)), Bicim(k.DususM)
                    });
                // Name plus 2n coordinates plus the drop is always an even field count, which
                // Ayristir reads as a polygon without a trailing extra field.
                return string.Join(";", new[] { k.Ad }
                    .Concat(k.Koseler.SelectMany(n => new[] { Bicim(n.X), Bicim(n.Y) }))
                    .Concat(new[] { Bicim(k.DususM) }));
                string Bicim(double v) => v.ToString(OrtakDil.S("SayiBicimi"), ci);
            }));
    }

    /// <summary>
    /// Bir kazığın kot aralığı:
    /// üst KOT = ustKotM − BasDususuM (negatif düşüm 0 sayılır),
    /// alt KOT = üst KOT − kazığın etkin boyu.
    /// </summary>
    public static (double UstKot, double AltKot) KazikKotlari(
        KazikYeri q, double ustKotM, double varsayilanBoyM)
    {
        // Example: ustKotM 0, drop 0.5 m and an effective length of 12 m give (−0.5, −12.5).
        double uc = ustKotM - Math.Max(0, q.BasDususuM);
        return (uc, uc - q.EtkinBoyM(varsayilanBoyM));
    }

    public static string Etiket(RadyeKademesi z, double radyeKalinlikM)
    {
        var ci = CultureInfo.GetCultureInfo(OrtakDil.DilKodu);
        return string.Format(ci, OrtakDil.S("KademeEtiketSablon"), z.Ad, z.DususM);
    }
}
