using ZeminIyilestirme.Properties;

namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>
/// Taş / çakıl kolon (vibro değiştirme) yönteminin parametre seti.
/// </summary>
public sealed class TasKolonParametreleri
{
    // --- Taşıma & imalat ---
    public TasKolonYontemi Yontem { get; set; }
    /// <summary>Yöntem = ElleCvM2Yil iken kullanıcının girdiği Cv (m²/yıl).</summary>
    public double ElleCvM2Yil { get; set; }
    public double KhKvOrani { get; set; } = 2.0;          // kh/kv (yanal/düşey konsolidasyon)
    public double SmearCapOrani { get; set; } = 2.0;      // db/dw
    public double KhKsOrani { get; set; } = 3.0;          // Hansbo için kh/ks
    public bool CiftDrenaj { get; set; } = true;
    public double SurtunmeAcisiDerece { get; set; } = 40; // φ

    // --- Kabarma / Rankine pasif ---
    public double GamaKnM3 { get; set; } = 20.0;
    public double EKpa { get; set; } = 60000;             // kolon Young modülü
    public double Poisson { get; set; } = 0.3;
    /// <summary>
    /// G = E / (2(1 + ν)) with ν held to 0–0.49; the defaults give 60000 / 2.6 ≈ 23077 kPa.
    /// </summary>
    public double GKpa => EKpa / (2.0 * (1.0 + System.Math.Clamp(Poisson, 0.0, 0.49))); // kesme modülü — E ve ν'den
    public double Kpc
    {
        get
        {
            // φ is clamped to 1–60° before Kpc = tan²(45° + φ/2) is taken; the default 40° gives
            // tan 65° ≈ 2.145, so Kpc ≈ 4.60.
            var phi = System.Math.Clamp(SurtunmeAcisiDerece, 1.0, 60.0) * System.Math.PI / 180.0;
            var k = System.Math.Tan(System.Math.PI / 4.0 + phi / 2.0);

            return k * k;
        }
    }
    public double GuvenlikFaktoruSf { get; set; } = 2.5;

    // --- Sismik ---
    public double NscKatsayisi { get; set; } = 20.0;
    public double SismeTaramaCapKati { get; set; } = 4.0;
    public double CevreZeminiPoisson { get; set; } = 1.0 / 3.0; // çevre zemini

    // --- Aç/kapa kararları ---
    public bool DerinlikDuzeltmesi { get; set; } = true;
    public bool SikisabilirlikDuzeltmesi { get; set; } = true;

    // --- Malzeme metrajı ---
    public double MalzemeSarfiyatKatsayisi { get; set; } = 1.35;
    public double CakilYiginTonM3 { get; set; } = 1.6;          // t/m³ → m³'e çevirmek için
    public double SuSarfiyatiM3M { get; set; } = 0.5;          // su ihtiyacı
    public string MalzemeSinifi { get; set; } = Resources.Etiketler.Agm05_Cuh03_Stabilize;

    // --- DrenajDesign ---
    /// <summary>
    /// Drenaj kolonlarının katkısı hesaba katılsın mı. Varsayılan KAPALI.
    /// </summary>
    public bool DrenajKatkisiSayilsin { get; set; }

    /// <summary>
    /// Shallow copy, so a reference-typed property added here would be shared between the original
    /// and the copy.
    /// </summary>
    public TasKolonParametreleri Kopyala() => (TasKolonParametreleri)MemberwiseClone();
}
