using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Bray &amp; Sancio (2006) sıvılaşma duyarlılığı ölçütünün sonucu: durum, wc/LL oranı
/// ve mühendise gösterilecek gerekçe metni.
/// </summary>
public sealed record BraySancioSonucu(
    BraySancioDurumu Durum,
    double WcLl,
    string Gerekce);

public static class SivilasmaOlcutleri
{
    /// <summary>Atmosfer basıncı (kPa).</summary>
    public const double Pa = 100.0;

    /// <summary>Kσ katsayısının üst ve alt sınırları.</summary>
    public const double KSigmaUstSinir = 1.0;
    public const double KSigmaAltSinir = 0.5;

    /// <summary>
    /// Chinese Criteria (Wang 1979) ölçütünün neden uygulanmadığını açıklayan rapor notu.
    /// </summary>
    public const string ChineseCriteriaNotu =
        "Chinese Criteria (Wang 1979) UYGULANMAMIŞTIR. Bu ölçüt literatürde emekliye "
      + "ayrılmıştır: Boulanger & Idriss (2006) kullanımından vazgeçilmesini yazmış, "
      + "Seed vd. (2003) ve Bray & Sancio (2006) onu yerinden etmiştir; ölçüt 1999 "
      + "Kocaeli ve Chi-Chi verisiyle tutmamıştır. Yerine Bray & Sancio (2006) ölçütü "
      + "kullanılmıştır.";

    /// <summary>
    /// Efektif düşey gerilme düzeltme katsayısı <c>Kσ = (σ′v/Pa)^(f−1)</c>. Sonuç
    /// [0,5; 1,0] aralığına kırpılır; σ′v ≤ Pa ya da geçersizse 1 döner.
    /// </summary>
    /// <param name="efektifGerilmeKpa">σ′v — efektif düşey gerilme (kPa).</param>
    /// <param name="rolatifSikilikYuzde">Rölatif sıkılık Dr (%).</param>
    public static double KSigma(double efektifGerilmeKpa, double rolatifSikilikYuzde)
    {
        // Negated comparison so NaN also falls through to 1; non-positive stress gives no
        // correction.
        if (!(efektifGerilmeKpa > 1e-9)) return 1.0;
        // At or below Pa the factor is fixed at 1, so Kσ never exceeds 1 even before clamping.
        if (efektifGerilmeKpa <= Pa) return 1.0;

        // Example: σ′v = 200 kPa, Dr = 60 % gives f = 0.7 and Kσ = 2^(−0.3) ≈ 0.81. The 0.5 floor
        // is reached only at high stress, e.g. about 566 kPa when f = 0.6.
        double f = FUsteli(rolatifSikilikYuzde);
        // f=0,8 → (σ′v/Pa)^(−0,2); f=0,6 → (σ′v/Pa)^(−0,4).
        return Math.Clamp(Math.Pow(efektifGerilmeKpa / Pa, f - 1.0), KSigmaAltSinir, KSigmaUstSinir);
    }

    /// <summary>
    /// Kσ eşitliğindeki f üssü — doğrusal interpolasyon:
    /// <c>Dr=40 → f=0,8</c>, <c>Dr=80 → f=0,6</c>, aralık <c>[40; 80]</c>'e kırpılır.
    /// Geçersiz ya da sıfır/negatif girdide 0,6 döner.
    /// </summary>
    public static double FUsteli(double rolatifSikilikYuzde)
    {
        // NaN, infinity, zero and negative Dr all take the dense-end value 0.6.
        if (!double.IsFinite(rolatifSikilikYuzde) || rolatifSikilikYuzde <= 0.0)
            return 0.6;
        double fc = Math.Clamp(rolatifSikilikYuzde, 40.0, 80.0);
        // Example: Dr = 60 gives 0.8 − 0.5·0.2 = 0.7. Dr below 40 stays at 0.8, and Dr above 80
        // stays at 0.6.
        return 0.8 - (fc - 40.0) / 40.0 * 0.2;
    }

    /// <summary>(N1)60'tan rölatif sıkılık (%): <c>Dr = 100·√((N1)60/60)</c>, [0; 100] aralığında.</summary>
    public static double RolatifSikilik(double n160)
    {
        // Negated so NaN returns 0 as well.
        if (!(n160 > 0.0)) return 0.0;
        // Example: (N1)60 = 15 gives 100·√0.25 = 50 %. From (N1)60 = 60 upward the result stays at
        // 100.
        return Math.Clamp(Pa * Math.Sqrt(n160 / 60.0), 0.0, Pa);
    }

    /// <summary>
    /// Bray &amp; Sancio (2006): <c>PI &lt; 12</c> ve <c>wc/LL ≥ 0,85</c> ise duyarlı;
    /// <c>12 ≤ PI ≤ 18</c> ve <c>wc/LL ≥ 0,80</c> arabölgesi belirsiz kalır;
    /// <c>PI &gt; 18</c> ya da <c>wc/LL &lt; 0,80</c> ise duyarlı değil.
    /// Plastisite indisi, su muhtevası ve likit limit olmadan karar vermez.
    /// </summary>
    public static BraySancioSonucu BraySancio(double pi, double wc, double ll)
    {
        // The Turkish text uses the current culture's decimal separator; the English text always
        // uses the invariant one.
        CultureInfo tr = CultureInfo.CurrentCulture;
        // Negated comparisons reject NaN. The ll bound also keeps the division below finite.
        if (!(ll > 1e-9) || !(wc > 1e-9) || !double.IsFinite(pi))
            return new BraySancioSonucu(BraySancioDurumu.Bilinmiyor, 0.0,
                OrtakDil.Sec("Bray & Sancio (2006) ölçütü uygulanamadı: plastisite indisi, su muhtevası ya da likit limit girilmemiş. Program eksik veriyle karar VERMEZ.",
                    "The Bray & Sancio (2006) criterion could not be applied: the plasticity index, water content or liquid limit has not been entered. The program does NOT decide with missing data."));

        double wcLl = wc / ll;
        string prefix = OrtakDil.Sec(
            $"PI = {pi.ToString("0.#", tr)} · wc/LL = {wcLl.ToString("0.###", tr)} "
          + $"(wc = {wc.ToString("0.#", tr)}%, LL = {ll.ToString("0.#", tr)}%). ",
            $"PI = {pi.ToString("0.#", CultureInfo.InvariantCulture)} · wc/LL = {wcLl.ToString("0.###", CultureInfo.InvariantCulture)} "
          + $"(wc = {wc.ToString("0.#", CultureInfo.InvariantCulture)}%, LL = {ll.ToString("0.#", CultureInfo.InvariantCulture)}%). ");

        // The order of the checks matters. This test runs first, so a susceptible soil never
        // reaches the intermediate-zone branch.
        if (pi < 12.0 && wcLl >= 0.85)
            return new BraySancioSonucu(BraySancioDurumu.Duyarli, wcLl,
                prefix + OrtakDil.Sec("Bray & Sancio (2006): zemin sıvılaşmaya DUYARLIDIR (PI < 12 ve wc/LL ≥ 0,85).",
                    "Bray & Sancio (2006): the soil IS SUSCEPTIBLE to liquefaction (PI < 12 and wc/LL ≥ 0.85)."));

        // Reached only after the susceptible test has failed.
        if (pi <= 18.0 && wcLl >= 0.80)
            return new BraySancioSonucu(BraySancioDurumu.AraBolge, wcLl,
                prefix + OrtakDil.Sec("Bray & Sancio (2006): ARA BÖLGE (12 ≤ PI ≤ 18 ve wc/LL ≥ 0,80). Karar arazi/laboratuvar çevrimsel deneyiyle verilmelidir; program bu bölgede KENDİLİĞİNDEN karar vermez.",
                    "Bray & Sancio (2006): INTERMEDIATE ZONE (12 ≤ PI ≤ 18 and wc/LL ≥ 0.80). The decision must be made with field/laboratory cyclic testing; the program does NOT decide on its own in this zone."));

        // Every remaining case lands here, including PI > 18 and ratios below 0.80.
        return new BraySancioSonucu(BraySancioDurumu.DuyarliDegil, wcLl,
            prefix + OrtakDil.Sec("Bray & Sancio (2006): sıvılaşmaya duyarlı DEĞİLDİR (PI > 18 ya da wc/LL < 0,80). UYARI: bu, zeminin çevrimsel yükte sorunsuz olduğu anlamına GELMEZ — yumuşama (cyclic softening) ve çevrimsel hareketlilik ayrı mekanizmalardır ve ayrıca değerlendirilir.",
                "Bray & Sancio (2006): NOT SUSCEPTIBLE to liquefaction (PI > 18 or wc/LL < 0.80). WARNING: this does NOT mean the soil is free of problems under cyclic loading — cyclic softening and cyclic mobility are separate mechanisms and are evaluated separately."));
    }
}
