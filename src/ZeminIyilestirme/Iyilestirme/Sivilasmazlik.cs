/*
 * Maps the Kg method, Ar denominator and Ar definition enums to localized display names, and
 * derives the stress reduction factor γ_r from the modulus ratio Gr. HesapGamaR then chooses which
 * γ_r each Kg method uses.
 */
using System;
using rc = ZeminIyilestirme.UI.Dil.Ceviriler;

namespace ZeminIyilestirme.Iyilestirme;

public static class KgYontemiAdlari
{
    public const double MakulKgAlt = 0.7, MakulKgUst = 0.9;
    public static string Ad(this KgYontemi y) => y switch
    {
        KgYontemi.BaezMartin => rc.Iyilestirme.IyKgBaez,
        KgYontemi.Rayamajhi => rc.Iyilestirme.IyKgRayamajhi,
        KgYontemi.AraDeger => rc.Iyilestirme.IyKgAraDeger,
        _ => rc.Iyilestirme.IyKgHibrit,
    };
    /// <summary>
    /// KalanZemin maps to one name; any other value maps to the other.
    /// </summary>
    public static string Ad(this ArPaydasi p) => p == ArPaydasi.KalanZemin ? rc.Iyilestirme.IyArKolon : rc.Iyilestirme.IyArBolge;

    /// <summary>
    /// Gerilme indirgeme çarpanı γ_r; Gr ≤ 1 iken 1, aksi halde 0–1 aralığına kırpılır.
    /// </summary>
    public static double GamaR(double gr)
    {
        // At or below Gr = 1 there is no reduction.
        if (gr <= 1.000000001) return 1.0;
        // For Gr = 4 this gives 1.04 · 0.406 − 0.04 = 0.382.
        return Math.Clamp(1.04 * Math.Pow(gr, -0.65) - 0.04, 0, 1);
    }

    /// <summary>
    /// BaezMartin always gives 1 and Rayamajhi gives γ_r. AraDeger moves from γ_r toward 1 by
    /// lambda, clamped to 0–1: for γ_r = 0.382 and lambda = 0.5 it gives 0.691. Any other method
    /// gives γ_r when the flag is true, else 1.
    /// </summary>
    public static double HesapGamaR(KgYontemi yontem, double gr, double lambda, bool ikisiDeRayamajhiBelirleyici = true)
    {
        double r = GamaR(gr);
        return yontem switch
        {
            KgYontemi.BaezMartin => 1.0,
            KgYontemi.Rayamajhi => r,
            KgYontemi.AraDeger => r + Math.Clamp(lambda, 0, 1) * (1 - r),
            _ => ikisiDeRayamajhiBelirleyici ? r : 1.0,
        };
    }
}

public static class ArTanimiAdlari
{
    /// <summary>
    /// Any value not listed falls through to the column definition name.
    /// </summary>
    public static string Ad(this ArTanimi t) => t switch
    {
        ArTanimi.ToplamAlan => rc.Iyilestirme.IyArTanimToplam,
        ArTanimi.Karelaj => rc.Iyilestirme.IyArTanimKarelaj,
        _ => rc.Iyilestirme.IyArTanimKolon,
    };
}
