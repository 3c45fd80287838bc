namespace KazikTemelleri.Kopru;

/// <summary>Kolon yük dosyası okumasının sonucu.</summary>
public sealed class KolonYukuSonucu
{
    public bool Hesaplandi { get; set; }
    public List<KolonYuku> Yukler { get; } = [];
    public List<string> Notlar { get; } = [];
    /// <summary>Dosyadan okunan kuvvet / moment birimi.</summary>
    public string KuvvetBirimi { get; set; } = string.Empty;
    public string MomentBirimi { get; set; } = string.Empty;
    /// <summary>Dosyada X ve Y konum sütunları var mı?</summary>
    public bool KonumVar { get; set; }
    public double ToplamNKn => Yukler.Sum(y => y.NKn);
    /// <summary>Yüklerde geçen kombinasyon adları, ilk görülme sırasıyla.</summary>
    public List<string> Kombinasyonlar => Yukler.Select(y => y.Kombinasyon)
        .Where(k => !string.IsNullOrWhiteSpace(k)).Distinct(StringComparer.Ordinal).ToList();
}
