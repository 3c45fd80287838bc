using System;
using System.Collections.Generic;
using System.Globalization;

namespace Ortak;

/// <summary>
/// Ortak sismik çekirdek: kayan blok (Newmark) yöntemiyle eğimin deprem performansı.
/// Kmax = 0,4·SDS (PGA ≈ SDS/2,5); Kc, güvenlik sayısının 1'e indiği eşdeğer yatay katsayıdır
/// (ikiye bölme ile aranır). Kalıcı deplasman Ambraseys–Menu (1988) ve Jibson (2007)
/// bağıntılarının büyüğüdür; izin verilen değer R ≥ 2,0 için R20, R ≥ 1,5 için R15 milimetredir.
/// </summary>
public static class OrtakDeprem
{
    /// <summary>Kc aramasının sonucu.</summary>
    public sealed record KcAramaKaydi(double Kc, int Iterasyon, bool Bulundu, string Not);

    /// <summary>Tasarım yatay yer ivmesi katsayısı: 0,4·SDS (negatif SDS 0 sayılır).</summary>
    public static double Kmax(double sds) => 0.4 * Math.Max(0.0, sds);

    /// <summary>
    /// Kc'yi ikiye bölmeyle arar. İlk <paramref name="tamAramaSayisi"/> değerlendirme tam aramayla,
    /// sonrakiler sabit (önceden bulunmuş) yüzeylerle yapılır. Aralık [0, <paramref name="ustSinir"/>];
    /// aralık <paramref name="hassasiyet"/>'in altına inince ya da <paramref name="maksIterasyon"/>
    /// adımda durur.
    /// </summary>
    public static KcAramaKaydi KcAraSabitYuzeyli(Func<double, double> tamArama, Func<double, double> sabitYuzey,
        double hassasiyet, int maksIterasyon, double ustSinir, int tamAramaSayisi)
    {
        int sayac = 0;
        double Fs(double c)
        {
            double fs = sayac < Math.Max(1, tamAramaSayisi) ? tamArama(c) : sabitYuzey(c);
            sayac++;
            return fs;
        }
        double fs0 = Fs(0.0);
        if (!(fs0 > 1.0))
            return new KcAramaKaydi(0.0, sayac, true, "Kc = 0: statik güvenlik sayısı 1'in altında.");
        double alt = 0.0, ust = Math.Max(hassasiyet, ustSinir);
        double fsUst = Fs(ust);
        if (fsUst > 1.0)
            return new KcAramaKaydi(ust, sayac, false, FormattableString.Invariant($"Kc > {ust:0.###}: üst sınırda da güvenlik sayısı 1'in üstünde."));
        int adim = 0;
        while (ust - alt > Math.Max(hassasiyet, 1e-6) && adim < Math.Max(1, maksIterasyon))
        {
            double orta = 0.5 * (alt + ust);
            double fs = Fs(orta);
            if (double.IsFinite(fs) && fs > 1.0) alt = orta; else ust = orta;
            adim++;
        }
        double kc = 0.5 * (alt + ust);
        return new KcAramaKaydi(kc, sayac, true,
            FormattableString.Invariant($"Kc = {kc:0.####}: {Math.Min(sayac, Math.Max(1, tamAramaSayisi))} tam arama, {Math.Max(0, sayac - Math.Max(1, tamAramaSayisi))} sabit yüzey değerlendirmesi."));
    }

    /// <summary>Ambraseys–Menu (1988) kalıcı deplasmanı (mm).</summary>
    public static double AmbraseysMenuMm(double kc, double kmax)
    {
        if (!(kmax > 0)) return 0.0;
        double oran = kc / kmax;
        if (oran >= 1.0) return 0.0;
        if (oran <= 1e-6) oran = 1e-6;
        double logCm = 0.90 + Math.Log10(Math.Pow(1.0 - oran, 2.53) * Math.Pow(oran, -1.09));
        return Math.Pow(10.0, logCm) * 10.0;
    }

    /// <summary>Jibson (2007) kalıcı deplasmanı (mm).</summary>
    public static double JibsonMm(double kc, double kmax)
    {
        if (!(kmax > 0)) return 0.0;
        double oran = kc / kmax;
        if (oran >= 1.0) return 0.0;
        if (oran <= 1e-6) oran = 1e-6;
        double logCm = 0.215 + Math.Log10(Math.Pow(1.0 - oran, 2.341) * Math.Pow(oran, -1.438));
        return Math.Pow(10.0, logCm) * 10.0;
    }

    /// <summary>
    /// Kayan blok değerlendirmesi. <paramref name="guvenlik"/> bir yatay katsayıda en küçük güvenlik
    /// sayısını verir; <paramref name="kcFabrika"/> verilirse Kc onunla bulunur.
    /// </summary>
    public static OrtakDepremSonucu Degerlendir(double sds, double r, Func<double, double> guvenlik,
        IReadOnlyList<string>? riskliTabakalar, bool suVar, double izinR15Mm, double izinR20Mm, int iterasyon,
        Func<KcAramaKaydi>? kcFabrika = null)
    {
        var notlar = new List<string>();
        double kmax = Kmax(sds);
        double khTasarim = r > 0 ? kmax / r : kmax;
        if (!(kmax > 0))
        {
            return new OrtakDepremSonucu(false, "SDS sıfır: kayan blok değerlendirmesi yapılmadı.", double.NaN, kmax, khTasarim,
                double.NaN, 0, 0, 0, IzinVerilen(r, izinR15Mm, izinR20Mm), 0, true, double.NaN, false, notlar);
        }
        KcAramaKaydi kayit;
        try
        {
            kayit = kcFabrika != null
                ? kcFabrika()
                : KcAraSabitYuzeyli(guvenlik, guvenlik, 0.001, Math.Max(4, iterasyon), Math.Max(1.0, 2.0 * kmax), int.MaxValue);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        notlar.Add(kayit.Not);
        double kc = kayit.Kc;
        double oran = kc / kmax;
        double ambraseys = AmbraseysMenuMm(kc, kmax);
        double jibson = JibsonMm(kc, kmax);
        double tasarim = Math.Max(ambraseys, jibson);
        double izin = IzinVerilen(r, izinR15Mm, izinR20Mm);
        double kullanim = izin > 0 ? tasarim / izin : double.PositiveInfinity;
        bool gecti = tasarim <= izin + 1e-9;
        // The largest R whose allowance the displacement meets; NaN when neither is met.
        double rEnBuyuk = tasarim <= izinR20Mm + 1e-9 ? 2.0 : tasarim <= izinR15Mm + 1e-9 ? 1.5 : double.NaN;
        bool rAykiri = double.IsNaN(rEnBuyuk) || r > rEnBuyuk + 1e-9;
        if (riskliTabakalar != null && riskliTabakalar.Count > 0)
            notlar.Add("Dayanım kaybı riski olan tabakalar: " + string.Join(", ", riskliTabakalar) + " — kayan blok yöntemi bu tabakalarda geçerli değildir.");
        if (suVar)
            notlar.Add("Yeraltı suyu var: Kc, boşluk suyu basınçlarıyla hesaplanan güvenlik sayısından bulunmuştur.");
        string mesaj = string.Format(CultureInfo.InvariantCulture,
            "Kc = {0:0.####}, Kmax = {1:0.####}, Kc/Kmax = {2:0.###}; deplasman {3:0.#} mm (izin {4:0.#} mm).",
            kc, kmax, oran, tasarim, izin);
        return new OrtakDepremSonucu(true, mesaj, kc, kmax, khTasarim, oran, ambraseys, jibson, tasarim, izin,
            kullanim, gecti, rEnBuyuk, rAykiri, notlar);
    }

    private static double IzinVerilen(double r, double izinR15Mm, double izinR20Mm) =>
        r >= 2.0 - 1e-9 ? izinR20Mm : izinR15Mm;
}
