
namespace KazikTemelleri.Kopru;

/// <summary>Kolon yük dosyası okumasının sonucu.</summary>
public sealed class KolonYukuSonucu
{
    public bool Hesaplandi { get; set; }
    public List<KolonYuku> Yukler { get; } = [];
    public List<string> Notlar { get; } = [];
}
