namespace VeriRaporu.Rapor;

/// <summary>Rapora yerleştirilecek tek görsel: bayt, uzantı ("png"/"jpg") ve alt yazı.</summary>
public sealed record RaporGorseli(byte[] Bayt, string Uzanti, string Baslik);

/// <summary>
/// Şablon doldurma paketi: tekil parola değerleri, satır tabloları, yerli tablolar, hazır
/// (stilli) tablolar, görseller ve düz metin paragrafları.
/// </summary>
public sealed class VeriRaporuPaketi
{
    /// <summary>|kod| → değer.</summary>
    public Dictionary<string, string> Tekil { get; } = new(StringComparer.Ordinal);

    /// <summary>Grup adı → satırlar (alan → değer).</summary>
    public Dictionary<string, List<Dictionary<string, string>>> Tablolar { get; } = new(StringComparer.Ordinal);

    /// <summary>|@tablo AD| → yerli tablolar.</summary>
    public Dictionary<string, List<DogalTablo>> DogalTablolar { get; } = new(StringComparer.Ordinal);

    /// <summary>|@tablo AD| → stilli sayfalar.</summary>
    public Dictionary<string, List<StilliSayfa>> HazirTablolar { get; } = new(StringComparer.Ordinal);

    /// <summary>|@resim ALAN| → görseller.</summary>
    public Dictionary<string, List<RaporGorseli>> Gorseller { get; } = new(StringComparer.Ordinal);

    /// <summary>|@paragraf ALAN| → paragraflar.</summary>
    public Dictionary<string, List<RaporParagrafi>> DuzMetinler { get; } = new(StringComparer.Ordinal);

    /// <summary>Çözülmüş metin kalıpları (anahtar → sonuç).</summary>
    public Dictionary<string, VeriRaporu.Metin.CozulmusMetin> CozulmusMetinler { get; } = new(StringComparer.Ordinal);

    /// <summary>Veri olmadığı için satırları ve bilgilendirme paragrafları gizlenecek gruplar.</summary>
    public HashSet<string> GizliGruplar { get; } = new(StringComparer.Ordinal);

    /// <summary>Paket hazırlanırken toplanan uyarılar.</summary>
    public List<string> Uyarilar { get; } = new();
}

/// <summary>Şablon doldurmanın sonucu.</summary>
/// <param name="Basarili">Belge yazıldı mı.</param>
/// <param name="Mesaj">Özet ya da hata iletisi.</param>
/// <param name="Yol">Yazılan belgenin yolu (başarısızsa boş).</param>
/// <param name="DegistirilenTekil">Değiştirilen tekil parola sayısı.</param>
/// <param name="UretilenSatir">Üretilen dikey tablo satırı sayısı.</param>
/// <param name="YerlestirilenGorsel">Yerleştirilen görsel sayısı.</param>
/// <param name="DogalTablo">Yerleştirilen tablo sayısı.</param>
/// <param name="KalanTokenlar">Doldurulamayan parolalar.</param>
public sealed record VeriRaporuCikti(bool Basarili, string Mesaj, string Yol, int DegistirilenTekil,
    int UretilenSatir, int YerlestirilenGorsel, int DogalTablo, IReadOnlyList<string> KalanTokenlar);
