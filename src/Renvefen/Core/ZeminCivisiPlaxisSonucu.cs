namespace Renvefen.Core;

/// <summary>
/// PLAXIS komut evreleme ciktisi. Komutlar ve komut onizlemesi bu tipte
/// toplanir. Uretim bloke edilmisse Engeller doludur.
/// </summary>
public sealed class ZeminCivisiPlaxisSonucu
{
    public string Komutlar { get; init; } = string.Empty;

    /// <summary>UI'da gosterilen okunur komut listesi.</summary>
    public string Onizleme { get; set; } = string.Empty;

    public List<string> Engeller { get; } = [];

    public List<string> Notlar { get; } = [];

    /// <summary>
    /// True whenever Engeller is empty; Notlar never block, and empty Komutlar still counts as
    /// produced.
    /// </summary>
    public bool Uretildi => Engeller.Count == 0;
}
