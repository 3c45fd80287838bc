/*
 * Computes a stone column's ultimate and allowable bearing stress and its Priebe settlement
 * improvement factor, collecting the numbers and explanatory notes in a TasKolonSonucu. Hesapla
 * picks a column from the project and scans the soil below its top in 0.25 m steps. At each step
 * it computes a radial stress, undrained via HughesWithersK0 or drained via a passive coefficient,
 * and keeps the lowest alpha·σr as the Hughes-Withers capacity. That capacity is compared with the
 * NSC value and divided by the safety factor. The Priebe part then feeds the area ratio into
 * PriebeN0 and, if enabled, corrects it with PriebeDeltaAAc and caps it at n_max.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;

using ZeminIyilestirme.Ortak;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Taş kolon: kapasite + Priebe oturma iyileştirmesi sonuçları.</summary>
public sealed class TasKolonSonucu
{
    /// <summary>Kolon çapı; <see cref="AlanM2"/> bundan türetilir.</summary>
    public double CapM { get; set; }

    /// <summary>
    /// True only when Hesapla runs to its end; both early returns leave it false.
    /// </summary>
    public bool Hesaplandi { get; set; }

    /// <summary>
    /// Circle area from diameter, e.g. 0.8 m gives π·0.64/4 ≈ 0.503 m².
    /// </summary>
    public double AlanM2 => Math.PI * CapM * CapM / 4.0;

    /// <summary>Hughes-Withers kapasitesi — kPa.</summary>
    public double QultHwKpa { get; set; }

    /// <summary>NSC kapasitesi — kPa; geçerli değilse 0.</summary>
    public double QultNscKpa { get; set; }

    /// <summary>Kontrol kapasitesi (min) — kPa.</summary>
    public double QultKpa { get; set; }

    /// <summary>Emniyetli zemin gerilmesi — kPa.</summary>
    public double QizinKpa { get; set; }

    /// <summary>
    /// kPa times m² gives the allowable column load in kN.
    /// </summary>
    public double QizinKn => QizinKpa * AlanM2;

    /// <summary>En düşük kapasitenin bulunduğu kot.</summary>
    public double KritikKotM { get; set; }

    /// <summary>Belirleyici tabakanın adı.</summary>
    public string KritikTabaka { get; set; } = string.Empty;

    /// <summary>Belirleyici olan yöntem.</summary>
    public string Belirleyici { get; set; } = string.Empty;

    /// <summary>
    /// Priebe factors default to 1.0 (no improvement), which is what remains when the area ratio is
    /// zero and the Priebe block is skipped.
    /// </summary>
    public double PriebeN0 { get; set; } = 1.0;
    public double PriebeNMax { get; set; } = 1.0;
    public double PriebeDeltaAAc { get; set; }
    public double PriebeN1 { get; set; } = 1.0;
    public double PriebeN { get; set; } = 1.0;

    /// <summary>
    /// Explanatory texts appended by Hesapla in calculation order.
    /// </summary>
    public List<string> Notlar { get; } = new();
}

/// <summary>
/// Taş kolon kapasitesi — Hughes-Withers yaklaşımı ve NSC kontrolü.
///
/// Priebe yalın girişim denklemi, aₛ = Aₛ/A için:
///   n₀ = 1 + aₛ · [ (0.5 + F) / (kᴀᴄ·F) − 1 ],
///   F = (1−ν)(1−aₛ)/(1−2ν+aₛ).
///
/// Sıkışabilirlik düzeltmesi: n = 1 olacak Δaₛ bulunur, alan oranı
/// a'ₛ = 1/(1/aₛ + Δaₛ) ile n₁ hesaplanır. Limit: n ≤ n_max = 1 + aₛ(Ec/Es − 1).
/// </summary>
public static class TasKolonKapasitesi
{
    /// <summary>
    /// Hughes-Withers K₀:
    ///   φ = 0  → K₀ = 1
    ///   φ &gt; 0  → K₀ = (1 − sin φ)·OCR^sin φ
    /// φ 0-60° aralığına sınırlanır.
    /// </summary>
    public static (double K0, string Kaynak) HughesWithersK0(ZeminTabakasi t, double sigmaVefKpa)
    {
        // A non-positive OCR is replaced by 1, so the power term then contributes nothing.
        double oc = t.Ocr > 1e-9 ? t.Ocr : 1.0;
        // emniyet tavanı 60°
        double phi = Math.Clamp(t.EfektifFiDerece, 0.0, 60.0);
        double sp = Math.Sin(phi * Math.PI / 180.0);
        // Example: φ=30°, OCR=2 gives sin φ=0.5 and K₀ = 0.5·√2 ≈ 0.707.
        double k0 = phi < 1e-9 ? 1.0 : (1.0 - sp) * Math.Pow(oc, sp);

        // cu/σ'vef ratio; NaN when the effective stress is essentially zero, to avoid dividing by
        // zero.
        var tauLimit = sigmaVefKpa > 1e-9 ? t.CuKpa / sigmaVefKpa : double.NaN;
        string sonuc;
        // The ratio is judged against 0.3 only when σ'vef is at least 10 kPa; otherwise an
        // undetermined-K₀ text is used.
        if (!double.IsNaN(tauLimit) && sigmaVefKpa >= 10.0)
        {
            sonuc = $"cu={t.CuKpa.ToSurum()} kPa / σ'vef={sigmaVefKpa.ToSurum()} kPa = {tauLimit.ToSurum()} → "
                    + (tauLimit <= 0.3 + 1e-9
                        ? ZiDil.K(Metinler.TasKolon_hw_tau_gecerli)
                        : ZiDil.K(Metinler.TasKolon_hw_tau_fazla));
        }
        else
        {
            sonuc = ZiDil.K(Metinler.TasKolon_hw_k0_belirsiz, sigmaVefKpa);
        }

        var kaynak = phi < 1e-9
            ? ZiDil.K(Metinler.TasKolon_hw_k0_dusuk_phi, oc, sonuc)
            : ZiDil.K(Metinler.TasKolon_hw_k0_stand, phi, phi, k0, oc, sonuc);

        return (k0, kaynak);
    }

    /// <summary>Priebe yalın girişim denklemi F çarpanı.</summary>
    public static double PriebeF(double nu, double a) => (1.0 - nu) * (1.0 - a) / Math.Max(1e-12, 1.0 - 2.0 * nu + a);

    /// <summary>Priebe yalın girişim n₀.</summary>
    public static double PriebeN0(double a, double kac, double nu)
    {
        // A zero area ratio means no column, so no improvement.
        if (a <= 1e-12) return 1.0;
        double f = PriebeF(nu, a);
        // F tends to zero as aₛ approaches 1, making the ratio term unbounded.
        if (f <= 1e-12) return double.PositiveInfinity;   // aₛ→1
        return 1.0 + a * ((0.5 + f) / (kac * f) - 1.0);
    }

    /// <summary>
    /// Δaₛ için kapalı çözüm:
    ///   Δaₛ = [ −(4kᴀᴄ·Ec/Es − 5) + √((4kᴀᴄ·Ec/Es − 5)² + 64kᴀᴄ(Ec/Es − 1)) ] / (8kᴀᴄ(Ec/Es − 1))
    /// </summary>
    public static double PriebeDeltaAAcKapali(double ecEs, double kac)
    {
        // An infinite Ec/Es needs no extra area.
        if (double.IsPositiveInfinity(ecEs)) return 0.0;
        if (ecEs <= 1.0 + 1e-12) return double.PositiveInfinity;   // Es ≥ Ec: üst sınırsız
        // Example: Ec/Es=10, kᴀᴄ≈0.217 gives b≈3.70 and Δaₛ ≈ (−3.70+11.78)/15.65 ≈ 0.52.
        double b = 4.0 * kac * ecEs - 5.0;
        return (-b + Math.Sqrt(b * b + 64.0 * kac * (ecEs - 1.0))) / (8.0 * kac * (ecEs - 1.0));
    }

    /// <summary>
    /// Δaₛ'nin nümerik çözümü — n₀(1/x) = Ec/Es koşulunu sağlayan x, [1, 1e9]
    /// aralığında geometrik ikiye bölme ile (en çok 200 adım) aranır; Δaₛ = x − 1.
    /// </summary>
    public static double PriebeDeltaAAc(double ecEs, double kac, double nu)
    {
        if (double.IsPositiveInfinity(ecEs)) return 0.0;
        if (ecEs <= 1.0 + 1e-12) return double.PositiveInfinity;   // Es ≥ Ec: üst sınırsız
        // x is the reciprocal area ratio 1/aₛ; at x=1, F is zero, so n₀ is infinite and exceeds
        // any Ec/Es.
        double aMin = 1.0, aMax = 1e9;
        for (int i = 0; i < 200; i++)
        {
            // The geometric midpoint halves the bracket on a log scale, which suits a range of
            // nine decades.
            double ort = Math.Sqrt(aMin * aMax);
            // A larger x gives a smaller area ratio and a smaller n₀, so n₀ above the target means
            // the root lies at a larger x.
            if (PriebeN0(1.0 / ort, kac, nu) > ecEs) aMin = ort; else aMax = ort;
            // Stops once the bracket's relative width drops below 1e-13, usually well before 200
            // iterations.
            if (aMax / aMin - 1.0 < 1e-13) break;
        }
        double da = Math.Sqrt(aMin * aMax) - 1.0;
        return da;
    }

    /// <summary>Ana kapasite + oturma iyileştirme hesabı.</summary>
    public static TasKolonSonucu Hesapla(ProjeModeli proje)
    {
        var s = new TasKolonSonucu();
        TasKolonParametreleri p = proje.TasKolon;
        // Prefers a column whose method is TasKolon and falls back to the first column of any
        // method.
        Kolon? k = proje.Kolonlar.FirstOrDefault(c => c.Yontem == IyilestirmeYontemi.TasKolon)
                   ?? proje.Kolonlar.FirstOrDefault();
        if (k == null || !proje.Zemin.Var)
        {
            s.Notlar.Add(Metinler.TasKolon_with_kolon);
            return s;
        }
        s.CapM = k.CapM;

        // alpha multiplies σr in each scan step to give qult.
        double alpha = p.Kpc;
        // tarama kalınlığı kolon çapına göre (p.SismeTaramaCapKati × çap); en az 1 m
        double taramaKalinligiM = Math.Max(1.0, p.SismeTaramaCapKati * k.CapM);
        // double.MaxValue acts as a "nothing found yet" sentinel for both minima.
        double qHwMin = double.MaxValue, qSmallestCu = double.MaxValue;
        double kritikKot = k.UstKotM;
        string kritikAd = "";
        string kritikK0Notu = "";
        double suYogB = proje.Ayarlar.SuBirimAgirligiKnM3;

        // Samples start 5 cm below the column top; e.g. a 1 m scan gives z = top−0.05, −0.30,
        // −0.55, −0.80.
        for (double z = k.UstKotM - 0.05; z >= k.UstKotM - taramaKalinligiM - 1e-9; z -= 0.25)
        {
            var tb = proje.Zemin.KottakiTabaka(z);
            // A depth with no layer ends the scan, so deeper samples are never taken.
            if (tb == null) break;
            double sigmaVef = proje.Zemin.EfektifGerilmeKpa(z, suYogB);
            string k0Aciklama = "";
            double sigmaR;
            if (tb.Durum == GerilmeDurumu.Drenajsiz)
            {
                var k0 = HughesWithersK0(tb, sigmaVef);
                double k0Eff = k0.K0;
                k0Aciklama = k0.Kaynak;
                // σr = K₀σ'ᵥ + 4cᵤ
                sigmaR = k0Eff * sigmaVef + 4.0 * tb.CuKpa;
                // Tracks the smallest cu among undrained samples only; it feeds the NSC capacity.
                if (tb.CuKpa < qSmallestCu) qSmallestCu = tb.CuKpa;
            }
            else
            {
                // drenajlı: pasif katsayı tan²(45 + φ/2)
                double phi = Math.Clamp(tb.SurtunmeAcisiDerece, 1.0, 60.0) * Math.PI / 180.0;
                sigmaR = Math.Pow(Math.Tan(Math.PI / 4.0 + phi / 2.0), 2.0) * sigmaVef;
            }
            // Only the smallest qult over all samples is kept, together with its level, layer name
            // and K₀ text.
            double qult = alpha * sigmaR;
            if (qult < qHwMin)
            {
                qHwMin = qult; kritikKot = z; kritikAd = tb.Ad; kritikK0Notu = k0Aciklama;
            }
        }
        // Still the sentinel means no sample found a layer, so no capacity can be formed.
        if (qHwMin == double.MaxValue)
        {
            s.Notlar.Add(Metinler.TasKolon_qhw_not_set);
            return s;
        }
        s.QultHwKpa = qHwMin;
        s.KritikKotM = kritikKot;
        s.KritikTabaka = kritikAd;
        // NSC stays 0 when no undrained sample was met, which the later comparisons read as "not
        // valid".
        s.QultNscKpa = qSmallestCu < double.MaxValue ? p.NscKatsayisi * qSmallestCu : 0.0;
        // NSC governs only if it is positive and lower than Hughes-Withers; ties go to
        // Hughes-Withers.
        if (s.QultNscKpa > 1e-9 && s.QultNscKpa < s.QultHwKpa)
        {
            s.QultKpa = s.QultNscKpa;
            s.Belirleyici = $"NSC = {p.NscKatsayisi.ToSurum()}·cu";
        }
        else
        {
            s.QultKpa = s.QultHwKpa;
            s.Belirleyici = ZiDil.C(Metinler.TasKolon_hw_belirleyici);
        }
        // The floor of 1e-9 keeps a zero safety factor from dividing by zero.
        s.QizinKpa = s.QultKpa / Math.Max(1e-9, p.GuvenlikFaktoruSf);

        s.Notlar.Add(OrtakDil.K(Metinler.TasKolon_qult_not, taramaKalinligiM, p.SismeTaramaCapKati,
            proje.Zemin.Derinlik(kritikKot), ZiDil.C(kritikAd)));
        if (kritikK0Notu.Length > 0)
        {
            s.Notlar.Add(ZiDil.K(Metinler.TasKolon_hw_k0_kullanilan, kritikK0Notu));
        }
        // tarama tabanı drenajsız tabakadaysa bilgi notu
        double altAt = k.UstKotM - taramaKalinligiM;
        // Looks at the layer at the bottom of the scan depth and adds a K₀ note only if that layer
        // is undrained.
        var altTabaka = proje.Zemin.KottakiTabaka(altAt);
        if (altTabaka != null && altTabaka.Durum == GerilmeDurumu.Drenajsiz)
        {
            string k0Altiki = HughesWithersK0(altTabaka, proje.Zemin.EfektifGerilmeKpa(altAt, suYogB)).Kaynak;
            s.Notlar.Add(OrtakDil.K(Metinler.TasKolon_alt_kolonun,
                proje.Zemin.Derinlik(altAt), ZiDil.C(altTabaka.Ad), k0Altiki));
        }
        s.Notlar.Add($"qult (Hughes-Withers) = {s.QultHwKpa.ToSurum()} kPa"
            + (s.QultNscKpa > 1e-9 ? $" | NSC = {s.QultNscKpa.ToSurum()} kPa" : "")
            + ZiDil.K(Metinler.TasKolon_qizin_not, s.QultKpa, s.Belirleyici, s.QizinKpa, p.GuvenlikFaktoruSf));

        // --- Priebe hesabı (yalın girişim + sıkışabilirlik düzeltmesi) ---
        double aS = Math.Clamp(AlanDegistirme.Hesapla(proje).Ar, 0.0, 0.9);
        // aₛ is clamped to [0, 0.9]; at zero the Priebe block is skipped and the defaults of 1.0
        // remain.
        if (aS > 1e-9)
        {
            double phiC = Math.Clamp(p.SurtunmeAcisiDerece, 1.0, 60.0) * Math.PI / 180.0;
            // Active coefficient tan²(45°−φ/2) of the column material; φ=40° gives ≈0.217.
            double kac = Math.Pow(Math.Tan(Math.PI / 4.0 - phiC / 2.0), 2.0);
            double nu = Math.Clamp(p.CevreZeminiPoisson, 0.0, 0.49);
            s.PriebeN0 = PriebeN0(aS, kac, nu);

            double esKpa = Oturma.ZeminModuluKpa(proje);
            // When Es is zero, Ec/Es is treated as infinite.
            double ecEs = esKpa > 1e-9 ? p.EKpa / esKpa : double.PositiveInfinity;   // Ec/Es oranı
            // Example: aₛ=0.1, Ec/Es=10 gives n_max = 1 + 0.1·9 = 1.9; with no valid Es, n_max
            // equals n₀.
            s.PriebeNMax = esKpa > 1e-9 ? 1.0 + aS * (ecEs - 1.0) : s.PriebeN0;

            if (p.SikisabilirlikDuzeltmesi && esKpa > 1e-9)
            {
                s.PriebeDeltaAAc = PriebeDeltaAAc(ecEs, kac, nu);
                // Adding Δaₛ to 1/aₛ lowers the effective area ratio, e.g. 1/(10+0.5) ≈ 0.095 for
                // aₛ=0.1.
                double aSd = 1.0 / (1.0 / aS + s.PriebeDeltaAAc);
                s.PriebeN1 = PriebeN0(aSd, kac, nu);
                // The corrected factor is capped by the stiffness-ratio limit n_max.
                s.PriebeN = Math.Min(s.PriebeN1, s.PriebeNMax);
            }
            else
            {
                s.PriebeN1 = s.PriebeN0;
                s.PriebeN = s.PriebeN0;
            }

            string priebeNotu = $"Priebe: aₛ={aS.ToSurum()}, kᴀᴄ={kac.ToSurum()}, ν={nu.ToSurum()}; F={PriebeF(nu, aS).ToSurum()}, n₀={s.PriebeN0.ToSurum()}";
            string duzeltmeNotu = p.SikisabilirlikDuzeltmesi && esKpa > 1e-9
                ? $" | sıkışabilirlik düz.: Ec/Es={ecEs.ToSurum()}, Δaₛ={s.PriebeDeltaAAc.ToSurum()}; 1/a'ₛ={(1.0 / aS).ToSurum()} + {s.PriebeDeltaAAc.ToSurum()};"
                  + ZiDil.K(Metinler.TasKolon_priebe_n1_n, s.PriebeN1, s.PriebeN)
                  + (s.PriebeN1 > s.PriebeNMax + 1e-9 ? ZiDil.K(Metinler.TasKolon_n_max_tavan, s.PriebeNMax) : ZiDil.K(Metinler.TasKolon_n_max_diyagram, s.PriebeNMax))
                : ZiDil.K(Metinler.TasKolon_sikisabilirik_kapali, s.PriebeN0);
            s.Notlar.Add(priebeNotu + duzeltmeNotu);
            // A note is added only when ν differs from 1/3.
            if (Math.Abs(nu - 1.0 / 3.0) > 1e-6)
                s.Notlar.Add(OrtakDil.K(Metinler.TasKolon_not_not, nu));
            if (p.DerinlikDuzeltmesi)
                s.Notlar.Add(OrtakDil.K(Metinler.TasKolon_depth_note));
        }

        s.Hesaplandi = true;
        return s;
    }
}
