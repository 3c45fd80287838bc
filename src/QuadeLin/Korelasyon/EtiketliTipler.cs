namespace QuadeLin.Korelasyon;

public sealed class GrupBilgi
{
    public string Kod { get; init; } = "";

    /// <summary>Grup seçeneğinin Türkçe adı.</summary>
    public string AdTr { get; init; } = "";

    /// <summary>Grup seçeneğinin İngilizce adı.</summary>
    public string AdEn { get; init; } = "";

    /// <summary>
    /// Defaults to Sayisal when not set at initialisation.
    /// </summary>
    public string Tur { get; init; } = TuretilenTurleri.Sayisal;

    /// <summary>Aktif dile göre grup adı.</summary>
    public string Ad => Dil.Sec(AdTr, AdEn);
}

/// <summary>
/// Türetilen bir niceliğin satırı: sembol, değer, tür ve iki dilde açıklama.
/// </summary>
public sealed class TuretilenSatir
{
    public string Sembol { get; init; } = "";
    /// <summary>
    /// Held in kPa for Gerilim and Gerilim2, but Goster converts only Gerilim.
    /// </summary>
    public double Deger { get; init; }

    /// <summary>"<see cref="TuretilenTurleri.Gerilim"/>" (Deger kPa) veya "<see cref="TuretilenTurleri.Sayisal"/>".</summary>
    public string Tur { get; init; } = TuretilenTurleri.Sayisal;

    public string AciklamaTr { get; init; } = "";
    public string AciklamaEn { get; init; } = "";

    /// <summary>Değişkenler'den sembolün insan-gözlü etiketi.</summary>
    public string Etiket => Degiskenler.Etiket(Sembol);

    /// <summary>Aktif dile göre açıklama.</summary>
    public string Aciklama => Dil.Sec(AciklamaTr, AciklamaEn);

    /// <summary>Gerilim türü için seçili birimde; diğerleri için olduğu gibi.</summary>
    public string Goster(GerilimBirimi g)
    {
        // Only Gerilim is converted to the chosen unit, and Gerilim2 always prints in kPa whatever
        // g is. Any unrecognised Tur prints a bare number with no unit.
        return this.Tur switch
        {
            TuretilenTurleri.Gerilim => Bicim.Sayi(Birimler.KPadan(this.Deger, g)) + " " + Birimler.Simge(g),
            TuretilenTurleri.Gerilim2 => Bicim.Sayi(this.Deger) + " kPa",
            TuretilenTurleri.Boy => Bicim.Sayi(this.Deger) + " m",
            TuretilenTurleri.Derece => Bicim.Sayi(this.Deger) + " °",
            _ => Bicim.Sayi(this.Deger),
        };
    }
}

/// <summary>Uyarı satırı.</summary>
public sealed class UyariSatiri
{
    public bool Bilgi { get; init; }

    /// <summary>Uyarı mesajı (aktif dilde).</summary>
    public string Metin { get; init; } = "";
}
