using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Cizim;

/// <summary>Ortak zemin kesiti katman / desen çizicisi.</summary>
public static class OrtakZeminKesiti
{
    /// <summary>Tabaka taraması + tabaka etiketi + su seviyesi sembolü.</summary>
    public static void Ciz(IZeminYuzeyi y, ZeminKesitiGirdisi g)
    {
        var yaziH = g.YaziYuksekligi;
        double ust = g.ZeminUstKot, bir = g.Birim;

        foreach (var t in g.Tabakalar)
        {
            // Clip the layer to the ground top and the section bottom; a layer left thinner than
            // 1e-6 is skipped.
            var tabakaUst = Math.Min(t.UstKot, ust);
            var tabakaAlt = Math.Max(t.AltKot, g.AltKot);
            if (tabakaUst <= tabakaAlt + 1e-6) continue;
            // hariç kotlar tabakayı birden çok kot bandına böler; her bant ayrı taranır
            foreach (var (bAlt, bUst) in KotBantlari(tabakaAlt, tabakaUst, g.HaricKotlar))
            {
                if (g.HaricKutular.Count == 0)
                {
                    TaramaSeridi(y, g, t, bAlt, bUst, g.GovdeAraliklari);
                    continue;
                }
                // Sub-bands are cut at box tops and bottoms, so each box either spans a sub-band
                // fully or not at all. Only spanning boxes become extra gaps, with their x ends
                // put in order.
                foreach (var (a, b) in KutuBantlari(bAlt, bUst, g.HaricKutular))
                    TaramaSeridi(y, g, t, a, b, g.GovdeAraliklari
                        .Concat(g.HaricKutular.Where(k => k.Item3 <= a + 1e-9 && k.Item4 >= b - 1e-9)
                            .Select(k => (Math.Min(k.Item1, k.Item2), Math.Max(k.Item1, k.Item2))))
                        .ToList());
            }
        }

        // NaN means no water level, and a level outside the drawn range gets no symbol.
        if (!double.IsNaN(g.SuKotu) && g.SuKotu <= ust && g.SuKotu >= g.AltKot)
            YassSembolu(y, g.KatmanSu, g.XSol, g.XSag, g.KotY(g.SuKotu),
                g.SuMetni?.Invoke(g.SuKotu) ?? "N.S. " + g.KotMetni(g.SuKotu) + " m", yaziH, bir,
                g.HaricKutular.Count == 0 ? null : YatayParcalar(g, g.SuKotu, g.XSol - 6 * bir, g.XSag));

        // zemin yüzeyi + tabaka sınırları (hariç kutularda kesik)
        SinirCizgisi(y, g, g.KatmanOlcu, ust, false);
        // A null delegate falls back to the default text; an empty result suppresses the surface
        // label.
        var yuzeyMetin = g.YuzeyMetni?.Invoke(ust) ?? "KNT +" + g.KotMetni(ust) + " m";
        if (yuzeyMetin.Length > 0)
            y.Metin(g.KatmanYazi, g.XSol, g.KotY(ust) + 1.2 * bir, yaziH, yuzeyMetin);
        foreach (var t in g.Tabakalar)
            if (t.AltKot <= ust && t.AltKot >= g.AltKot)
            {
                SinirCizgisi(y, g, g.KatmanOlcu, t.AltKot, true);
                y.Metin(g.KatmanYazi, g.XSol + 1 * bir, g.KotY(t.AltKot) + 0.8 * bir, yaziH - 0.2 * bir,
                    g.TabakaMetni?.Invoke(t) ?? t.Ad + " - KT -" + g.KotMetni(t.AltKot) + " m");
            }
    }

    /// <summary>Bir kot bandını verilen yatay aralıkların (gövde + varsa kutular) dışında kalan
    /// boşluklar boyunca tarar; 1.5 birimden dar boşluklar atlanır.</summary>
    private static void TaramaSeridi(IZeminYuzeyi y, ZeminKesitiGirdisi g, ZeminTabakaCizimi t,
        double a, double b, IReadOnlyList<(double x1, double x2)> araliklar)
    {
        double cur = g.XSol;
        // sağ uca kadar kalan son boşluk da taransın diye sona XSag eklenir
        foreach (var (x1, x2) in araliklar.Append<(double x1, double x2)>((g.XSag, g.XSag)).OrderBy(q => q.x1))
        {
            // Gaps of 1.5 units or less are not hatched. Example: XSol 0, XSag 30, Birim 1 and one
            // interval (10, 12) hatch 0–10 and 12–30. Max keeps the cursor from moving back on
            // overlaps.
            if (x1 - cur > 1.5 * g.Birim)
                y.Tarama(g.KatmanTarama, cur, g.KotY(a), Math.Min(x1, g.XSag), g.KotY(b), t.Desen, g.TaramaOlcegi);
            cur = Math.Max(cur, x2);
        }
    }

    /// <summary>Bir kot boyunca yatay sınır çizgisi; hariç kutuların içinden geçen kısımlar atlanır.</summary>
    private static void SinirCizgisi(IZeminYuzeyi y, ZeminKesitiGirdisi g, string katman, double kot, bool kesik)
    {
        double ys = g.KotY(kot);
        foreach (var (a, b) in YatayParcalar(g, kot, g.XSol, g.XSag))
        {
            if (kesik) y.KesikCizgi(katman, a, ys, b, ys, 2 * g.Birim);
            else y.Cizgi(katman, a, ys, b, ys);
        }
    }

    /// <summary>x∈[x1,x2] aralığını, bu kotta içinden geçilen kutulara göre
    /// kesilmiş yatay parçalara böler.</summary>
    private static List<(double x1, double x2)> YatayParcalar(ZeminKesitiGirdisi g, double kot, double x1, double x2)
    {
        var parca = new List<(double A, double B)> { (x1, x2) };
        foreach (var k in g.HaricKutular)
        {
            // A box cuts lines above its bottom, up to and including its top; a line exactly at
            // the box bottom stays whole.
            if (kot <= k.Item3 + 1e-9 || kot > k.Item4 + 1e-9) continue; // bu kotta kutu alanı dışı
            double ka = Math.Min(k.Item1, k.Item2), kb = Math.Max(k.Item1, k.Item2);
            var yeni = new List<(double, double)>();
            foreach (var (a, b) in parca)
            {
                // Pieces clear of the box pass unchanged; otherwise only the parts left and right
                // of it remain.
                if (b <= ka || a >= kb) { yeni.Add((a, b)); continue; }
                if (a < ka) yeni.Add((a, ka));
                if (b > kb) yeni.Add((kb, b));
            }
            parca = yeni;
        }
        return parca.Where(p => p.B - p.A > 1e-9).ToList();
    }

    private static IEnumerable<(double a, double b)> KutuBantlari(double a, double b,
        IReadOnlyList<(double x1, double x2, double A, double B)> kutular)
    {
        // Cut points are the box edges strictly inside the band plus the band ends. Example: band
        // 0–10 with a box from 3 to 7 gives 0–3, 3–7 and 7–10.
        var kesim = kutular.SelectMany(k => new[] { k.A, k.B }).Where(z => z > a + 1e-9 && z < b - 1e-9)
            .Append(a).Append(b).Distinct().OrderBy(z => z).ToList();
        for (int i = 0; i + 1 < kesim.Count; i++)
            if (kesim[i + 1] - kesim[i] > 1e-6) yield return (kesim[i], kesim[i + 1]);
    }

    /// <summary>Su seviyesi sembolü: ters üçgen, altında iki kısa çizgi ve metin.</summary>
    /// <param name="cizgiParcalari">null → xSol - 6 birimden xSag'a tek çizgi; aksi halde
    /// yalnız verilen parçalar çizilir.</param>
    public static void YassSembolu(IZeminYuzeyi y, string katman, double xSol, double xSag,
        double ys, string metin, double yaziYuksekligi, double birim = 1.0,
        IReadOnlyList<(double x1, double x2)>? cizgiParcalari = null)
    {
        double b = birim;
        if (cizgiParcalari is null)
            y.Cizgi(katman, xSol - 6 * b, ys, xSag, ys);
        else
            foreach (var (px1, px2) in cizgiParcalari)
                y.Cizgi(katman, px1, ys, px2, ys);
        // The triangle points down, with its tip on the level line at xSol - 3 units.
        y.Cokgen(katman, new[] { (xSol - 3 * b, ys), (xSol - 6 * b, ys + 3 * b), (xSol, ys + 3 * b) }, true);
        y.Cizgi(katman, xSol - 5 * b, ys - 1 * b, xSol - 1 * b, ys - 1 * b);
        y.Cizgi(katman, xSol - 4 * b, ys - 2 * b, xSol - 2 * b, ys - 2 * b);
        y.Metin(katman, xSol - 40 * b, ys + 1 * b, yaziYuksekligi, metin);
    }

    /// <summary>[alt, ust] aralığını hariç kot bantlarına göre bölüp
    /// yalnız hariçlerin dışında kalan alt bantları döndürür.</summary>
    public static IEnumerable<(double a, double b)> KotBantlari(double alt, double ust, IReadOnlyList<(double A, double B)> haric)
    {
        var parca = new List<(double A, double B)> { (alt, ust) };
        foreach (var (ha, hb) in haric)
        {
            var yeni = new List<(double, double)>();
            foreach (var (a, b) in parca)
            {
                // A piece the excluded range does not overlap is kept whole; otherwise only the
                // parts below ha and above hb survive. Example: 0–10 minus 4–6 gives 0–4 and 6–10.
                if (hb <= a + 1e-9 || ha >= b - 1e-9) { yeni.Add((a, b)); continue; } // ayrık
                if (ha > a + 1e-9) yeni.Add((a, ha));
                if (hb < b - 1e-9) yeni.Add((hb, b));
            }
            parca = yeni;
        }
        return parca.Where(p => p.B - p.A > 1e-6).Select(p => (p.A, p.B));
    }
}
