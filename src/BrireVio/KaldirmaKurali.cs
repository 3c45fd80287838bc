using System;

namespace BrireVio;

/// <summary>İyileştirilmiş zeminin hidrostatik kaldırma güvenlik kuralı — TEK MERKEZ.
/// GS ≥ 1,10, uzun dönemde 0,90·q ≥ GS·u.
/// Bu değerler hidrostatik kaldırma güvenlik oranlarına
/// (<see cref="BrireVio.Models.HydrostaticUpliftResult"/>) uygulanır.</summary>
public static class KaldirmaKurali
{
    /// <summary>
    /// A project value of zero or below falls back to this default, and any positive value under
    /// 1.00 is raised to 1.00, so 0.5 becomes 1.00.
    /// </summary>
    public const decimal VarsayilanGuvenlikSayisi = 1.10m;
    /// <summary>
    /// Only 90% of the permanent load counts in the long-term check: q = 100, u = 80, GS = 1.10
    /// gives 90 ≥ 88, so it is sufficient.
    /// </summary>
    public const decimal KaliciYukCarpani = 0.90m;

    /// <summary>Projede girilmemiş (≤0) güvenlik sayısı 1,10 baz alınır; aksi halde en az 1,00 alınır.</summary>
    public static decimal GecerliGs(decimal gs) => gs <= 0m ? VarsayilanGuvenlikSayisi : Math.Max(1.00m, gs);

    /// <summary>Perde ağırlığı = 2·(B + L − 2t)·H·t·γc (negatif çevre sıfır alınır).</summary>
    public static decimal PerdeAgirligi(decimal b, decimal l, decimal h, decimal t, decimal gammaC) =>
        Math.Max(0m, 2m * (b + l - 2m * t)) * h * t * gammaC;

    /// <summary>Kısa dönem (inşaat): q ≥ GS·u. Kaldırma basıncı yoksa (u ≤ 0) koşul sağlanmış sayılır.</summary>
    public static bool KisaDonemYeterli(decimal q, decimal u, decimal gs) => u <= 0m || q >= GecerliGs(gs) * u;

    /// <summary>Uzun dönem: 0,90·q ≥ GS·u.</summary>
    public static bool UzunDonemYeterli(decimal q, decimal u, decimal gs) => u <= 0m || KaliciYukCarpani * q >= GecerliGs(gs) * u;
}
