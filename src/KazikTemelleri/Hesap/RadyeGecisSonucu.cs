using KazikTemelleri.Hesap;
namespace KazikTemelleri.Hesap;

/// <summary>
/// Dörtgen kazık grubundan üçgen kazık radyeye geçiş değerlendirmesinin sonucu.
/// </summary>
public sealed class RadyeGecisSonucu
{
    public bool Hesaplandi { get; set; }
    public bool Uygun { get; set; }
    public double CokmeFarki { get; set; }
    /// <summary>
    /// Filled in a fixed order. Uygun is true only when every Tamam is true.
    /// </summary>
    public List<(bool Tamam, string Neden)> Kosullar { get; } = new();
    public UcgenRadyeSonucu? Ucgen { get; set; }
}
