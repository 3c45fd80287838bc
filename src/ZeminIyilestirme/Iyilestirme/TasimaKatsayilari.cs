using System;
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Iyilestirme;

public static class NqYontemiAdlari
{
    /// <summary>
    /// Unlisted enum values fall back to the unknown-method text.
    /// </summary>
    public static string Ad(this NqYontemi y) => y switch
    {
        NqYontemi.Janbu => Txt.NqYontem_Janbu,
        NqYontemi.Vesic => Txt.NqYontem_Vesic,
        NqYontemi.Meyerhof => Txt.NqYontem_Meyerhof,
        _ => Txt.NqYontem_Bilinmeyen,
    };

    /// <summary>Yalnız Janbu formülünde η yarıklık açısı kullanılır.</summary>
    public static bool EtaKullanir(this NqYontemi y) => y == NqYontemi.Janbu;
}

public static class TasimaKatsayilari
{
    /// <param name="fiDerece">Sürtünme açısı (°)</param>
    /// <param name="yontem">Seçilen yöntem (varsayılan Janbu)</param>
    /// <param name="etaDerece">Yalnız Janbu için: temel yarıklık açısı η (°, genellikle 90)</param>
    public static double Nq(double fiDerece, NqYontemi yontem = NqYontemi.Janbu, double etaDerece = 90.0)
    {
        // Negative angles are treated as 0°, where every method gives Nq = 1.
        double radFi = Math.Max(0.0, fiDerece) * Math.PI / 180.0;
        double tanFi = Math.Tan(radFi);
        // With η = 90° this equals the Vesic/Meyerhof form, since tanφ + √(1+tan²φ) = tan(45°+φ/2)
        // and 2·(π/2)·tanφ = π·tanφ.
        if (yontem == NqYontemi.Janbu)
        {
            // Janbu: Nq = (tanφ + √(1+tan²φ))² · e^(2·η·tanφ)   (η radyan cinsinden)
            double eta = etaDerece * Math.PI / 180.0;
            double d = tanFi + Math.Sqrt(1 + tanFi * tanFi);
            return d * d * Math.Exp(2 * eta * tanFi);
        }
        // Vesic / Meyerhof: Nq = e^(π·tanφ) · tan²(45°+φ/2); iki yöntem burada aynı formülü paylaşır.
        return Math.Exp(Math.PI * tanFi) * Math.Pow(Math.Tan(Math.PI / 4.0 + radFi / 2.0), 2.0);
    }

    /// <summary>Nc = (Nq − 1) / tanφ — tüm yöntemlerde aynı kapalı form; φ≈0'da sınır değer 5.14.</summary>
    public static double Nc(double fiDerece, NqYontemi yontem = NqYontemi.Janbu, double etaDerece = 90.0)
    {
        // Returns the φ=0 limit so tanφ never divides by zero.
        if (fiDerece < 1e-6) return 5.14;
        double radFi = fiDerece * Math.PI / 180.0;
        // Example φ=30°: Nq = 6.13·3 ≈ 18.40, Nc = 17.40/0.577 ≈ 30.14.
        return (Nq(fiDerece, yontem, etaDerece) - 1.0) / Math.Tan(radFi);
    }
}
