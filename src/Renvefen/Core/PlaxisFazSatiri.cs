namespace Renvefen.Core;

/// <summary>
/// Plaxis fazlarından okunan tek bir faz özeti.
/// </summary>
public sealed class PlaxisFazSatiri
{
    public int No { get; init; }

    /// <summary>
    /// Text fields default to empty strings, so unset values are never null.
    /// </summary>
    public string Ad { get; init; } = string.Empty;

    public double KaziKotu { get; init; }

    public string Aktiflestirilen { get; init; } = string.Empty;

    public string Aciklama { get; init; } = string.Empty;
}
