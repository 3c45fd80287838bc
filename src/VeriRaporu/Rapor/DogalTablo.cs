namespace VeriRaporu.Rapor;

/// <summary>Word'e yerli (native) tablo olarak yazılan tablonun tek hücresi.</summary>
/// <param name="Metin">Hücre metni.</param>
/// <param name="Dolgu">Zemin rengi (onaltılık, "RRGGBB"); null ise dolgusuz.</param>
/// <param name="Kalin">Kalın yazı.</param>
/// <param name="Renk">Yazı rengi (onaltılık); null ise varsayılan.</param>
/// <param name="Birlesik">Hücrenin kapladığı sütun sayısı (en az 1).</param>
/// <param name="Ortali">Yatayda ortalı.</param>
public sealed record DogalHucre(string Metin, string? Dolgu, bool Kalin, string? Renk, int Birlesik, bool Ortali)
{
    /// <summary>Ortalı tek hücre; vurgulu ise başlık zemininde kalın.</summary>
    public DogalHucre(string metin, bool vurgu = false)
        : this(metin, vurgu ? DogalTablo.TekSatirDoku : null, vurgu, null, 1, true) { }
}

/// <summary>Word'e yerli tablo olarak yazılan tablo: başlık, sütun ağırlıkları ve satırlar.</summary>
/// <param name="Baslik">Tablonun üstündeki başlık paragrafı; boşsa yazılmaz.</param>
/// <param name="Genislikler">Sütunların göreli ağırlıkları.</param>
/// <param name="Satirlar">Satırlar; her satır hücre listesi.</param>
/// <param name="Sabit">Sabit sütun düzeni (Word hücreleri içeriğe göre genişletmez).</param>
/// <param name="Punto">Yazı boyu (pt).</param>
public sealed record DogalTablo(string Baslik, IReadOnlyList<double> Genislikler,
    IReadOnlyList<IReadOnlyList<DogalHucre>> Satirlar, bool Sabit, double Punto)
{
    /// <summary>Başlık satırlarının ve zebra satırlarının zemin rengi.</summary>
    public const string TekSatirDoku = "E8EEF4";
    /// <summary>Satır başı (ara tabaka) hücrelerinin zemin rengi.</summary>
    public const string ArakTabakaZeminDoku = "F3F5F8";
}
