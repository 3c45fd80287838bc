using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Kopru;

/// <summary>
/// Dış-yazılım kaynak modüllerinin kodları.
/// </summary>
public static class GarnerexKaynakModulKodu
{
    public const string BrireVio = "GR";
    public const string Iksa = "Iksa";
    public const string Renvefen = "Renvefen";
    public const string Dayanma = "Dayanma";

    /// <summary>
    /// Any unrecognised code, as well as BrireVio, gets the report-forms name.
    /// </summary>
    public static string Ad(string kod) => kod switch
    {
        Iksa => OrtakDil.Sec("İksa (ToeKick)", "Iksa (ToeKick)"),
        Renvefen => OrtakDil.Sec("İksa — Sürekli Enyüksek Kot (RENVEFEN)", "Iksa — Full Face (FFSs)"),
        Dayanma => OrtakDil.Sec("Dayanma Yapısı (Sonlu Şev)", "Retaining Structure (Finite Slope)"),
        _ => OrtakDil.Sec("Brirevio formları (Bölüm 2–3)", "Geotechnical report forms (Sec. 2–3)"),
    };
}

/// <summary>
/// Kaynak modülündeki bir veri grubu.
/// </summary>
public sealed record GarnerexVeriGrubu(string Anahtar, string Ad, bool Zorunlu = false);

/// <summary>
/// Kaynak modülündeki bir öge.
/// </summary>
public sealed class GarnerexKaynakOgesi
{
    public int Indeks { get; set; }
    public string Ad { get; set; } = string.Empty;
    public string Ozet { get; set; } = string.Empty;
    public GarnerexKaynakAnalizDurumu AnalizDurumu { get; set; }
    public bool AnalizKosulabilir { get; set; }
}

/// <summary>
/// Dış-yazılım kaynak modülü: ögeleri ve veri grupları.
/// </summary>
public sealed class GarnerexKaynakModulu
{
    public string Kod { get; set; } = GarnerexKaynakModulKodu.BrireVio;
    /// <summary>
    /// This is derived from Kod on every read, so it changes when Kod changes and follows the
    /// current language choice.
    /// </summary>
    public string Ad => GarnerexKaynakModulKodu.Ad(Kod);
    public List<GarnerexKaynakOgesi> Ogeler { get; set; } = [];
    public List<GarnerexVeriGrubu> Gruplar { get; set; } = [];
    public string Durum { get; set; } = string.Empty;
    public string OgeEtiketi { get; set; } = string.Empty;
}

/// <summary>
/// Kaynak ekranında kullanıcının seçimi.
/// </summary>
public sealed class GarnerexKaynakSecimi
{
    public string Modul { get; set; } = GarnerexKaynakModulKodu.BrireVio;
    public int OgeIndeksi { get; set; } = -1;
    public string OgeAdi { get; set; } = string.Empty;
    /// <summary>
    /// These entries are compared with GarnerexVeriGrubu.Anahtar by exact string match.
    /// </summary>
    public List<string> Gruplar { get; set; } = []; // GarnerexVeriGrubu.Anahtar
    public bool YalnizGeometri { get; set; }
    public DateTime Zaman { get; set; } = DateTime.MinValue;

    public bool Grup(string anahtar) => Gruplar.Contains(anahtar);

    /// <summary>
    /// A blank or whitespace item name gives the module name alone. Otherwise the module name and
    /// item name are joined with the shared separator.
    /// </summary>
    public string Metin => string.IsNullOrWhiteSpace(OgeAdi)
        ? GarnerexKaynakModulKodu.Ad(Modul)
        : GarnerexKaynakModulKodu.Ad(Modul) + OrtakDil.Ayrac() + OgeAdi;
}
