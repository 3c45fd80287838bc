using System.IO.Compression;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>Bir belgenin şablondan üretimi — hangi tokenlar dolduruldu, satırı/resmi kaça çıkardı.</summary>
public sealed class SablonSonucu
{
    public int DoldurulanAdet { get; set; }
    public int KlonlananSatir { get; set; }
    public int DegisenResim { get; set; }
    /// <summary>
    /// Getter-only lists are never null; callers append to them.
    /// </summary>
    public List<string> EksikTokenlar { get; } = new();
    public List<string> Notlar { get; } = new();
}
