/*
 * Maps the soil type enum to two-letter codes, to class names under either naming scheme, and to
 * labels for tests and Cn methods. It also converts stresses between kPa and the other supported
 * units. Every label goes through OrtakDil.Sec, so the display language is chosen there. The
 * methods are independent lookups with no shared state.
 */
using QuadeLin.Ortak;

namespace QuadeLin.Korelasyon;

public static class ZeminBilgi
{
    /// <summary>
    /// Any type without its own arm, Karisik included, falls to GM. Kod and KodtanZemin therefore
    /// round-trip for every value listed in Hepsi.
    /// </summary>
    public static string Kod(ZeminTipi z) => z switch
    {
        ZeminTipi.Cakil => "GW",
        ZeminTipi.KumTemiz => "SW",
        ZeminTipi.KumSiltliKilli => "SM",
        ZeminTipi.Silt => "ML",
        ZeminTipi.KilDusuk => "CL",
        ZeminTipi.KilYuksek => "CH",
        _ => "GM",
    };

    /// <summary>
    /// Matching is exact and case-sensitive; null or any other string returns null rather than a
    /// default type.
    /// </summary>
    public static ZeminTipi? KodtanZemin(string? kod) => kod switch
    {
        "GW" => ZeminTipi.Cakil,
        "SW" => ZeminTipi.KumTemiz,
        "SM" => ZeminTipi.KumSiltliKilli,
        "ML" => ZeminTipi.Silt,
        "CL" => ZeminTipi.KilDusuk,
        "CH" => ZeminTipi.KilYuksek,
        "GM" => ZeminTipi.Karisik,
        _ => null,
    };

    /// <summary>Kohezyonsuz (granüler) zemin mi?</summary>
    public static bool Granuler(ZeminTipi z) =>
        z == ZeminTipi.Cakil || z == ZeminTipi.KumTemiz || z == ZeminTipi.KumSiltliKilli;

    /// <summary>
    /// Holds each of the seven types once, in a fixed order, and each one has its own arm in
    /// KodtanZemin.
    /// </summary>
    public static readonly ZeminTipi[] Hepsi =
    {
        ZeminTipi.Cakil, ZeminTipi.KumTemiz, ZeminTipi.KumSiltliKilli,
        ZeminTipi.Silt, ZeminTipi.KilDusuk, ZeminTipi.KilYuksek, ZeminTipi.Karisik,
    };

    /// <summary>Zemin sınıfı adı; <paramref name="a"/>'a göre USCS veya AASHTO.</summary>
    public static string Ad(ZeminTipi z, Adlandirma a)
    {
        // Any naming value other than Uscs selects the AASHTO texts.
        bool uscs = a == Adlandirma.Uscs;
        return z switch
        {
            ZeminTipi.Cakil => OrtakDil.Sec(uscs ? "Çakıl / kötü derecelenmiş kum (GW)" : "Çakıllı zemin (A-1-a / A-2-4)",
                uscs ? "Gravel / GW" : "Gravelly soil (A-1-a)"),
            ZeminTipi.KumTemiz => OrtakDil.Sec(uscs ? "Az silt içeren temiz kum (SW)" : "Temiz kum (A-3)",
                uscs ? "Clean sand" : "Clean sand (A-3)"),
            ZeminTipi.KumSiltliKilli => OrtakDil.Sec(uscs ? "Silt/killi kum (SM/SC)" : "Silt-/kil karışımlı kum (A-2-4/A-6)",
                uscs ? "Silty/clayey sand" : "Sand with silt/clay"),
            ZeminTipi.Silt => OrtakDil.Sec(uscs ? "Silt (ML/MH)" : "Silt (A-4/A-5)",
                uscs ? "Silt (ML/MH)" : "Silt (A-4/A-5)"),
            ZeminTipi.KilDusuk => OrtakDil.Sec(uscs ? "Düşük LL kil (CL/OL)" : "Kil (A-6/A-7)",
                uscs ? "Low-LL clay" : "Clay (A-6/A-7)"),
            ZeminTipi.KilYuksek => OrtakDil.Sec(uscs ? "Yüksek LL kil (CH)" : "Kil (A-7)",
                uscs ? "High-LL clay" : "Clay (A-7)"),
            _ => OrtakDil.Sec(uscs ? "Karışık / düzensiz dolgu (GM)" : "Karışık zemin malzemesi (A-7-6)",
                uscs ? "Mixed / unclassified fill" : "Mixed soil material"),
        };
    }

    /// <summary>
    /// Any test other than Spt and Cpt is labelled as laboratory.
    /// </summary>
    public static string DeneyAd(Deney d) => d switch
    {
        Deney.Spt => OrtakDil.Sec("SPT N₆₀", "SPT N₆₀"),
        Deney.Cpt => OrtakDil.Sec("CPT qc", "CPT qc"),
        _ => OrtakDil.Sec("Laboratuvar", "Laboratory"),
    };

    /// <summary>
    /// The fallback arm names Skempton, which matches the fallback branch of OnIslem.Cn.
    /// </summary>
    public static string CnAd(CnYontemi c) => c switch
    {
        CnYontemi.Tbdy => OrtakDil.Sec("TBDY 2018", "TBDY 2018"),
        CnYontemi.LiaoWhitman => OrtakDil.Sec("Liao–Whitman", "Liao–Whitman"),
        _ => OrtakDil.Sec("Skempton", "Skempton"),
    };
}

public static class Birimler
{
    /// <summary>
    /// Gives the multiplier from one unit of b to kPa. The fallback arm covers the remaining unit,
    /// which Simge shows as t/m². Example: 2 kgf/cm² gives 196.133 kPa, and KPadan divides by the
    /// same factor to convert back.
    /// </summary>
    public static double KPaCarpani(GerilimBirimi b) => b switch
    {
        GerilimBirimi.kPa => 1.0,
        GerilimBirimi.MPa => 1000.0,
        GerilimBirimi.KgfCm2 => 98.0665,
        _ => 9.80665,
    };

    public static string Simge(GerilimBirimi b) => b switch
    {
        GerilimBirimi.kPa => "kPa",
        GerilimBirimi.MPa => "MPa",
        GerilimBirimi.KgfCm2 => "kgf/cm²",
        _ => "t/m²",
    };

    public static string TersSimge(GerilimBirimi b) => b switch
    {
        GerilimBirimi.kPa => "kN/m²",
        GerilimBirimi.MPa => "MN/m²",
        GerilimBirimi.KgfCm2 => "t/m²",
        _ => "psf",
    };

    /// <summary>Birim değerini kPa'ya çevirir.</summary>
    public static double GerilimdenKPa(double x, GerilimBirimi b) => x * KPaCarpani(b);
    /// <summary>kPa değerini seçili birime çevirir.</summary>
    public static double KPadan(double x, GerilimBirimi b) => x / KPaCarpani(b);
}
