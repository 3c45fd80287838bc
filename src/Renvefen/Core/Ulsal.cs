/*
 * Holds lookup tables that map a soil class to an SLS displacement ratio, a C coefficient and a
 * display name, plus the row and summary types for ULS checks. Each UlsSatiri compares a demand Ed
 * with a resistance Rd through a derived ratio. UlsOzeti collects these rows and notes and reduces
 * them to two flags: whether no row failed, and whether some row still has no verdict.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

/// <summary>TBDY-2018 7.2/7.3 gorsel SLS cizgi tanimi; sayisal kapi REC 21/22.</summary>
public static class SlsZeminSinifiTablosu
{
    /// <summary>
    /// Bir zemin sinifi icin SLS deplasman orani (Table_7.2).
    /// </summary>
    public static double DeplasmanOrani(SlsZeminSinifi s) => s switch
    {
        SlsZeminSinifi.AyrismisKayaSertZemin => 0.001,
        SlsZeminSinifi.KumluZemin => 0.002,
        _ => 0.0030030030030030031
    };

    /// <summary>
    /// Bir zemin sinifi icin SLS C katsayisi (Table_7.2).
    /// </summary>
    public static double C(SlsZeminSinifi s) => s switch
    {
        SlsZeminSinifi.AyrismisKayaSertZemin => 0.8,
        SlsZeminSinifi.KumluZemin => 1.25,
        _ => 1.5
    };

    /// <summary>
    /// Any enum value other than the two named classes falls to the last arm, as in the two methods
    /// above.
    /// </summary>
    public static string Ad(SlsZeminSinifi s) => s switch
    {
        SlsZeminSinifi.AyrismisKayaSertZemin => Diagnostics.Pick("Ayrismis kaya/sert zemin (ZM, ZC<=350 m/s)", "Ayrismis kaya/sert zemin (ZM, ZC<=350 m/s)"),
        SlsZeminSinifi.KumluZemin => Diagnostics.Pick("Kumlu zemin (ZN, 350<ZC<=750 m/s)", "Kumlu zemin (ZN, 350<ZC<=750 m/s)"),
        _ => Diagnostics.Pick("Zayif/hakim yerel zemin durumu (ZC >750 m/s)", "Zayif/hakim yerel zemin durumu (ZC >750 m/s)")
    };

    public static string Kaynak => Diagnostics.Pick("TBDY-2018 Table_7.2, EK-3A; sayisal kapi RENVEFEN REC 21", "TBDY-2018 Table_7.2, EK-3A; sayisal kapi RENVEFEN REC 21");
}

/// <summary>RENVEFEN tarafi EN1990 tasarim denklemleriyle uretilen USS satiri.</summary>
public sealed class UlsSatiri
{
    public int No { get; init; }
    public string Mod { get; init; } = "";
    /// <summary>
    /// Ed and Rd both default to NaN, so Oran stays NaN until each one is set.
    /// </summary>
    public double Ed { get; init; } = double.NaN;
    public double Rd { get; init; } = double.NaN;
    public string Birim { get; init; } = "";
    /// <summary>
    /// Oran is NaN unless both values are finite and Rd exceeds 1e-12, which keeps a zero
    /// resistance from dividing; for example, Ed 50 and Rd 200 give 0.25.
    /// </summary>
    public double Oran => double.IsFinite(Ed) && double.IsFinite(Rd) && Rd > 1e-12 ? Ed / Rd : double.NaN;
    /// <summary>
    /// Null means undecided: HepsiYeterli counts it as passing, while EksikVar may flag it.
    /// </summary>
    public bool? Yeterli { get; init; }
    public string Hukum { get; init; } = "";
    public string Madde { get; init; } = "";
    public string Not { get; init; } = "";
}

public sealed class UlsOzeti
{
    public List<UlsSatiri> Satirlar { get; } = [];
    public List<string> Notlar { get; } = [];
    /// <summary>Hicbir satir yetersiz degil.</summary>
    public bool HepsiYeterli => Satirlar.All(c => c.Yeterli != false);
    /// <summary>
    /// Skips rows whose Hukum equals the OlmadanBicimlendir text; false for an empty list, while
    /// HepsiYeterli is true for one.
    /// </summary>
    public bool EksikVar => Satirlar.Any(c => c.Yeterli == null && c.Hukum != OlmadanBicimlendir());

    internal static string OlmadanBicimlendir() => Diagnostics.Pick("n/a", "n/a");
}
