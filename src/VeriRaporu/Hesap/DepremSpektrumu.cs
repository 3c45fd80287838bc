/*
 * Computes design spectrum values for each earthquake level of a project. EtkinSinif picks one
 * site class, either the hand-entered one or one derived from the smallest Vs30 across the
 * geophysical surveys. Hesapla calls it once and, for each level, gets Fs and F1 by linear
 * interpolation over the fixed step tables. It then derives SDS, SD1 and the corner periods TA and
 * TB from them. The lookup tables are static, read-only state shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>Tek deprem düzeyi için tasarım spektrumu sonucu.</summary>
public sealed record SpektrumSonucu(
    string Duzey, double? Ss, double? S1, double? Pga, double? PgvCmS, string ZeminSinifi,
    double? Fs, double? F1, double? Sds, double? Sd1, double? TaS, double? TbS, string? Not);

public static class DepremSpektrumu
{
    /// <summary>
    /// The steps must stay ascending and have as many entries as each table row, because Interpole
    /// reads both arrays at the same index.
    /// </summary>
    private static readonly double[] ssBasamak = { 0.25, 0.50, 0.75, 1.00, 1.25, 1.50 };
    private static readonly double[] s1Basamak = { 0.10, 0.20, 0.30, 0.40, 0.50, 0.60 };

    /// <summary>
    /// Keys ignore case, so "zd" finds the ZD row. "ZBS/ZCS" has no row here, so Fs returns null
    /// for it.
    /// </summary>
    private static readonly Dictionary<string, double[]> fsTablosu = new(StringComparer.OrdinalIgnoreCase)
    {
        ["ZA"] = new double[] { 0.8, 0.8, 0.8, 0.8, 0.8, 0.8 },
        ["ZB"] = new double[] { 0.9, 0.9, 0.9, 0.9, 0.9, 0.9 },
        ["ZC"] = new double[] { 1.3, 1.3, 1.2, 1.2, 1.2, 1.2 },
        ["ZD"] = new double[] { 1.6, 1.4, 1.2, 1.1, 1.0, 1.0 },
        ["ZE"] = new double[] { 2.4, 1.7, 1.3, 1.1, 0.9, 0.8 },
    };
    private static readonly Dictionary<string, double[]> f1Tablosu = new(StringComparer.OrdinalIgnoreCase)
    {
        ["ZA"] = new double[] { 0.8, 0.8, 0.8, 0.8, 0.8, 0.8 },
        ["ZB"] = new double[] { 0.8, 0.8, 0.8, 0.8, 0.8, 0.8 },
        ["ZC"] = new double[] { 1.5, 1.5, 1.5, 1.5, 1.5, 1.4 },
        ["ZD"] = new double[] { 2.4, 2.2, 2.0, 1.9, 1.8, 1.7 },
        ["ZE"] = new double[] { 4.2, 3.3, 2.8, 2.4, 2.2, 2.0 },
    };

    /// <summary>Seçilebilir yerel zemin sınıfı etiketleri.</summary>
    public static readonly IReadOnlyList<string> Siniflar =
        new[] { "ZA", "ZB", "ZC", "ZD", "ZE", "ZBS/ZCS" };

    /// <summary>Yerel zemin sınıfı ve Ss için Fs katsayısı (basamaklar arası
    /// doğrusal enterpolasyon). Tablo dışı sınıf null.</summary>
    public static double? Fs(string sinif, double ss)
        => fsTablosu.TryGetValue(sinif ?? "", out var s)
            ? Interpole(ssBasamak, s, ss) : null;

    /// <summary>
    /// Works like Fs, but over the S1 steps and f1Tablosu. A null class becomes "", which matches
    /// no row and gives null.
    /// </summary>
    public static double? F1(string sinif, double s1)
        => f1Tablosu.TryGetValue(sinif ?? "", out var s)
            ? Interpole(s1Basamak, s, s1) : null;

    /// <summary>
    /// Values below the first step or above the last one clamp to the end values. For example, ZD
    /// with Ss 0.60 lies between 0.50 (1.4) and 0.75 (1.2), giving 1.4 - 0.2 * 0.10 / 0.25 = 1.32.
    /// </summary>
    private static double Interpole(double[] b, double[] s, double d)
    {
        if (d <= b[0]) return s[0];
        if (d >= b[^1]) return s[^1];
        for (int bas = 1; bas < b.Length; bas++)
        {
            if (d <= b[bas])
                return s[bas - 1] + (s[bas] - s[bas - 1]) * (d - b[bas - 1]) / (b[bas] - b[bas - 1]);
        }
        return s[^1];
    }

    /// <summary>Vs30 [m/s] → yerel zemin sınıfı. 0 ve altı → boş.</summary>
    public static string Vs30Sinifi(double vs30)
        => vs30 > 1500 ? "ZA" : vs30 > 760 ? "ZB" : vs30 > 360 ? "ZC"
           : vs30 > 180 ? "ZD" : vs30 > 0 ? "ZE" : "";

    /// <summary>Etkin sınıf + kaynak etiketi: elle girilmiş değer kazanır; yoksa
    /// jeofizik serimlerinden hesaplanan en küçük Vs30 değerinden türetilir.</summary>
    public static (string sinif, string kaynak) EtkinSinif(VeriRaporuProjesi p)
    {
        // Any non-empty text wins after trimming and upper-casing, even one missing from the
        // tables. In that case Fs and F1 later come out null.
        var elle = (p.Kunye.Deprem.ZeminSinifi ?? "").Trim().ToUpperInvariant();
        if (elle.Length > 0) return (elle, OrtakDil.Sec("Girilmiş","Elle girilmiş"));
        // Surveys whose Vs30 cannot be computed are dropped. If none is left, the class and source
        // are both empty.
        var vs30 = p.Jeofizik.Select(JeofizikHesabi.Vs30).Where(v => v.HasValue).Select(v => v.Value).ToList();
        if (vs30.Count == 0) return ("", "");
        // The smallest value gives the softest class. Vs30 values of 400 and 250 give ZD. Limits
        // are strict, so exactly 760 gives ZC.
        var v = vs30.Min();
        return (Vs30Sinifi(v), OrtakDil.K("Vs30 = {0} m/s (sığ serim)", v));
    }

    /// <summary>Her deprem düzeyi için Fs/F1, SDS/SD1 ve köşe periyotları TA/TB
    /// hesaplanır. Hiç değeri olmayan düzey atlanır; etkin sınıf yoksa ya da özel
    /// sınıfsa katsayılar boş kalır ve açıklama notu eklenir.</summary>
    public static IReadOnlyList<SpektrumSonucu> Hesapla(VeriRaporuProjesi p)
    {
        // The class is worked out once and used for every level.
        var (etkinSinif, _) = EtkinSinif(p);
        var sonuclar = new List<SpektrumSonucu>();
        foreach (var d in p.Kunye.Deprem.Duzeyler)
        {
            // A level with none of the four inputs is skipped, so the result can be shorter than
            // Duzeyler.
            if (d.Ss == null && d.S1 == null && d.Pga == null && d.PgvCmS == null)
                continue;

            double? fs = null, f1 = null;
            double? sds = null, sd1 = null, ta = null, tb = null;
            string not = "";

            if (etkinSinif.Length == 0)
            {
                not = OrtakDil.Sec("DD-4: Fs/F1 = virgünümüz tablo, SD/Sdl = Kandilli özel eşik tablo — DD-5 öncü (ZBS/ZCS için Fs/F1/Sd yalnız) DD-4: Ss/S1 > 1500 m/s — Ss/S1 girilmedi, Fs/F1/SD/Sdl = tablo üzerinde., DD-5 öncüusul (Ss/S1 göçsüz, gösteri yapdürm YK baştuz tablo)","DD-4: Ss/S1 → Fs/F1 = tablo DD-5: Pga-only FS/F1 — yorumun Mamemigozeri gösteri kurgu belgesi (deprem.md Tablo 3), DD-5 tedfard (DBYBHY 2007 — Ss/S1 göçsüz, gösteri yapdürm YK baştuz tablo)");
            }
            else if (etkinSinif == "ZBS/ZCS")
            {
                not = OrtakDil.Sec("DD-4: Fs/F1 = virgünümüz tablo, SD/Sdl = Kandilli özel eşik tablo — DD-5 öncü (ZBS/ZCS için Fs/F1/Sd yalnız))"," DD-4: Ss/S1 kap derece ≥ 1500 m/s — Ss/S1 girilmedi, Fs/F1/SD/Sdl = virgün üzerinde., DD-5 öncüusul (ZBS/ZCS, Febungerer derece, virgünümüz tablosu)");
            }
            else
            {
                // Ss and S1 are handled separately. A class with no table row leaves fs null, and
                // the lifted multiply then leaves sds null.
                if (d.Ss is { } ss)
                {
                    fs = Fs(etkinSinif, ss);
                    sds = ss * fs;
                }
                if (d.S1 is { } s1)
                {
                    f1 = F1(etkinSinif, s1);
                    sd1 = s1 * f1;
                }
                // Both values are needed, and sds must be positive to avoid dividing by zero. With
                // SDS 0.8 and SD1 0.4, TB is 0.5 and TA is 0.1.
                if (sds.HasValue && sd1.HasValue && sds.Value > 0)
                {
                    ta = 0.2 * (sd1.Value / sds.Value);
                    tb = 1.0 * sd1.Value / sds.Value;
                }
            }

            // The class is stored even when empty. On the computed path the note is "", not null.
            sonuclar.Add(new(d.Duzey, d.Ss, d.S1, d.Pga, d.PgvCmS, etkinSinif,
                fs, f1, sds, sd1, ta, tb, not));
        }

        return sonuclar;
    }
}
