/*
 * Maps a foundation concrete class name to its characteristic strength fck and to Ec from the
 * formula in the class summary, and builds the report sentence that states both. Every entry point
 * sends the class through Normalize, so null or blank input becomes C30/37 and an unknown class
 * gets fck 30 MPa, which keeps FckMpa, EcMpa and Not consistent.
 */
using BrireVio.Models;

namespace BrireVio;

/// <summary>Radye/betonarme rijitliği için betonun sınıfı ve Ec'si (TS 500):
/// Ec = 3250·√fck + 14000 [MPa]. Sınıf bilinmiyorsa C30/37 varsayılır.</summary>
public static class RadyeBetonu
{
    public const string Varsayilan = "C30/37";

    /// <summary>
    /// Recognised classes, checked by Taniniyor; FckMpa must list the same names.
    /// </summary>
    public static readonly string[] Siniflar = { "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55", "C50/60" };

    /// <summary>
    /// Any unlisted name falls to 30 MPa, the same value as the default C30/37.
    /// </summary>
    public static decimal FckMpa(string? sinif) => Normalize(sinif) switch
    {
        "C20/25" => 20m,
        "C25/30" => 25m,
        "C30/37" => 30m,
        "C35/45" => 35m,
        "C40/50" => 40m,
        "C45/55" => 45m,
        "C50/60" => 50m,
        _ => 30m
    };

    public static decimal EcMpa(string? sinif)
    {
        double fck = (double)FckMpa(sinif);
        // For C30/37: 3250·√30 ≈ 17801, plus 14000 gives 31801 MPa after rounding to whole
        // megapascals.
        return Math.Round((decimal)(3250d * Math.Sqrt(fck) + 14000d), 0);
    }

    public static bool Taniniyor(string? sinif) =>
        Siniflar.Contains(Normalize(sinif), StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Trimming and upper-casing let input such as " c30/37" match the table.
    /// </summary>
    public static string Normalize(string? sinif) =>
        string.IsNullOrWhiteSpace(sinif) ? Varsayilan : sinif.Trim().ToUpperInvariant();

    public static string Sinif(ProjectData? project) => Normalize(project?.Building.FoundationConcreteClass);

    public static decimal EcMpa(ProjectData? project) => EcMpa(Sinif(project));

    /// <summary>Rapora konacak açıklama.</summary>
    public static string Not(ProjectData? project)
    {
        var tr = System.Globalization.CultureInfo.CurrentCulture;
        string sinif = Sinif(project);
        decimal fck = FckMpa(sinif);
        decimal ec = EcMpa(sinif);
        // Blank input normalises to the default and counts as recognised, so no fallback note is
        // added for it.
        string varsayilan = Taniniyor(sinif) ? "" : $" ('{sinif}' tanınmadı; {Varsayilan} varsayıldı.)";
        return
            $"Temel betonu {(Taniniyor(sinif) ? sinif : Varsayilan)}: " +
            $"fck = {fck.ToString("0", tr)} MPa → " +
            $"Ec = 3250·√fck + 14000 = {ec.ToString("0", tr)} MPa (TS 500). " +
            "Radye rijitliği D = Ec·t³/(12(1−ν²)) bu değerle kurulur." +
            varsayilan;
    }
}
