using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Taş duvar kesiti — gövde iç kuvvetleri, EN 1996-1-1 etkin genişlik yöntemiyle
/// YIĞMA BASINÇ EZİLMESİ ve derz eksantrisitesi kontrolü.
///
///   σ_maks = N/(b − 2e)
///   • e ≤ b/6 → çekme YOK; tasarımda e ≥ 0,05·b alınır.
///   • e > b/6 → ÇEKME DOĞAR; yığmada çekme taşınmaz, σ = N/(b − 2e).
///   • e ≥ b/2 → nokta bileşke kesit dışındadır; σ tanımsızdır (NaN) ve
///     ezilme tahkikine KATILMAZ, "kesit dışı" olarak RAPORLANIR.
/// </summary>
public static class RetainingTasKesit
{
    /// <summary>
    /// Yığma moloz-taş / beton kütlesel basınç dayanımı f_d (t/m²) için varsayılan değer —
    /// geçerli bir değer verilmediğinde kullanılır; KULLANILAN DEĞER HER ZAMAN RAPORA YAZILIR.
    /// </summary>
    public const double VarsayilanFdTonM2 = 80.0;

    /// <summary>Eksantrisite sınırı b/3 — statik yükleme.</summary>
    public const double EksantrisiteSiniriStatik = 1.0 / 3.0;

    /// <summary>Eksantrisite sınırı 0,40·b — deprem, γEQ = 1 (AASHTO LRFD 11.6.5.1).</summary>
    public const double EksantrisiteSiniriDeprem = 0.40;

    /// <summary>EN 1996-1-1 alt sınırı e,min = 0,05·b.</summary>
    public const double En1996EnKucukEksantrisite = 0.05;

    /// <summary>
    /// Tek derze ait iç kuvvetler. σ_maks EN 1996-1-1 etkin genişlik biçimiyle
    /// σ = N/(b − 2e) hesaplanır; e ≤ b/6 iken e ≥ 0,05·b alınır.
    /// </summary>
    public static TasKesitNokta Nokta(double derinlikM, double genislikM, double normalTonM,
        double kesmeTonM, double momentTonM, double eSinirKatsayisi = EksantrisiteSiniriStatik)
    {
        // Width is floored at a tiny positive value so the divisions by b and b² below never
        // divide by zero.
        double b = Math.Max(1.0e-6, genislikM);
        // Negative axial force is treated as zero. Eccentricity is then taken as 0 rather than
        // dividing the moment by a near-zero N.
        double n = Math.Max(0.0, normalTonM);
        double eOrj = n > 1.0e-9 ? momentTonM / n : 0.0;
        // The tolerance keeps e exactly at b/6 on the no-tension side, despite rounding.
        bool eksantrisiteAsildi = Math.Abs(eOrj) > b / 6.0 + 1.0e-12;
        // The joint limit is the coefficient times b. Static gives b/3; seismic gives 0.40·b. A
        // negative coefficient is clamped to a zero limit.
        double eSinir = Math.Max(0.0, eSinirKatsayisi) * b;
        bool derzAsildi = Math.Abs(eOrj) > eSinir + 1.0e-12;
        double sigma;
        double alicilikKullanim;
        if (!eksantrisiteAsildi)
        {
            // Worked example: b = 2, N = 10, M = 1 gives e = 0,1. The floor 0,05·b is also 0,1, so
            // σ = 10/(2 − 0,2) ≈ 5,556 t/m².
            double eTasarim = Math.Max(Math.Abs(eOrj), En1996EnKucukEksantrisite * b);
            sigma = n / (b - 2.0 * eTasarim);
            // This is the lower-edge stress of the linear distribution, N/b − 6M/b². It is only
            // meaningful while the whole section is in compression.
            alicilikKullanim = n / b - 6.0 * Math.Abs(momentTonM) / (b * b);
        }
        else
        {
            // e > b/6: kesitte çekme doğar.
            if (b / 2.0 - Math.Abs(eOrj) <= 1.0e-9)
            {                                                // eksantrisite ≥ b/2: tümüyle dışarı
                // With the resultant outside the section, σ is NaN and both eccentricity flags are
                // forced true. Any NaN check downstream must tolerate this point.
                return new TasKesitNokta(derinlikM, b, n, kesmeTonM, momentTonM, eOrj,
                    SigmaMaksTonM2: double.NaN, SigmaMinTonM2: 0.0,
                    CekmeVar: true, BilesikeDisinda: true,
                    EksantrisiteSiniriM: eSinir, EksantrisiteAsildi: true);
            }

            // Çekme bölgesi taşımaz: etkin genişlik b − 2e.
            sigma = n / (b - 2.0 * Math.Abs(eOrj));
            // The cracked section carries no tension, so no lower-edge stress is reported.
            alicilikKullanim = 0.0;
        }

        return new TasKesitNokta(derinlikM, b, n, kesmeTonM, momentTonM, eOrj, sigma, alicilikKullanim,
            eksantrisiteAsildi, BilesikeDisinda: false, EksantrisiteSiniriM: eSinir,
            EksantrisiteAsildi: derzAsildi);
    }

    /// <summary>
    /// Gövdenin TÜM kotları için tek yığma tasarım basınç dayanımı (t/m²) ile ezilme özeti.
    /// <paramref name="fdTonM2"/> duvar/projeye özel değeri taşır; ≤ 0 ise
    /// <see cref="VarsayilanFdTonM2"/> kullanılır.
    /// </summary>
    public static TasKesitSonucu Ozetle(
        IReadOnlyList<TasKesitNokta> noktalar, double fdTonM2, bool fdVarsayildi)
    {
        // Rapor metni kullanıcının kültürüyle biçimlenir.
        var inv = CultureInfo.CurrentCulture;

        // An empty list yields NaN for the critical depth and zero for every ratio and count.
        if (noktalar.Count == 0)
        {
            return new TasKesitSonucu(noktalar, 0, 0, 0, double.NaN,
                "Gövde kesme–moment taraması yapılmadı: kot üretilemedi.", 0, double.NaN, 0);
        }

        // Any f_d at or below zero falls back to the default. The value actually used is the one
        // written into the text.
        double fd = fdTonM2 > 1.0e-9 ? fdTonM2 : VarsayilanFdTonM2;

        // Kesit içinde kalan (ezilme HESABINA KATILAN) noktalar — ezilme oranı BURADAN alınır.
        var kesitIci = noktalar
            .Where(x => !x.BilesikeDisinda && !x.EksantrisiteAsildi && !double.IsNaN(x.SigmaMaksTonM2))
            .ToList();
        // Sorting by depth makes index 0 the shallowest point outside the section, which is the
        // one the text quotes.
        var kesitDisi = noktalar.Where(x => x.BilesikeDisinda).OrderBy(x => x.DerinlikM).ToList();

        // EKSANTRİSİTE (derz kontrolü) — bileşke kesit kontrolünden BAĞIMSIZ, kendi aşımı.
        // Derzde e aşımı şev stabilitesini ASLA etkilemez (kuvvet dengesi yalnız BİLEŞKEyi
        // gerektirir) ama taşıma/deprem denetiminde YAPISAL bulgudur — sessiz bırakılmaz.
        var eOranli = noktalar
            .Where(x => double.IsFinite(x.EksantrisiteSiniriM) && x.EksantrisiteSiniriM > 1.0e-12)
            .Select(x => (x, oran: Math.Abs(x.EksantrisiteM) / x.EksantrisiteSiniriM))
            .ToList();
        // The default tuple is never read, because every use is guarded by the count.
        var eEnKotu = eOranli.Count > 0 ? eOranli.OrderByDescending(x => x.oran).First() : default;
        double eOran = eOranli.Count > 0 ? eEnKotu.oran : 0;
        double eKritik = eOranli.Count > 0 ? eEnKotu.x.DerinlikM : double.NaN;
        var asanlar = noktalar.Where(x => x.EksantrisiteAsildi).OrderBy(x => x.DerinlikM).ToList();

        string EksantrisiteMetni()
        {
            if (eOranli.Count == 0) return string.Empty;
            var k = eEnKotu.x;
            // 0,36 lies between 1/3 and 0,40. The ratio limit/b therefore tells which of the two
            // limits produced this joint's limit.
            string sinirAciklama = k.EksantrisiteSiniriM / Math.Max(1.0e-9, k.GenislikM) > 0.36
                ? "0,40·b (deprem, AASHTO LRFD 11.6.5.1, γEQ = 1)"
                : "b/3 (statik, AASHTO LRFD 11.6.3.3)";
            string ozet =
                $"  DERZ EKSANTRİSİTESİ: sınır e ≤ {sinirAciklama}, derzlere uygulanmıştır. " +
                $"En kritik derz z = {k.DerinlikM.ToString("0.00", inv)} m: " +
                $"|e| = {Math.Abs(k.EksantrisiteM).ToString("0.000", inv)} m, " +
                $"sınır {k.EksantrisiteSiniriM.ToString("0.000", inv)} m (b = {k.GenislikM.ToString("0.00", inv)} m), " +
                $"oran {eOran.ToString("0.000", inv)} — ";
            // The verdict depends only on the flagged points, not on the ratio shown.
            if (asanlar.Count == 0)
                return ozet + "YETERLİ.";
            return ozet +
                $"YETERSİZ: {asanlar.Count} derzde EKSANTRİSİTE AŞIMI " +
                $"(ilki z = {asanlar[0].DerinlikM.ToString("0.00", inv)} m). YÖNETEN SONUÇ \"derzde " +
                "eksantrisite aşımı\"dır; bu derzlerde ezilme oranı ANLAMSIZDIR ve ezilme tahkikine " +
                "katılmamıştır.";
        }

        // No point remains for the crushing check, so the crushing fields are zero or NaN and only
        // the explanation is returned.
        if (kesitIci.Count == 0)
        {
            // If more points are flagged than lie outside the section, eccentricity is given as
            // the reason. Otherwise, the resultant lying outside is.
            string gerekce = asanlar.Count > 0 && kesitDisi.Count < asanlar.Count
                ? "Gövdenin HİÇBİR kotunda ezilme tahkiki anlamlı değil: bütün derzlerde " +
                  "eksantrisite sınırı aşılıyor."
                : "Gövdenin HİÇBİR kotunda bileşke kesitin içinde kalmıyor: ezilme tahkiki " +
                  "yapılamaz. Bu bir basınç dayanımı sorunu DEĞİL, yerel denge sorunudur " +
                  "— kesit genişliği ya da duvar biçimi gözden geçirilmelidir.";
            return new TasKesitSonucu(noktalar, 0, 0, 0, double.NaN, gerekce + EksantrisiteMetni(),
                eOran, eKritik, asanlar.Count);
        }

        var tepe = kesitIci.OrderByDescending(x => x.SigmaMaksTonM2).First();
        // A ratio at or below 1 passes. With the example above and f_d = 80, the ratio is 5,556/80
        // ≈ 0,069.
        double ezilme = tepe.SigmaMaksTonM2 / fd;

        // Çekmenin başladığı ilk kot (e > b/6).
        double cekmeKalksagi = noktalar.Where(x => x.CekmeVar).OrderBy(x => x.DerinlikM).FirstOrDefault()?.DerinlikM
                               ?? double.NaN;

        string metin =
            $"Gövde iç kuvvetleri {noktalar.Count} kotta hesaplandı. " +
            $"En büyük basınç σ_maks = {tepe.SigmaMaksTonM2.ToString("0.##", inv)} t/m², " +
            $"z = {tepe.DerinlikM.ToString("0.00", inv)} m " +
            $"(b = {tepe.GenislikM.ToString("0.00", inv)} m, " +
            $"e = {tepe.EksantrisiteM.ToString("0.000", inv)} m). " +
            $"Yığma tasarım basınç dayanımı f_d = {fd.ToString("0.#", inv)} t/m²" +
            (fdVarsayildi
                ? " (bu duvara ÖZEL değer girilmedi; Ayarlar'daki ofis değeri kullanıldı " +
                  "— harçlı moloz taşta ölçülmesi yeğlenir). "
                : ". ") +
            $"EZİLME ORANI σ_maks/f_d = {ezilme.ToString("0.000", inv)} — " +
            (ezilme <= 1.0 ? "YETERLİ." : "YETERSİZ: taban ön ucunda yığma basınç dayanımı AŞILIYOR.");

        // NaN here means no point showed tension.
        metin += double.IsNaN(cekmeKalksagi)
            ? "  Kesitte çekme doğmamıştır (her kotta e ≤ b/6)."
            : $"  z = {cekmeKalksagi.ToString("0.00", inv)} m'den itibaren e > b/6'dır ve ÇEKME doğar. " +
              $"Yığmada çekme taşınmaz: kesit çatlar ve basınç daha dar bir alana yığılır. " +
              $"σ_maks, EN 1996-1-1 Denk. 6.4 etkin genişlik yöntemiyle " +
              $"σ = N/(b − 2e) (e ≥ 0,05·b) hesaplanmıştır; durum ezilmeyi YAKLAŞTIRIR.";

        if (kesitDisi.Count > 0)
        {
            metin += $"  {kesitDisi.Count} kotta BİLEŞKE KESİT DIŞINA düşmüştür " +
                     $"(ilki z = {kesitDisi[0].DerinlikM.ToString("0.00", inv)} m). " +
                     "O kotlarda σ TANIMSIZDIR ve ezilme tahkikine KATILMAMIŞTIR: bileşke kesit " +
                     "dışındayken sorun basınç dayanımı değil, o kesitin YEREL DENGESİDİR. " +
                     "Duvarın üst bölgesinde N küçük olduğu için bu durum olağandır; gerçekte orada " +
                     "çatlak açılır, üst parça hafifçe döner ve yük yeniden dağılır. Yine de ilgili " +
                     "kotlarda derz kayması ve devrilme tahkikleri belirleyicidir.";
        }

        // The eccentricity paragraph is appended last, after the crushing, tension and
        // out-of-section text.
        metin += EksantrisiteMetni();

        return new TasKesitSonucu(noktalar, tepe.SigmaMaksTonM2, tepe.DerinlikM, ezilme, cekmeKalksagi,
            metin, eOran, eKritik, asanlar.Count);
    }
}
