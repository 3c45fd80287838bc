/*
 * Computes time-dependent consolidation settlement for a layered soil profile. TabakaHesapla turns
 * each input layer into a result row: it normalizes drainage, clamps negative thickness, Cv and
 * ultimate settlement to zero, derives the drainage path, and scales the ultimate settlement by
 * the average degree of consolidation at the given time. Hesapla maps every layer through that
 * method and sums the rows into a result with totals, an overall degree and a missing-Cv flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.Models
{
    // Terzaghi cift/tek drenaj yolu, Cv'den zamana bagli konsolidasyon
    // (Tv -> U) ve toplam sonsuz oturmanin U ile olceklenmesi.
    internal static class KonsolidasyonZaman
    {
        internal const string CiftDrenaj = "Çift drenaj";
        internal const string TekDrenaj = "Tek drenaj";

        internal static string NormalizeDrenaj(string deger)
        {
            // A null or blank value, or any value that does not start with "Tek" after leading
            // whitespace, counts as double drainage. For example, " tek" gives single drainage.
            return string.IsNullOrWhiteSpace(deger) || !deger.TrimStart().StartsWith("Tek", StringComparison.OrdinalIgnoreCase)
                ? CiftDrenaj
                : TekDrenaj;
        }

        // Cift drenajliyken Hdr = H/2 (ust ve alt sinir); tek drenajliyken Hdr = H.
        internal static decimal DrenajYolu(decimal kalinlikM, string drenajDurumu)
        {
            // For example, a 4 m layer with double drainage gives Hdr = 2 m, while zero or
            // negative thickness gives 0.
            return kalinlikM <= 0m
                ? 0m
                : NormalizeDrenaj(drenajDurumu) == CiftDrenaj
                    ? kalinlikM / 2m
                    : kalinlikM;
        }

        // Tabaka-bazli konsolidasyon derecesi ve zamana bagli oturma.
        internal static KonsolidasyonZamanSatiri TabakaHesapla(KonsolidasyonZamanGirdi girdi, decimal zamanYil)
        {
            ArgumentNullException.ThrowIfNull(girdi);

            string drenaj = NormalizeDrenaj(girdi.DrenajDurumu);
            decimal kalinlik = Math.Max(0m, girdi.KalinlikM);
            decimal hdr = DrenajYolu(kalinlik, drenaj);
            decimal cv = Math.Max(0m, girdi.CvM2Yil);
            decimal sonsuz = Math.Max(0m, girdi.SonsuzOturmaCm);

            // Cv yok (<=0): o tabaka zaman oturmasina katilamaz; sonsuz oturmasi tasinir
            // ve tabaka Cv eksik olarak isaretlenir.
            if (cv <= 0m)
            {
                return new KonsolidasyonZamanSatiri(girdi.TabakaAdi, girdi.ZeminKodu, kalinlik, drenaj,
                    hdr, 0m, 0m, 0m, sonsuz, 0m, false, "Cv yok");
            }

            // Kalinlik 0 olan tabakalar Tv/U hesabina dahil edilmez.
            if (hdr <= 0m)
            {
                // CvVar stays true here, so a layer with zero thickness never raises the
                // missing-Cv flag in Hesapla.
                return new KonsolidasyonZamanSatiri(girdi.TabakaAdi, girdi.ZeminKodu, kalinlik, drenaj,
                    hdr, cv, 0m, 0m, sonsuz, 0m, true, "Kalınlık yok");
            }

            // Zero or negative time gives Tv and U of zero, meaning no settlement has developed
            // yet.
            if (zamanYil <= 0m)
            {
                return new KonsolidasyonZamanSatiri(girdi.TabakaAdi, girdi.ZeminKodu, kalinlik, drenaj,
                    hdr, cv, 0m, 0m, sonsuz, 0m, true, "t = 0");
            }

            // Tv and U both come from AnalysisMath with the same Cv, time and Hdr. The row's time
            // settlement is U multiplied by the ultimate settlement.
            decimal tv = AnalysisMath.CalculateConsolidationTimeFactor(cv, zamanYil, hdr);
            decimal u = AnalysisMath.CalculateAverageDegreeOfConsolidation(cv, zamanYil, hdr);
            return new KonsolidasyonZamanSatiri(girdi.TabakaAdi, girdi.ZeminKodu, kalinlik, drenaj,
                hdr, cv, tv, u, sonsuz, u * sonsuz, true, "—");
        }

        // Secili zaman icin toplam oturma.
        internal static KonsolidasyonZamanSonuc Hesapla(IEnumerable<KonsolidasyonZamanGirdi> girdiler, decimal zamanYil)
        {
            ArgumentNullException.ThrowIfNull(girdiler);

            List<KonsolidasyonZamanSatiri> satirlar = girdiler.Select(g => TabakaHesapla(g, zamanYil)).ToList();
            decimal sonsuzToplam = satirlar.Sum(s => s.SonsuzOturmaCm);
            decimal zamanToplam = satirlar.Sum(s => s.ZamanOturmasiCm);

            // Only layers that lack Cv but still carry ultimate settlement set the flag, because a
            // Cv-less layer with zero settlement does not affect the totals.
            bool cvEksikTabakaVar = satirlar.Any(s => !s.CvVar && s.SonsuzOturmaCm > 0m);
            // This is a settlement-weighted average: 6 cm settled out of 10 cm ultimate gives 0.6.
            // Cv-less layers add to the ultimate total but not to the settled total, which lowers
            // the ratio.
            decimal toplamU = sonsuzToplam > 0m ? zamanToplam / sonsuzToplam : 0m;
            // The reported time is clamped to zero, while the rows were computed with the raw
            // value, where non-positive time is already treated as t = 0.
            return new KonsolidasyonZamanSonuc(
                Math.Max(0m, zamanYil),
                satirlar,
                sonsuzToplam,
                zamanToplam,
                cvEksikTabakaVar,
                toplamU);
        }
    }

    internal sealed record KonsolidasyonZamanGirdi(
        string TabakaAdi,
        string ZeminKodu,
        decimal KalinlikM,
        decimal CvM2Yil,
        string DrenajDurumu,
        decimal SonsuzOturmaCm);

    internal sealed record KonsolidasyonZamanSatiri(
        string TabakaAdi,
        string ZeminKodu,
        decimal KalinlikM,
        string Drenaj,
        decimal HdrM,
        decimal CvM2Yil,
        decimal Tv,
        decimal U,
        decimal SonsuzOturmaCm,
        decimal ZamanOturmasiCm,
        bool CvVar,
        string Aciklama);

    internal sealed record KonsolidasyonZamanSonuc(
        decimal ZamanYil,
        IReadOnlyList<KonsolidasyonZamanSatiri> Satirlar,
        decimal ToplamSonsuzCm,
        decimal ToplamZamanCm,
        bool CvEksikTabakaVar,
        decimal ToplamU);
}
