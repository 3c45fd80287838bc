using System;
using Iksa.Core.Domain;
using Iksa.Core;

namespace Iksa.Core.Services;

/// <summary>
/// TOPLAM ANKRAJ YAYI MODELİ.
///
/// Ankraj yayı, halat yayı ile kök yayının seri toplamıdır:
///   k_ankraj = 1 / (1/k_halat + Lk/(Eg·Ak))
///   k_halat  = E_halat·Atoplam/Lserbest
///   k_kök    = Eg·Ak/Lk = Eg·A_kök/L_kök
///
/// Ayarda kök uzaması kapalıysa yalnız k_halat kullanılır. Açıksa seri kök
/// yayı da dahil edilir.
/// </summary>
public static class AnkrajRijitligi
{
    /// <summary>
    /// Moduli within 1.0 of this value count as not set, and the settings value is used.
    /// </summary>
    public const double KokEEskiVarsayilanKnM2 = 1e7;

    private const string FormulKokHaric = "Ankraj.Yay.Formul.Serbest";
    private const string FormulKokDahil = "Ankraj.Yay.Formul.Seri";

    /// <summary>
    /// Anchor.RootModulus pozitif ve eski varsayılandan (1e7) farklıysa
    /// kök elastisitesi dosyadan özel olarak verilmiştir.
    /// </summary>
    public static bool KokEDosyadanOzel(AnchorModel anchor)
        => anchor.RootModulus > 0 && Math.Abs(anchor.RootModulus - KokEEskiVarsayilanKnM2) > 1.0;

    /// <summary>Serbest E [kN/m²].</summary>
    public static double SerbetE(AnchorModel anchor, GlobalSettings ayar)
        => KokEDosyadanOzel(anchor) ? anchor.RootModulus : ayar.AnkrajSerbetEKnM2;

    /// <summary>Halat (yapı) E [kN/m²], GlobalSettings'ten.</summary>
    public static double HalatE(GlobalSettings ayar) => ayar.AnkrajHalatEKnM2;

    /// <summary>Kök alanı [m²] = π·(RootDiameter)²/4.</summary>
    public static double KokAlani(AnchorModel anchor)
        => Math.PI * Math.Max(0.0, anchor.RootDiameter) * Math.Max(0.0, anchor.RootDiameter) / 4.0;

    /// <summary>Kök elastisitesi [kN/m²]. Default: serbest E.</summary>
    public static double KokE(AnchorModel anchor, GlobalSettings ayar)
    {
        double serbest = SerbetE(anchor, ayar);
        if (!ayar.AnkrajKokEsdegerEKullan)
            return serbest;

        // Bileşik kök yaklaşımı: aynı kök kesit alanında çelik tendon/strand
        // (HalatE) ve grout (E_serbest) birlikte çalıştığı varsayılır.
        double kokA = KokAlani(anchor);
        double halatA = Math.Max(0.0, anchor.TotalNominalArea);
        // A tendon area at or above the root area would leave no grout area, so the plain grout
        // modulus is used instead.
        if (kokA <= 1e-12 || halatA >= kokA)
            return serbest;
        // Area-weighted modulus, e.g. grout 3e7, tendon 2e8, root area 0.01, tendon area 0.001:
        // (3e7·0.009 + 2e8·0.001)/0.01 = 4.7e7.
        return (serbest * (kokA - halatA) + HalatE(ayar) * halatA) / kokA;
    }

    /// <summary>Kök E·A [kN/m²·m²].</summary>
    public static double KokEA(AnchorModel anchor, GlobalSettings ayar)
        => KokE(anchor, ayar) * KokAlani(anchor);

    public sealed record Yay(
        double HalatE,
        double HalatAlan,
        double HalatEA,
        double SerbestBoy,
        double SerbestYay,
        bool KokUzamasiDahil,
        double KokE,
        double KokEA,
        double KokEtkinBoy,
        double ToplamYay,
        string Formul);

    public static Yay YayHesapla(AnchorModel anchor, GlobalSettings ayar)
    {
        double halatE = HalatE(ayar);
        double halatAlan = Math.Max(0.0, anchor.TotalNominalArea);
        double halatEA = halatE * halatAlan;
        double serbestBoy = anchor.FreeLength;
        // A free length of zero or less yields zero stiffness rather than a division error.
        double serbestYay = halatEA > 0.0 && serbestBoy > 1e-12 ? halatEA / serbestBoy : 0.0;
        double kokE = KokE(anchor, ayar);
        double kokEA = KokEA(anchor, ayar);
        double kokBoyu = ayar.AnkrajKokEtkinBoyOraniGecerli * Math.Max(0.0, anchor.RootLength);
        if (!ayar.AnkrajYayindaKokUzamasiDahil)
        {
            // With root elongation off, the total equals the tendon spring, but the root values
            // are still reported.
            return new Yay(halatE, halatAlan, halatEA, serbestBoy, serbestYay,
                false, kokE, kokEA,
                kokBoyu, serbestYay,
                FormulKokHaric);
        }

        // A zero tendon spring makes delta infinite, and adding the root term keeps it infinite,
        // so the total is 0 whatever the root gives.
        double delta = serbestYay > 0.0 ? 1.0 / serbestYay : double.PositiveInfinity;
        if (kokEA > 0.0 && kokBoyu > 0.0)
            delta += kokBoyu / kokEA;
        double bilesikYay = double.IsFinite(delta) && delta > 0.0 ? 1.0 / delta : 0.0;
        return new Yay(
            halatE,
            halatAlan,
            halatEA,
            serbestBoy,
            serbestYay,
            true,
            kokE,
            kokEA,
            kokBoyu,
            bilesikYay,
            FormulKokDahil);
    }

    /// <summary>
    /// Only the series formula text takes the effective-length ratio as an argument.
    /// </summary>
    public static string FormulMetni(Yay yay, GlobalSettings ayar)
        => yay.KokUzamasiDahil
        ? Dil.C(yay.Formul, new object[] { ayar.AnkrajKokEtkinBoyOraniGecerli })
        : Dil.C(yay.Formul);
}
