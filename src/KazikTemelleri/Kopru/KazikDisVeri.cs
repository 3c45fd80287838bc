/*
 * Plain data holders with no behaviour, grouping project identity, report sign-off, soil layers
 * and groundwater, building values, foundation geometry, liquefaction records, settlement, bedding
 * values, CPT text and warnings. Each string property starts as an empty string and each
 * collection as a new empty list, so a fresh instance has no null members until a caller assigns
 * one. Setters accept null, and nullable warnings are turned off for the file. No property is
 * validated or derived from another, so keeping related values consistent is left to whoever fills
 * and reads the object.
 */
#nullable disable

namespace KazikTemelleri.Kopru;

/// <summary>
/// Kazik dis veri modeli.
/// </summary>
public sealed class KazikDisVeri
{
    // Kimlik
    public string Kaynak { get; set; } = string.Empty;
    public string ProjeAdi { get; set; } = string.Empty;
    public string Il { get; set; } = string.Empty;
    public string Ilce { get; set; } = string.Empty;
    public string Mahalle { get; set; } = string.Empty;
    public string Pafta { get; set; } = string.Empty;
    public string Ada { get; set; } = string.Empty;
    public string Parsel { get; set; } = string.Empty;
    /// <summary>
    /// ArsaAlaniM2, Enlem and Boylam are stored as text rather than numbers, so any consumer must
    /// parse them and decide what an empty or malformed value means.
    /// </summary>
    public string ArsaAlaniM2 { get; set; } = string.Empty;
    public string Enlem { get; set; } = string.Empty;
    public string Boylam { get; set; } = string.Empty;
    public string ArsaEgimi { get; set; } = string.Empty;
    public string YapiKullanimi { get; set; } = string.Empty;
    public string TasiyiciSistem { get; set; } = string.Empty;

    // Rapor kapanis
    public string Muellif { get; set; } = string.Empty;
    public string Firma { get; set; } = string.Empty;
    public string Isveren { get; set; } = string.Empty;
    public string Mimar { get; set; } = string.Empty;
    public string InsaatMuhendisi { get; set; } = string.Empty;
    public string JeolojiMuhendisi { get; set; } = string.Empty;
    public string JeofizikMuhendisi { get; set; } = string.Empty;
    /// <summary>
    /// RaporTarihi is also plain text, and no date format is checked here.
    /// </summary>
    public string RaporTarihi { get; set; } = string.Empty;

    // Zemin
    public System.Collections.Generic.List<KazikDisTabaka> Tabakalar { get; set; } = new();
    /// <summary>
    /// SuVar and SuDerinligiM are set independently and nothing here ties them together; the depth
    /// stays 0 unless it is assigned, whether or not SuVar is true.
    /// </summary>
    public bool SuVar { get; set; }
    public double SuDerinligiM { get; set; }
    public double Sds { get; set; }
    public double Mw { get; set; }
    public string YerelZeminSinifi { get; set; } = string.Empty;
    public string Dts { get; set; } = string.Empty;

    // Yapi
    public int Bys { get; set; }
    public double BinaYuksekligiM { get; set; }
    public double TabanBasinciKpa { get; set; }

    // Temel
    public System.Collections.Generic.List<KazikDisNokta> TemelPoligonu { get; set; } = new();
    public string TemelTipi { get; set; } = string.Empty;
    /// <summary>
    /// DaireselTemelCapM sits beside TemelBM and TemelLM with no rule choosing between them, so the
    /// object holds all three whatever TemelTipi says.
    /// </summary>
    public double DaireselTemelCapM { get; set; }
    public string KoordinatCercevesi { get; set; } = string.Empty;
    public double TemelDerinligiM { get; set; }
    public double TemelBM { get; set; }
    public double TemelLM { get; set; }
    public double YapiAgirligiKn { get; set; }
    /// <summary>
    /// AniOturmaM here and AniOturmaCm in the settlement group are separate properties with no
    /// conversion or syncing between them, so filling one leaves the other at 0.
    /// </summary>
    public double AniOturmaM { get; set; }
    public double TemelKalinligiM { get; set; }
    public int BodrumKatAdedi { get; set; }

    // Sivilasma
    public System.Collections.Generic.List<KazikDisSivilasma> SivilasmaNoktalari { get; set; } = new();

    // Oturma
    public double AniOturmaCm { get; set; }
    public double KonsolidasyonOturmaCm { get; set; }
    public double AniOturmaPoisson { get; set; }
    public double AniOturmaEsKpa { get; set; }

    // Yatak katsayisi
    public double SikisabilirKalinlikM { get; set; }
    public double YataklanmaKnM3 { get; set; }
    /// <summary>
    /// Like the other collections, this starts as a new empty list, so a fresh instance can be
    /// iterated or appended to without a null check, though the setter can still replace it with
    /// null.
    /// </summary>
    public System.Collections.Generic.List<KazikDisZarf> ZarfKayitlari { get; set; } = new();
    public System.Collections.Generic.List<KazikDisKolon> KolonYukleri { get; set; } = new();

    // CPT
    public string CptJson { get; set; } = string.Empty;
    public System.Collections.Generic.List<string> Uyarilar { get; set; } = new();
}

/// <summary>
/// Describes one soil layer between UstDerinlikM and AltDerinlikM; nothing checks that the top is
/// above the bottom, or that layers in a list are ordered or free of gaps.
/// </summary>
public sealed class KazikDisTabaka
{
    public string Ad { get; set; } = string.Empty;
    public string ZeminKodu { get; set; } = string.Empty;
    public double UstDerinlikM { get; set; }
    public double AltDerinlikM { get; set; }
    public double GamaDogalKnM3 { get; set; }
    public double GamaDoygunKnM3 { get; set; }
    public double CuKpa { get; set; }
    public double PhiDerece { get; set; }
    public double EKpa { get; set; }
    public double N60 { get; set; }
    public double Ocr { get; set; }
    public double CvM2Yil { get; set; }
    /// <summary>
    /// Defaults to false when not set.
    /// </summary>
    public bool CiftDrenaj { get; set; }
    public double PlastisiteIndisi { get; set; }
}

/// <summary>
/// As a readonly record struct, two points with the same X and Y compare equal and are copied by
/// value, so changing a polygon vertex means replacing the entry in the list.
/// </summary>
public readonly record struct KazikDisNokta(double X, double Y);

/// <summary>
/// Pairs a plan position (XM, YM) with one set of force and moment values; nothing here checks or
/// converts them.
/// </summary>
public sealed class KazikDisKolon
{
    public string Ad { get; set; } = string.Empty;
    public double XM { get; set; }
    public double YM { get; set; }
    public double NKn { get; set; }
    public double HxKn { get; set; }
    public double HyKn { get; set; }
    public double MxKnM { get; set; }
    public double MyKnM { get; set; }
}

/// <summary>Sivilasma kaydi.</summary>
public sealed class KazikDisSivilasma
{
    public double DerinlikM { get; set; }
    /// <summary>
    /// The Sivilasti flag and the Sonuc text are stored separately, so agreement between them
    /// depends on whoever fills the record.
    /// </summary>
    public bool Sivilasti { get; set; }
    public string Sonuc { get; set; } = string.Empty;
    public string Gerekce { get; set; } = string.Empty;
    public double GuvenlikSayisi { get; set; }
}
