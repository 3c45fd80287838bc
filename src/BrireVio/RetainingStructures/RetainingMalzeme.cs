/*
 * Supplies the concrete and steel class choices for retaining-wall member design and converts
 * between class names and strengths. Concrete names and fck values come from the shared
 * RadyeBetonu table, and steel yield strengths come from a fixed name switch. The design-strength
 * helpers turn these values into the figures that Ozet prints.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// İstinat duvarı eleman hesabı için beton ve donatı sınıfı seçenekleri.
/// fck değerleri uygulamanın diğer modülleriyle paylaşılan <see cref="RadyeBetonu"/> tablosundan okunur.
/// </summary>
public static class RetainingMalzeme
{
    public const string YeniBeton = "C30/37";
    public const string YeniDonati = "B420C";
    public const double YeniPasPayiCm = 5;

    public static readonly string[] DonatiSiniflari = { "B420C", "B500C" };

    public static IReadOnlyList<string> BetonSiniflari => RadyeBetonu.Siniflar;

    /// <summary>
    /// Uses the wall's own tie-beam class when it is set. Otherwise it names the class whose fck
    /// matches the effective material that MalzemeIle builds for this wall.
    /// </summary>
    public static string HatilBetonuEtkin(RetainingModuleSettings ayar, RetainingWallAlternative w)
        => string.IsNullOrWhiteSpace(w.HatilBetonSinifi)
            ? BetonSinifiAdi(ayar.MalzemeIle(w).Fck)!
            : w.HatilBetonSinifi!;

    /// <summary>
    /// Stamps the default classes and cover onto a newly created wall. The cover here is in
    /// centimetres.
    /// </summary>
    public static void YeniDuvaraUygula(RetainingWallAlternative w)
    {
        w.BetonSinifi = YeniBeton;
        w.DonatiSinifi = YeniDonati;
        w.PasPayiCm = YeniPasPayiCm;
    }

    public static double? FckMpa(string? sinif)
        => string.IsNullOrWhiteSpace(sinif) || !RadyeBetonu.Taniniyor(sinif) ? null : (double)RadyeBetonu.FckMpa(sinif);

    /// <summary>
    /// Names are trimmed and upper-cased first, so " b500c " gives 500. Unknown names and null give
    /// null.
    /// </summary>
    public static double? FykMpa(string? sinif) => (sinif ?? string.Empty).Trim().ToUpperInvariant() switch
    {
        "B420C" or "S420A" or "S420" or "B420" => 420,
        "B500C" or "S500" or "B500" => 500,
        _ => null
    };

    /// <summary>
    /// Returns the first listed class whose table fck lies within 1e-6 of the value, or null if
    /// none does.
    /// </summary>
    public static string? BetonSinifiAdi(double fck)
        => BetonSiniflari.FirstOrDefault(s => FckMpa(s) is { } d && Math.Abs(d - fck) < 1e-6);

    public static string? DonatiSinifiAdi(double fyk)
        => Math.Abs(fyk - 420) < 1e-6 ? YeniDonati :
           Math.Abs(fyk - 500) < 1e-6 ? "B500C" : null;

    /// <summary>TS 500 / EC2: Ec = 3250·√fck + 14000 MPa.</summary>
    public static double EcMpa(double fck) => 3250 * Math.Sqrt(Math.Max(0, fck)) + 14000;
    /// <summary>Betonarme tasarım basınç dayanımı fcd = fck/1.5.</summary>
    public static double FcdMpa(double fck) => fck / 1.5;
    /// <summary>Tasarım çekme dayanımı fctd = 0.35·√fck/1.5.</summary>
    public static double FctdMpa(double fck) => 0.35 * Math.Sqrt(Math.Max(1, fck)) / 1.5;
    /// <summary>
    /// Divides by 1.15, so 420 MPa gives about 365.2 MPa.
    /// </summary>
    public static double FydMpa(double fyk) => fyk / 1.15;

    /// <summary>
    /// Classes that do not match fall back to invariant text such as "fck=32". PasPayi is
    /// multiplied by 100, so it is read in metres and shown in centimetres. For fck 30 the line
    /// shows fcd 20.0, fctd 1.28 and Ec 31801.
    /// </summary>
    public static string Ozet(RetainingModuleSettings etkin)
    {
        var ci = CultureInfo.CurrentCulture;
        string beton = BetonSinifiAdi(etkin.Fck) ?? FormattableString.Invariant($"fck={etkin.Fck:0}");
        string donati = DonatiSinifiAdi(etkin.Fyk) ?? FormattableString.Invariant($"fyk={etkin.Fyk:0}");
        return $"{beton} (fck = {etkin.Fck.ToString("0", ci)}, fcd = {FcdMpa(etkin.Fck).ToString("0.0", ci)}, " +
               $"fctd = {FctdMpa(etkin.Fck).ToString("0.00", ci)}, Ec = {EcMpa(etkin.Fck).ToString("0", ci)} MPa) · " +
               $"{donati} (fyd = {FydMpa(etkin.Fyk).ToString("0.0", ci)} MPa) · " +
               OrtakDil.Sec($"pas payı {(etkin.PasPayi * 100).ToString("0.#", ci)} cm",
                            $"concrete cover {(etkin.PasPayi * 100).ToString("0.#", ci)} cm");
    }
}
