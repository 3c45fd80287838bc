namespace VeriRaporu.Rapor;

/// <summary>Rapor şablonundaki tek bir satır.</summary>
/// <param name="Cins">Satırın cinsi.</param>
/// <param name="Etiket">Satırın etiketi ya da başlığı.</param>
/// <param name="Token">Satırın belirteci.</param>
public sealed record SablonSatir(SatirCinsi Cins, string Etiket, string Token);

/// <summary>Veri tablosunun bir kolonu: başlık metni ve veri satırındaki belirteç.</summary>
public sealed record SablonKolon(string Baslik, string Token);

/// <summary>Şablondaki bir veri tablosu.</summary>
/// <param name="Baslik">Tablonun başlığı.</param>
/// <param name="Grup">Tablonun grup başlığı.</param>
/// <param name="Kolonlar">Tablonun kolonları.</param>
/// <param name="BosMesaj">Veri yoksa tablonun yerine yazılacak metin.</param>
/// <param name="EkTokenlar">Kolon kurmayan, tabloya ek olarak atanan belirteçler.</param>
/// <param name="Eski">Tablo eski şablonlardan mı geliyor?</param>
public sealed record SablonTablo(
    string Baslik,
    string Grup,
    IReadOnlyList<SablonKolon> Kolonlar,
    string BosMesaj,
    IReadOnlyList<string>? EkTokenlar = null,
    bool Eski = false);

/// <summary>Rapor şablonunun bir bölümü.</summary>
/// <param name="Kod">Bölüm kodu.</param>
/// <param name="Baslik">Bölüm başlığı.</param>
/// <param name="Aciklama">Kapsam ve kural özeti.</param>
/// <param name="Satirlar">Hazır satırlar ve tetikleyiciler, şablondaki sırasıyla.</param>
/// <param name="Tablolar">Varsa şablondaki veri tabloları.</param>
/// <param name="GorselAlanlari">Bölüme ait görsel alanları.</param>
/// <param name="DogalTablolar">Bölümün kendi okuduğu ham girdi tabloları.</param>
/// <param name="Ek">Bölüm şablona sonradan eklenmiş bir kabuk mu?</param>
public sealed record SablonBolum(
    string Kod,
    string Baslik,
    string Aciklama,
    IReadOnlyList<SablonSatir> Satirlar,
    IReadOnlyList<SablonTablo> Tablolar,
    IReadOnlyList<string> GorselAlanlari,
    IReadOnlyList<string>? DogalTablolar,
    bool Ek = false);

/// <summary>Kullanılan bir belirtecin sözlükteki karşılığı ve türü.</summary>
public sealed record TokenTanimi(string Token, string Aciklama, string Cins);
