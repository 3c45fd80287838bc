/*
 * Classifies a workbook of load tables into a YukDosyaTipi. It checks sheet names first, then the
 * name column under the first detected header row. It fills a YukDosyaTanimaSonucu with the type,
 * a reason text, notes, the chosen sheet and up to 12 name candidates. Tani makes the decision.
 * BaslikIndeksiBul, SutunIndeksi and Normalle are shared by Tani and by YapiAdaylariniTani, which
 * only collects names when a TekilSayfasi-style sheet is found. Every sheet name and heading
 * comparison goes through Normalle, so surrounding spaces and letter case do not affect matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace KazikTemelleri.Kopru;

/// <summary>Sınıflandırma sonucu; gerekçe ve saptanan unsurlar eyleme taşınır.</summary>
public sealed class YukDosyaTanimaSonucu
{
    public YukDosyaTipi Tip { get; set; }
    public string Gerekce { get; set; } = Metinler.Bos;
    public List<string> Notlar { get; } = new();
    /// <summary>Yapı/tablo seçimi gerekirse gösterilecek sayfa adı.</summary>
    public string SayfaAdi { get; set; } = Metinler.Bos;
    /// <summary>Tanınan ad adayları (en çok 12).</summary>
    public List<string> Adlar { get; } = new();
    /// <summary>Çalışma kitabında "Geometri" ayrı sayfası var mı.</summary>
    public bool GeometriSayfasiVar { get; set; }
    /// <summary>Başlık satırı konum sütunlarını taşıyor mu.</summary>
    public bool KonumSutunuVar { get; set; }
}

/// <summary>
/// Yük dosyasının türünü sayfa adlarına ve KolonYukuOkuyucu'nun başlık
/// satırı seçimiyle bulunan sütunlara bakarak anlar:
///   1) Adı tekil yük tablosunu gösteren bir sayfa var → Kombinasyon.
///   2) Ad sütunu yok ya da tek ad var → TekTablo.
///   3) Adların en az %60'ı KolonYukHalleri'yle tanınıyor → HalHal.
///   4) Aksi halde → Kombinasyon.
/// </summary>
public static class YukDosyasiTanima
{
    public static YukDosyaTanimaSonucu Tani(IReadOnlyList<(string SayfaAdi,
        IReadOnlyList<IReadOnlyList<string>> Tablo)> sayfalar)
    {
        var sonuc = new YukDosyaTanimaSonucu();
        // With no sheets only the reason is set, and Tip keeps its default value.
        if (sayfalar.Count == 0)
        {
            sonuc.Gerekce = OrtakDil.K(Metinler.SayfaYokGerekcesi, Array.Empty<object>());
            return sonuc;
        }

        sonuc.GeometriSayfasiVar = sayfalar.Any(x =>
            Normalle(x.SayfaAdi).Contains(Metinler.GeometriSayfasi));

        // FirstOrDefault on a tuple returns a default tuple whose Tablo is null when no sheet name
        // matches, and the null check below relies on that.
        var tekil = sayfalar.FirstOrDefault(x =>
            Normalle(x.SayfaAdi).Contains(Metinler.TekilSayfasi)
            || Normalle(x.SayfaAdi).Contains(Metinler.TekilSayfasiDiger));

        // A matching sheet name takes precedence over any header analysis, and the first such
        // sheet in list order is used.
        if (tekil.Tablo != null)
        {
            sonuc.Tip = YukDosyaTipi.Kombinasyon;
            sonuc.SayfaAdi = tekil.SayfaAdi;
            sonuc.Gerekce = OrtakDil.K(
                Metinler.TekilTabloGerekcesi, tekil.SayfaAdi);
            YapiAdaylariniTani(sonuc, tekil.Tablo);
            if (sonuc.GeometriSayfasiVar)
            {
                sonuc.Notlar.Add(OrtakDil.K(
                    Metinler.GeometriNotu));
            }
            return sonuc;
        }

        // Başlık satırı KolonYukuOkuyucu'nun kendi seçimiyle bulunur;
        // ondan sonraki satırlar yük satırıdır.
        foreach (var (sayfaAdi, tablo) in sayfalar)
        {
            // Sheets with no header row in their first 30 rows are skipped. The first sheet that
            // has one decides the result, because every branch below returns.
            var basIdx = BaslikIndeksiBul(tablo);
            if (basIdx < 0) continue;
            sonuc.SayfaAdi = sayfaAdi;
            var bas = tablo[basIdx];
            // The flag is set only when both location headings are found.
            sonuc.KonumSutunuVar = SutunIndeksi(bas,
                    Metinler.KonumBasligi) >= 0
                && SutunIndeksi(bas,
                    Metinler.KonumBasligi2) >= 0;

            // SutunIndeksi tries the headings in the listed order, so an earlier heading wins even
            // if a later one sits in an earlier column.
            int adSutun = SutunIndeksi(bas,
                Metinler.AdBasligi1,
                Metinler.AdBasligi2,
                Metinler.AdBasligi3,
                Metinler.AdBasligi4,
                Metinler.AdBasligi5,
                Metinler.AdBasligi6,
                Metinler.AdBasligi7);
            if (adSutun < 0)
            {
                sonuc.Tip = YukDosyaTipi.TekTablo;
                sonuc.Gerekce = OrtakDil.K(Metinler.AdSutunuYokGerekcesi);
                return sonuc;
            }

            // Blank cells and rows too short to reach the name column give an empty name and are
            // skipped. Duplicates are dropped case-insensitively, keeping the first spelling seen.
            var adaylar = new List<string>();
            foreach (var satir in tablo.Skip(basIdx + 1))
            {
                var ad = adSutun < satir.Count ? (satir[adSutun] ?? Metinler.Bos)
                    .Trim() : Metinler.Bos;
                if (ad.Length == 0) continue;
                if (!adaylar.Contains(ad, StringComparer.OrdinalIgnoreCase))
                    adaylar.Add(ad);
            }
            // Only 12 names are exposed, but the counts and the ratio below use the full distinct
            // list.
            sonuc.Adlar.AddRange(adaylar.Take(12));
            if (adaylar.Count == 0)
            {
                sonuc.Tip = YukDosyaTipi.Bilinmiyor;
                sonuc.Gerekce = OrtakDil.K(Metinler.AdYokGerekcesi);
                return sonuc;
            }
            if (adaylar.Count == 1)
            {
                sonuc.Tip = YukDosyaTipi.TekTablo;
                sonuc.Gerekce = OrtakDil.K(
                    Metinler.TekAdGerekcesi, adaylar[0]);
                return sonuc;
            }
            var tanimli = adaylar.Count(ad =>
                KolonYukHalleri.HalEsle(ad)
                    != YukHali.Bilinmeyen);
            // For example, 3 recognised names out of 5 gives 0.6 and is HalHal, while 4 out of 7
            // gives about 0.57 and falls through to Kombinasyon.
            if ((double)tanimli / adaylar.Count >= 0.6)
            {
                sonuc.Tip = YukDosyaTipi.HalHal;
                sonuc.Gerekce = OrtakDil.K(
                    Metinler.HalHalGerekcesi, adaylar.Count, tanimli);
                if (tanimli < adaylar.Count)
                {
                    // The note lists at most 8 unrecognised names, each wrapped in Metinler.Tirnak
                    // and joined with Metinler.Ayirici.
                    sonuc.Notlar.Add(Metinler.TanimsizHallerNotu
                        + string.Join(Metinler.Ayirici, adaylar
                            .Where(ad => KolonYukHalleri.HalEsle(ad)
                                == YukHali.Bilinmeyen)
                            .Take(8)
                            .Select(ad => Metinler.Tirnak + ad + Metinler.Tirnak)));
                }
                return sonuc;
            }
            sonuc.Tip = YukDosyaTipi.Kombinasyon;
            sonuc.Gerekce = OrtakDil.K(
                Metinler.KombinasyonGerekcesi, adaylar.Count);
            return sonuc;
        }

        // Reached only when no sheet has a detectable header row.
        sonuc.Tip = YukDosyaTipi.Bilinmiyor;
        sonuc.Gerekce = OrtakDil.K(Metinler.TanimsizGerekcesi);
        return sonuc;
    }

    private static void YapiAdaylariniTani(YukDosyaTanimaSonucu sonuc,
        IReadOnlyList<IReadOnlyList<string>> tablo)
    {
        // Uses the same header detection as Tani but a shorter heading list in a different order.
        // The 12-name cap is enforced while adding rather than afterwards.
        int basIdx = BaslikIndeksiBul(tablo);
        if (basIdx < 0) return;
        var bas = tablo[basIdx];
        // Ad sütunu yoksa aday toplanmaz.
        sonuc.KonumSutunuVar = SutunIndeksi(bas,
                Metinler.KonumBasligi) >= 0
            && SutunIndeksi(bas,
                Metinler.KonumBasligi2) >= 0;
        int adSutun = SutunIndeksi(bas,
            Metinler.AdBasligi3,
            Metinler.AdBasligi2,
            Metinler.AdBasligi4,
            Metinler.AdBasligi5);
        if (adSutun < 0) return;
        foreach (var satir in tablo.Skip(basIdx + 1))
        {
            var ad = adSutun < satir.Count ? (satir[adSutun] ?? Metinler.Bos)
                .Trim() : Metinler.Bos;
            if (ad.Length == 0) continue;
            if (!sonuc.Adlar.Contains(ad, StringComparer.OrdinalIgnoreCase)
                && sonuc.Adlar.Count < 12)
            {
                sonuc.Adlar.Add(ad);
            }
        }
    }

    /// <summary>
    /// İlk 30 satırda KolonYukuOkuyucu.BaslikSatiriMi'nin kabul ettiği ilk
    /// satırın indeksini verir; bulunamazsa -1.
    /// </summary>
    private static int BaslikIndeksiBul(IReadOnlyList<IReadOnlyList<string>> tablo)
    {
        // Only the first 30 rows are searched, and shorter tables are searched in full.
        for (int i = 0; i < Math.Min(30, tablo.Count); i++)
            if (KolonYukuOkuyucu.BaslikSatiriMi(tablo[i])) return i;
        return -1;
    }

    private static int SutunIndeksi(IReadOnlyList<string> basSatiri, params string[] adlar)
    {
        foreach (var h in adlar.Select(Normalle))
        {
            for (int i = 0; i < basSatiri.Count; i++)
            {
                var c = Normalle(basSatiri[i]);
                // A cell matches when its normalised text equals the heading or starts with it, so
                // a heading also accepts longer cells that begin with it.
                if (c == h || c.StartsWith(h, StringComparison.Ordinal)) return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Null becomes empty, then the text is trimmed and upper-cased invariantly, six characters are
    /// replaced and three substrings removed. Both sides of every comparison are normalised this
    /// same way.
    /// </summary>
    private static string Normalle(string d) => (d ?? Metinler.Bos).Trim().ToUpperInvariant()
        .Replace(Metinler.KaynakHarf1, Metinler.HedefHarf1).Replace(Metinler.KaynakHarf2, Metinler.HedefHarf2).Replace(Metinler.KaynakHarf3, Metinler.HedefHarf3)
        .Replace(Metinler.KaynakHarf4, Metinler.HedefHarf4).Replace(Metinler.KaynakHarf5, Metinler.HedefHarf5).Replace(Metinler.KaynakHarf6, Metinler.HedefHarf6)
        .Replace(Metinler.Silinen1, Metinler.Bos)
        .Replace(Metinler.Silinen2, Metinler.Bos)
        .Replace(Metinler.Silinen3, Metinler.Bos);
}
