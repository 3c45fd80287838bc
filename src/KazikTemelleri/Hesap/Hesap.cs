/*
 * Computes beta_G values per pile for each load combination of a pile project from the direction
 * of its horizontal load, then finds the governing combination and writes localized summary notes.
 * Kur takes horizontal loads either from the model's own combinations (KipB) or from combinations
 * built from the structure loads. It turns each load's direction into an angle with
 * GrupOtomatik.Aci and ranks the piles into rows along it with GrupOtomatik.SiralarDogrultuda.
 * Every combination yields one result row, and rows without horizontal load keep DepremVar false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;

// ---------------------------------------------------------------------------
// T 18.5 — Kombinasyonlara gore beta_G donusum acisi.

public static class BetaGKombinasyonu
{
    public static BetaGKombinasyonSonucu Kur(KazikProjeModeli m)
    {
        var sonuc = new BetaGKombinasyonSonucu { Kip = "beta_G kombinasyon" };
        // With no piles or a near-zero diameter, no rows can be formed, so the method returns with
        // only this note.
        if (m.Kaziklar.Count == 0 || m.Kazik.CapM <= 1e-9)
        {
            sonuc.Notlar.Add("hesap.beta_g_kombinasyon.yetersiz");
            return sonuc;
        }

        // Yon ayristirmasi icin her kombinasyonun yatay H yukunu cikar
        var yukler = new List<(string Ad, double Hx, double Hy)>();
        if (m.KipB)
        {
            foreach (var ad in m.GercekKombinasyonlar())
            {
                var y = m.KombinasyonYuku(ad);
                // In KipB mode the combination's entries are summed per axis; for example, entries
                // with Vx 10 and -4 give Hx = 6.
                yukler.Add((ad, y.Sum(e => e.VxKn), y.Sum(e => e.VyKn)));
            }
        }
        else
        {
            foreach (var koml in YukKombinasyonlari.Kur(m.YapiYukleri))
                yukler.Add((koml.Ad, koml.Yuk.HxKn, koml.Yuk.HyKn));
        }
        if (yukler.Count == 0)
        {
            sonuc.Notlar.Add("hesap.beta_g_kombinasyon.yuk_yok");
            return sonuc;
        }

        var topluBetaG = new List<double>();
        foreach (var (Ad, Hx, Hy) in yukler)
        {
            var satir = new BetaGKombinasyonSatiri { Kombinasyon = Ad, HxKn = Hx, HyKn = Hy };
            // Yatay bileseni yoksa deprem ayristirmasi tanimsiz, kazik beta_G = 0
            if (Math.Abs(Hx) + Math.Abs(Hy) < 1e-9) { sonuc.Satirlar.Add(satir); continue; }
            satir.DepremVar = true;
            // The angle is kept on the row, but SayimAcisiDerece below records the angle the row
            // grouping actually used, which can differ when it was snapped to an axis.
            satir.AciDerece = GrupOtomatik.Aci(Hx, Hy);

            var siralar = GrupOtomatik.SiralarDogrultuda(m.Kaziklar, m.Kazik.CapM, satir.AciDerece, false, null);
            if (siralar.Count == 0) { sonuc.Satirlar.Add(satir); continue; }

            foreach (var s in siralar)
            {
                satir.KazikBetaG[s.No] = s.BetaG;
                satir.KazikSira[s.No] = s.Sira;
            }
            satir.AksaOturtuldu = siralar.Any(s => s.AksaOturtuldu);
            satir.SayimAcisiDerece = siralar.Count > 0 ? siralar[0].KullanilanAciDerece : satir.AciDerece;
            foreach (var grup in siralar.GroupBy(s => s.Sira).OrderBy(g => g.Key))
                satir.SiraOzeti.Add((grup.Key, grup.Count(), grup.Min(s => s.BetaG), grup.Max(s => s.BetaG)));

            satir.BetaGEnKucuk = siralar.Min(s => s.BetaG);
            satir.BetaGEnBuyuk = siralar.Max(s => s.BetaG);
            satir.BetaGOrtalama = siralar.Average(s => s.BetaG);
            satir.ToplamSira = siralar.Max(s => s.ToplamSira);
            topluBetaG.AddRange(siralar.Select(s => s.BetaG));

            // The strict comparison means a later combination with an equal maximum does not
            // replace the first one found.
            if (satir.BetaGEnBuyuk > sonuc.YonetenBetaG + 1e-12)
            {
                sonuc.YonetenBetaG = satir.BetaGEnBuyuk;
                sonuc.YonetenKombinasyon = Ad;
            }
            sonuc.Satirlar.Add(satir);
        }

        // Ayrik deger kumesi: 3 haneye yuvarlanmis farkli beta_G degerlerinin adedi.
        var ayrik = topluBetaG.Select(v => Math.Round(v, 3)).Distinct().ToList();
        // Rounding to 3 decimals merges nearly equal values; for example, 12.3441 and 12.3444
        // count as one distinct value.
        sonuc.AyriDegerAdedi = ayrik.Count;
        sonuc.Hesaplandi = topluBetaG.Count > 0;
        // This is false when no combination produced pile values, for example when every
        // combination has zero horizontal load.
        if (!sonuc.Hesaplandi) { sonuc.Notlar.Add(OrtakDil.K("hesap.beta_g_kombinasyon.hesaplandi")); return sonuc; }

        sonuc.Notlar.Add(OrtakDil.K("hesap.beta_g_kombinasyon.deger", sonuc.Kip, sonuc.Satirlar.Count(x => x.DepremVar), sonuc.AyriDegerAdedi));
        sonuc.Notlar.Add(OrtakDil.K("hesap.beta_g_kombinasyon.max", sonuc.YonetenKombinasyon, sonuc.YonetenBetaG));
        if (sonuc.AyriDegerAdedi == 1)
            sonuc.Notlar.Add(OrtakDil.K("hesap.beta_g_kombinasyon.tek_deger"));
        else
            sonuc.Notlar.Add(OrtakDil.K("hesap.beta_g_kombinasyon.kumeler"));
        sonuc.Notlar.Add(OrtakDil.K("hesap.beta_g_kombinasyon.sinir"));

        // The example is the earthquake row with the most pile rows; on a tie the earliest wins,
        // and rows from the fourth on share a "≥4" label.
        var ornek = sonuc.Satirlar.Where(s => s.DepremVar && s.SiraOzeti.Count > 0).OrderByDescending(s => s.SiraOzeti.Count).FirstOrDefault();
        if (ornek != null)
            sonuc.Notlar.Add("Ornek: " + ornek.Kombinasyon + " (" + $"{ornek.AciDerece:0}°): " +
                string.Join(", ", ornek.SiraOzeti.OrderBy(o => o.sira).Select(o => o.sira < 4
                    ? $"{o.sira}.sira (beta_G={o.bg:0.0}°, {o.no} kirisli)"
                    : $"≥4.sira ({o.bg:0.0}°, {o.no} kirisli)")));
        return sonuc;
    }
}
