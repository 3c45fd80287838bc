/*
 * Splits a pile group into rows along a given direction and runs the multi-pile kinematic analysis
 * once for each distinct row group. The row with the largest mean maximum moment becomes the
 * design envelope. Row data come from GrupOtomatik.SiralarDogrultuda. Before each Yontem3Coklu.Kos
 * call, the project's group row number, row total and spacing are overwritten. The finally block
 * puts the original values back. Results are mapped to pile numbers and summarised in notes.
 */
using System.Collections.Generic;
using System.Linq;
using KazikTemelleri.Domain;
using KazikTemelleri.Tbdy;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık grubunda sıra etkisine duyarlı kinematik dağıtım: kazıklar verilen doğrultuda
/// sıralara ayrılır, her sıraya β_g (Denk. 16C.1) atanır ve her sıra ayrı analiz edilir;
/// tasarım zarfı en kötü sıradır.
/// </summary>
public static class KinematikSiraDagitimi
{
    /// <summary>
    /// Dizilimi sıralara ayırır, her sıra grubu için β_g'yi atar, analizi koşar ve tasarım zarfını üretir.
    /// {ciftYonZarf} true ise sıralar hem bu açıdan hem açı+180°'den okunur ve büyük sıra numarası alınır.
    /// </summary>
    public static KinematikDagitimSonucu Kur(KazikProjesi p, ZarfTakimi takim,
        System.Collections.Generic.IReadOnlyList<KazikYeri> kaziklar, double aciDerece,
        bool ciftYonZarf = true)
    {
        var sonuc = new KinematikDagitimSonucu { AciDerece = aciDerece };
        // With no envelope set or no piles, only a note is returned and Hesaplandi stays false.
        if (!takim.Var) { sonuc.Notlar.Add(R.aiP); return sonuc; }
        if (kaziklar.Count == 0) { sonuc.Notlar.Add(R.aip); return sonuc; }

        // The original group fields are saved here because the loop overwrites them on p.
        double capO = p.Kazik.CapM;
        int gSiraNo = p.GrupSiraNo, gToplamSira = p.GrupToplamSira;
        double gAralikM = p.GrupAralikM;

        // İki yönlü zarf: her kazığın sırası bu yönden ve zıt yönden okunur, büyüğü alınır.
        List<KazikSirasi> siralar;
        if (ciftYonZarf)
        {
            var enYakin = GrupOtomatik.SiralarDogrultuda(kaziklar, capO, aciDerece, false); // BU ŞEV YÖNÜ
            // The results are keyed by pile number so that each pile's row seen from the opposite
            // side can be looked up.
            var zit = GrupOtomatik.SiralarDogrultuda(kaziklar, capO, aciDerece + 180.0, false).ToDictionary(c => c.No);
            siralar = new List<KazikSirasi>();
            foreach (var c in enYakin)
            {
                // A pile absent from the opposite result keeps its own row. For example, row 1
                // from this side and row 3 from the opposite side gives row 3.
                int zitSira = zit.TryGetValue(c.No, out var zc) ? zc.Sira : c.Sira;
                // aralık: bu yönünki, yoksa zıt yönünki
                double ara = c.SiraAralikM > 1e-9 ? c.SiraAralikM : (zc?.SiraAralikM ?? 0.0);
                siralar.Add(new KazikSirasi { No = c.No, Sira = System.Math.Max(c.Sira, zitSira),
                    ToplamSira = System.Math.Max(c.ToplamSiraFiziksel, zc?.ToplamSiraFiziksel ?? 1), SiraAralikM = ara,
                    KullanilanAciDerece = aciDerece });
            }
        }
        else
        {
            siralar = GrupOtomatik.SiralarDogrultuda(kaziklar, capO, aciDerece, false);
        }
        if (siralar.Count == 0)
        {
            sonuc.Notlar.Add(OrtakDil.K(R.aiQ, System.Array.Empty<object>()));
            // If no rows are found, every pile falls back to row 1 of 1 with zero spacing.
            siralar = kaziklar.Select(c => new KazikSirasi { No = c.No, Sira = 1, ToplamSira = 1, SiraAralikM = 0 }).ToList();
        }
        // Piles share a run only if row number, total and spacing match. Spacing is rounded to 3
        // decimals, so 1.2004 and 1.2001 both become 1.2 and fall in one group. Groups run in
        // ascending row order.
        var gruplar = siralar.GroupBy(c => (c.Sira, c.ToplamSira, System.Math.Round(c.SiraAralikM, 3)))
            .OrderBy(g => g.Key.Sira).ToList();

        // Every exit from the loop, including an exception from Kos, passes through the finally
        // block. That block restores p.
        try
        {
            foreach (var g in gruplar)
            {
                var kosu = new KinematikSiraKosusu { SiraNo = g.Key.Sira,
                    ToplamSira = System.Math.Max(1, g.Key.ToplamSira), SiraAralikM = g.Key.Item3 };
                kosu.KazikNolari.AddRange(g.Select(c => c.No));
                p.GrupSiraNo = kosu.SiraNo; p.GrupToplamSira = kosu.ToplamSira;
                // A row with near-zero spacing falls back to the project's original spacing.
                p.GrupAralikM = kosu.SiraAralikM > 1e-9 ? kosu.SiraAralikM : gAralikM;
                // Spacing/diameter, for example 2.4/0.8 = 3.0. With a zero diameter the ratio is
                // taken as 6.0.
                double araLiDa = capO > 1e-9 ? p.GrupAralikM / capO : 6.0;
                kosu.BetaG = Denk16C1.BetaG(kosu.SiraNo, araLiDa);
                // During the run, p's total row count is the row's own number. The kosu object
                // keeps the physical total.
                p.GrupToplamSira = System.Math.Max(1, kosu.SiraNo);
                // Stamps this row's β_g, row number and physical total onto the analysis result.
                CokluKinematikSonucu Kos(CokluKinematikSonucu c) { c.BetaG = kosu.BetaG; c.SiraNo = kosu.SiraNo; c.ToplamSira = kosu.ToplamSira; return c; }
                kosu.Sonuc = Kos(Yontem3Coklu.Kos(p, takim));
                sonuc.Siralar.Add(kosu);
                // Only computed results are mapped. Each pile lies in exactly one group, so it
                // gets one entry.
                if (kosu.Sonuc.Hesaplandi) foreach (int no in kosu.KazikNolari) sonuc.KazigaGore[no] = kosu.Sonuc;
            }
        }
        finally
        {
            p.GrupSiraNo = gSiraNo; p.GrupToplamSira = gToplamSira; p.GrupAralikM = gAralikM;
        }

        // Failed rows are excluded from the envelope, the per-row notes and the spread figures
        // below.
        var hesaplanan = sonuc.Siralar.Where(c => c.Sonuc is { Hesaplandi: true }).ToList();
        if (hesaplanan.Count == 0)
        {
            sonuc.Notlar.Add(R.aiq);
            // When nothing was computed, only the first row's own notes are passed on.
            foreach (var k in sonuc.Siralar.Take(1)) if (k.Sonuc != null) sonuc.Notlar.AddRange(k.Sonuc.Notlar);
            return sonuc;
        }
        // Tasarım zarfı = en kötü sıra
        sonuc.EnKotu = hesaplanan.OrderByDescending(c => c.Sonuc.OrtalamaMaksKnM).First().Sonuc;
        sonuc.Notlar.Add(ciftYonZarf ? OrtakDil.K(R.air, System.Array.Empty<object>()) : R.aiR);
        sonuc.Notlar.Add(OrtakDil.K(R.aiS, new object[] { aciDerece, hesaplanan.Count, hesaplanan.Count }));
        foreach (var k in hesaplanan.OrderBy(c => c.SiraNo))
        {
            // The third figure is spacing divided by diameter, or 0 when the diameter is zero. The
            // shear part is added only when more than one shear value exists.
            sonuc.Notlar.Add(R.ais + $"{k.SiraNo}" + R.dH + $"{k.ToplamSira}" + R.se
                + (p.Kazik.CapM > 1e-9 ? k.SiraAralikM / p.Kazik.CapM : 0.0).ToString(R.ci) + R.fG +
                R.aiT + k.BetaG.ToString(R.ci) + R.DI + $"{k.KazikNolari.Count}" + R.aeD
                + R.ait + k.Sonuc.OrtalamaMaksKnM.ToString(R.e) + R.aiU + k.Sonuc.TasarimMomentKnM.ToString(R.e) + R.dK
                + (k.Sonuc.OrtalamaVKn.Length > 1 ? R.aiu + k.Sonuc.OrtalamaVKn.Max().ToString(R.e) + R.DZ : R.A));
        }
        double enBuyuk = hesaplanan.Max(c => c.Sonuc.OrtalamaMaksKnM), enKucuk = hesaplanan.Min(c => c.Sonuc.OrtalamaMaksKnM);
        // Reports the smallest-to-largest ratio, for example 80/100 = 0.8. It is skipped when the
        // largest value is near zero.
        if (enBuyuk > 1e-9) sonuc.Notlar.Add(OrtakDil.K(R.aiV, new object[] { enBuyuk, enKucuk, enKucuk / enBuyuk }));
        sonuc.Hesaplandi = true;
        return sonuc;
    }
}
