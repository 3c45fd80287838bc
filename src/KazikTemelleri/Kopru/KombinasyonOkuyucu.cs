namespace KazikTemelleri.Kopru;

/// <summary>Kombinasyon yük tablolarının okunması.</summary>
public static partial class KombinasyonOkuyucu
{
    /// <summary>
    /// Adı zarf kombinasyonu gösteren kombinasyon mu ("ZARF" ya da "ENV…" içeren ad, büyük/küçük
    /// harf ve Türkçe İ/ı duyarsız)?
    /// </summary>
    public static bool ZarfMi(string? kombinasyon)
    {
        if (string.IsNullOrWhiteSpace(kombinasyon)) return false;
        string a = kombinasyon!.Trim().Replace('İ', 'I').Replace('ı', 'i').ToUpperInvariant();
        return a.Contains("ZARF") || a.Contains("ENV");
    }
}
