namespace BrireVio;

/// <summary>
/// Birim brüt temel basıncı için düşey gerilme artış katsayısı Iσ = Δσz / q: temelin merkezi
/// altında, dikdörtgen alan için Boussinesq (köşe çözümünün dört katı) ya da 2:1 yayılım,
/// <see cref="AnalysisMath.CalculateFoundationStressIncrease"/> ile aynı bağıntılarla.
/// </summary>
internal static class BoussinesqIntensification
{
    /// <summary>Temel tabanında (z = 0) katsayı; her yöntemde tam yük, 1.</summary>
    internal static decimal GetGrossIntensificationFactor(string method) => 1m;

    /// <summary>B×L (alan <paramref name="area"/>) temelin merkezi altında z derinliğinde katsayı.</summary>
    internal static decimal GetGrossIntensificationFactor(decimal b, decimal l, decimal area, decimal depth, string method)
        => AnalysisMath.CalculateFoundationStressIncrease(1m, b, l, area, string.Empty, depth, method ?? "Boussinesq");
}
