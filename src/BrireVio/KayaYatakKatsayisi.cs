using System;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>Kaya üzerine oturan temel için yatak katsayısı Ks — elastik ani oturma bağıntısının TERSİ.
/// Kayada Terzaghi'nin zemine özgü yatak katsayısı bağıntısı kullanılmaz.
///
/// Bağıntı (radye ortası):  Ks = q / s = E / [(1−ν²)·m·B′·Is·If]
/// Radye ortası için m = 4 ve B′ = B/2 alınır; E, ν, Is, If ani oturma hesabındakilerle aynıdır.
/// Dönüşüm (t/m³): değer(kN/m³) / 9,807.</summary>
public static class KayaYatakKatsayisi
{
    /// <summary>Radye ortası için çarpan. q/s = E/[(1−ν²)·m·B′·Is·If] — dikdörtgen radyede merkez için m = 4 alınır.</summary>
    public const double MerkezCarpani = 4.0;

    /// <param name="eMPa">Elastisite modülü E (MPa); ×1000 ile kN/m²'ye çevrilir</param>
    /// <param name="nu">Poisson oranı ν (0 ≤ ν &lt; 0,5)</param>
    /// <param name="bM">Temel radyesinin kısa kenarı B (m); B′ = B/2</param>
    /// <param name="influenceIs">Şekil (etki) katsayısı Is</param>
    /// <param name="influenceIf">Derinlik faktörü If</param>
    public static Sonuc Hesapla(double eMPa, double nu, double bM, double influenceIs, double influenceIf)
    {
        // The negated comparisons also reject NaN for E, B, Is and If. A ν outside 0 ≤ ν < 0.5 is
        // refused.
        if (!(eMPa > 0) || !(bM > 0) || !(influenceIs > 0) || !(influenceIf > 0) || nu < 0 || nu >= 0.5)
        {
            // A failed result still carries the inputs, converted as on success, so the report can
            // show them. Both Ks values are zero.
            return new Sonuc(false, 0, 0, eMPa * 1000, nu, bM / 2, influenceIs, influenceIf,
                K("Kaya yatak katsayısı hesaplanamadı: E, B, Is, If sıfırdan büyük ve 0 ≤ ν < 0,5 olmalıdır (ani oturma ekranındaki değerler kullanılır)."));
        }

        double ek = eMPa * 1000.0;                       // MPa → kN/m² (kPa)
        double bYari = bM / 2.0;
        // With E = 1000 MPa, ν = 0.25, B = 10 m and Is = If = 1: 0.9375·4·5 = 18.75, so Ks ≈
        // 53,333 kN/m³ ≈ 5,438 t/m³.
        double payda = (1.0 - nu * nu) * MerkezCarpani * bYari * influenceIs * influenceIf;
        double ks = ek / payda;                          // kN/m³
        // 9.807 is g, since one tonne-force per cubic metre equals 9.807 kN/m³.
        double tm3 = ks / 9.807;                         // t/m³
        string gerekce = K("Temel KAYAYA oturuyor: yatak katsayısı elastik ani oturmanın tersinden hesaplandı, " +
            "Ks = q/s = E / [(1−ν²)·m·B′·Is·If] = {0:0} / [(1−{1:0.00}²)·4·{2:0.00}·{3:0.000}·{4:0.000}] = " +
            "{5:0} kN/m³ = {6:0} t/m³ (radye ortası: m = 4, B′ = B/2; E, ν, Is, If ani oturma hesabındakilerle aynıdır). " +
            "Terzaghi T*·qk bağıntısı zemine özgüdür, kayada kullanılmadı.",
            ek, nu, bYari, influenceIs, influenceIf, ks, tm3);
        return new Sonuc(true, tm3, ks, ek, nu, bYari, influenceIs, influenceIf, gerekce);
    }

    /// <summary>Zemin kodunda ya da açıklamada "KAYA" veya "ROCK" geçiyorsa (büyük/küçük harf duyarsız)
    /// kaya sayılır.</summary>
    public static bool KayaMi(string zeminKodu, string aciklama)
    {
        // A null input counts as empty, and invariant upper-casing keeps the match independent of
        // the current culture.
        string k = (zeminKodu ?? string.Empty).Trim().ToUpperInvariant();
        string a = (aciklama ?? string.Empty).Trim().ToUpperInvariant();
        // This is a substring match, so words such as "ROCKY" or "KAYALI" also count as rock.
        return k.Contains("KAYA", StringComparison.Ordinal) || k.Contains("ROCK", StringComparison.Ordinal)
            || a.Contains("KAYA", StringComparison.Ordinal) || a.Contains("ROCK", StringComparison.Ordinal);
    }

    private static string K(string s, params object[] a) => OrtakDil.K(s, a);

    public sealed record Sonuc(
        bool Hesaplandi,
        double KsTonM3,
        double KsKnM3,
        double EkPa,
        double Nu,
        double BYariM,
        double Is,
        double If,
        string Gerekce);
}
