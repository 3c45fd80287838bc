#nullable enable
using System;

namespace KazikTemelleri.Domain;

/// <summary>Kazık donatısı: boyuna çubuk (ana donatı) + fret (etriye), isteğe bağlı iç halka.
/// As = adet * π Ø²/4 ⇒ oran = As/(π·D²/4).</summary>
public sealed class KazikDonatisi
{
    /// <summary>
    /// Only YerlesimUyarisi reads this; Ad, AsCm2 and Oran ignore it.
    /// </summary>
    public bool Var { get; set; }
    public int CubukAdedi { get; set; } = 16;       // n
    public double CubukCapiMm { get; set; } = 20;       // Ø boyuna
    public double FretCapiMm { get; set; } = 10;        // Ø fret (etriye)
    public double FretAraligiCm { get; set; } = 10;     // fret adımı
    public double PaspayiCm { get; set; } = 7.5;
    /// <summary>Boyuna donatı çelik sınıfı.</summary>
    public string CelikSinifi { get; set; } = "S420";

    /// <summary>Donatının kısa adı: çubuk + fret yerleşimi, varsa iç halka.</summary>
    public string Ad => $"{CubukAdedi}Ø{CubukCapiMm:F0}+fret Ø{FretCapiMm:F0}/{FretAraligiCm:F1} cm"
        + (IcHalkaVar ? $"+iç {IcHalkaAdedi}Ø{IcHalkaCapiEtkin:F0}" + (IcHalkaBoyuM > 1e-6 ? $"×{IcHalkaBoyuM:F1}m" : "") : "");

    /// <summary>Donatı kaynağı.</summary>
    public DonatiKaynagi Kaynak { get; set; }

    // ── İç halka
    public int IcHalkaAdedi { get; set; } = 0;
    public double IcHalkaCapiMm { get; set; } = 0;       // Ø
    public double IcHalkaBoyuM { get; set; } = 0;        // iç halka boyu (m)

    /// <summary>
    /// With fewer than three bars the inner ring is left out of Ad and AsCm2.
    /// </summary>
    public bool IcHalkaVar => IcHalkaAdedi >= 3;          // pratik: en az üçgen

    /// <summary>Etkin iç halka çapı: iç halka çapı verilmişse o, yoksa boyuna çapı.</summary>
    public double IcHalkaCapiEtkin => IcHalkaCapiMm > 0 ? IcHalkaCapiMm : CubukCapiMm;

    /// <summary>Kazık donatı alanı (cm²) — boyuna + (varsa) iç halka. Fret ihmal.</summary>
    public double AsCm2 =>
        CubukAdedi * Math.PI * Math.Pow(CubukCapiMm / 10d, 2) / 4d
        + (IcHalkaVar ? IcHalkaAdedi * Math.PI * Math.Pow(IcHalkaCapiEtkin / 10d, 2) / 4d : 0);

    /// <summary>Oran = As/(π·D_cm²/4) (boyutsuz).</summary>
    public double Oran(double capM)
    {
        double alan = Math.PI * Math.Pow(capM * 100d, 2) / 4d;
        // The negated test also returns 0 when the area is NaN.
        return !(alan > 1e-9) ? 0d : AsCm2 / alan;
    }

    /// <summary>Boyuna donatı net aralığı max(Ø_b, enAz) altına düşerse uyarı döndürür.
    ///  Çember yarıçapı Rc = D/2 − c − φ_fret − φ_b/2 (cm).
    ///  N eşit aralık (chord): net = 2Rc·sin(π/N) − φ_b.
    ///  Donatı yoksa veya n &lt; 3 ise kontrol yapılmaz.</summary>
    public string? YerlesimUyarisi(double capM, double enAzNetAralikCm = 4.0)
    {
        // Unlike DonatiUygulama, no reinforcement or fewer than three bars skips the check
        // entirely.
        if (!Var || CubukAdedi < 3) return null; // 1-2 boyuna çubuk ⇒ kontrol yok

        double dudCm = CubukCapiMm / 10d;   // boyuna donatı çapı (cm)
        double dfCm  = FretCapiMm / 10d;    // fret (etriye) çapı (cm)
        double rCm   = capM * 100d / 2d;
        // This is the same circle as DonatiUygulama.CemberYaricapiCm, but here only a non-positive
        // radius is rejected, not the 0.1 cm band.
        double rcCm  = rCm - PaspayiCm - dfCm - dudCm / 2d;
        if (rcCm <= 0) return "kılıf içine sığmıyor (pas.+fret+Ø/2 > r)";

        // For Ø0.80 m, cover 7.5, 16Ø20 and fret Ø10: Rc 30.5, net = 61·sin(π/16) − 2 ≈ 9.9 cm,
        // above 4 cm, so no warning.
        double neCm = 2d * rcCm * Math.Sin(Math.PI / CubukAdedi) - dudCm;
        double minKabul = Math.Max(dudCm, enAzNetAralikCm); // art arda etki de enAz Ø_b kalsın
        // The negated test also returns null when the gap is NaN.
        if (!(neCm < minKabul)) return null;                          // makul ⇒ sorun yok
        return $"Donatı net aralık {neCm:F1}cm < {minKabul:F1}cm (boyuna Ø_b veya 4cm altı, " +
               $"{CubukAdedi}Ø{CubukCapiMm:F0})" + " — sığmaz/istiflenir";
    }

    /// <summary>
    /// Every settable property must be listed here, or copies silently take its default.
    /// </summary>
    public KazikDonatisi Kopyala() => new()
    {
        Var = Var, CubukAdedi = CubukAdedi, CubukCapiMm = CubukCapiMm, FretCapiMm = FretCapiMm,
        FretAraligiCm = FretAraligiCm, PaspayiCm = PaspayiCm, CelikSinifi = CelikSinifi, Kaynak = Kaynak,
        IcHalkaAdedi = IcHalkaAdedi, IcHalkaCapiMm = IcHalkaCapiMm, IcHalkaBoyuM = IcHalkaBoyuM,
    };
}
