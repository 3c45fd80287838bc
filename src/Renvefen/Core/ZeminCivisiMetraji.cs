/*
 * Holds quantity take-off results for a soil-nail wall: per-row amounts per metre run and as
 * totals, plus facing and concrete for the whole wall. The wall-level nail length, grout and steel
 * totals are not stored; they are summed from the row list on each read.
 */
namespace Renvefen.Core;

public sealed class SiraMetraji
{
    public int No { get; init; }
    public string Ad { get; init; } = string.Empty;
    /// <summary>
    /// Values prefixed MetreTulde are per metre of wall length; those prefixed Toplam are for the
    /// whole wall.
    /// </summary>
    public double MetreTuldeAdet { get; init; }
    public double MetreTuldeCiviBoyuM { get; init; }
    public double MetreTuldeEnjeksiyonM3 { get; init; }
    public double MetreTuldeDonatiKg { get; init; }
    public double ToplamAdet { get; init; }
    public double ToplamCiviBoyuM { get; init; }
    public double ToplamEnjeksiyonM3 { get; init; }
    public double ToplamDonatiKg { get; init; }
}

public sealed class ZeminCivisiMetraji
{
    public List<SiraMetraji> Siralar { get; } = [];
    public bool ToplamVar { get; init; }
    public double DuvarUzunluguM { get; init; }
    public double YuzEgikUzunlukM { get; init; }
    public double MetreTuldeKaplamaM2 { get; init; }
    public double MetreTuldeBetonM3 { get; init; }
    public double ToplamKaplamaM2 { get; init; }
    public double ToplamBetonM3 { get; init; }
    public double ToplamPlakaAdet { get; init; }
    /// <summary>
    /// Recomputed on every access, so rows added later are included. An empty list gives 0.
    /// </summary>
    public double ToplamCiviBoyuM => Siralar.Sum(d => d.ToplamCiviBoyuM);
    public double ToplamEnjeksiyonM3 => Siralar.Sum(d => d.ToplamEnjeksiyonM3);
    public double ToplamDonatiKg => Siralar.Sum(d => d.ToplamDonatiKg);
    public List<string> Notlar { get; } = [];
}
