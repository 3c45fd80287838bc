/*
 * Holds a fixed list of three steel grades with yield strength in kPa, builds display labels from
 * that list, matches free-text input to a grade, and returns a note when a wall thickness goes
 * past a fixed millimetre limit.
 */
namespace KazikTemelleri.Domain;

/// <summary>
/// Çelik sınıfı: adı, diğer adı ve akma dayanımı (kPa).
/// </summary>
public sealed record CelikSinifi(string Ad, string EnAdi, double FyKpa);

/// <summary>
/// Üç çelik sınıfı ve kalınlık şerhi.
/// </summary>
public static class CelikSinifleri
{
    /// <summary>
    /// KalinlikSerhi compares against this limit with a strict greater-than, so 16 mm returns an
    /// empty string and 16.5 mm returns the formatted note.
    /// </summary>
    public const double KademesizKalinlikSiniriMm = 16;

    public static IReadOnlyList<CelikSinifi> Hepsi { get; } = new[]
    {
        new CelikSinifi(TMYk.B("yDY7/m3bnvD7s+Et", 2134259615), TMYk.B("SADDlHhzWuDUSp1e05kJzteWpiK2vOY=", 920478130), 235000),
        new CelikSinifi(TMYk.B("lqs2oCqMY7kDpZn0VQ==", 2092670700), TMYk.B("fsz4UIjdwbv7/Cveq7fZUJfzCFQ=", 947104196), 275000),
        new CelikSinifi(TMYk.B("kVI5PmW8vahoRZq6tg==", 1661690534), TMYk.B("c143cvCB/k9XHfr96QtInJeQGsAv9UhqoCk29AG5", 2091030792), 355000)
    };

    /// <summary>
    /// Labels are built once from Hepsi in the same order, each in the form "Ad (EnAdi)", so an
    /// index into Adlar is also an index into Hepsi.
    /// </summary>
    public static IReadOnlyList<string> Adlar { get; } =
        Hepsi.Select(a => $"{a.Ad} ({a.EnAdi})").ToList();

    /// <summary>Ad ya da diğer ad ile eşleştirir.</summary>
    public static CelikSinifi? Bul(string? ad)
    {
        if (string.IsNullOrWhiteSpace(ad)) return null;
        // The input goes through two text replacements, then is trimmed and upper-cased with the
        // invariant culture. Comparison against the stored names is ordinal, so a lower-case input
        // matches only if the stored names are upper-case.
        string n = ad.Replace(TMYk.B("RA==", 1291794224), TMYk.B("Bw==", 441058654)).Replace(TMYk.B("kA==", 1508171899), TMYk.B("Bw==", 441058654)).Trim().ToUpperInvariant();
        foreach (var sinif in Hepsi)
        {
            // The first grade in list order that matches wins. A match can be exact or a prefix,
            // so trailing text after a grade name still finds that grade.
            if (n == sinif.Ad || n == sinif.EnAdi || n.StartsWith(sinif.Ad, StringComparison.Ordinal)
                || n.StartsWith(sinif.EnAdi, StringComparison.Ordinal))
                return sinif;
        }
        // Blank input and input matching no grade both end as null.
        return null;
    }

    public static string KalinlikSerhi(double etKalinligiMm)
    {
        return etKalinligiMm > KademesizKalinlikSiniriMm
            ? string.Format(TMYk.B("sc6Ld4yS8+GoaANI72fSmzgaCu6yH9sOcUBn4XNHKhcPt6bRMo7763yM7DaLdd9QGZs9xcLgK+hFucA1J2j7VjXK+HD4peCO", 964803072), etKalinligiMm, KademesizKalinlikSiniriMm)
            : "";
    }
}
