using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Raporun müellifleri: meslek, ad ve oda sicil numaraları.</summary>
public sealed class Muellifler
{
    public string JeolojiMuhendisi { get; set; } = "";
    public string JeolojiOdaSicil { get; set; } = "";
    public string JeofizikMuhendisi { get; set; } = "";
    public string JeofizikOdaSicil { get; set; } = "";
    public string InsaatMuhendisi { get; set; } = "";
    public string InsaatOdaSicil { get; set; } = "";
    public string GeoteknikMuhendisi { get; set; } = "";
    public string KontrolMuhendisi { get; set; } = "";
    public string Laboratuvar { get; set; } = "";
    public string LaboratuvarIzinBelgeNo { get; set; } = "";

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}

/// <summary>Veri raporu modülünün proje ayarları.</summary>
public sealed class VeriRaporuAyarlari
{
    /// <summary>Log ölçeği: 1 m derinliğin sayfadaki boyu (mm); 0 ise varsayılan.</summary>
    public double LogOlcegiMmPerM { get; set; }
    /// <summary>Logda Ek-5 sınıflarını tablo sütunları olarak göster.</summary>
    public bool LogEk5TabloKipi { get; set; }
    public string SptStandardi { get; set; } = "";
    public string SptKuyuCapiMm { get; set; } = "";
    public string SptEnerjiOrani { get; set; } = "";
    public string SptNumuneAlici { get; set; } = "";
    public string SptKilif { get; set; } = "";
    /// <summary>Rapor şablonunun dosya adı.</summary>
    public string SablonAdi { get; set; } = "";
    /// <summary>Tabaka birimlerinin raporda sunuluşu.</summary>
    public RaporSunumu BirimlerSunumu { get; set; }
    /// <summary>Lab sonuçlarının raporda sunuluşu.</summary>
    public RaporSunumu LabSunumu { get; set; }
    /// <summary>Atıf yapılan tasarım yönetmeliğinin kimliği.</summary>
    public string TasarimYonetmeligi { get; set; } = "";

    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }
}
