/*
 * Estimates how a given final settlement develops over time under one-dimensional consolidation.
 * Tv and U convert between degree of consolidation and time factor. Hesapla merges the undrained
 * layers between the pile tip and an optional influence depth into one layer with
 * thickness-weighted cv. From that it fills a ZamanSonucu with t50, t90, a 41-point curve and
 * notes, and sets Hesaplandi only after passing every early exit.
 */
using KazikTemelleri.Domain;
using QuadeLin.Ortak;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Terzaghi tek-boyutlu konsolidasyon: derinlige göre t50, t90 ve zamanla oturma.
///
///   Tv = (π/4)·U²   (U ≤ %60) ;   Tv = 1.781 − 0.933·log(100 − U%)  (U > %60)
///   U  = √(4·Tv/π)  (Tv ≤ 0.2827) ; U = (100 − 10^((1.781−Tv)/0.933))/100
///   t  = Tv · Hdrenaj² / cv
///   Çift drenajda drenaj yolu = toplam kalınlık / 2.
///
/// Sadece DRENAJSIZ (cv verilmiş) tabakalar birleşir; kalınlık ağırlıklı
/// ortalama cv bulunur. Basit yaklaşım — çok katmanlı tam çözüm değildir.
/// </summary>
public static class OturmaZamani
{
    public static double Tv(double u)
    {
        // U is a fraction, not a percent; capping it at 0.999 keeps 100·(1−u) at 0.1 or more so
        // the logarithm stays finite. Example: Tv(0.5) = π/4·0.25 ≈ 0.196 and Tv(0.9) = 1.781 −
        // 0.933·log10(10) = 0.848.
        u = Math.Clamp(u, 0.0, 0.999);
        if (u <= 0.60)
        {
            return (Math.PI / 4.0) * u * u;
        }
        return 1.781 - 0.933 * Math.Log10(100.0 * (1.0 - u));
    }

    public static double U(double tv)
    {
        if (tv <= 0)
        {
            return 0.0;
        }

        // Tv at U = 0.6 is about 0.2827. The upper branch gives about 0.597 there, so the two
        // pieces nearly meet. At Tv = 1.781 the upper branch gives exactly 0.99.
        double tvAralik = (Math.PI / 4.0) * 0.6 * 0.6;
        if (tv <= tvAralik)
        {
            return Math.Sqrt(4.0 * tv / Math.PI);
        }
        return Math.Clamp((100.0 - Math.Pow(10.0, (1.781 - tv) / 0.933)) / 100.0, 0.0, 1.0);
    }

    public static ZamanSonucu Hesapla(ZeminProfili zemin, KazikTanimi kazik, double nihaiOturmaM, double etkiDerinligiM = 0.0)
    {
        var sonuc = new ZamanSonucu { NihaiOturmaM = nihaiOturmaM };

        if (!zemin.Var)
        {
            sonuc.Notlar.Add("Zemin profili yok; zaman modeli yapılamadı.");
            return sonuc;
        }

        if (nihaiOturmaM <= 1e-9)
        {
            sonuc.Notlar.Add(OrtakDil.K("Nihai oturma sıfır; zaman eğrisi üretilmedi."));
            return sonuc;
        }

        double altKot = kazik.AltKotM;
        // With no influence depth the lower bound is double.MinValue, so the pile tip alone clips
        // the layers.
        double etkiAltKot = etkiDerinligiM > 1e-9 ? altKot - etkiDerinligiM : double.MinValue;

        double ortCv = 0;
        double toplamKalinlik = 0;
        bool ciftDrenaj = false;
        List<string> birlesenler = new();

        foreach (var tab in zemin.Tabakalar.Where(t => t.Durum == GerilmeDurumu.Drenajsiz))
        {
            // Each layer is clipped to the band between the pile tip and the influence bottom.
            // Example: a layer from 5 to −10 m, tip at 0 m and influence 4 m give 0 − (−4) = 4 m.
            // Layers wholly above the tip get zero or negative thickness and are skipped.
            double ustKot = Math.Min(tab.UstKotM, altKot);
            double altKotT = Math.Max(tab.AltKotM, etkiAltKot);
            double kalinlik = ustKot - altKotT;
            if (kalinlik <= 1e-9)
            {
                continue;
            }

            if (tab.CvM2Yil <= 1e-9)
            {
                sonuc.Notlar.Add(OrtakDil.K("{0} tabakasında cv verilmedi; birleşmeye dahil değil.", tab.Ad));
                continue;
            }

            toplamKalinlik += kalinlik;
            ortCv += tab.CvM2Yil * kalinlik;
            // One double-drained layer is enough to treat the whole merged layer as double
            // drained.
            ciftDrenaj |= tab.CiftDrenaj;
            birlesenler.Add($"{tab.Ad} {kalinlik:0.00} m × cv {tab.CvM2Yil:0.00} m²/yıl");
        }

        if (toplamKalinlik <= 1e-9)
        {
            sonuc.Notlar.Add(OrtakDil.K("Etki altında sıkışabilir drenajsız tabaka yok; zaman modeli yapılamadı."));
            return sonuc;
        }

        // Example: 2 m with cv 1 and 3 m with cv 4 give (2 + 12)/5 = 2.8 m²/year.
        sonuc.CvM2Yil = ortCv / toplamKalinlik;
        sonuc.ToplamKalinlikM = toplamKalinlik;
        sonuc.CiftDrenaj = ciftDrenaj;
        sonuc.DrenajYoluM = ciftDrenaj ? toplamKalinlik / 2.0 : toplamKalinlik;

        double h2 = sonuc.DrenajYoluM * sonuc.DrenajYoluM;
        double cv = sonuc.CvM2Yil;

        // Example: single drainage over 4 m with cv 2 gives h² = 16, t50 ≈ 0.196·16/2 ≈ 1.57 years
        // and t90 = 0.848·16/2 ≈ 6.78 years.
        sonuc.T50Yil = Tv(0.50) * h2 / cv;
        sonuc.T90Yil = Tv(0.90) * h2 / cv;

        const int noktaSayisi = 40;
        // The curve ends at the time for 99 % consolidation, so its last point carries 99 % of the
        // final settlement, not all of it.
        double tMax = Tv(0.99) * h2 / cv;
        for (int i = 0; i <= noktaSayisi; i++)
        {
            double t = tMax * i / noktaSayisi;
            double u = U(cv * t / h2);
            sonuc.Egri.Add(new ZamanNoktasi(t, u * 100.0, u * nihaiOturmaM));
        }

        sonuc.Notlar.Add($"Etkilenen drenajsız tabakalar ({string.Join(", ", birlesenler)}), Hbirleşik={toplamKalinlik:0.00} m, cv_ağırlıklı={sonuc.CvM2Yil:0.00000000} m²/yıl.");
        sonuc.Notlar.Add($"Drenaj yolu {(ciftDrenaj ? "çift taraflı" : "tek taraflı")} = {sonuc.DrenajYoluM:0.00} m." + (ciftDrenaj ? "" : " Alt sınır geçirimsiz kabul edildi."));
        sonuc.Notlar.Add(OrtakDil.K("Sığ kazık için t50 ≈ {0:0.#} yıl ≈ {1:0.#} ay, t90 ≈ {2:0.#} yıl ≈ {3:0.#} ay; nihai oturma ≈ {4:0.0} mm. Azalmanın küçük olması, kanalın kısa ve drenajsızca sıkışacak zeminler sınırlı olmasındandır. Kalın veya çok katlı kohezyonlu zeminlerde t50 bir-iki nederi yıl olabilir.", sonuc.T50Yil, sonuc.T50Yil * 12.0, sonuc.T90Yil, sonuc.T90Yil * 12.0, nihaiOturmaM * 1000.0, sonuc.T50Yil, sonuc.T90Yil));
        sonuc.Notlar.Add(OrtakDil.K("Bu model devreli Terzaghi yaklaşımıdır; zaman yoğunluklu yardımcı değerlendirme verir, yapısal tasarımın asıl taşıyıcı kısmı değildir."));

        sonuc.Hesaplandi = true;
        return sonuc;
    }
}
