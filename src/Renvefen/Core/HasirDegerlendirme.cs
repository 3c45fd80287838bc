namespace Renvefen.Core;

/// <summary>
/// Hasirin gerekli duseyi/yatay donati alanlarini karsilayip karsilamadigi.
/// </summary>
public sealed class HasirDegerlendirme
{
    public HasirOkuma Okuma { get; init; } = new();
    /// <summary>Gerekli duseyi donati alani, mm2/m.</summary>
    public double GerekliDuseyMm2PerM { get; init; } = double.NaN;
    /// <summary>Gerekli yatay donati alani, mm2/m.</summary>
    public double GerekliYatayMm2PerM { get; init; } = double.NaN;
    /// <summary>
    /// The required areas default to NaN, and any comparison with NaN is false until they are set.
    /// </summary>
    public bool? DuseyYeterli { get; init; }
    public bool? YatayYeterli { get; init; }
    public HasirTipi? Oneri { get; init; }
    public string OneriNotu { get; init; } = string.Empty;
    public int SiraSayisi { get; init; } = 1;
}
