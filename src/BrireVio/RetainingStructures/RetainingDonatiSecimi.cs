namespace BrireVio.RetainingStructures;

/// <summary>
/// Bir donatı grubu için seçilen çap ve aralık.
/// </summary>
public sealed class RetainingDonatiSecimi
{
    /// <summary>Donatı grubunun anahtarı.</summary>
    public string Anahtar { get; set; } = string.Empty;

    /// <summary>Donatı çapı (mm).</summary>
    public int CapMm { get; set; } = 14;

    /// <summary>Aralık (cm).</summary>
    public double AralikCm { get; set; } = 20;

    public RetainingDonatiSecimi Clone() => (RetainingDonatiSecimi)MemberwiseClone();

    /// <summary>
    /// Tek bir çap + aralık için 1 m genişlikteki donatı alanı (cm²/m).
    /// </summary>
    public static double AsCm2PerM(int capMm, double aralikCm)
    {
        // Non-positive diameter or spacing gives an area of 0 rather than a negative value or a
        // division by zero.
        if (capMm <= 0 || aralikCm <= 0) return 0;
        // Area of one bar: π·d²/4 in mm², divided by 100 to give cm². For example, Φ14 gives 153.9
        // mm², which is 1.539 cm².
        double ab = Math.PI * capMm * capMm / 4.0 / 100.0; // cm²
        // 100/spacing is the number of bars per metre. Φ14/20 gives 5 bars, so 5 × 1.539 ≈ 7.70
        // cm²/m.
        return ab * 100.0 / aralikCm; // 1 m genişlikte adet * cm²
    }

    /// <summary>
    /// "Φ14/20" formatını çözümler. Format katı: Φ+rakam/aralık.
    /// </summary>
    public static bool Cozumle(string? metin, out int cap, out double aralik)
    {
        cap = 0; aralik = 0;
        if (string.IsNullOrWhiteSpace(metin)) return false;
        var match = System.Text.RegularExpressions.Regex.Match(metin, @"[ΦØ]\s*(\d+)\s*/\s*(\d+(?:[.,]\d+)?)");
        if (!match.Success) return false;
        cap = int.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        // A decimal comma such as "12,5" is turned into a point so the invariant culture parses
        // it.
        aralik = double.Parse(match.Groups[2].Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
        return cap > 0 && aralik > 0;
    }
}
