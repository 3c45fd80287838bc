using System;
using System.Linq;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

public static class Beton
{
    public static readonly string[] Siniflar = { "C20", "C25", "C30", "C35", "C40", "C45", "C50" };

    /// <summary>Tanımsız sınıfın FckMpa karşılığı olan varsayılan sınıf.</summary>
    public const string VarsayilanSinif = "C30";

    /// <summary>Karakteristik basinc dayanimi fck (MPa).</summary>
    public static double FckMpa(string sinif) => (sinif ?? "") switch
    {
        "C20" => 20, "C25" => 25, "C30" => 30, "C35" => 35, "C40" => 40, "C45" => 45, "C50" => 50,
        _ => 30
    };

    public static bool Tanimli(string sinif) => Siniflar.Contains(sinif ?? "");

    /// <summary>Elastisite modulu Ek = 3250*sqrt(fck)+14000 (MPa) — TS500'deki klasik tablo yaklasimi.</summary>
    public static double EMpa(string sinif) => 3250.0 * Math.Sqrt(FckMpa(sinif)) + 14000.0;

    /// <summary>
    /// This converts MPa to kPa, which equals kN/m².
    /// </summary>
    public static double EKpa(string sinif) => EMpa(sinif) * 1000.0;
    public static double BirimHacimKnM3 => 24.0;   // normal beton

    public static string Not(string sinif) => $"{sinif}: fck = {FckMpa(sinif):0} MPa, Ek = 3250·√fck+14000 = {EMpa(sinif):0} MPa" +
        (Tanimli(sinif) ? "" : " " + OrtakDil.K("hesap.bilgi.beton_bilinmiyor", sinif));
}
