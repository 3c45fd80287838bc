/*
 * Defines the JSON data classes for site surroundings: block details as free text, neighbouring
 * parcels, nearby buildings and core boxes. None of them has methods; they only carry values for
 * other code to fill, save and read. Text properties start as "" and lists start empty, so a
 * freshly created object holds no null text or list. Nullable numbers let "not entered" be told
 * apart from zero. Every class has an Ek dictionary, so unknown JSON fields survive a load and
 * save.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Çevre bilgileri: komşu parseller ve çevredeki yapılar.</summary>
public sealed class CevreBilgileri
{
    /// <summary>
    /// Areas, counts and dates are kept here as text, so any wording the user types is stored as it
    /// is and nothing parses it.
    /// </summary>
    public string AdaAlaniM2 { get; set; } = "";
    public string AdadakiParselSayisi { get; set; } = "";
    public string YapiNizami { get; set; } = "";
    public string Emsal { get; set; } = "";
    public string CekmeMesafeleri { get; set; } = "";
    public string CepheYollari { get; set; } = "";
    public string AdaAciklamasi { get; set; } = "";
    public string GozlemTarihi { get; set; } = "";
    /// <summary>Serbest bilgilendirme metni (çok satırlı).</summary>
    public string Bilgilendirme { get; set; } = "";
    /// <summary>Komşu parsel olmadığı açıkça işaretlendi.</summary>
    public bool KomsuParselYok { get; set; }
    /// <summary>Çevrede yapı olmadığı açıkça işaretlendi.</summary>
    public bool CevreYapiYok { get; set; }
    /// <summary>
    /// The empty list is only a starting value: an explicit null for this property in the JSON
    /// replaces it with null when deserializing.
    /// </summary>
    public List<KomsuParsel> KomsuParseller { get; set; } = new();
    public List<CevreYapi> Yapilar { get; set; } = new();

    /// <summary>
    /// System.Text.Json puts JSON properties that have no matching member here on read and writes
    /// them back on serialization.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Komşu parsel.</summary>
public sealed class KomsuParsel
{
    /// <summary>
    /// Direction is free text; nothing here limits it to a fixed set of values.
    /// </summary>
    public string Yon { get; set; } = "";
    public string Ada { get; set; } = "";
    public string Parsel { get; set; } = "";
    public string AlanM2 { get; set; } = "";
    public string Kullanim { get; set; } = "";
    public string Durum { get; set; } = "";
    public string Aciklama { get; set; } = "";

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Çevredeki yapı.</summary>
public sealed class CevreYapi
{
    public string Ad { get; set; } = "";
    public string Yon { get; set; } = "";
    /// <summary>Parsele uzaklık (m).</summary>
    public double? MesafeM { get; set; }
    /// <summary>
    /// Null means the count was not entered, which is different from a building with zero storeys
    /// or basements.
    /// </summary>
    public int? KatAdedi { get; set; }
    public int? BodrumAdedi { get; set; }
    public string YapiTuru { get; set; } = "";
    public string TemelTuru { get; set; } = "";
    public double? TemelDerinligiM { get; set; }
    public string Durum { get; set; } = "";
    /// <summary>Yapının fotoğrafının kimliği (Fotograf.Kimlik).</summary>
    public string FotografKimligi { get; set; } = "";

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Karot sandığı: fotoğrafı ve kapsadığı derinlik aralığı.</summary>
public sealed class KarotSandigi
{
    /// <summary>Sandık numarası (1'den).</summary>
    public int No { get; set; }
    /// <summary>
    /// Depths are plain doubles that start at 0, and nothing in this class checks that UstM is
    /// above AltM.
    /// </summary>
    public double UstM { get; set; }
    public double AltM { get; set; }
    public string Aciklama { get; set; } = "";

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}
