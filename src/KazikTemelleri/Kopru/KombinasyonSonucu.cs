using KazikTemelleri.Domain;

namespace KazikTemelleri.Kopru;

/// <summary>Kombinasyon yük tablosu okumasının sonucu: elemanlar ve eleman-kombinasyon yükleri.</summary>
public sealed class KombinasyonSonucu
{
    public bool Hesaplandi { get; set; }
    public List<UstYapiElemani> Elemanlar { get; } = [];
    public List<KombinasyonYuku> Yukler { get; } = [];
    public List<string> Notlar { get; } = [];
}
