namespace KazikTemelleri.Kopru;

/// <summary>Yük dosyasının tanınan düzeni.</summary>
public enum YukDosyaTipi
{
    Bilinmiyor,
    TekTablo,
    Hal,
    HalHal,
    Kombinasyon
}
