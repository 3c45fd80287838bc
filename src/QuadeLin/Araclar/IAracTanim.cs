using QuadeLin.Ortak;

namespace QuadeLin.Araclar;

/// <summary>Araç parametresi tanımı: anahtar, etiket, birim, varsayılan değer, seçenekler (değer + etiket çifti) ve ipucu.</summary>
public sealed class ParamTanim
{
    public required string Anahtar { get; init; }
    public required string Etiket { get; init; }
    public string Birim { get; init; } = "";
    /// <summary>
    /// Stored as text; AracGirdi.Varsayilan copies it into P, and it is read as a number only
    /// through D.Ayristir.
    /// </summary>
    public string Varsayilan { get; init; } = "";
    public (string Deger, string Etiketi)[] Secenekler { get; init; }
    public string Ipucu { get; init; } = "";
}

/// <summary>Çok satırlı tablo girdisi tanımı. Satırlar serbest metin; sayısal okuma <see cref="AracGirdi.Sayisal"/> ile yapılır.</summary>
public sealed class TabloTanim
{
    public required string Anahtar { get; init; }
    public required string Baslik { get; init; }
    public required string[] Sutunlar { get; init; }
    /// <summary>
    /// AracGirdi.Varsayilan copies these rows into the starting input.
    /// </summary>
    public string[][] OrnekSatirlar { get; init; } = [];
    public string Ipucu { get; init; } = "";
}
